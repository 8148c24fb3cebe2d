/*
 * Barrier that blocks a passage until enough zombies gather at it. Init finds the "Collider" child
 * under Normal and a "DestructionAnchor" child, then uses itself after 100 timer units. Use turns
 * the collider on and checks every 100 units. Once three or more living zombies are within 50
 * units of the anchor, the collider is removed, Used replaces Normal and the checks stop.
 */
using System.ComponentModel.Design;
using Assets.Scripts;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
    public class UObjDestructableBarrier : UObjectBase
    {
        private GameObject collider;
        private GameObject destructionAnchor;

        #region ABSTRACT_METHODS

        public override void Init(GameObject clip)
        {
            base.Init(clip);
            Weapon = new Weapon(Weapon.WeaponTypeE.TankFire);
            SearchMask = 1 << 9 | 1 << 10;
            StatusBarText = Core.Localization.Lang.Transl("Start The Engine");
            SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());

            collider = Core.GameObjectManager.GOManager.GetChildByName(Normal, "Collider");
            destructionAnchor = Core.GameObjectManager.GOManager.GetChildByName(Clip, "DestructionAnchor");

            AddTimer(100, Use, true);
        }

        public override void Use()
        {
            base.Use();
            AddTimer(100, CheckForDestruction);
            collider.SetActive(true);
        }
        #endregion

        //----------Очистка и сборка мусора--------------
        
        private void OnDestroy()
        {
            Destruct();
        }

        private void HitAndRunTimer()
        {
        }

        #region SPECIAL_METHODS
        public void CheckForDestruction()
        {
            var zombieAmount = 0;
            // Sphere of radius 50 around the anchor, limited to layer 9 (mask 512).
            var colliders = Physics.OverlapSphere(destructionAnchor.transform.position, 50.0f, 1<<9);
            for (var j = 0; j < colliders.Length; j++)
            {
                if (!transform.gameObject.GetInstanceID().Equals(colliders[j].gameObject.GetInstanceID()))
                {
                    var victim = Controllers.Npc.NpcController.GetNpcFromObject(colliders[j].gameObject);
                    // Counts only live NPCs whose clip name contains "Zombie". For example, two
                    // living zombies and one dead one count as 2, so the barrier holds.
                    if (victim == null || !victim.GetNpcCompsData().Clip.name.Contains("Zombie") || victim.StatusData.IsDead) continue;
                    zombieAmount++;
                }
            }
            if (zombieAmount >= 3) {
                collider.SetActive(false);
                Used.SetActive(true);
                Normal.SetActive(false);
                // Ends the repeating check; the barrier stays open from then on.
                DeleteTimers();
            }
        }
        #endregion
    }
}
