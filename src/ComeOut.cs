/// <summary>
/// Walks to a free target, where the target's tree (or the default one) takes over. Runs until the character arrives; fails when there is no free target.
/// </summary>
public class ComeOut : WalkToPathTarget
{
    protected override void SetPath(NpcBaseAi npc)
    {
        npc.ComeOut();
    }
}
