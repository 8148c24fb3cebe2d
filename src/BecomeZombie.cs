using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// The character turns into a creature and keeps the running tree as its default.
/// </summary>
public class BecomeZombie : Action
{
    private NpcBaseAi _npc;

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override TaskStatus OnUpdate()
    {
        _npc.BecomeZombie();
        return TaskStatus.Success;
    }
}
