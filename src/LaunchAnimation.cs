/*
 * Behavior Designer action: each update has the NpcBaseAi's Npc play the chosen Animation and
 * reports Success at once, never Running.
 */
using Assets.Scripts.Npc;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Plays one of the character's clips.
/// </summary>
public class LaunchAnimation : Action
{
    public NpcBase.AnimationTypeE Animation;
    private NpcBaseAi _npc;

    public override void OnAwake()
    {
        _npc = gameObject.GetComponent<NpcBaseAi>();
    }

    public override TaskStatus OnUpdate()
    {
        _npc.Npc.LaunchAnimation(Animation);
        return TaskStatus.Success;
    }
}
