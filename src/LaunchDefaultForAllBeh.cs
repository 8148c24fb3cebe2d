using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Hands the character over to the common default tree.
/// </summary>
public class LaunchDefaultForAllBeh : Action
{
    private NpcBaseAi _npc;

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override TaskStatus OnUpdate()
    {
        _npc.LaunchDefaultForAllBeh();
        return TaskStatus.Success;
    }
}
