using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Ends the phone call: the spotted bodies go to the investigation and the police are sent for.
/// </summary>
public class CallCopAct : Action
{
    private NpcBaseAi _npc;

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override TaskStatus OnUpdate()
    {
        _npc.CallCopAct();
        return TaskStatus.Success;
    }
}
