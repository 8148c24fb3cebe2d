/// <summary>
/// Walks up to the character the police arrest (the player is stopped and pointed at). Runs until the character arrives; fails when nobody is to be arrested.
/// </summary>
public class PrepareForArrestNpcAct : WalkToPathTarget
{
    protected override void SetPath(NpcBaseAi npc)
    {
        npc.PrepareForArrestNpcAct();
    }
}
