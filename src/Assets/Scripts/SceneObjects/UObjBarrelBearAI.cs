/*
 * Barrel that, when used, swaps from its Normal to its Active sprite and plays the push animation.
 * When that animation completes, it asks for an A* rescan, starts a particle emitter and, after
 * DELAY, triggers an NPC spawner. The emitter and spawner are both children of Active, looked up
 * once in Init.
 */
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;
namespace Assets.Scripts.SceneObjects
{
    using Scripts.Controllers.Npc;
    using Scripts.Core;
    using Scripts.Core.Localization;
    using Scripts.Core.ParticlesSystem;
    using UnityEngine;

    public class UObjBarrelBearAi : UObjectBase
    {

        #region Consts

        private const int DELAY = 100;

        #endregion

        #region Private Fields

        private ZennerelEmitter _particlesEmitter;
        private tk2dSpriteAnimator _activeAnim;

        private SpawnerNpc _spawnerBear;

        #endregion

        public override void Init(GameObject clip)
        {
            base.Init(clip);
            SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());

            _particlesEmitter = GameObjectManager.GOManager.GetChildByName(Active, "Emitter").GetComponent<ZennerelEmitter>();
            _spawnerBear = GameObjectManager.GOManager.GetChildByName(Active, "Spawner").GetComponent<SpawnerNpc>();

            _activeAnim = Active.GetComponent<tk2dSpriteAnimator>();

            Normal.SetActive(true);
            StatusBarText = Lang.Transl("push barrel");
        }

        public override void Use()
        {
            base.Use();
            Normal.SetActive(false);
            Active.SetActive(true);
            
            // The handler is assigned with = rather than +=, so each Use replaces it instead of
            // stacking handlers. The path rescan is requested only after the barrel has visibly
            // moved.
            _activeAnim.AnimationCompleted = (ani, anci) =>
                                                {
                                                    TargetController.NeedRescanAstar();
                                                    _particlesEmitter.gameObject.SetActive(true);
                                                    _particlesEmitter.PlayEmitter();
                                                    // The spawn is delayed by DELAY timer units after
                                                    // the emitter starts, not after Use.
                                                    AddTimer(DELAY, SpawnBear);
                                                };
        }

        #region Public Methods

        private void SpawnBear()
        {
            _spawnerBear.ActivateSpawn();
        }

        private void OnDestroy()
        {
            Destruct();
        }

        #endregion
    }

}
