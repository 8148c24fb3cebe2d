using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// The cop arrests the character the police are after; runs until the arrest animation ends.
/// </summary>
public class ArrestAttack : Action
{
    private NpcBaseAi _npc;
    private bool _done;

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override void OnStart()
    {
        _done = false;
        _npc.ArrestAttack(() => _done = true);
    }

    public override TaskStatus OnUpdate()
    {
        return _done ? TaskStatus.Success : TaskStatus.Running;
    }
}
