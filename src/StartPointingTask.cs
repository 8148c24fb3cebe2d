using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Points at the tree's "Target" (the pointing stops the tree); fails without a target.
/// </summary>
public class StartPointingTask : Action
{
    public SharedVariable Target;
    private NpcBaseAi _npc;

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override TaskStatus OnUpdate()
    {
        var target = (Target.Value as List<NpcBaseAi>)?.FirstOrDefault();
        if (target == null || target.Npc == null)
        {
            return TaskStatus.Failure;
        }
        _npc.StartPointingTask(target.Npc);
        return TaskStatus.Success;
    }
}
