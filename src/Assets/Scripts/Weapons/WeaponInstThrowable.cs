using UnityEngine;

namespace Assets.Scripts.Weapons
{
    /// <summary>
    /// A thrown object (grenade, smoke grenade): it goes off after its fuse, or at once when it
    /// hits something, deals its weapon's damage where it lies and is removed a little later.
    /// </summary>
    public class WeaponInstThrowable : WeaponInstBase
    {
        private const int FUSE_TIME = 50;
        private const int REMOVE_TIME = 100;

        private bool _exploded;

        public override void Create(WeaponInstDescriptior instDescriptor)
        {
            base.Create(instDescriptor);
            if (Clip == null)
            {
                return;
            }
            CollisionListenerComp.Init(this);
            AddTimer(FUSE_TIME, Explode);
        }

        public override void CollisionImpulse(Collision coll)
        {
            Explode();
        }

        private void Explode()
        {
            if (_exploded)
            {
                return;
            }
            _exploded = true;
            DamageController.PlayDamageInPosition(Clip.transform.position, WeaponDamage);
            AddTimer(REMOVE_TIME, Destruct);
        }
    }
}
