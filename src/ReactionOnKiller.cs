using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Reacts to the tree's "Carrier" as to a killer (the reaction launches the next tree).
/// </summary>
public class ReactionOnKiller : Action
{
    public SharedVariable Carrier;
    private NpcBaseAi _npc;

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override TaskStatus OnUpdate()
    {
        var carrier = (Carrier.Value as List<NpcBaseAi>)?.FirstOrDefault();
        if (carrier == null || carrier.Npc == null)
        {
            return TaskStatus.Failure;
        }
        _npc.ReactionOnKiller(carrier.Npc);
        return TaskStatus.Success;
    }
}
