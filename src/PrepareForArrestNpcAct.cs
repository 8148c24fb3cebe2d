using Assets.Scripts.Controllers.Game;

/// <summary>
/// Walks up to the character the police arrest (the player is stopped and pointed at). Runs until the character arrives; fails when nobody is to be arrested
/// or the game is won (NpcBaseAi.PrepareForArrestNpcAct skips the arrest then).
/// </summary>
public class PrepareForArrestNpcAct : WalkToPathTarget
{
    protected override void SetPath(NpcBaseAi npc)
    {
        if (GameController.Instance.IsWinGame) return;
        npc.PrepareForArrestNpcAct();
    }
}
