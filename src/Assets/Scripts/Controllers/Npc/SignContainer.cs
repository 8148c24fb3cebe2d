/*
 * Wraps one instance of the sign prefab. Init looks up the prefab's animated, sliced and text
 * children plus two particle emitters. UpdateContainer then shows exactly one child, chosen by the
 * sign's container type, and toggles the emitters. The controller owns two of these, one per row,
 * and fills the sign's Dimensions before calling UpdateContainer.
 */
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core;
using Assets.Scripts.Npc;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.Controllers.Npc
{
    public class SignContainer
    {
        /// <summary>
        /// The sign currently shown. It is compared by reference, so a newly built SignBase with
        /// identical settings still counts as a change.
        /// </summary>
        private SignBase _signData;

        public GameObject Clip;
        public tk2dSpriteAnimator SignNormalAnimator;
        public tk2dSlicedSprite SignSliced;
        public tk2dTextMesh SignText;
        public GameObject EmmitersContainer;
        public GameObject SirenEmmiter;
        public GameObject MaxSuspEmmiter;

        /// <summary>
        /// The looked-up objects are used without null checks. The clip therefore needs children
        /// named SignNormal, SignSliced, SignText and Emmiters, and Emmiters needs psNpcSiren and
        /// psNpcMaxSusp.
        /// </summary>
        public void Init(GameObject clip, NpcBase npc = null)
        {
            Clip = clip;
            SignNormalAnimator = GameObjectManager.GOManager.GetChildByName(Clip, "SignNormal").GetComponent<tk2dSpriteAnimator>();
            // A clone of an initialised clip already carries its handler.
            if (SignNormalAnimator.GetComponent<PhoneSignHandler>() == null)
                SignNormalAnimator.gameObject.AddComponent<PhoneSignHandler>();
            SignSliced = GameObjectManager.GOManager.GetChildByName(Clip, "SignSliced").GetComponent<tk2dSlicedSprite>();
            SignText = GameObjectManager.GOManager.GetChildByName(Clip, "SignText").GetComponent<tk2dTextMesh>();
            EmmitersContainer = GameObjectManager.GOManager.GetChildByName(Clip, "Emmiters");
            SirenEmmiter = GameObjectManager.GOManager.GetChildByName(EmmitersContainer, "psNpcSiren");
            MaxSuspEmmiter = GameObjectManager.GOManager.GetChildByName(EmmitersContainer, "psNpcMaxSusp");
        }

        public void UpdateContainer(SignBase sign)
        {
            // Emitters are refreshed for the previous sign first. This lets the max-suspicion
            // emitter react to the bar width on screen even when the same instance is passed
            // again.
            if (_signData != null)
            {
                UpdateEmmiters();
            }
            if (_signData == sign)
            {
                return;
            }
            // All three children are hidden before one is turned back on, so switching between
            // container types never leaves two of them visible.
            SignNormalAnimator.gameObject.SetActive(false);
            SignSliced.gameObject.SetActive(false);
            SignText.gameObject.SetActive(false);
            Clip.SetActive(true);
            _signData = sign;

            switch (sign.SignContainerType)
            {
                case SignBase.SignClipTypeE.AnimatorSign:
                    UpdateAnimated();
                    break;
                case SignBase.SignClipTypeE.Textsign:
                    UpdateText();
                    break;
                case SignBase.SignClipTypeE.SlicedSign:
                    UpdateSliced();
                    break;
            }
            UpdateEmmiters();
        }

        private void UpdateAnimated()
        {
            SignNormalAnimator.Sprite.color = _signData.SignColor;
            SignNormalAnimator.gameObject.SetActive(true);
            // The clip is not restarted when the one with the sign's name is already playing, so
            // redrawing the same state does not reset the animation.
            if (!SignNormalAnimator.IsPlaying(_signData.Name))
            {
                SignNormalAnimator.Play(_signData.Name);
            }
        }

        private void UpdateText()
        {
            SignText.gameObject.SetActive(true);
            SignText.color = _signData.SignColor;
            SignText.text = _signData.TextSign;
        }

        private void UpdateSliced()
        {
            SignSliced.gameObject.SetActive(true);
            SignSliced.color = _signData.SignColor;
            SignSliced.dimensions = _signData.Dimensions;
        }

        /// <summary>
        /// Example: a suspicion bar with x 0.14 turns its emitter on only once the width reaches
        /// 14. A sign whose emitter type is No turns off every child of the emitter holder.
        /// </summary>
        private void UpdateEmmiters()
        {
            SirenEmmiter.SetActive(_signData.SignEmmiterType == SignBase.SignEmmiterTypeE.Siren);
            // Fires only once the bar is full: the width is DimensionsOnePercent.x times the suspicion,
            // which stops at 100, so a full bar is exactly DimensionsOnePercent.x * 100.
            MaxSuspEmmiter.SetActive((_signData.SignEmmiterType == SignBase.SignEmmiterTypeE.MaxSusp) && (SignSliced.dimensions.x >= _signData.DimensionsOnePercent.x * 100));
            if ((_signData.SignEmmiterType != SignBase.SignEmmiterTypeE.Siren) && (_signData.SignEmmiterType != SignBase.SignEmmiterTypeE.MaxSusp))
            {
                GameObjectManager.GOManager.DeactivateAllChilds(EmmitersContainer);
            }
        }
    }
}
