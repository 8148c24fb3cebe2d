/// <summary>
/// Walks to the nearest reported body that is not covered yet. Runs until the character arrives; fails when there is none.
/// </summary>
public class TargetSelfToNextBody : WalkToPathTarget
{
    protected override void SetPath(NpcBaseAi npc)
    {
        npc.TargetSelfToNextBody();
    }
}
