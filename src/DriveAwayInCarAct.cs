using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// The character leaves the level with whatever it carries.
/// </summary>
public class DriveAwayInCarAct : Action
{
    private NpcBaseAi _npc;

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override TaskStatus OnUpdate()
    {
        _npc.DriveAwayInCarAct();
        return TaskStatus.Success;
    }
}
