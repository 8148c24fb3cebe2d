namespace Assets.Scripts.Core.ParticlesSystem
{
    /// <summary>
    /// Settings shared by every emitter: a freeze switch and the number of ticks one step counts for.
    /// </summary>
    public static class EmitterGlobalData
    {
        public static bool FreezeEmmiter = false;
        public static int TimeLapse = 1;
    }
}
