/*
 * Builds a weapon's damage profile from a WeaponTypeE. Field initializers set the defaults: stun
 * damage, radius 0, a single target, layer mask 512 and the S_KNIFE1 sound. The constructor then
 * runs one branch of an if-else chain, which overwrites those values for the given type. Four
 * types also create a WeaponInstDescriptior and add it to InstList. Each such descriptor names
 * another WeaponTypeE, and WeaponInstBase.Create later turns that type into a second Weapon for
 * the spawned object. Destruct empties the three lists the weapon holds. HeckFallIn is the only
 * type with no branch, so it keeps every default.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Npc;
using UnityEngine;

namespace Assets.Scripts.Weapons
{
    public class Weapon
    {
        /// <summary>
        /// This is the kind of effect the weapon applies. A type with no branch keeps Stun.
        /// </summary>
        public enum DamageTypeE
        {
            No,
            Stun,
            Damage,
            Smoke
        }

        public enum ReachTypeE
        {
            Melee,
            AreaSplash
        }

        /// <summary>
        /// WeaponInstBase.Create loads "Weapons/" plus the member's name, so renaming a member
        /// changes which resource is loaded.
        /// </summary>
        public enum WeaponInstPathE
        {
            OilSlickInst,
            WaterSlickInst,
            ElectricitySlickInst,
            GrenadeInst,
            SmokeGrenadeInst,
        }

        /// <summary>
        /// WeaponInstDescriptior.ConstructInst sets this. Oil and water slicks keep Classic.
        /// </summary>
        public enum WeaponInstBehaviourE
        {
            Classic,
            WaterSlickWithElectricity,
            ThrowableObject
        }

        /// <summary>
        /// StunWithWaterSpot, KillElectricWithWaterSpot, ThrowGrenade and ThrowGrenadeSmokeNinja
        /// create an instance. The StunningSlick, KillingSlick, GroupStunning and BlindingSmoke
        /// profiles their descriptors name then become the stats of those spawned objects. None of
        /// those four target types creates an instance itself, so the chain stops after one level.
        /// </summary>
        public enum WeaponTypeE
        {
            Knife,
            Fist,
            StunBaton,
            OilSlick,
            TreeFall,
            GasExplosion,
            Bookshelf,
            StunWithWaterSpot,
            KillElectricWithWaterSpot,
            StunningSlick,
            KillingSlick,
            HeckFallIn,
            KillAndHideBody,
            HideBody,
            FireBarrelExplosion,
            BombExplosion,
            InflictDamage,
            KillAndHideBodyAfterFallAndCarriedBody,
            KillingHorse,
            InflictDamageAccidentReportedCovered,
            GroupStunning,
            Sword,
            SingleMeeleSpecial,
            ThrowGrenade,
            ThrowGrenadeSmokeNinja,
            FireInRooms,
            BlindingSmoke,
            AcidSmoke,
            GirlStunAttack,
            Saw,
            HibernationAttack,
            TankFire,
        };

        /// <summary>
        /// Knife, Sword, Saw and SingleMeeleSpecial set 1000, every other damaging type sets 100,
        /// and every remaining type keeps 0.
        /// </summary>
        public int DamageVal = 0;
        /// <summary>
        /// Radius values set by the constructor run from 10 (HideBody) to 120 (GasExplosion and
        /// ThrowGrenadeSmokeNinja). Types that set no value, such as ThrowGrenade and
        /// KillElectricWithWaterSpot, keep 0.
        /// </summary>
        public int Radius = 0;
        /// <summary>
        /// This is set by the stun types and by Knife (400). HibernationAttack's 36000 is the
        /// largest value, and GroupStunning's is 1400.
        /// </summary>
        public int StunTime = 0;
        /// <summary>
        /// Only GroupStunning sets this, to 100. Every other type keeps 0.
        /// </summary>
        public int RandRange = 0;
        /// <summary>
        /// The constructor sets none of these counters. They start at 0 on each new Weapon, and
        /// Destruct does not reset them.
        /// </summary>
        public int VictimsCount = 0;
        public int VictimsDifferenceCount = 0;
        public int KilledCount = 0;
        /// <summary>
        /// Only Saw sets this, to 30.
        /// </summary>
        public int PercentToHideBody = 0;
        public NpcBase LastVictim = null;
        /// <summary>
        /// WeaponInstBase.AddMaskToWeapon replaces this with the caller's own list, so Destruct's
        /// Clear would then empty that caller's list as well.
        /// </summary>
        public List<int> MaskId = new List<int>();

        /// <summary>
        /// This stays true for types that do not set it, such as Knife, Fist and ThrowGrenade.
        /// Sword and the area types set it to false.
        /// </summary>
        public bool SingleTarget = true;
        public WeaponTypeE WeaponType;
        /// <summary>
        /// The constructor adds at most one descriptor, and only for the four instance-creating
        /// types. For every other type the list stays empty.
        /// </summary>
        public List<WeaponInstDescriptior> InstList = new List<WeaponInstDescriptior>();
        public List<System.Action> OnKillList = new List<System.Action>();
        /// <summary>
        /// This is the same descriptor that was added to InstList. It is null for the other types,
        /// and Destruct leaves it in place.
        /// </summary>
        private WeaponInstDescriptior instDescriptior;
        public bool CheckRaytrace = false;
        /// <summary>
        /// The stun slicks, GroupStunning, HibernationAttack and the melee weapons other than
        /// SingleMeeleSpecial leave this false. BlindingSmoke sets false explicitly.
        /// </summary>
        public bool AccidentalKill = false;
        /// <summary>
        /// Only Saw sets this to true.
        /// </summary>
        public bool BloodSplash = false;

        /// <summary>
        /// Knife, Fist, StunBaton, GirlStunAttack, Sword, Saw and the unhandled HeckFallIn keep
        /// 512. Every other branch sets 6656.
        /// </summary>
        public int LayerMaskParams = 512;
        /// <summary>
        /// This is read from AudioController.Instance on every construction, before the constructor
        /// body runs, so that instance must already exist. Silent types replace it with a
        /// two-element array of empty strings.
        /// </summary>
        public string[] SoundString = AudioController.Instance.S_KNIFE1;
        /// <summary>
        /// No branch changes this, so every weapon built here is Melee.
        /// </summary>
        public ReachTypeE ReachType = ReachTypeE.Melee;
        public DamageTypeE DamageType = DamageTypeE.Stun;
        private Vector2 instPostitionModificator = Vector2.zero;

        /// <summary>
        /// The default argument new Vector2() is the zero vector. The chain compares weaponType
        /// with each member in turn and runs at most one branch.
        /// </summary>
        public Weapon(WeaponTypeE weaponType, Vector2 instPostitionModificator = new Vector2())
        {
            WeaponType = weaponType;
            this.instPostitionModificator = instPostitionModificator;
            if (weaponType == WeaponTypeE.Knife)
            {
                // Knife is the only type that sets both a Damage type and a StunTime.
                DamageType = DamageTypeE.Damage;
                DamageVal = 1000;
                StunTime = 400;
                Radius = 20;
                SoundString = AudioController.Instance.S_KNIFE_KILL;
            }
            else if (weaponType == WeaponTypeE.StunBaton)
            {
                DamageType = DamageTypeE.Stun;
                StunTime = 500;
                Radius = 25;
                SoundString = AudioController.Instance.S_BATON_HIT;
            }
            else if (weaponType == WeaponTypeE.GirlStunAttack)
            {
                DamageType = DamageTypeE.Stun;
                StunTime = 500;
                Radius = 20;
                SoundString = AudioController.Instance.S_BATON_HIT;
            }
            else if (weaponType == WeaponTypeE.Fist)
            {
                DamageType = DamageTypeE.Stun;
                StunTime = 350;
                Radius = 15;
                SoundString = AudioController.Instance.S_KNIFE1;
            }
            else if (weaponType == WeaponTypeE.TreeFall)
            {
                // TreeFall, GasExplosion, Bookshelf, FireBarrelExplosion and BombExplosion share
                // one profile: damage 100, many targets, a raytrace check and an accidental kill.
                // They differ only in Radius and sound.
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 65;
                CheckRaytrace = true;
                SingleTarget = false;
                AccidentalKill = true;
                SoundString = AudioController.Instance.S_BROKEN_GLASS;
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.GasExplosion)
            {
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 120;
                CheckRaytrace = true;
                SingleTarget = false;
                AccidentalKill = true;
                SoundString = AudioController.Instance.S_EXPLOSION_GAS;
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.BlindingSmoke)
            {
                // Smoke does no damage. This is the profile the SmokeGrenadeInst descriptor gives
                // to the smoke grenade's spawned object, with radius 60 against the thrower's 120.
                DamageType = DamageTypeE.Smoke;
                DamageVal = 0;
                Radius = 60;
                CheckRaytrace = true;
                SingleTarget = false;
                AccidentalKill = false;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.Bookshelf)
            {
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 60;
                CheckRaytrace = true;
                SingleTarget = false;
                AccidentalKill = true;
                SoundString = AudioController.Instance.S_CABINET_BODY;
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.OilSlick)
            {
                // OilSlick and StunningSlick hold identical values. The OilSlickInst and
                // WaterSlickInst descriptors point to them respectively.
                DamageType = DamageTypeE.Stun;
                StunTime = 800;
                Radius = 25;
                CheckRaytrace = true;
                SingleTarget = false;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.StunningSlick)
            {
                DamageType = DamageTypeE.Stun;
                StunTime = 800;
                Radius = 25;
                CheckRaytrace = true;
                SingleTarget = false;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.KillingSlick)
            {
                // These values become the stats of the ElectricitySlickInst object that
                // KillElectricWithWaterSpot creates.
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 25;
                CheckRaytrace = true;
                SingleTarget = false;
                SoundString = new[] {string.Empty, string.Empty};
                AccidentalKill = true;
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.StunWithWaterSpot)
            {
                DamageType = DamageTypeE.Stun;
                StunTime = 1000;
                Radius = 25;
                CheckRaytrace = true;
                SingleTarget = false;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;

                // The descriptor's DamageType is StunningSlick, so the spawned slick stuns for
                // 800. The weapon itself stuns for 1000.
                instDescriptior = WeaponInstDescriptior.ConstructInst(WeaponInstPathE.WaterSlickInst);
                InstList.Add(instDescriptior);

                // Code placed after the chain would not run for this type, nor for the other three
                // types that return after adding a descriptor.
                return;
            }
            else if (weaponType == WeaponTypeE.KillElectricWithWaterSpot)
            {
                // This weapon keeps Radius and StunTime at 0. Its damage values sit in the
                // KillingSlick profile that its ElectricitySlickInst descriptor names.
                DamageType = DamageTypeE.No;
                CheckRaytrace = true;
                SingleTarget = true;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
                AccidentalKill = true;
                instDescriptior = WeaponInstDescriptior.ConstructInst(WeaponInstPathE.ElectricitySlickInst);
                InstList.Add(instDescriptior);

                return;
            }
            else if (weaponType == WeaponTypeE.KillAndHideBody)
            {
                // KillAndHideBody, KillAndHideBodyAfterFallAndCarriedBody, FireInRooms, AcidSmoke,
                // InflictDamage, KillingHorse and InflictDamageAccidentReportedCovered all skip
                // the raytrace check, deal 100 and kill accidentally. Only Radius (15 or 25) and
                // SingleTarget differ between them.
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 25;
                CheckRaytrace = false;
                SingleTarget = true;
                AccidentalKill = true;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody)
            {
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 15;
                CheckRaytrace = false;
                SingleTarget = true;
                AccidentalKill = true;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.FireInRooms)
            {
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 15;
                CheckRaytrace = false;
                SingleTarget = false;
                AccidentalKill = true;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.AcidSmoke)
            {
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 15;
                CheckRaytrace = false;
                SingleTarget = false;
                AccidentalKill = true;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.HideBody)
            {
                // HideBody has no damage and the smallest set radius, 10, yet unlike
                // KillAndHideBody it checks the raytrace.
                DamageType = DamageTypeE.No;
                DamageVal = 0;
                Radius = 10;
                CheckRaytrace = true;
                SingleTarget = true;
                AccidentalKill = true;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.FireBarrelExplosion)
            {
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 40;
                CheckRaytrace = true;
                SingleTarget = false;
                AccidentalKill = true;
                SoundString = AudioController.Instance.S_EXPLOSION_GAS;
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.BombExplosion)
            {
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 100;
                CheckRaytrace = true;
                SingleTarget = false;
                AccidentalKill = true;
                SoundString = AudioController.Instance.S_EXPLOSION_GAS;
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.InflictDamage)
            {
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 25;
                CheckRaytrace = false;
                SingleTarget = false;
                AccidentalKill = true;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.KillingHorse)
            {
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 25;
                CheckRaytrace = false;
                SingleTarget = false;
                AccidentalKill = true;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.InflictDamageAccidentReportedCovered)
            {
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 25;
                CheckRaytrace = false;
                SingleTarget = false;
                AccidentalKill = true;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.GroupStunning)
            {
                // These become the stats of the GrenadeInst object that ThrowGrenade creates. Only
                // GroupStunning sets RandRange.
                DamageType = DamageTypeE.Stun;
                StunTime = 1400;
                RandRange = 100;
                Radius = 100;
                CheckRaytrace = true;
                SingleTarget = false;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.Sword)
            {
                // Unlike Knife, Sword can hit several targets and sets no StunTime.
                DamageType = DamageTypeE.Damage;
                DamageVal = 1000;
                Radius = 20;
                SingleTarget = false;
                SoundString = AudioController.Instance.S_SWORD_HIT;
            }
            else if (weaponType == WeaponTypeE.Saw)
            {
                // Saw is the only type with PercentToHideBody and BloodSplash.
                DamageType = DamageTypeE.Damage;
                DamageVal = 1000;
                Radius = 25;
                PercentToHideBody = 30;
                SingleTarget = true;
                BloodSplash = true;
                SoundString = AudioController.Instance.S_CHAINSAW_KILL;
            }
            else if (weaponType == WeaponTypeE.SingleMeeleSpecial)
            {
                DamageType = DamageTypeE.Damage;
                DamageVal = 1000;
                Radius = 20;
                AccidentalKill = true;
                SoundString = AudioController.Instance.S_BATON_HIT;
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.ThrowGrenade)
            {
                // The thrower deals no damage and keeps Radius 0. Its effect comes from the
                // GroupStunning weapon built for the GrenadeInst object.
                DamageType = DamageTypeE.No;
                AccidentalKill = true;
                SoundString = AudioController.Instance.S_BATON_HIT;
                LayerMaskParams = 6656;

                instDescriptior = WeaponInstDescriptior.ConstructInst(WeaponInstPathE.GrenadeInst);
                InstList.Add(instDescriptior);

                return;
            }
            else if (weaponType == WeaponTypeE.ThrowGrenadeSmokeNinja)
            {
                DamageType = DamageTypeE.No;
                AccidentalKill = true;
                Radius = 120;
                SoundString = AudioController.Instance.S_BATON_HIT;
                LayerMaskParams = 6656;
                instDescriptior = WeaponInstDescriptior.ConstructInst(WeaponInstPathE.SmokeGrenadeInst);
                InstList.Add(instDescriptior);

                return;
            }
            else if (weaponType == WeaponTypeE.TankFire)
            {
                // These values match KillingSlick exactly.
                DamageType = DamageTypeE.Damage;
                DamageVal = 100;
                Radius = 25;
                CheckRaytrace = true;
                SingleTarget = false;
                SoundString = new[] {string.Empty, string.Empty};
                AccidentalKill = true;
                LayerMaskParams = 6656;
            }
            else if (weaponType == WeaponTypeE.HibernationAttack)
            {
                DamageType = DamageTypeE.Stun;
                StunTime = 36000;
                Radius = 25;
                CheckRaytrace = false;
                SingleTarget = true;
                SoundString = new[] {string.Empty, string.Empty};
                LayerMaskParams = 6656;
            }
        }

        /// <summary>
        /// Scalar fields, LastVictim and instDescriptior are left as they are. Only the three lists
        /// are emptied.
        /// </summary>
        public void Destruct()
        {
            OnKillList.Clear();
            InstList.Clear();
            MaskId.Clear();
        }
    }
}
