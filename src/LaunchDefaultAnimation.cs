/*
 * Behavior Designer action that calls the NpcBaseAi's LaunchDefaultAnimation each update and
 * succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// The character dances.
/// </summary>
public class LaunchDefaultAnimation : Action
{
    private NpcBaseAi _npc;

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override TaskStatus OnUpdate()
    {
        _npc.LaunchDefaultAnimation();
        return TaskStatus.Success;
    }
}
