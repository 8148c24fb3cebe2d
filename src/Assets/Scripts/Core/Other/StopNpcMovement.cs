using Assets.Scripts.Npc;

namespace Assets.Scripts.Core.Other
{
    public static class StopNpcMovement
    {
        /// <summary>
        /// The character drops its path and stands where it is.
        /// </summary>
        public static void Stopcharacter(NpcBase npc)
        {
            npc.GetNpcCompsData().AiPathScript.ReleasePathData();
        }
    }
}
