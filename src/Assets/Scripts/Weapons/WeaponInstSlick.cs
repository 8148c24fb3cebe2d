using UnityEngine;

namespace Assets.Scripts.Weapons
{
    /// <summary>
    /// A slick left on the floor (oil, water, or water with electricity): every few ticks, and on
    /// contact, its weapon hits whoever stands in it. The electrified one lasts a short while, the
    /// others until the level ends (DamageController.DestroyAllWeaponInst).
    /// </summary>
    public class WeaponInstSlick : WeaponInstBase
    {
        private const int DAMAGE_RATE = 5;
        private const int ELECTRICITY_TIME = 100;

        public override void Create(WeaponInstDescriptior instDescriptor)
        {
            base.Create(instDescriptor);
            if (Clip == null)
            {
                return;
            }
            CollisionListenerComp.Init(this);
            AddTimer(DAMAGE_RATE, InflictDamage, false);
            if (instDescriptor.InstBehaviour == Weapon.WeaponInstBehaviourE.WaterSlickWithElectricity)
            {
                AddTimer(ELECTRICITY_TIME, Destruct);
            }
        }

        public override void CollisionImpulse(Collision coll)
        {
            InflictDamage();
        }

        private void InflictDamage()
        {
            DamageController.PlayDamageInPosition(Clip.transform.position, WeaponDamage);
        }
    }
}
