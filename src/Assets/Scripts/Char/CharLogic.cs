/*
 * Turns player input into movement, attacks, dances, item use and interaction with nearby objects
 * and bodies for the player-controlled character. Init attaches a CharacterController to the
 * character's clip, picks touch or desktop ranges and registers three update callbacks with
 * FrameCreator; Destruct removes them again. UpdatePlayerControll runs every frame: StateUpdate
 * copies the input flags from CharController, and then one action is chosen by priority.
 * NpcInteractionsUpdate and SearchUObjectInRange are registered with a 0.2f interval and mark the
 * npcs, the body to pick and the usable object in range. Attacks and item use apply their effects
 * from animation event callbacks that clear themselves once they have fired.
 */
namespace Assets.Scripts.Char
{
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Scripts.Controllers.Audio;
    using Assets.Scripts.Controllers.Game;
    using Assets.Scripts.Controllers.Game.AchievementController;
    using Assets.Scripts.Controllers.Game.TriggerController;
    using Assets.Scripts.Controllers.Npc;
    using Assets.Scripts.Controllers.Touch;
    using Assets.Scripts.Controllers.UObjects;
    using Assets.Scripts.Core.FrameManager;
    using Assets.Scripts.Core.Localization;
    using Assets.Scripts.Core.RayCaster;
    using Assets.Scripts.Item;
    using Assets.Scripts.Npc;
    using Assets.Scripts.SceneObjects;
    using Assets.Scripts.Weapons;
    using UnityEngine;

    /// <summary>
    /// Represent all player's logic
    /// </summary>
    public class CharLogic : NpcBaseAi
    {
        #region Others

        #region Own
        /// <summary>
        /// Added or reused in Init; MovementManagement moves the character through it, and Destruct
        /// drops the reference.
        /// </summary>
        private CharacterController _pers;
        /// <summary>
        /// Holds the clip position recorded by the previous MovementManagement call, so the next
        /// call can measure the distance travelled; it starts at zero, so the first walking frame
        /// measures the full position.
        /// </summary>
        private Vector3 _deltaTranslate = Vector3.zero;
        /// <summary>
        /// Set only after Init gets past the clip check; UpdatePlayerControll does nothing while it
        /// is false.
        /// </summary>
        private bool _isInit;
        #endregion
        #endregion

        #region Actions

        #region Own

        /// <summary>
        /// Action flags that StateUpdate copies from CharController on every controlled frame;
        /// UpdatePlayerControll and NpcInteractionsUpdate read them.
        /// </summary>
        private bool _dance;
        private bool _attack;
        private bool _aiming;
        private bool _sprint;
        private bool _walk;
        private bool _use;
        private bool _pickBody;
        private bool _useItem;

        /// <summary>
        /// Last raw axis values read in MovementManagement.
        /// </summary>
        private float _hor;
        private float _vert;
        /// <summary>
        /// Counts controlled frames spent dancing; it is reset in StateUpdate when dance input is
        /// released, and in ProcessDance once a watcher is summoned.
        /// </summary>
        private int _danceTimerCnt;

        #endregion
        #endregion

        /// <summary>
        /// Body chosen by the latest NpcInteractionsUpdate pass, or null when none qualifies; read
        /// through GetBodyToPickUp.
        /// </summary>
        private Npc.NpcBase _bodyToPick;

        /// <summary>
        /// Default search distance to an object not has trigger.
        /// </summary>
        private int _uObjSrearchDist;

        /// <summary>
        /// Default pick up body distance.
        /// </summary>
        private int _pickUpBodyRange;

        /// <summary>
        /// Distance within which npcs count as in player's range.
        /// </summary>
        private int _playerInRangeMax;

        /// <summary>
        /// Init player logic
        /// </summary>
        /// <param name="npc"></param>
        public override void Init(NpcBase npc)
        {
            // base.Init runs first, so this.Npc is set before its comps data is read below.
            base.Init(npc);

            // Without a clip there is nothing to move, so Init stops here: no controller is added,
            // _isInit stays false and no update callbacks are registered.
            if (this.Npc.GetNpcCompsData().Clip == null)
            {
                return;
            }

            this.Npc.GetNpcCompsData().InitSaw();
            this.Npc.ParamsData.IsCharController = true;

            // Reuses an existing CharacterController on the clip and only adds one when none is
            // present, so calling Init twice does not stack components. The check uses the engine's
            // == so that a destroyed component counts as none.
            this._pers = this.Npc.GetNpcCompsData().Clip.GetComponent<CharacterController>();
            if (this._pers == null)
            {
                this._pers = this.Npc.GetNpcCompsData().Clip.AddComponent<CharacterController>();
            }

            this.Npc.SetHighLight(true);
            this._isInit = true;
            this.Npc = npc;
            CharController.Init();
            // Touch mode uses wider ranges: 17 for object search, 25 for body pick and 17 for npc
            // range, against 10, 15 and 10 on desktop. It also registers
            // TouchController.TouchUpdate, which Destruct removes under the same check.
            if (TouchController.TouchMobileMode)
            {
                TouchController.InitTouchHandler();
                this._uObjSrearchDist = 17;
                this._pickUpBodyRange = 25;
                this._playerInRangeMax = 17;
                FrameCreator.AddNormal(TouchController.TouchUpdate);
                TouchKiller.Reset();
            }
            else
            {
                this._uObjSrearchDist = 10;
                this._pickUpBodyRange = 15;
                this._playerInRangeMax = 10;
            }

            // The static labels are replaced by their translated, upper-cased form;
            // NpcInteractionsUpdate passes pickUpBody to the status bar.
            pickUpBody = Lang.Transl(pickUpBody).ToUpper();
            activate = Lang.Transl(activate).ToUpper();

            // The two scans are registered with 0.2f and the control update with no second
            // argument; Destruct removes all three.
            FrameCreator.AddNormal(this.NpcInteractionsUpdate, 0.2f);
            FrameCreator.AddNormal(this.SearchUObjectInRange, 0.2f);
            FrameCreator.AddNormal(this.UpdatePlayerControll);
        }

        /// <summary>
        /// Check UObject type by filter.
        /// </summary>
        /// <param name="target">Interactive UObject from range</param>
        /// <returns></returns>
        private bool UObjFilter(UObjectBase target)
        {
            // Returns false for psycho triggers, animated objects and tutorial arrows, which keeps
            // these types from being selected in the touch GUI by SearchUObjectInRange.
            return target.aiType != UObjectBase.ObjectAiTypeE.PsychoTrigger &&
                   target.aiType != UObjectBase.ObjectAiTypeE.AnimatedObject &&
                   target.aiType != UObjectBase.ObjectAiTypeE.TutorialArrow;
        }

        /// <summary>
        /// Search for all and time to time interactive uObjects in range
        /// </summary>
        public void SearchUObjectInRange()
        {
            // Selection, in-range marks and status bar signs are cleared at the start of every
            // pass, so an object stays marked only while a later pass finds it again.
            TouchGuiController.SelectUObject(null);
            UObjectsController.ResetPlayerInRangeForAll();
            GameController.Instance.GetStatusBarConroller().HideIteractionSign();
            GameController.Instance.GetStatusBarConroller().HideItemSign();

            // When the player is not walking and lacks CanUseUObject, or once the game is won, the
            // pass ends with everything cleared.
            if (!NpcStatusDataController.CompareToStatus(this.Npc, NpcStatusDataController.StatusE.CanUseUObject) && !this._walk ||
                GameController.Instance.IsWinGame)
            {
                return;
            }

            // Even while walking, the pass needs CanUseUObject to go on.
            if (!NpcStatusDataController.CompareToStatus(this.Npc, NpcStatusDataController.StatusE.CanUseUObject))
            {
                return;
            }

            var position = this.Npc.GetReyCastPosition();
            // Collects colliders on layer mask 256 within the npc's SearchUseObjectRadius around
            // its ray cast point.
            Collider[] colliders = Physics.OverlapSphere(position,
                this.Npc.ParamsData.SearchUseObjectRadius, 256);

            UObjectBase closestUsable = null;
            foreach (Collider col in colliders)
            {
                UObjectBase uObjectBase = UObjectsController.GetUObjFromObject(col.gameObject);
                if (uObjectBase == null)
                {
                    continue;
                }

                // Vector2.Distance drops the z component. An object counts as near below
                // _uObjSrearchDist: 8 units away passes on both desktop (10) and touch (17), while
                // 12 units passes only on touch.
                bool uObdOrPlayerInRange = Vector2.Distance(uObjectBase.GetReyCastPosition(),
                                               this.Npc.GetReyCastPosition()) < this._uObjSrearchDist;

                // The ray cast result is a second way in: an object farther than the search
                // distance still qualifies when this returns true.
                bool isRaycastPingOneObject = RaycastHelper.RaycastPingOneObject(position,
                    uObjectBase.GetReyCastPosition(),
                    col.transform, 2304);

                if (!uObjectBase.CanBeUsed())
                {
                    continue;
                }

                if (!uObdOrPlayerInRange && !isRaycastPingOneObject)
                {
                    continue;
                }

                // The first collider that passes the checks is taken, in the order OverlapSphere
                // returns them, not sorted by distance; on desktop the loop ends here.
                closestUsable = uObjectBase;

                if (!TouchController.TouchMobileMode)
                {
                    break;
                }

                // On touch, a policeman gets only windows selected in the touch GUI, and filtered
                // types are never selected; in both cases the object is still kept as
                // closestUsable.
                if (GameController.CurrentPlayerType == NpcStatusData.PlayerTypeE.Policeman &&
                    closestUsable.aiType != UObjectBase.ObjectAiTypeE.Window)
                {
                    break;
                }

                if (!this.UObjFilter(closestUsable))
                {
                    break;
                }

                TouchGuiController.SelectUObject(closestUsable);
                break;
            }

            if (closestUsable != null)
            {
                // Without CanUseTraps only doors go on; returning here also skips CheckItems for
                // this pass.
                if (!this.Npc.StatusData.CanUseTraps && !UObjectsController.CompareToStatus(closestUsable, UObjectsController.UObjStatus.door))
                {
                    return;
                }

                closestUsable.IsPlayerInRange = true;
                // Trigger objects get the in-range mark but no sign.
                if (!closestUsable.IsTrigger)
                {
                    // When the player carries a body and the object's weapon kills and hides or
                    // hides a body, the body sign replaces the regular interaction sign.
                    if (this.Npc.StatusData.CarriedBody != null &&
                        (closestUsable.GetWeapon().WeaponType.Equals(
                            Weapon.WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody) ||
                         closestUsable.GetWeapon().WeaponType.Equals(Weapon.WeaponTypeE.HideBody)))
                    {
                        GameController.Instance.GetStatusBarConroller().HideIteractionSign();
                        GameController.Instance.GetStatusBarConroller()
                            .ShowIteractionBodySign(closestUsable.StatusBarText);
                    }
                    else
                    {
                        GameController.Instance.GetStatusBarConroller()
                                .ShowIteractionSign(closestUsable.StatusBarText);
                    }
                }
            }

            // Reached whether or not an object was found, so item signs are refreshed on every
            // pass that gets this far.
            this.CheckItems();
        }

        /// <summary>
        /// Pick body by player
        /// </summary>
        public void PickBodyInRange()
        {
            if (!NpcStatusDataController.CompareToStatus(this.Npc, NpcStatusDataController.StatusE.CanUseUObject))
            {
                return;
            }

            // The touch pick-up flag is cleared before the body check, so one press is consumed
            // even when nothing happens.
            TouchKiller.Set(pickUp: false);
            // When NpcController offers no body, the press goes to kill-and-hide objects instead.
            NpcBase bodyToPick = NpcController.GetBodytoPick();
            if (bodyToPick != null)
            {
                if (NpcStatusDataController.CompareToStatus(this.Npc, NpcStatusDataController.StatusE.PlayerCanPickBody))
                {
                    this.PickBodyActByPlayer(bodyToPick);
                }
            }
            else
            {
                // If no such object was used, the carried body is laid down and the hide-body
                // traps are hidden.
                int countDecUsed = this.UseKillAndHideBodyInRange();
                if (countDecUsed == 0)
                {
                    this.LieDownBodyAndRestoreSpeed(this.Npc.StatusData.CarriedBody);
                    UObjectsController.ShowHideBodyTraps(false);
                }
            }
        }

        /// <summary>
        /// Use all surrounding uObjects
        /// </summary>
        /// <returns></returns>
        public int UseInRange()
        {
            // Both use flags are cleared before the status check, so a blocked press is consumed
            // rather than retried on the next frame.
            KillerTouchGui.UsePressed = false;
            TouchKiller.Set(use: false);

            if (!NpcStatusDataController.CompareToStatus(this.Npc, NpcStatusDataController.StatusE.CanUseUObject))
            {
                return 0;
            }

            // The count comes from UObjectsController; a count of zero also hides the hide-body
            // traps.
            var countDecUsed = UObjectsController.UseAllInRange();
            if (countDecUsed == 0)
            {
                UObjectsController.ShowHideBodyTraps(false);
            }

            return countDecUsed;
        }

        /// <summary>
        /// Use all kill and hide body uObjects in range
        /// </summary>
        /// <returns></returns>
        public int UseKillAndHideBodyInRange()
        {
            if (!NpcStatusDataController.CompareToStatus(this.Npc, NpcStatusDataController.StatusE.CanUseUObject))
            {
                return 0;
            }

            // Same flow as UseInRange, limited to kill-and-hide-body objects; PickBodyInRange
            // relies on a zero count to lay the carried body down.
            int countDecUsed = UObjectsController.UseAllKillAndHideBodyInRange();
            if (countDecUsed == 0)
            {
                UObjectsController.ShowHideBodyTraps(false);
            }

            return countDecUsed;
        }

        /// <summary>
        /// Update controlling
        /// </summary>
        private void UpdatePlayerControll()
        {
            // Type signs are hidden every frame and shown again below only while aiming.
            UObjectsController.HideAllTypeSign();
            if (!GameController.Instance.IsWinGame)
            {
                this.Npc.ActivateWinStar(false);
            }

            // On desktop, sprinting is cleared each frame before the guard, so any early return
            // leaves the npc not sprinting; on touch the last value stays.
            if (!TouchController.TouchMobileMode)
            {
                this.Npc.StatusData.IsSprinting = false;
            }

            bool isPlaying = false;

            // Any of these conditions stops input handling for this frame. IgnoreControllCheck is
            // reset on the way out, so setting it skips exactly one controlled frame.
            if (!this._isInit ||
                this.Npc == null ||
                this.Npc.GetNpcCompsData().AnimatorComp == null ||
                !GameController.Instance.PlayerCanControll ||
                this.Npc.StatusData.IsDead ||
                GameController.Instance.Paused ||
                GameController.Instance.IgnoreControllCheck ||
                GameController.Instance.IsLoosedGame ||
                this.Npc.StatusData.IsStuned ||
                this.Npc.StatusData.IsExhausted)
            {
                GameController.Instance.IgnoreControllCheck = false;
                return;
            }

            // These steps run before StateUpdate, so the sprint state and the recovery effects
            // follow the flags read on the previous controlled frame.
            this.Npc.StatusData.IsSprinting = this._sprint;

            // Standing adds SprintRecover and walking without sprint adds SprintSlowRecover;
            // walking with sprint adds SprintRun in the walk branch below.
            if (!this._walk)
            {
                StatusEffectController.AddUnique(this.Npc, StatusEffectData.EffectTidE.SprintRecover);
            }
            else if (!this._sprint)
            {
                StatusEffectController.AddUnique(this.Npc, StatusEffectData.EffectTidE.SprintSlowRecover);
            }

            this.StateUpdate();

            // Only one action runs per frame, in this order: attack, aiming, dance without a
            // carried body, item use, walk, stand. Use and pick body below run alongside whichever
            // action was chosen.
            if (this._attack)
            {
                if (this.Npc.StatusData.PlayerType == NpcStatusData.PlayerTypeE.Girl)
                {
                    this.GirlAttackAction();
                }
                else
                {
                    this.RegularAttackAction();
                }
            }
            else if (this._aiming)
            {
                this.StandAction();
                UObjectsController.ShowAllTypeSign();
            }
            else if (this._dance && this.Npc.StatusData.CarriedBody == null)
            {
                this.ProcessDance();
                this.Npc.ActivateWinStar(true);
            }
            else if (this._useItem)
            {
                this.UseInventoryItem();
            }
            else if (this._walk)
            {
                if (this._sprint)
                {
                    StatusEffectController.AddUnique(this.Npc, StatusEffectData.EffectTidE.SprintRun);
                }

                // isPlaying marks the walk branch, so the carried body's animator keeps running
                // only while the player walks.
                isPlaying = true;
                this.Npc.SetHighLight(false);
                if (this.Npc.StatusData.IsMassacreMode)
                {
                    this.Npc.LaunchAnimation(NpcBase.AnimationTypeE.Walk2);
                }
                else
                {
                    this.Npc.LaunchAnimation(NpcBase.AnimationTypeE.Walk);
                }

                this.MovementManagement();
                if (this.Npc.StatusData.CarriedBody != null)
                {
                    this.Npc.StatusData.CarriedBody.LaunchAnimation(NpcBase.AnimationTypeE.PickedLoop);
                }
            }
            else
            {
                this.StandAction();
            }

            if (this._use || KillerTouchGui.UsePressed)
            {
                this.UseInRange();
                this.Npc.SetHighLight(false);
            }

            if (this._pickBody)
            {
                this.PickBodyInRange();
            }

            // In every other branch the carried body's animation is stopped, so its picked loop
            // does not play while the player stands.
            if (!isPlaying && this.Npc.StatusData.CarriedBody != null)
            {
                this.Npc.StatusData.CarriedBody.GetNpcCompsData().AnimatorComp.Stop();
            }

            // Flares run only for a Woodman whose current clip is the Walk animation, who carries
            // no npc and who is neither stunned nor exhausted.
            this.Npc.StartSawFlaresEmmiter(this.Npc.StatusData.PlayerType
                        == NpcStatusData.PlayerTypeE.Woodman &&
                    this.Npc.GetNpcCompsData().AnimatorComp.CurrentClip != null &&
                    this.Npc.GetNpcCompsData().AnimatorComp.CurrentClip.name
                    == NpcBase.AnimationTypeE.Walk.ToString()
                    && this.Npc.StatusData.CarryingNpc == null
                    && !(this.Npc.StatusData.IsStuned || this.Npc.StatusData.IsExhausted));
        }

        /// <summary>
        /// Init translates and upper-cases these labels in place, so they hold the translated text
        /// afterwards.
        /// </summary>
        private static string pickUpBody = "pick up body";
        private static string activate = "activate";

        /// <summary>
        /// Actions for Girl
        /// </summary>
        private void GirlAttackAction()
        {
            // Returns while any attack or low kick clip plays, so holding attack does not restart
            // the animation.
            if (this.Npc.GetNpcCompsData().AnimatorComp.IsPlaying("Attack") ||
                this.Npc.GetNpcCompsData().AnimatorComp.IsPlaying("Attack2") ||
                this.Npc.GetNpcCompsData().AnimatorComp.IsPlaying("Attack3") ||
                this.Npc.GetNpcCompsData().AnimatorComp.IsPlaying("LowKick"))
            {
                return;
            }

            // When the victim cannot be stunned, the girl falls back to the regular attack.
            NpcBase victim = DamageController.AvailableVictim(this.Npc.CurrWeapon,
                this.Npc.GetReyCastPosition(), this.Npc);

            if (!NpcStatusDataController.CompareToStatus(victim, NpcStatusDataController.StatusE.CanBeStunned))
            {
                this.RegularAttackAction();
                return;
            }

            this.Npc.LaunchAnimation(NpcBase.AnimationTypeE.LowKick);
            // The victim is captured now. When the animation event fires, the victim's suspicion
            // is changed by 35 and the attack runs with a temporary GirlStunAttack weapon. The
            // previous weapon is then put back, and both animator callbacks are cleared so the
            // event acts only once.
            this.Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = (animator, clip, frame) =>
            {
                Weapon weap = this.Npc.CurrWeapon;
                NpcController.ChangeSuspicionVal(victim, 35);
                this.Npc.CurrWeapon = new Weapon(Weapon.WeaponTypeE.GirlStunAttack, new Vector2());
                this.AttackAction();
                this.Npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = null;
                this.Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = null;
                this.Npc.CurrWeapon = weap;
            };

            this.Npc.SetHighLight(false);
        }

        /// <summary>
        /// Regular attack for any player
        /// </summary>
        private void RegularAttackAction()
        {
            if (this.Npc.GetNpcCompsData().AnimatorComp.IsPlaying("Attack") ||
                this.Npc.GetNpcCompsData().AnimatorComp.IsPlaying("Attack2") ||
                this.Npc.GetNpcCompsData().AnimatorComp.IsPlaying("Attack3")||
                this.Npc.GetNpcCompsData().AnimatorComp.IsPlaying("LowKick"))
            {
                return;
            }

            string animationType = NpcBase.AnimationTypeE.Attack.ToString();
            // Random.Range with int arguments excludes the upper bound, so it returns 0 or 1 and a
            // Woodman uses Attack3 about half the time.
            if (this.Npc.StatusData.PlayerType == NpcStatusData.PlayerTypeE.Woodman &&
                Random.Range(0, 2) > 0)
            {
                animationType = NpcBase.AnimationTypeE.Attack3.ToString();
            }

            // Parsing the name back gives the enum value for Attack or Attack3.
            var animationAttack = (NpcBase.AnimationTypeE)System.Enum.Parse(
                typeof(NpcBase.AnimationTypeE), animationType);

            this.Npc.LaunchAnimation(animationAttack);

            // Damage is applied on the clip's animation event, not at launch; the handler clears
            // itself, so the next attack sets a fresh one.
            this.Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = (animator, clip, frame) =>
            {
                this.AttackAction();
                this.Npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = null;
                this.Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = null;
            };

            this.Npc.SetHighLight(false);
        }

        /// <summary>
        /// Launch attack
        /// </summary>
        private void AttackAction()
        {
            // The branches below read LastVictim and KilledCount from the weapon after the damage
            // call; only the first matching branch runs.
            DamageController.PlayDamageInPosition(this.Npc.GetReyCastPosition(), this.Npc.CurrWeapon, this.Npc);
            if (this.Npc.CurrWeapon.LastVictim != null)
            {
                this.Npc.AddLog(this.Npc.CurrWeapon.LastVictim.GetNpcCompsData().Clip.name);
                if (this.Npc.CurrWeapon.LastVictim.StatusData.IsCop)
                {
                    this.Npc.AddLog("Change cop curr target to us");
                    NpcController.Instance.ChangeCopCurrTarget(NpcController.GetPlayer());
                }
                else if (this.Npc.CurrWeapon.LastVictim.StatusData.IsSpecial
                         && !this.Npc.CurrWeapon.LastVictim.StatusData.IsDead
                         && !this.Npc.CurrWeapon.LastVictim.StatusData.IsBodyguard
                         && !this.Npc.CurrWeapon.LastVictim.StatusData.IsStuned)
                {
                    this.Npc.AddLog("Launch kick reaction to all special");
                    BehaviourController.LoadAndRunTree(
                        this.Npc.CurrWeapon.LastVictim.BaseAiComp,
                        BehaviourController.TreeBehE.AggressiveWitness);

                    // The aggressive witness tree gets the player's AI as its only target.
                    var targetList = new List<NpcBaseAi> { this.Npc.BaseAiComp };
                    this.Npc.CurrWeapon.LastVictim.BaseAiComp.BehaviourTree.SetVariableValue("Target", targetList);
                }
                else if (this.Npc.CurrWeapon.WeaponType == Weapon.WeaponTypeE.HibernationAttack)
                {
                    // A hibernation attack makes every listed npc within 50 units of the player
                    // react to the killer. Npcs are skipped if they are arrested, asleep, stunned,
                    // calling cops, alerted, static, dead, special, carrying someone, or the
                    // player.
                    var npcList = NpcController.GetNpcList().Where(
                        npc => !npc.StatusData.IsArrested &&
                               !npc.StatusData.IsDrunkSleep &&
                               !npc.StatusData.IsStuned &&
                               !npc.StatusData.IsCallingCops &&
                               !npc.StatusData.IsPlayer &&
                               !npc.StatusData.IsAlerted &&
                               !npc.StatusData.IsStatic &&
                               !npc.StatusData.IsDead &&
                               !npc.StatusData.IsSpecial &&
                               npc.StatusData.CarryingNpc == null).ToList();

                    npcList.RemoveAll(npc => Vector3.Distance(npc.GetNpcCompsData().Clip.transform.position,
                                                 this.Npc.GetNpcCompsData().Clip.transform.position) > 50);

                    npcList.ForEach(npc =>
                    {
                        npc.BaseAiComp.ReactionOnKiller(this.Npc);
                    });
                }
                else if (this.Npc.CurrWeapon.KilledCount > 0)
                {
                    // A kill fires the "kill" trigger listeners and the Kill achievement state,
                    // and plays the victim's scream at the player's position.
                    TriggerController.Instance.ProcessTriggerListener("kill");
                    AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.Kill);
                    AudioController.Instance.PlayAudio(this.Npc.CurrWeapon.LastVictim.GetVictimScream());
                    AudioController.Instance.SetSoundProps(this.Npc.CurrWeapon.LastVictim.GetVictimScream(),
                        this.Npc.GetNpcCompsData().Clip.transform.position, 100f, 50f);
                }
            }
        }

        /// <summary>
        /// Exhausted or stunned players keep their current animation. A Ninja near a wall keeps the
        /// Special animation set by CheckHideNinja instead of Stand, and a Woodman in massacre mode
        /// uses Stand2.
        /// </summary>
        private void StandAction()
        {
            if (this.Npc.StatusData.IsExhausted || this.Npc.StatusData.IsStuned)
            {
                return;
            }

            this.CheckHideNinja();
            if (this.Npc.StatusData.PlayerType.Equals(NpcStatusData.PlayerTypeE.Ninja))
            {
                if (!this.Npc.StatusData.NearWall)
                {
                    this.Npc.LaunchAnimation(NpcBase.AnimationTypeE.Stand);
                }
            }
            else if (this.Npc.StatusData.PlayerType.Equals(NpcStatusData.PlayerTypeE.Woodman) &&
                     this.Npc.StatusData.IsMassacreMode)
            {
                this.Npc.LaunchAnimation(NpcBase.AnimationTypeE.Stand2);
            }
            else
            {
                this.Npc.LaunchAnimation(NpcBase.AnimationTypeE.Stand);
            }
        }

        /// <summary>
        /// Plays the dance every controlled frame. From the 100th dancing frame on, it looks within
        /// 80 units for npcs that can be summoned by dance and whose clip is Stand or Talk, and
        /// sends the closest one by ray cast distance into the dance watcher behaviour.
        /// </summary>
        private void ProcessDance()
        {
            this.Npc.LaunchAnimation(NpcBase.AnimationTypeE.Dance);
            this.Npc.SetHighLight(false);
            this._danceTimerCnt++;

            float minDistance = float.PositiveInfinity;
            NpcBase closestNpc = null;

            // The counter is reset only when a watcher is found, so after 100 frames the search
            // repeats every frame until one is found.
            if (this._danceTimerCnt >= 100)
            {
                List<NpcBase> nearNpc = NpcController.GetNearbyNpcList(this.Npc, 80,
                    NpcStatusDataController.StatusE.CanBeSummonedByDance, true, true, 512);

                foreach (NpcBase npc in nearNpc)
                {
                    if (npc.GetNpcCompsData().AnimatorComp.CurrentClip == null)
                    {
                        continue;
                    }

                    if (npc.GetNpcCompsData().AnimatorComp.CurrentClip.name !=
                        NpcBase.AnimationTypeE.Stand.ToString() &&
                        npc.GetNpcCompsData().AnimatorComp.CurrentClip.name !=
                        NpcBase.AnimationTypeE.Talk.ToString())
                    {
                        continue;
                    }

                    float distance = Vector2.Distance(npc.GetReyCastPosition(),
                        this.Npc.GetReyCastPosition());
                    // The strict less-than keeps the first of two npcs at equal distance.
                    if (!(distance < minDistance))
                    {
                        continue;
                    }

                    minDistance = distance;
                    closestNpc = npc;
                }

                if (closestNpc != null)
                {
                    this._danceTimerCnt = 0;
                    BehaviourController.LoadAndRunTree(
                        closestNpc.BaseAiComp,
                        BehaviourController.TreeBehE.DanceWatcherBeh);
                    // The watcher's count is raised and passed to its tree as SpotCnt.
                    // CanReactToDance is cleared, so that npc is not summoned again while the flag
                    // stays false.
                    NpcParamsData.IncreaseDanceWatchCnt(closestNpc);
                    closestNpc.StatusData.CanReactToDance = false;
                    closestNpc.BaseAiComp.BehaviourTree.SetVariableValue("SpotCnt",
                        closestNpc.ParamsData.GetDanceWatchCnt());
                }
            }
        }

        /// <summary>
        /// Update state from input
        /// </summary>
        private void StateUpdate()
        {
            // Without an animator the previous flags are left unchanged.
            if (this.Npc == null || this.Npc.GetNpcCompsData().AnimatorComp == null)
            {
                return;
            }

            // Attack and use also need the game-wide permissions, and sprint is blocked in
            // massacre mode.
            this._attack = CharController.Attack && GameController.Instance.PlayerCanAttack;
            this._aiming = CharController.SuspDetect;
            this._sprint = CharController.Sprint && !this.Npc.StatusData.IsMassacreMode;
            this._dance = CharController.Dance;
            if (!this._dance)
            {
                this._danceTimerCnt = 0;
            }

            this._use = CharController.Use && GameController.Instance.PlayerCanUse;
            this._pickBody = CharController.PickBody;
            this._useItem = CharController.UseItem;

            this._walk = CharController.Walk;

            // While standing, the last force points along the facing: (-1, 0) when flipped, (1, 0)
            // otherwise.
            if (!this._walk)
            {
                this.Npc.ParamsData.SetLastForce(this.Npc.StatusData.IsFlipped
                    ? new Vector2(-1, 0)
                    : new Vector2(1, 0));
            }
        }

        /// <summary>
        /// Calc walk speed
        /// </summary>
        private void MovementManagement()
        {
            // Walk speed is multiplied by Time.deltaTime, so the stored speed is per second and
            // movement does not depend on frame rate.
            float speed =
                this.Npc.ParamsData.GetSpeedByTid(NpcParamsData.SpeedE.Walk)*Time.deltaTime;
            this._hor = CharController.Hor;
            this._vert = CharController.Vert;

            if (!CharController.Walk)
            {
                return;
            }

            // Zero horizontal input keeps the current facing.
            if (this._hor > 0)
            {
                this.Npc.Flipped(false);
            }
            else if (this._hor < 0)
            {
                this.Npc.Flipped(true);
            }

            this.Npc.ParamsData.SetLastForce(new Vector2(this._hor, this._vert));
            this._deltaTranslate = this.Npc.GetNpcCompsData().Clip.transform.position - this._deltaTranslate;

            // Frames per second follow the distance moved since the previous walking frame: 0.3
            // units gives 6, 1 unit gives 20 clamped to 10, and no movement gives 5.
            this.Npc.GetNpcCompsData().AnimatorComp.ClipFps = Mathf.Clamp(this._deltaTranslate.magnitude * 20, 5, 10);
            this._deltaTranslate = this.Npc.GetNpcCompsData().Clip.transform.position;

            // Input below 0.2 in magnitude is ignored, so (0.1, 0.1), about 0.14, does not move.
            // Larger input is normalized, so diagonal and partial input move at the same speed.
            if (new Vector3(this._hor, this._vert, 0).magnitude >= 0.2f)
            {
                this._pers.Move(
                    new Vector3(this._hor, this._vert, 0).normalized * speed);
            }
        }

        /// <summary>
        /// Returns the body found by the last NpcInteractionsUpdate pass, which may be up to one
        /// interval old.
        /// </summary>
        public NpcBase GetBodyToPickUp()
        {
            return this._bodyToPick;
        }

        // Update interactions with surrounding npcs
        public void NpcInteractionsUpdate()
        {
            // Every pass first resets the per-npc flags and face colour, so marks last only while
            // the npc still qualifies.
            NpcBase nearestTarget = null;
            this._bodyToPick = null;
            GameController.Instance.GetStatusBarConroller().HideIteractionBodySign();

            foreach (NpcBase npc in NpcController.GetNpcList())
            {
                if (npc == null)
                {
                    Debug.Log("npc null");
                    continue;
                }

                npc.StatusData.PlayerInRange = false;
                npc.StatusData.IsWitnessSign = false;
                npc.StatusData.IsTarget = false;
                npc.StatusData.ShowPickSign = false;
                npc.StatusData.ShowSuspSign = false;
                npc.Face.color = Color.white;

                // With player control off, npcs are left cleared and nothing is marked.
                if (!GameController.Instance.PlayerCanControll)
                {
                    continue;
                }

                var distance = Vector2.Distance(this.Npc.GetReyCastPosition(), npc.GetReyCastPosition());

                // Suspiction value
                if (this._aiming && NpcStatusDataController.CompareToStatus(npc, NpcStatusDataController.StatusE.CanShowSuspicion) &&
                    npc.StatusData.SuspVal > 0 && !npc.StatusData.IsDrunkSleep)
                {
                    npc.StatusData.ShowSuspSign = true;
                }

                if (this.Npc != null && npc.GetNpcCompsData().Clip != null)
                {
                    // An npc is in range below _playerInRangeMax (10 on desktop, 17 on touch) or
                    // when the ray cast check returns true.
                    if (distance < this._playerInRangeMax || RaycastHelper.RaycastPingOneObject(
                            this.Npc.GetReyCastPosition(), npc.GetReyCastPosition(), npc.GetNpcCompsData().Clip.transform,
                            6656))
                    {
                        npc.StatusData.PlayerInRange = true;

                        // While aiming, only the first killable, reachable npc in list order
                        // becomes the target.
                        if (this._aiming && nearestTarget == null
                            && DamageController.CanReachNpc(this.Npc, npc) &&
                            NpcStatusDataController.CompareToStatus(npc, NpcStatusDataController.StatusE.CanBeKilled))
                        {
                            nearestTarget = npc;
                            nearestTarget.StatusData.IsTarget = true;
                        }

                        // A non-Woodman player gets a pick sign on the first pickable npc in list
                        // order within _pickUpBodyRange, and that npc's face turns green.
                        if (this.Npc.StatusData.PlayerType != NpcStatusData.PlayerTypeE.Woodman
                            &&
                            NpcStatusDataController.CompareToStatus(npc, NpcStatusDataController.StatusE.CanBePickedByPlayer)
                            && NpcStatusDataController.CompareToStatus(this.Npc, NpcStatusDataController.StatusE.PlayerCanPickBody)
                            && distance < this._pickUpBodyRange
                            && this._bodyToPick == null)
                        {
                            npc.StatusData.ShowPickSign = true;
                            npc.Face.color = Color.green;
                            this._bodyToPick = npc;
                            GameController.Instance.GetStatusBarConroller().ShowIteractionBodySign(pickUpBody);
                        }

                        // While aiming, npcs that can see and are inside their own spot-killer
                        // radius show the witness sign.
                        if (this._aiming && NpcStatusDataController.CompareToStatus(npc, NpcStatusDataController.StatusE.CanSeeOtherNpc) &&
                            distance < npc.ParamsData.GetSpotKillerRadius())
                        {
                            npc.StatusData.IsWitnessSign = true;
                        }
                    }
                }
            }
        }

        public void UseInventoryItem()
        {
            // With a baton or sword, the weapon item is used on the BatonAttack animation event,
            // and the animation is not restarted while it plays. _useItem stays set here, so held
            // input repeats the attack.
            if (this.Npc.GetInventory().AvailableItem(ItemTemplate.ItemTidE.Baton) || this.Npc.GetInventory().AvailableItem(ItemTemplate.ItemTidE.Sword))
            {
                if (!this.Npc.GetNpcCompsData().AnimatorComp.IsPlaying(
                    NpcBase.AnimationTypeE.BatonAttack.ToString()))
                {
                    this.Npc.LaunchAnimation(NpcBase.AnimationTypeE.BatonAttack);

                    this.Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = (animator, clip, frame) =>
                    {
                        this.Npc.GetInventory().UseWeaponItem();
                        this.Npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = null;
                        this.Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = null;
                    };

                    this.Npc.SetHighLight(false);
                }
            }
            else
            {
                // Without a baton or sword, both the weapon and user items are used at once and
                // the flag is cleared.
                this.Npc.GetInventory().UseWeaponItem();
                this.Npc.GetInventory().UseUserItem();
                this._useItem = false;
            }

            // The touch item flag is cleared on every call.
            TouchKiller.Set(useItem: false);
        }

        /// <summary>
        /// Unsubscribe from updates
        /// </summary>
        public override void Destruct()
        {
            // Removes the same callbacks Init registered, including TouchUpdate in touch mode,
            // before the base teardown.
            FrameCreator.RemoveNormal(this.UpdatePlayerControll);
            FrameCreator.RemoveNormal(this.NpcInteractionsUpdate);
            FrameCreator.RemoveNormal(this.SearchUObjectInRange);

            if (TouchController.TouchMobileMode)
            {
                FrameCreator.RemoveNormal(TouchController.TouchUpdate);
            }

            base.Destruct();
            this._pers = null;
        }

        /// <summary>
        /// Shows a status bar sign for each inventory item that asks for one; it runs at the end of
        /// SearchUObjectInRange, after the signs were hidden.
        /// </summary>
        private void CheckItems()
        {
            this.Npc.GetInventory().GetInventoryList().ForEach(e =>
            {
                if (e.ShowInStatusBar())
                {
                    GameController.Instance.GetStatusBarConroller().ShowItemSign(e.GetStatusBarText());
                }
            });
        }

        /// <summary>
        /// For a Ninja, any collider on mask 3072 within 25 units sets NearWall and Invisible,
        /// refreshes or adds the Invisible effect and plays Special. NearWall is reset first, so it
        /// holds only while something stays near.
        /// </summary>
        private void CheckHideNinja()
        {
            if (!this.Npc.StatusData.PlayerType.Equals(NpcStatusData.PlayerTypeE.Ninja))
            {
                return;
            }

            this.Npc.StatusData.NearWall = false;
            Collider[] list = Physics.OverlapSphere(this.Npc.GetNpcCompsData().Clip.transform.position,
                25, 3072);

            if (list.Length <= 0)
            {
                return;
            }

            this.Npc.StatusData.NearWall = true;
            this.Npc.StatusData.Invisible = true;
            StatusEffectData status = StatusEffectController.GetInList(this.Npc,
                StatusEffectData.EffectTidE.Invisible);
            if (status != null)
            {
                status.RefreshDuration();
            }
            else
            {
                StatusEffectController.AddUnique(this.Npc,
                    StatusEffectData.EffectTidE.Invisible);
            }
            this.Npc.LaunchAnimation(NpcBase.AnimationTypeE.Special);
        }

        /// <summary>
        /// Works only for a Woodman. Control and touch are disabled while StartEngine plays; when
        /// the animation completes, the MassacreMode and SawTouch effects are added, the smoke
        /// stops, the callbacks are cleared and control returns.
        /// </summary>
        public void EnableMassacreMode()
        {
            if (this.Npc.StatusData.PlayerType == NpcStatusData.PlayerTypeE.Woodman)
            {
                Debug.Log("EnableMassacreMode");
                TouchController.TouchEnabled = false;
                GameController.Instance.PlayerCanControll = false;
                this.Npc.LaunchAnimation(NpcBase.AnimationTypeE.StartEngine);
                this.Npc.StartSawSmokeEmmiter(true);
                this.Npc.StartSawFlaresEmmiter(false);

                this.Npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = (animator, clip) =>
                {
                    StatusEffectController.AddUnique(this.Npc,StatusEffectData.EffectTidE.MassacreMode);
                    StatusEffectController.AddUnique(this.Npc, StatusEffectData.EffectTidE.SawTouch);
                    this.Npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = null;
                    this.Npc.StartSawSmokeEmmiter(false);
                    this.Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = null;
                    GameController.Instance.PlayerCanControll = true;
                    TouchController.TouchEnabled = true;
                };
            }
        }
    }
}
