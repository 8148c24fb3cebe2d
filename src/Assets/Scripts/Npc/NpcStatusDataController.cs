/*
 * Answers yes-or-no questions about a character by combining its NpcStatusData flags, and sets
 * flags to match the behaviour tree it runs. CompareToStatus first derives two shared states: down
 * means dead, stunned or drunk asleep, and awake means neither down nor arrested. It then tests
 * the flags for the asked status. GetFirstWithStatus applies that test across a list, and
 * UpdateStatusToBehaviour only ever writes flags.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Npc
{
    /// <summary>
    /// Named checks over a character's status flags, and the flags each behaviour tree sets.
    /// </summary>
    public static class NpcStatusDataController
    {
        public enum StatusE
        {
            CanBeKilled,
            CanSearchBodies,
            CanBeFoundAsBody,
            CanBeFoundAsKiller,
            CanBeInvetigated,
            CanAggressionToNpc,
            CanBeArrested,
            CanBePickedByPlayer,
            PlayerCanPickBody,
            CanUseUObject,
            IsCarriedByPlayer,
            ReportedButNotCovered,
            CanBeStunned,
            CanBeSummonedByDance,
            CanSeeOtherNpc,
            CanShowSuspicion,
            CanBePoisioned,
            CanPointToKiller
        }

        /// <summary>
        /// False for a null character or one without status data.
        /// </summary>
        public static bool CompareToStatus(NpcBase npc, StatusE status)
        {
            if (npc == null || npc.StatusData == null)
            {
                return false;
            }
            var s = npc.StatusData;
            // Example: a stunned character is down and not awake, so CanBeStunned and
            // CanSearchBodies fail while CanBeFoundAsBody and CanBePickedByPlayer can pass.
            var down = s.IsDead || s.IsStuned || s.IsDrunkSleep;
            // Arrest is not down but also not awake, so an arrested character can neither act nor
            // be found as a body.
            var awake = !down && !s.IsArrested;
            switch (status)
            {
                case StatusE.CanBeKilled:
                    // Stunned and sleeping characters stay killable; only death, arrest or
                    // IsKillable false rules it out.
                    return s.IsKillable && !s.IsDead && !s.IsArrested;
                case StatusE.CanSearchBodies:
                    return s.CanSearchBodies && awake && !s.IsBlinded && s.CarryingNpc == null;
                case StatusE.CanBeFoundAsBody:
                    // A body whose clip object is missing or inactive in the hierarchy cannot be
                    // found.
                    return down && !s.IsPlayer && !s.IsCovered && !s.IsArrested && npc.GetNpcCompsData().Clip != null &&
                           npc.GetNpcCompsData().Clip.activeInHierarchy;
                case StatusE.CanBeFoundAsKiller:
                    return awake && !s.IsCovered;
                case StatusE.CanBeInvetigated:
                    return down && !s.IsCovered && !s.UnderInvestigation;
                case StatusE.CanAggressionToNpc:
                    return awake && !s.IsPlayer && !s.IsSpecial && !s.IsStatic && !s.IsCreature && !s.IsCallingCops &&
                           s.CarriedBody == null && s.CarryingNpc == null;
                case StatusE.CanBeArrested:
                    // Does not require awake, so a stunned or sleeping character can still be
                    // arrested.
                    return !s.IsDead && !s.IsArrested && !s.IsSpecial;
                case StatusE.CanBePickedByPlayer:
                    return down && !s.IsPlayer && !s.IsStatic && !s.IsCovered && !s.IsArrested && s.CarryingNpc == null;
                case StatusE.PlayerCanPickBody:
                    return s.CanCarryBody && s.CarriedBody == null && awake && !s.IsExhausted;
                case StatusE.CanUseUObject:
                    return awake && !s.IsExhausted && !s.IsHandcuffs;
                case StatusE.IsCarriedByPlayer:
                    // Reads the carrier's own status data.
                    return s.CarryingNpc != null && s.CarryingNpc.StatusData.IsPlayer;
                case StatusE.ReportedButNotCovered:
                    // Only dead bodies count here, not stunned or sleeping ones.
                    return s.IsDead && s.IsReportedToCops && !s.IsCovered && s.CarryingNpc == null;
                case StatusE.CanBeStunned:
                    return s.IsStunable && awake;
                case StatusE.CanBeSummonedByDance:
                    return s.CanReactToDance && awake && !s.IsPlayer && !s.IsSpecial && !s.IsStatic && !s.IsAlerted &&
                           !s.IsCallingCops && s.CarryingNpc == null;
                case StatusE.CanSeeOtherNpc:
                    return awake && !s.IsPlayer && !s.IsBlinded;
                case StatusE.CanShowSuspicion:
                    return !s.IsPlayer && !s.IsDead && !s.IsArrested && s.CanModifySusp;
                case StatusE.CanBePoisioned:
                    return !s.IsPlayer && !s.IsDead && !s.IsArrested && !s.IsPoisoned;
                case StatusE.CanPointToKiller:
                    return awake && !s.IsPlayer && !s.IsSpecial && !s.IsStatic && !s.IsHandcuffs && s.CarryingNpc == null;
            }
            // Reached only for a value outside the enum, which gives false.
            return false;
        }

        public static NpcBase GetFirstWithStatus(List<NpcBase> list, StatusE status)
        {
            // Returns the first list entry that passes the check, or null when none does; null
            // entries simply fail the check.
            return list.FirstOrDefault(e => CompareToStatus(e, status));
        }

        /// <summary>
        /// Runs after ResetToDefaultStatusParams, so a tree sets again the flags it stands for.
        /// </summary>
        public static void UpdateStatusToBehaviour(NpcStatusData data, BehaviourController.TreeBehE tree)
        {
            // Trees not listed leave every flag as it was; no case here ever clears IsAlerted,
            // InLove or IsPoisoned.
            switch (tree)
            {
                case BehaviourController.TreeBehE.CallCopsBeh:
                    data.IsCallingCops = true;
                    // IsCallingCops also makes the aggression and dance-summon checks fail for
                    // this character.
                    data.CanSearchBodies = false;
                    break;
                case BehaviourController.TreeBehE.RunAwayFromCrimeBeh:
                case BehaviourController.TreeBehE.RunAwayFromPleopleHen:
                case BehaviourController.TreeBehE.RunAwayFromBBQ:
                case BehaviourController.TreeBehE.SuspiciousPanicBeh:
                case BehaviourController.TreeBehE.AggressiveWitness:
                case BehaviourController.TreeBehE.RuntoReportForCop:
                case BehaviourController.TreeBehE.WakeWhileCarriedBeh:
                    data.IsAlerted = true;
                    break;
                case BehaviourController.TreeBehE.AdmirerBeh:
                case BehaviourController.TreeBehE.Admirer2Beh:
                    data.InLove = true;
                    break;
                case BehaviourController.TreeBehE.DanceWatcherBeh:
                    // This makes CanBeSummonedByDance false, so a dance watcher is not summoned
                    // again.
                    data.CanReactToDance = false;
                    break;
                case BehaviourController.TreeBehE.PoisonDemag:
                case BehaviourController.TreeBehE.VomitBeh:
                    // Also makes CanBePoisioned false while set.
                    data.IsPoisoned = true;
                    break;
            }
        }
    }
}
