using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Npc;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Picks up a body: a cop the character it arrested, anyone else the body it walked to.
/// </summary>
public class PickBodyAct : Action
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
        var body = _npc.Npc.StatusData.IsCop
            ? GameController.Instance.PoliceArrestNpc
            : NpcController.GetNpcFromObject(_npc.Npc.GetDynamicTarget());
        _npc.PickBodyAct(() => _done = true, body);
    }

    public override TaskStatus OnUpdate()
    {
        return _done ? TaskStatus.Success : TaskStatus.Running;
    }
}
