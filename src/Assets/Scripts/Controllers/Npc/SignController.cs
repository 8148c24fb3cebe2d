/*
 * Decides which markers an NPC shows. UpdateSignsList reads the NPC's status flags into a new list
 * of SignBase objects, and DrawSigns picks the lowest-priority entry for the Upper row and for the
 * Lower row. SignParamsUpdate then positions that row's container, fills the bar widths and hands
 * the sign to the container. DrawSigns works only when the status data's NeedUpdate flag is set,
 * while DrawRunBar writes to the lower container on every call. Init must run before either draw
 * method, and nothing may be called after Destruct.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core;
using Assets.Scripts.Npc;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.Controllers.Npc
{
    public class SignController
    {
        private NpcBase _npc;
        private bool _coloring;

        private SignContainer _signUpperContainer = new SignContainer();
        private SignContainer _signLowerContainer = new SignContainer();

        private List<SignBase> _signsList = new List<SignBase>();

        private Vector2 _defaultUpperSignPos = Vector2.zero;
        /// <summary>
        /// Base offset of the lower row. A sign's offset is added to it, so Target's (-1,-20) lands
        /// at (-1,-30).
        /// </summary>
        private Vector2 _defaultLowerSignPos = new Vector2(0, -10);

        public void Init(NpcBase npc)
        {
            _npc = npc;
            GameObject container = GameObjectManager.GOManager.LoadFromResources("Stuff/NpcSignContainer");
            container.gameObject.SetActive(false);
            container.gameObject.name = "UpperSign";
            GameObjectManager.GOManager.SetParent(_npc.GetNpcCompsData().SignAncor, container.gameObject);
            GameObjectManager.GOManager.SetZ(container.gameObject, -2);
            _signUpperContainer.Init(container, npc);

            // The lower clip is cloned from the upper one after the upper Init, so both share the
            // same child layout. They differ only in name and in Z, -2 for upper and -5 for lower.
            GameObject lowerContainer = GameObjectManager.GOManager.Instantiate(_signUpperContainer.Clip);
            lowerContainer.gameObject.name = "LowerSign";
            GameObjectManager.GOManager.SetParent(_npc.GetNpcCompsData().SignAncor, lowerContainer.gameObject);
            GameObjectManager.GOManager.SetZ(lowerContainer.gameObject, -5);            
            _signLowerContainer.Init(lowerContainer);
        }

        private void UpdateSignsList()
        {
            // The list is rebuilt from scratch each time. The order of the Add calls below decides
            // ties between equal priorities, because the later LINQ ordering is stable.
            _signsList.Clear();
            // The stun, suspicion, massacre and blind signs are suppressed once the NPC is
            // arrested or dead. The phone, handcuffs and witness signs are not.
            if ((_npc.StatusData.IsStuned || _npc.StatusData.IsDrunkSleep) && !_npc.StatusData.IsArrested && !_npc.StatusData.IsDead)
            {
                _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.Stun));
            }
            // Shown when the flag is set or suspicion is 80 or more. At 79 with the flag unset, no
            // bar appears.
            if ((_npc.StatusData.ShowSuspSign || _npc.StatusData.SuspVal >= 80) && !_npc.StatusData.IsArrested && !_npc.StatusData.IsDead)
            {
                _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.SuspensionBar));
            }
            if (_npc.StatusData.MassacreTimeVal > 0 && !_npc.StatusData.IsArrested && !_npc.StatusData.IsDead)
            {
                _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.Massacre));
            }
            if (_npc.StatusData.IsBlinded && !_npc.StatusData.IsArrested && !_npc.StatusData.IsDead)
            {
                _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.Blind));
            }
            if (_npc.StatusData.IsCallingCops)
            {
                _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.Phone));
            }            
            if (_npc.StatusData.IsHandcuffs)
            {
                _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.Handcuffs));
            }
            if (_npc.StatusData.IsWitnessSign)
            {
                _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.Attention2));
            }
            if (_npc.StatusData.IsPlayer)
            {
                if (_npc.StatusData.IsSprinting || _npc.StatusData.IsExhausted)
                {
                    // The sprint charge is read from the player object rather than from this NPC,
                    // and a full charge of 100 hides the bar.
                    if (NpcController.GetPlayer().ParamsData.GetSprintCharge() < 100)
                    {
                        _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.SprintBar));
                    }
                }
            }
            if (_npc.StatusData.IsTarget)
            {
                _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.Target));
                // Targeting adds two signs: the Target marker on the Lower row and the attack
                // button sign chosen by the input controller.
                _signsList.Add(SignBase.GetSignByTid(InputButtonSignController.Instance.GetAttackButtonSign()));
            }
            if (_npc.StatusData.ShowPickSign)
            {
                _signsList.Add(SignBase.GetSignByTid(InputButtonSignController.Instance.GetPickButtonSign()));
            }
            if (_npc.StatusData.UnderSurveillance)
            {
                _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.Question));
            }
            if (_npc.StatusData.InLove && !_npc.StatusData.IsDead)
            {
                _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.InLove));
            }
            if (_npc.StatusData.IsDrowing && (_npc.StatusData.CarryingNpc == null) && !_npc.StatusData.IsDead)
            {
                // The water bubble requires the NPC to be drowning, not carried and not dead, and
                // also stunned or asleep drunk.
                if (_npc.StatusData.IsDrunkSleep || _npc.StatusData.IsStuned)
                {
                    _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.WaterBubble));
                }
            }
            if (_npc.StatusData.IsPoisoned && !_npc.StatusData.IsDead)
            {
                _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.Poisoned));
            }
            if (_npc.StatusData.IsAlerted)
            {                
                _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.Terrifying));
            }            
            if (_npc.StatusData.IsReportedToCops && !_npc.StatusData.IsCovered && _npc.StatusData.CarryingNpc == null)
            {
                _signsList.Add(SignBase.GetSignByTid(SignBase.StateAnimationTypeE.Siren));
            }
        }

        private void UpdateSignProgress(SignBase sign)
        {
            if (sign.Type == SignBase.StateAnimationTypeE.SuspensionBar)
            {
                // Width is the value in percent times the per-percent width. Suspicion 80 with x
                // 0.14 gives width 11.2 and height 1.
                sign.Dimensions = new Vector2(sign.DimensionsOnePercent.x * _npc.StatusData.SuspVal, 1);
            }
            else if (sign.Type == SignBase.StateAnimationTypeE.SprintBar)
            {
                sign.Dimensions = new Vector2(sign.DimensionsOnePercent.x * _npc.ParamsData.GetSprintCharge(), 1);
            }
            else if (sign.Type == SignBase.StateAnimationTypeE.Massacre)
            {
                sign.Dimensions = new Vector2(sign.DimensionsOnePercent.x * _npc.StatusData.MassacreTimeVal, 1);
            }
        }

        public void DrawRunBar()
        {
            SignBase signBar = null;
            // Shown when the charge is below 99 and TouchKiller.Rapid is set. Otherwise null is
            // passed, which hides the lower clip and replaces whatever DrawSigns put there.
            if (_npc.StatusData.IsPlayer && NpcController.GetPlayer().ParamsData.GetSprintCharge() < 99 && TouchKiller.Rapid)
            {
                signBar = SignBase.GetSignByTid(SignBase.StateAnimationTypeE.SprintBar);
            }            
            SignParamsUpdate(_signLowerContainer, signBar);
        }

        public void DrawSigns()
        {
            if (!_npc.StatusData.NeedUpdate)
            {
                return;
            }
            // The flag is cleared before the list is rebuilt. Until the status changes again, both
            // containers keep their last sign.
            _npc.StatusData.NeedUpdate = false;
            UpdateSignsList();
            // FirstOrDefault yields null when no sign is on the row, and a null sign hides that
            // row's clip.
            SignParamsUpdate(_signUpperContainer, _signsList.Where(x => x.AliginPosType == SignBase.AliginPositionE.Upper).OrderBy(e => e.Priority).FirstOrDefault());
            SignParamsUpdate(_signLowerContainer, _signsList.Where(x => x.AliginPosType == SignBase.AliginPositionE.Lower).OrderBy(e => e.Priority).FirstOrDefault());
        }

        private void SignParamsUpdate(SignContainer signContainer, SignBase sign)
        {
            if (sign == null)
            {
                signContainer.Clip.SetActive(false);
                return;
            }
            signContainer.Clip.SetActive(true);

            // Z is kept from the current local position, so the layering set in Init survives
            // repositioning.
            Vector2 pos = (sign.AliginPosType == SignBase.AliginPositionE.Lower) ? _defaultLowerSignPos + sign.PositionModification : _defaultUpperSignPos + sign.PositionModification;
            signContainer.Clip.transform.localPosition = new Vector3(pos.x, pos.y, signContainer.Clip.transform.localPosition.z);

            if ((sign.SignEmmiterType == SignBase.SignEmmiterTypeE.Siren) &&
                (!_npc.GetNpcCompsData().AnimatorComp.IsPlaying("Dead") && !_npc.GetNpcCompsData().AnimatorComp.IsPlaying("Dying")))
            {
                _npc.LaunchAnimation(NpcBase.AnimationTypeE.Dead);
            }           

            // Widths must be filled before UpdateContainer runs, because it copies Dimensions into
            // the sliced sprite.
            UpdateSignProgress(sign);                      
            signContainer.UpdateContainer(sign);
         }

        public void Destruct()
        {
            _signsList.Clear();
            // After this the instance holds no list, NPC or containers, so any later draw call
            // would dereference null.
            _signsList = null;
            _npc = null;
            _signUpperContainer = null;
            _signLowerContainer = null;
        }
    }
}
