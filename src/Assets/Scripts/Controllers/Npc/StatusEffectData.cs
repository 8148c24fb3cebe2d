/*
 * Holds one effect's kind and its remaining Duration. The constructor and RefreshDuration choose
 * the starting length from the kind, and GetSpeedModifier gives that kind's fixed factor, which
 * StatusEffectController multiplies across all effects. The owning character is kept only to read
 * the stun length.
 */
namespace Assets.Scripts.Controllers.Npc
{
    using Assets.Scripts.Npc;

    /// <summary>
    /// One timed effect on a character. Duration counts updates; -1 lasts until removed.
    /// </summary>
    public class StatusEffectData
    {
        public enum EffectTidE
        {
            MeleeWeaponsImmune,
            FireImmune,
            AcidTrapSmokeImmune,
            Stun,
            Drown,
            Overweighten,
            ContantSpeedUp,
            ContantSpeedDown,
            SprintRecover,
            SprintSlowRecover,
            SprintRun,
            Invisible,
            MassacreMode,
            SawTouch,
            Poisoned,
            Rapid,
            Slowdown,
            TwitchSpeedUp,
            TwitchSpeedDown
        }

        /// <summary>
        /// The length shared by MassacreMode and SawTouch, and the divisor that turns
        /// MassacreMode's remaining Duration into a 0 to 100 meter.
        /// </summary>
        public const int MASSACRE_DURATION = 600;

        /// <summary>
        /// Fixed at construction, so an effect never changes kind.
        /// </summary>
        public readonly EffectTidE Tid;
        /// <summary>
        /// Counted down once per update by StatusEffectController; values of 0 or below are never
        /// counted down.
        /// </summary>
        public int Duration;
        private readonly NpcBase _npc;

        public StatusEffectData(NpcBase npc, EffectTidE tid)
        {
            _npc = npc;
            Tid = tid;
            // Sets the starting length, so every new effect begins with its kind's length.
            RefreshDuration();
        }

        public void RefreshDuration()
        {
            switch (Tid)
            {
                case EffectTidE.Stun:
                    // Read from the character at the time of the call, so a refresh picks up the
                    // current StunTimer.
                    Duration = _npc.StatusData.StunTimer;
                    break;
                case EffectTidE.Drown:
                    Duration = 300;
                    break;
                case EffectTidE.SprintRecover:
                case EffectTidE.SprintSlowRecover:
                case EffectTidE.SprintRun:
                case EffectTidE.Rapid:
                case EffectTidE.Slowdown:
                    // Lasts while it is added again every update.
                    Duration = 2;
                    break;
                case EffectTidE.Invisible:
                    Duration = 30;
                    break;
                case EffectTidE.MassacreMode:
                case EffectTidE.SawTouch:
                    Duration = MASSACRE_DURATION;
                    break;
                case EffectTidE.Poisoned:
                    Duration = 400;
                    break;
                default:
                    // Immunities, Overweighten and the constant and twitch speed changes have no
                    // timer and last until they are removed.
                    Duration = -1;
                    break;
            }
        }

        /// <summary>
        /// Speed factor while the effect is on.
        /// </summary>
        public float GetSpeedModifier()
        {
            switch (Tid)
            {
                case EffectTidE.Overweighten:
                    return 0.6f;
                case EffectTidE.ContantSpeedUp:
                case EffectTidE.TwitchSpeedUp:
                    return 1.2f;
                case EffectTidE.ContantSpeedDown:
                case EffectTidE.TwitchSpeedDown:
                    return 0.8f;
                case EffectTidE.SprintRun:
                    return 1.7f;
            }
            // Every other kind, including Rapid and Slowdown, leaves speed unchanged.
            return 1f;
        }
    }
}
