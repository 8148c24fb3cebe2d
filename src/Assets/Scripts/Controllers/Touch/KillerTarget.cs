/*
 * Wraps the on-screen destination marker, a target object created through TargetController whose
 * child named Img carries the sprite and animator. Show and Hide toggle only that child, so the
 * root keeps its position while hidden. Move relocates the root and plays the Move clip, and Set
 * plays the Set clip without moving the marker.
 */
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Npc;
using Assets.Scripts.Workshop.LevelManagement;
using UnityEngine;

namespace Assets.Scripts.Controllers.Touch
{
    public class KillerTarget
    {
        private TargetMono _killerTarget;
        private tk2dSprite _img;
        private tk2dSpriteAnimator _anim;
        public KillerTarget()
        {
            CreateMovePoint();
        }
        private void CreateMovePoint()
        {
            _killerTarget = TargetController.CreateTarget(new TargetSpawnerData(){Name = "KillerTarget",Path = "KillerTarget"});
            _killerTarget.Locked = true;
            _img = _killerTarget.gameObject.GetChildByName("Img").GetComponent<tk2dSprite>();
            _img.gameObject.SetActive(false);
            _anim = _img.gameObject.GetComponent<tk2dSpriteAnimator>();
        }
        public void Show()
        {
            _img.gameObject.SetActive(true);
        }

        public void Hide()
        {
            _img.gameObject.SetActive(false);
        }

        public void Move(Vector2 point)
        {
            _killerTarget.transform.position = point;
            _anim.Play("Move");
        }

        public void Set(Vector2 point)
        {
            _anim.Play("Set");
        }
    }
}
