using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// A task whose NpcBaseAi step sets the character's path: runs until the character arrives; fails when the step set no new path.
/// </summary>
public abstract class WalkToPathTarget : Action
{
    private NpcBaseAi _npc;
    private TaskStatus _status;

    protected abstract void SetPath(NpcBaseAi npc);

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override void OnStart()
    {
        var path = _npc.Npc.GetNpcCompsData().AiPathScript;
        var before = path.OnPathCompleteAction;
        SetPath(_npc);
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
