using Assets.Scripts.Controllers.Npc;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// The character dies (the poison's end), counted as a kill.
/// </summary>
public class KillNpc : Action
{
    private NpcBaseAi _npc;

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override TaskStatus OnUpdate()
    {
        NpcController.KillNpc(_npc.Npc);
        return TaskStatus.Success;
    }
}
