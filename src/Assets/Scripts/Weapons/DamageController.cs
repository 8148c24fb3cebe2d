/*
 * PlayDamageInPosition is the entry point. GetVictims gathers npcs from a physics sphere, filters
 * them through CanBeHit and an optional line-of-sight test, and sorts them nearest first. Each
 * victim then goes to Kill, a randomised stun or Blind according to DamageType, after which the
 * sound plays and the weapon's instances spawn. AvailableVictim and CanReachNpc run the same query
 * only to test a hit. Spawned instances stay in one static list until DestroyAllWeaponInst
 * destructs them.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Npc;
using UnityEngine;

namespace Assets.Scripts.Weapons
{
    /// <summary>
    /// Deals a weapon's damage at a point: the npcs within its radius on its layer mask, minus its
    /// MaskId, the attacker, the immune and (with CheckRaytrace) those behind an obstacle, get killed,
    /// stunned or blinded (the nearest only for a single-target weapon). It fills LastVictim,
    /// VictimsCount and KilledCount, runs OnKillList per kill and spawns the weapon's instances.
    /// </summary>
    public static class DamageController
    {
        /// <summary>
        /// Delay handed to FrameCreator.AddDelayedTask before a blinded npc's IsBlinded flag is
        /// cleared.
        /// </summary>
        private const int BLIND_TIME = 300;

        /// <summary>
        /// Filled only by CreateWeaponInst and emptied only by DestroyAllWeaponInst; it holds
        /// instances from every weapon and every call.
        /// </summary>
        private static readonly List<WeaponInstBase> _weaponInstList = new List<WeaponInstBase>();

        /// <summary>
        /// Weapon types that CanBeHit refuses against an npc with MeleeWeaponsImmune.
        /// </summary>
        private static readonly Weapon.WeaponTypeE[] _meleeWeapons =
        {
            Weapon.WeaponTypeE.Knife, Weapon.WeaponTypeE.Fist, Weapon.WeaponTypeE.StunBaton,
            Weapon.WeaponTypeE.GirlStunAttack, Weapon.WeaponTypeE.Sword, Weapon.WeaponTypeE.Saw,
            Weapon.WeaponTypeE.SingleMeeleSpecial, Weapon.WeaponTypeE.HibernationAttack
        };

        /// <summary>
        /// Weapon types that CanBeHit refuses against an npc with FireImmune.
        /// </summary>
        private static readonly Weapon.WeaponTypeE[] _fireWeapons =
        {
            Weapon.WeaponTypeE.FireInRooms, Weapon.WeaponTypeE.FireBarrelExplosion
        };

        /// <summary>
        /// Weapons that also take dead bodies (to hide them).
        /// </summary>
        private static readonly Weapon.WeaponTypeE[] _bodyWeapons =
        {
            Weapon.WeaponTypeE.HideBody, Weapon.WeaponTypeE.KillAndHideBody,
            Weapon.WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody
        };

        public static void PlayDamageInPosition(Vector3 position, Weapon weapon, NpcBase attacker = null)
        {
            // LastVictim and KilledCount restart on every call, while VictimsCount is only
            // incremented here, so it keeps adding up across calls.
            weapon.LastVictim = null;
            weapon.KilledCount = 0;
            List<NpcBase> victims = GetVictims(weapon, position, attacker);
            if (weapon.SingleTarget)
            {
                // GetVictims returns the list nearest first, so this keeps the closest npc.
                victims = victims.Take(1).ToList();
            }
            foreach (NpcBase victim in victims)
            {
                weapon.LastVictim = victim;
                weapon.VictimsCount++;
                if (weapon.DamageType == Weapon.DamageTypeE.Damage)
                {
                    Kill(weapon, victim);
                }
                else if (weapon.DamageType == Weapon.DamageTypeE.Stun)
                {
                    // With integer arguments Random.Range leaves out its upper bound, so the +1
                    // lets the full RandRange be reached: StunTime 100 and RandRange 20 give 80 to
                    // 120.
                    victim.BaseAiComp.StoonNpc(weapon.StunTime + Random.Range(-weapon.RandRange, weapon.RandRange + 1));
                }
                else if (weapon.DamageType == Weapon.DamageTypeE.Smoke)
                {
                    Blind(victim);
                }
            }
            // An area weapon always sounds (a blast); a single-target one only when it hits.
            if (weapon.LastVictim != null || !weapon.SingleTarget)
            {
                AudioController.Instance.PlayAudio(weapon.SoundString, AudioController.ChannelTypeE.Weapons);
                AudioController.Instance.SetSoundProps(weapon.SoundString, position, 100, 50);
            }
            // Instances spawn on every call, even when nothing was hit, each taking the weapon's
            // MaskId.
            foreach (WeaponInstDescriptior descriptor in weapon.InstList)
            {
                CreateWeaponInst(descriptor, position, weapon.MaskId);
            }
        }

        /// <summary>
        /// The npc the weapon would hit at the point (the nearest), or null.
        /// </summary>
        public static NpcBase AvailableVictim(Weapon weapon, Vector3 position, NpcBase attacker = null)
        {
            // Unlike PlayDamageInPosition, this changes nothing on the weapon.
            return GetVictims(weapon, position, attacker).FirstOrDefault();
        }

        /// <summary>
        /// Whether the attacker's current weapon, swung where the attacker stands, would hit the npc.
        /// </summary>
        public static bool CanReachNpc(NpcBase attacker, NpcBase npc)
        {
            // The whole victim list is searched, not just its first entry, so for a SingleTarget
            // weapon this is true for an npc that PlayDamageInPosition would pass over for a
            // nearer one.
            return GetVictims(attacker.CurrWeapon, attacker.GetReyCastPosition(), attacker).Contains(npc);
        }

        public static void DestroyAllWeaponInst()
        {
            // Instances whose Clip is already gone are skipped, but every entry leaves the list.
            foreach (WeaponInstBase inst in _weaponInstList)
            {
                if (inst.Clip != null)
                {
                    inst.Destruct();
                }
            }
            _weaponInstList.Clear();
        }

        private static List<NpcBase> GetVictims(Weapon weapon, Vector3 position, NpcBase attacker)
        {
            var victims = new List<NpcBase>();
            // One npc can own several colliders inside the sphere; the Contains check keeps it
            // from being added twice.
            foreach (Collider col in Physics.OverlapSphere(position, weapon.Radius, weapon.LayerMaskParams))
            {
                NpcBase npc = NpcController.GetNpcFromObject(col.gameObject);
                if (npc == null || npc == attacker || victims.Contains(npc) ||
                    weapon.MaskId.Contains(npc.GetinstId()) || !CanBeHit(weapon, npc))
                {
                    continue;
                }
                if (weapon.CheckRaytrace && IsBehindObstacle(position, npc, weapon.LayerMaskParams))
                {
                    continue;
                }
                victims.Add(npc);
            }
            // Distance uses x and y only, since the Vector3 positions convert to Vector2 and lose
            // z: an npc at (3, 4, 9) from a point at the origin counts as 5 away. Ties keep
            // collider order, as OrderBy is stable.
            return victims.OrderBy(npc => Vector2.Distance(npc.GetReyCastPosition(), position)).ToList();
        }

        private static bool CanBeHit(Weapon weapon, NpcBase npc)
        {
            // A dead npc is judged only by weapon type: immunities and status checks are skipped,
            // and only the body weapons take it.
            if (npc.StatusData.IsDead)
            {
                return _bodyWeapons.Contains(weapon.WeaponType);
            }
            if (_meleeWeapons.Contains(weapon.WeaponType) && IsImmune(npc, StatusEffectData.EffectTidE.MeleeWeaponsImmune) ||
                _fireWeapons.Contains(weapon.WeaponType) && IsImmune(npc, StatusEffectData.EffectTidE.FireImmune) ||
                weapon.WeaponType == Weapon.WeaponTypeE.AcidSmoke && IsImmune(npc, StatusEffectData.EffectTidE.AcidTrapSmokeImmune))
            {
                return false;
            }
            if (weapon.DamageType == Weapon.DamageTypeE.Damage)
            {
                return NpcStatusDataController.CompareToStatus(npc, NpcStatusDataController.StatusE.CanBeKilled);
            }
            if (weapon.DamageType == Weapon.DamageTypeE.Stun)
            {
                return NpcStatusDataController.CompareToStatus(npc, NpcStatusDataController.StatusE.CanBeStunned);
            }
            // Smoke and any other damage type reach every living npc that is not immune.
            return true;
        }

        private static bool IsImmune(NpcBase npc, StatusEffectData.EffectTidE immunity)
        {
            return StatusEffectController.GetInList(npc, immunity) != null;
        }

        /// <summary>
        /// Anything on the mask but an npc between the point and the npc blocks the hit.
        /// </summary>
        private static bool IsBehindObstacle(Vector3 position, NpcBase npc, int mask)
        {
            RaycastHit hit;
            // Only the first collider on the line counts: if it belongs to any npc, even one other
            // than the target, the hit goes through and nothing behind it is checked.
            return Physics.Linecast(position, npc.GetReyCastPosition(), out hit, mask) &&
                   NpcController.GetNpcFromObject(hit.collider.gameObject) == null;
        }

        private static void Kill(Weapon weapon, NpcBase victim)
        {
            // A body is only taken (the caller hides it); it is not killed again.
            if (victim.StatusData.IsDead)
            {
                return;
            }
            // Marked before KillNpc runs, so the flag is already in place when the npc is killed.
            if (weapon.AccidentalKill)
            {
                victim.StatusData.KilledWithAccident = true;
            }
            NpcController.KillNpc(victim);
            weapon.KilledCount++;
            if (weapon.BloodSplash)
            {
                victim.StartBloodSmashEmmiter();
            }
            // Random.Range(0, 100) yields 0 to 99, so PercentToHideBody 30 hides on 30 of 100
            // draws, 0 never, and 100 or more always.
            if (Random.Range(0, 100) < weapon.PercentToHideBody)
            {
                victim.BaseAiComp.HideBody();
            }
            // The player's death scores nothing.
            if (victim.StatusData.IsPlayer)
            {
                return;
            }
            // A copy is iterated, so an action that adds to or removes from OnKillList does not
            // break the loop; the change applies from the next kill.
            foreach (System.Action act in weapon.OnKillList.ToList())
            {
                act();
            }
        }

        private static void Blind(NpcBase victim)
        {
            victim.StatusData.IsBlinded = true;
            FrameCreator.AddDelayedTask(BLIND_TIME, "Blind", () => victim.StatusData.IsBlinded = false);
        }

        private static void CreateWeaponInst(WeaponInstDescriptior descriptor, Vector3 position, List<int> maskId)
        {
            // Any behaviour other than ThrowableObject gets a slick.
            WeaponInstBase inst = descriptor.InstBehaviour == Weapon.WeaponInstBehaviourE.ThrowableObject
                ? (WeaponInstBase)new WeaponInstThrowable()
                : new WeaponInstSlick();
            inst.Create(descriptor);
            // An instance that made no Clip is dropped: it is neither positioned nor tracked for
            // DestroyAllWeaponInst.
            if (inst.Clip == null)
            {
                return;
            }
            inst.AddMaskToWeapon(maskId);
            inst.Clip.transform.position = position + (Vector3)descriptor.InstPostitionOffset;
            _weaponInstList.Add(inst);
        }
    }
}
