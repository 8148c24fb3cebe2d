using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Walks to a free target, where the target's tree (or the default one) takes over. Runs until the character arrives; fails when there is no free target.
/// </summary>
public class ComeOut : Action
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
        _npc.ComeOut();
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
