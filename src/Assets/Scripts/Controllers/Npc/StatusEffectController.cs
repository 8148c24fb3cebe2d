/*
 * Drives each character's timed effects. AddUnique adds a new effect or refreshes an existing one
 * and runs its start action. ProcessNpcEffect runs once per update: it ticks every effect, counts
 * its Duration down and fires the expiry action at zero. Every change to the list recomputes
 * ParamsData.SpeedModifier as the product of all the effects' factors. Sprint-type and
 * recovery-type effects cancel each other on start, and effects with Duration -1 leave only
 * through the Remove methods.
 */
namespace Assets.Scripts.Controllers.Npc
{
    using System.Linq;
    using Assets.Scripts.Npc;
    using Assets.Scripts.Weapons;

    /// <summary>
    /// Keeps each character's effects in NpcBase.StatusEffectsList and ticks them once per update:
    /// effects change speed and sprint charge; on expiry a stun wakes, drowning and poison kill.
    /// </summary>
    public static class StatusEffectController
    {
        /// <summary>
        /// Taken from the charge on every tick of SprintRun or Rapid.
        /// </summary>
        private const float SPRINT_RUN_COST = 0.8f;
        /// <summary>
        /// Given back on every tick of SprintRecover.
        /// </summary>
        private const float SPRINT_RECOVER = 0.5f;
        /// <summary>
        /// Given back on every tick of SprintSlowRecover and Slowdown, and on every update while
        /// the character is exhausted.
        /// </summary>
        private const float SPRINT_SLOW_RECOVER = 0.2f;
        /// <summary>
        /// An exhausted character gets up once GetSprintCharge reaches this value.
        /// </summary>
        private const float EXHAUSTED_END_CHARGE = 30f;

        public static void AddUnique(NpcBase npc, StatusEffectData.EffectTidE tid)
        {
            AddUnique(npc, new StatusEffectData(npc, tid));
        }

        /// <summary>
        /// An effect of the same kind already on the character is refreshed instead of stacked.
        /// </summary>
        public static void AddUnique(NpcBase npc, StatusEffectData effect)
        {
            // Finds the first effect with the same Tid, so a character holds at most one of each
            // kind as long as effects are added only through here.
            var existing = GetInList(npc, effect.Tid);
            if (existing != null)
            {
                // Only Duration is reset; OnStart does not run again, and the speed factor is
                // unchanged because it depends only on Tid.
                existing.RefreshDuration();
                return;
            }
            // Added before OnStart, so the RemoveByTid calls OnStart makes already count the new
            // effect when they recompute speed.
            npc.StatusEffectsList.Add(effect);
            OnStart(npc, effect);
            // Recomputed again for kinds whose OnStart removes nothing, so the new effect's factor
            // always takes hold.
            UpdateSpeedModifier(npc);
        }

        public static void RemoveByTid(NpcBase npc, StatusEffectData.EffectTidE tid)
        {
            // Removes every entry of the kind and then recomputes speed; no expiry action runs.
            npc.StatusEffectsList.RemoveAll(e => e.Tid == tid);
            UpdateSpeedModifier(npc);
        }

        /// <summary>
        /// Removes only the oldest effect of the kind.
        /// </summary>
        public static void RemoveInTurn(NpcBase npc, StatusEffectData.EffectTidE tid)
        {
            // GetInList returns the first match, which is the earliest added because new effects
            // are appended.
            var effect = GetInList(npc, tid);
            if (effect != null)
            {
                npc.StatusEffectsList.Remove(effect);
                UpdateSpeedModifier(npc);
            }
        }

        public static StatusEffectData GetInList(NpcBase npc, StatusEffectData.EffectTidE tid)
        {
            // Null when the character has no effect of the kind.
            return npc.StatusEffectsList.FirstOrDefault(e => e.Tid == tid);
        }

        public static void ProcessNpcEffect(NpcBase npc)
        {
            // Walks a copy because Tick and the countdown remove entries from the live list during
            // the loop, which would otherwise break the enumeration.
            foreach (var effect in npc.StatusEffectsList.ToList())
            {
                // Tick runs before the countdown, so an effect added with Duration 2 ticks twice:
                // once on the update it drops to 1, and once on the update it drops to 0 and
                // expires.
                Tick(npc, effect);
                // Durations of -1 or 0 skip the countdown, so those effects stay until they are
                // removed.
                if (effect.Duration > 0)
                {
                    effect.Duration--;
                    // When Remove returns false, the effect already left the list this update (for
                    // example through exhaustion in Tick), so its speed update and expiry action
                    // are skipped.
                    if (effect.Duration == 0 && npc.StatusEffectsList.Remove(effect))
                    {
                        // Speed is recomputed before OnExpire, so Kill or WakeNpc already see the
                        // factor without this effect.
                        UpdateSpeedModifier(npc);
                        OnExpire(npc, effect);
                    }
                }
            }

            // Exhaustion ends once the charge has partly come back.
            if (npc.StatusData.IsExhausted)
            {
                // Runs on every update while exhausted, on top of any recovery effect's own tick.
                npc.ParamsData.ChangeExhaustedCharge(SPRINT_SLOW_RECOVER);
                if (npc.ParamsData.GetSprintCharge() >= EXHAUSTED_END_CHARGE)
                {
                    npc.StatusData.IsExhausted = false;
                    // Ends the exhaustion that Tick sets when the sprint charge runs out; the
                    // matching get-down animation was started there.
                    npc.LaunchAnimation(NpcBase.AnimationTypeE.ExhaustedGetUp);
                }
            }
        }

        /// <summary>
        /// Runs only when a kind the character does not have yet is added, never on a refresh.
        /// </summary>
        private static void OnStart(NpcBase npc, StatusEffectData effect)
        {
            switch (effect.Tid)
            {
                case StatusEffectData.EffectTidE.Invisible:
                    npc.StatusData.Invisible = true;
                    break;
                case StatusEffectData.EffectTidE.MassacreMode:
                    npc.StatusData.IsMassacreMode = true;
                    // Starts the meter full; Tick then scales it down with the remaining Duration.
                    npc.StatusData.MassacreTimeVal = 100;
                    break;
                case StatusEffectData.EffectTidE.Poisoned:
                    npc.StatusData.IsPoisoned = true;
                    if (npc.BaseAiComp != null)
                    {
                        // Only characters with an AI component get the poison behaviour tree; the
                        // flag is set either way.
                        BehaviourController.LoadAndRunTree(npc.BaseAiComp, BehaviourController.TreeBehE.PoisonDemag);
                    }
                    break;
                case StatusEffectData.EffectTidE.SprintRun:
                case StatusEffectData.EffectTidE.Rapid:
                    // A sprint-type effect drops every recovery and slowdown effect, and the case
                    // below drops sprint effects, so the two groups never coexist; these removals
                    // run no expiry action.
                    RemoveByTid(npc, StatusEffectData.EffectTidE.SprintRecover);
                    RemoveByTid(npc, StatusEffectData.EffectTidE.SprintSlowRecover);
                    RemoveByTid(npc, StatusEffectData.EffectTidE.Slowdown);
                    break;
                case StatusEffectData.EffectTidE.SprintRecover:
                case StatusEffectData.EffectTidE.SprintSlowRecover:
                case StatusEffectData.EffectTidE.Slowdown:
                    RemoveByTid(npc, StatusEffectData.EffectTidE.SprintRun);
                    RemoveByTid(npc, StatusEffectData.EffectTidE.Rapid);
                    break;
            }
        }

        /// <summary>
        /// Called once per update for every effect, before its countdown.
        /// </summary>
        private static void Tick(NpcBase npc, StatusEffectData effect)
        {
            switch (effect.Tid)
            {
                case StatusEffectData.EffectTidE.SprintRun:
                case StatusEffectData.EffectTidE.Rapid:
                    npc.ParamsData.ChangeExhaustedCharge(-SPRINT_RUN_COST);
                    if (npc.ParamsData.GetSprintCharge() <= 0)
                    {
                        npc.StatusData.IsExhausted = true;
                        npc.StatusData.IsSprinting = false;
                        npc.LaunchAnimation(NpcBase.AnimationTypeE.ExhaustedGetDown);
                        // The effect leaves the list as soon as the charge runs out, so
                        // ProcessNpcEffect then finds it gone and skips its expiry action.
                        npc.StatusEffectsList.Remove(effect);
                        UpdateSpeedModifier(npc);
                    }
                    break;
                case StatusEffectData.EffectTidE.SprintRecover:
                    npc.ParamsData.ChangeExhaustedCharge(SPRINT_RECOVER);
                    break;
                case StatusEffectData.EffectTidE.SprintSlowRecover:
                case StatusEffectData.EffectTidE.Slowdown:
                    npc.ParamsData.ChangeExhaustedCharge(SPRINT_SLOW_RECOVER);
                    break;
                case StatusEffectData.EffectTidE.MassacreMode:
                    // Maps remaining time onto 0 to 100: with 600 left it is 100 and with 300 left
                    // it is 50. Integer division truncates, so 5 left gives 500 / 600 = 0.
                    npc.StatusData.MassacreTimeVal = effect.Duration * 100 / StatusEffectData.MASSACRE_DURATION;
                    break;
                case StatusEffectData.EffectTidE.SawTouch:
                    // The running saw hits whoever it touches every 10 updates.
                    if (effect.Duration % 10 == 0)
                    {
                        // Duration starts at 600 and the tick comes before the countdown, so the
                        // first hit lands on the first tick (600 % 10 == 0) and then every 10
                        // updates.
                        DamageController.PlayDamageInPosition(npc.GetReyCastPosition(), npc.CurrWeapon, npc);
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs only for effects whose countdown reached zero; removals through the Remove methods
        /// or through exhaustion skip it.
        /// </summary>
        private static void OnExpire(NpcBase npc, StatusEffectData effect)
        {
            switch (effect.Tid)
            {
                case StatusEffectData.EffectTidE.Stun:
                    // A character that died while stunned is not woken.
                    if (!npc.StatusData.IsDead)
                    {
                        npc.WakeNpc();
                    }
                    break;
                case StatusEffectData.EffectTidE.Drown:
                    // Kills only if IsDrowing is still set when the timer ends; if the flag was
                    // cleared first, the effect runs out with no harm.
                    if (npc.StatusData.IsDrowing && !npc.StatusData.IsDead)
                    {
                        npc.StatusData.KilledWithAccident = true;
                        npc.Kill();
                    }
                    break;
                case StatusEffectData.EffectTidE.Poisoned:
                    // An effect that runs its full 400 updates always kills a living character;
                    // only removal before expiry spares it.
                    npc.StatusData.IsPoisoned = false;
                    if (!npc.StatusData.IsDead)
                    {
                        npc.StatusData.KilledWithAccident = true;
                        npc.Kill();
                    }
                    break;
                case StatusEffectData.EffectTidE.Invisible:
                    npc.StatusData.Invisible = false;
                    break;
                case StatusEffectData.EffectTidE.MassacreMode:
                    npc.StatusData.IsMassacreMode = false;
                    npc.StatusData.MassacreTimeVal = 0;
                    break;
            }
        }

        private static void UpdateSpeedModifier(NpcBase npc)
        {
            // Multiplies every effect's factor, starting from 1, so factors compound: Overweighten
            // with SprintRun gives 0.6 × 1.7 = 1.02, and an empty list gives 1.
            npc.ParamsData.SpeedModifier = npc.StatusEffectsList.Aggregate(1f, (m, e) => m * e.GetSpeedModifier());
        }
    }
}
