using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Walks up to the character the police arrest (the player is stopped and pointed at). Runs until the character arrives; fails when nobody is to be arrested.
/// </summary>
public class PrepareForArrestNpcAct : Action
{
    private NpcBaseAi _npc;
    private TaskStatus _status;

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override void OnStart()
    {
        var path = _npc.Npc.GetNpcCompsData().AiPathScript;
        var before = path.OnPathCompleteAction;
        _npc.PrepareForArrestNpcAct();
        var onArrive = path.OnPathCompleteAction;
        if (onArrive == null || onArrive == before)
        {
            _status = TaskStatus.Failure;
            return;
        }
        _status = TaskStatus.Running;
        path.OnPathCompleteAction = () =>
        {
            _status = TaskStatus.Success;
            onArrive();
        };
    }

    public override TaskStatus OnUpdate()
    {
        return _status;
    }
}
