using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// The arrested character hangs in the cop's arms.
/// </summary>
public class PlayArrestTargetAnimationAct : Action
{
    private NpcBaseAi _npc;

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override TaskStatus OnUpdate()
    {
        _npc.PlayArrestTargetAnimationAct();
        return TaskStatus.Success;
    }
}
