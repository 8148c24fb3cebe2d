using Assets.Scripts.Controllers.Npc;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Covers the body the character walked to; fails when that body is gone.
/// </summary>
public class CoverBody : Action
{
    private NpcBaseAi _npc;

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override TaskStatus OnUpdate()
    {
        var body = NpcController.GetNpcFromObject(_npc.Npc.GetDynamicTarget());
        if (body == null || body.BaseAiComp == null)
        {
            return TaskStatus.Failure;
        }
        body.BaseAiComp.CoverBody(null);
        return TaskStatus.Success;
    }
}
