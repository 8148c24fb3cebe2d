/*
 * Maps each WeaponInstPathE to a descriptor holding the resource path, the WeaponTypeE whose
 * profile the spawned object uses, a behaviour and a position offset. Weapon's constructor calls
 * ConstructInst for four weapon types and stores the result in InstList. WeaponInstBase.Create
 * later reads Path to load the resource and DamageType to build the spawned object's own Weapon.
 */
using UnityEngine;

namespace Assets.Scripts.Weapons
{
    public class WeaponInstDescriptior
    {
        public Weapon.WeaponTypeE DamageType;
        public Weapon.WeaponInstPathE Path;
        /// <summary>
        /// Oil and water slicks keep Classic. The electricity slick and both grenades choose other
        /// behaviours.
        /// </summary>
        public Weapon.WeaponInstBehaviourE InstBehaviour = Weapon.WeaponInstBehaviourE.Classic;
        public Vector2 InstPostitionOffset = new Vector2();

        /// <summary>
        /// Each path gets its resource path and the weapon that resource uses.
        /// </summary>
        public static WeaponInstDescriptior ConstructInst(Weapon.WeaponInstPathE instType)
        {
            var inst = new WeaponInstDescriptior();
            switch (instType)
            {
                case Weapon.WeaponInstPathE.OilSlickInst:
                    inst.Path = instType;
                    inst.DamageType = Weapon.WeaponTypeE.OilSlick;
                    break;
                case Weapon.WeaponInstPathE.ElectricitySlickInst:
                    inst.Path = instType;
                    // Only the electricity slick is offset, by (-20, -15). Every other descriptor
                    // keeps the zero vector.
                    inst.InstPostitionOffset = new Vector2(-20, -15);
                    inst.DamageType = Weapon.WeaponTypeE.KillingSlick;
                    inst.InstBehaviour = Weapon.WeaponInstBehaviourE.WaterSlickWithElectricity;
                    break;
                case Weapon.WeaponInstPathE.WaterSlickInst:
                    inst.Path = instType;
                    inst.DamageType = Weapon.WeaponTypeE.StunningSlick;
                    break;
                case Weapon.WeaponInstPathE.GrenadeInst:
                    inst.Path = instType;
                    inst.DamageType = Weapon.WeaponTypeE.GroupStunning;
                    inst.InstBehaviour = Weapon.WeaponInstBehaviourE.ThrowableObject;
                    break;
                case Weapon.WeaponInstPathE.SmokeGrenadeInst:
                    inst.Path = instType;
                    inst.DamageType = Weapon.WeaponTypeE.BlindingSmoke;
                    inst.InstBehaviour = Weapon.WeaponInstBehaviourE.ThrowableObject;
                    break;
            }
            return inst;
        }
    }
}
