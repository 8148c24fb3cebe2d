/*
 * Runs one NPC's reactions to the game world. Init links the component to its NpcBase, and
 * SetupBehaviours picks the start and default behaviour trees that the Launch methods later switch
 * between through BehaviourController. SearchBody and OnSpotedBody turn nearby bodies into witness
 * reactions: screaming, running away, calling police, or rallying other NPCs against a spotted
 * killer found by SearchKiller. The remaining methods handle police arrests, carrying, dropping
 * and hiding bodies, stuns and small movement tweens. State is shared through Npc.StatusData
 * (SpotedBodyList, SpotedKiller, CarriedBody, IsCallingCops) and
 * GameController.Instance.PoliceArrestNpc, and many actions hang callbacks on the animator's
 * AnimationEventTriggered and AnimationCompleted, which StopAllChains clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.RayCaster;
using Assets.Scripts.Item;
using Assets.Scripts.Npc;
using Assets.Scripts.SceneObjects;
using BehaviorDesigner.Runtime;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;
using AchievementController = Assets.Scripts.Controllers.Game.AchievementController;

/// <summary>
/// One instance sits on each NPC's GameObject. Init must run before any other method, because
/// nearly all of them dereference Npc.
/// </summary>
[Serializable]
public class NpcBaseAi : MonoBehaviour 
{

	/// <summary>
	/// The NPC this AI drives. Init sets it and points the NPC's BaseAiComp back at this component.
	/// Destruct sets it to null.
	/// </summary>
	public NpcBase Npc;
	
	/// <summary>
	/// Animator of the optional "Message" child under the NPC's Face. It stays null when that child
	/// does not exist.
	/// </summary>
	protected tk2dSpriteAnimator MessageAnim;
	/// <summary>
	/// Taken from the same GameObject in Init. SetupBehaviours adds a BehaviorTree component when
	/// none exists.
	/// </summary>
	public BehaviorTree BehaviourTree;

	/// <summary>
	/// Tree that LaunchDefaultBeh and LaunchCurrTargetBeh fall back to. BecomeZombie and
	/// BecomeUndead replace it with the tree that is currently running.
	/// </summary>
	public ExternalBehavior _defaultBehavior;
	/// <summary>
	/// Tree replayed by LaunchStartBeh. When SetupBehaviours gets no start tree, this equals the
	/// default tree.
	/// </summary>
	public ExternalBehavior _startBehavior;

	private NpcBase _aggressionTarget;
	/// <summary>
	/// Dialog line spoken by a witness who finds a body while police are already present, on the
	/// way, or being called.
	/// </summary>
	private string _callOfficierString = string.Empty;

	/// <summary>
	/// Binds this AI to its NPC, caches the message animator and dialog string, and picks up any
	/// BehaviorTree already on the GameObject.
	/// </summary>
	public virtual void Init(NpcBase npc)
	{
	    // A null argument is only logged with the GameObject name. Execution continues after the
	    // log.
	    if (npc == null)
	    {
            Debug.Log(gameObject.name);
	    }
        Npc = npc;
        Npc.BaseAiComp = this;
        // The lookup searches under the NPC's Face object by child name. A missing child leaves
        // MessageAnim unset rather than failing.
        var msgObj = GameObjectManager.GOManager.GetChildByName(Npc.Face.gameObject, "Message");
        
        if (msgObj != null)
        {
            MessageAnim = msgObj.GetComponent<tk2dSpriteAnimator>();
        }
        
        _callOfficierString = NpcController.GetNpcStartMessage();
        BehaviourTree = gameObject.GetComponent<BehaviorTree>();
    }

    /// <summary>
    /// Installs the initial tree. A non-null startBeh runs first and becomes _startBehavior.
    /// Otherwise defaultBeh runs, if it exists. When both are null, no tree is started.
    /// </summary>
    public void SetupBehaviours(ExternalBehavior startBeh, ExternalBehavior defaultBeh)
    {
        if (BehaviourTree == null)
        {
            BehaviourTree = gameObject.AddComponent<BehaviorTree>();
        }
        _defaultBehavior = defaultBeh;
        _startBehavior = _defaultBehavior;
        if (startBeh != null)
        {
            BehaviourTree.ExternalBehavior = startBeh;
            _startBehavior = startBeh;
            BehaviourTree.Start();
        }
        else if (_defaultBehavior != null)
        {
            BehaviourTree.ExternalBehavior = _defaultBehavior;
            BehaviourTree.Start();
        }
        // Cleared after any explicit Start, so that re-enabling the component later does not start
        // the tree by itself.
        BehaviourTree.StartWhenEnabled = false;
    }

    /// <summary>
    /// Scheduled by StartPointingTask. Pointing ends only when there is no arrest target or the
    /// target is already arrested. Otherwise nothing further is scheduled from here and the NPC
    /// keeps its pointing pose.
    /// </summary>
    public void CheckIfStopPointing()
    {
        Npc.AddLog("CheckIfStopPointing");
        if (GameController.Instance.PoliceArrestNpc == null || GameController.Instance.PoliceArrestNpc.StatusData.IsArrested)
        {
            // Random.Range with int arguments excludes the upper bound, so the delay is 1 to 29.
            // This staggers the moment several pointing NPCs return to the shared DefaultForAllBeh
            // tree.
            FrameCreator.AddDelayedTask(UnityEngine.Random.Range(1, 30), "DefaultForAllBeh", () =>
            {
                StopAllChains();
                BehaviourController.LoadAndRunTree(this, BehaviourController.TreeBehE.DefaultForAllBeh);
            });
        }
    }

    /// <summary>
    /// Prefers the tree attached to the NPC's current target. It falls back to _defaultBehavior
    /// when there is no target or the target has no tree.
    /// </summary>
    public void LaunchCurrTargetBeh()
    {
        if (Npc.GetCurrentTarget() != null && Npc.GetCurrentTarget().BehTree != null)
        {
            BehaviourController.RunNewBehTree(this, Npc.GetCurrentTarget().BehTree);
        }
        else
        {
            BehaviourController.RunNewBehTree(this, _defaultBehavior);
        }
    }

    public void LaunchStartBeh()
    {
        BehaviourController.RunNewBehTree(this, _startBehavior);
    }

    public void LaunchDefaultBeh()
    {
        BehaviourController.RunNewBehTree(this, _defaultBehavior);
    }

    public void LaunchDefaultForAllBeh()
    {
        BehaviourController.LoadAndRunTree(this, BehaviourController.TreeBehE.DefaultForAllBeh);
    }

    /// <summary>
    /// Keeps the currently running tree as the new default when it differs, so later
    /// LaunchDefaultBeh calls resume it. It then makes the NPC a killable creature that cannot be
    /// stunned and does not search bodies, and removes its melee immunity and any active stun.
    /// </summary>
    public void BecomeZombie()
    {
        if (_defaultBehavior != BehaviourTree.ExternalBehavior)
        {
            SetDefaultBeh(BehaviourTree.ExternalBehavior);
        }
        
        Npc.StatusData.IsStunable = false;
        Npc.StatusData.CanSearchBodies = false;
        Npc.StatusData.IsCreature = true;
        Npc.StatusData.IsBodyguard = false;
        Npc.StatusData.IsSpecial = false;
        Npc.StatusData.IsKillable = true;
        StatusEffectController.RemoveByTid(Npc, StatusEffectData.EffectTidE.MeleeWeaponsImmune);
        StatusEffectController.RemoveByTid(Npc, StatusEffectData.EffectTidE.Stun);
    }

    /// <summary>
    /// Order matters here. SetDefaultBeh reads the tree's external behaviour after LoadAndRunTree,
    /// so the default becomes whatever that load left running.
    /// </summary>
    public void BecomeUndead()
    {
        Npc.AddLog("BecomeUndead");
        BehaviourController.LoadAndRunTree(this, BehaviourController.TreeBehE.UndeadBeh);
        SetDefaultBeh(BehaviourTree.ExternalBehavior);
    }

    public void SetDefaultBeh(ExternalBehavior newBehavior)
    {
        _defaultBehavior = newBehavior;
    }

    /// <summary>
    /// Rebuilds SpotedBodyList from scratch on each call. Only NPCs that have CanSearchBodies
    /// status take part.
    /// </summary>
    public void SearchBody()
    {
        if (!NpcStatusDataController.CompareToStatus(Npc, NpcStatusDataController.StatusE.CanSearchBodies)) return;
        
        Npc.StatusData.SpotedBodyList.Clear();
        
        // The player's carried body is skipped only when the player can carry bodies undetected.
        // Otherwise it counts like any other body in range.
        var carriedBody = NpcController.GetPlayer().StatusData.CarriedBody;
        var ignorePlayerBody = NpcController.GetPlayer().StatusData.CanCarryBodyUndetected;
        
        // Candidates are NPCs within the spot-bodies radius that have CanBeFoundAsBody status.
        // Bodies already under investigation are not added again.
        var npcList = NpcController.GetNearbyNpcList(Npc, Npc.ParamsData.GetSpotBodiesRadius(), NpcStatusDataController.StatusE.CanBeFoundAsBody);
        
        foreach (var npc in npcList)
        {
            if (!npc.StatusData.UnderInvestigation)
            {
                if (ignorePlayerBody && carriedBody == npc)
                {
                    continue;
                }
                Npc.StatusData.SpotedBodyList.Add(npc);
            }
        }

        // Civilians (not cops, not the player) react through OnSpotedBody. Cops take the branch
        // below instead. The player's own AI only rebuilds the list.
        if (Npc.StatusData.SpotedBodyList.Count > 0 && !Npc.StatusData.IsCop && !Npc.StatusData.IsPlayer)
        {
            OnSpotedBody(Npc.StatusData.SpotedBodyList);
        }
        else if (Npc.StatusData.IsCop && Npc.StatusData.SpotedBodyList.Count > 0)
        {
            // A cop who can see the player as the killer retargets the police to the player and
            // skips queuing that body. Any other body is queued for investigation, with a vision
            // ray drawn only if it was not yet reported.
            foreach (var body in Npc.StatusData.SpotedBodyList)
            {
                var spotedKiller = SearchKiller(body);
                if (spotedKiller != null && spotedKiller.StatusData.IsPlayer)
                {
                    NpcController.Instance.ChangeCopCurrTarget(spotedKiller);
                    Npc.ShowVisionRayToTarget(spotedKiller.Face.gameObject);
                    continue;
                }
                
                if (!body.StatusData.IsReportedToCops)
                {
                    Npc.ShowVisionRayToTarget(body.Face.gameObject);
                }
                GameController.Instance.AddInvestigationBody(body);
            }
        }

        // A non-special NPC separately notices a visible Ninja-type player among nearby killer
        // candidates. ReactionOnKiller returns at once when no player is in that list.
        if (!Npc.StatusData.IsSpecial && NpcController.GetPlayer().StatusData.PlayerType.Equals(NpcStatusData.PlayerTypeE.Ninja) && !NpcController.GetPlayer().StatusData.Invisible)
        {
            var spottedKillerList = NpcController.GetNearbyNpcList(Npc, Npc.ParamsData.GetSpotBodiesRadius(), NpcStatusDataController.StatusE.CanBeFoundAsKiller);
            var killerNpc = spottedKillerList.FirstOrDefault(e => { return e.StatusData.IsPlayer; });
            ReactionOnKiller(killerNpc);
        }
    }

    /// <summary>
    /// Reacts to the first body that can still be investigated. It returns without any effect when
    /// none qualifies.
    /// </summary>
    private void OnSpotedBody(List<NpcBase> bodiesList)
    {
        Npc.AddLog("OnSpotedBody");
        var unInvestigatedBody = NpcStatusDataController.GetFirstWithStatus(bodiesList, NpcStatusDataController.StatusE.CanBeInvetigated);
        if (unInvestigatedBody == null) return;

        Npc.AddLog("unInvestigatedBody Passed");
        // Spotting an investigable body resets both no-alarm achievements.
        AchievementController.AchievementController.Instance.ResetAchievement(AchievementController.SteamStatsAndAchievements.EClientGameState.KillWithoutAlarm);
        AchievementController.AchievementController.Instance.ResetAchievement(AchievementController.SteamStatsAndAchievements.EClientGameState.CompleteLevelWithoutAlarm);
        Npc.AddLog("OnSpotedBody");
        
        // Stops chains, movement and the tree first, so the scream and the new reaction are not
        // overridden by the previous behaviour.
        StopAllChains();
        Npc.LaunchAnimation(NpcBase.AnimationTypeE.Stand);
        BehaviourController.StopBehavior(BehaviourTree);
        AudioController.Instance.PlayAudio(Npc.GetWitnessScream(), AudioController.ChannelTypeE.Effects);
        AudioController.Instance.SetSoundProps(Npc.GetWitnessScream(), Npc.GetNpcCompsData().Clip.transform.position);
        
        NpcBase spottedKiller = null;
        // The killer search runs only for bodies not yet reported. An already reported body leads
        // straight to RunAwayWithScream.
        if (!unInvestigatedBody.StatusData.IsReportedToCops)
        {
            spottedKiller = SearchKiller(unInvestigatedBody);
            Npc.ShowVisionRayToTarget(unInvestigatedBody.Face.gameObject);
        }

        if (spottedKiller == null)
        {
            if (!unInvestigatedBody.StatusData.IsReportedToCops)
            {
                // With police present, driving in, or already being called, this witness only
                // speaks, queues the body, and flees. Otherwise it becomes the caller itself. Both
                // paths raise suspicion by 30.
                if (NpcController.GetCop() != null || NpcVehicleController.Instance.CheckIfPoliceIsOnTheWay() || NpcController.IsSomeoneCallingCops())
                {
                    NpcController.PlayCharDialog(Npc, _callOfficierString);
                    Npc.ShowVisionRayToTarget(unInvestigatedBody.Face.gameObject);
                    GameController.Instance.AddInvestigationBody(unInvestigatedBody);
                    RunAwayWithScream();
                    NpcController.ChangeSuspicionVal(Npc, 30);
                }
                else
                {
                    Npc.StatusData.IsCallingCops = true;
                    StartCallPoliceBeh();
                    NpcController.ChangeSuspicionVal(Npc, 30);
                }
            }
            else
            {
                RunAwayWithScream();
            }
        }
        else
        {
            ReactionOnKiller(spottedKiller);
        }

        // Marked reported after all branches, so later witnesses of the same body skip the killer
        // search and just run away.
        unInvestigatedBody.StatusData.IsReportedToCops = true;
    }

    /// <summary>
    /// Records the killer and raises suspicion by 30. It returns early for a null killer or a
    /// special NPC.
    /// </summary>
    public void ReactionOnKiller(NpcBase killerNpc)
    {
        if (killerNpc == null || Npc.StatusData.IsSpecial) return;
        
        NpcController.ChangeSuspicionVal(Npc, 30);
        Npc.StatusData.SpotedKiller = killerNpc;
        // When police are already involved, the witness rallies nearby NPCs and runs to report to
        // a cop. Otherwise it rallies them (only if the killer has a Face) and starts calling the
        // police.
        if (NpcController.GetCop() != null || NpcVehicleController.Instance.CheckIfPoliceIsOnTheWay() || NpcController.IsSomeoneCallingCops())
        {
            Npc.ShowVisionRayToTarget(killerNpc.Face.gameObject);
            LaunchAggressionToNpc(killerNpc);
            RunToReportKillerForCop(killerNpc);
        }
        else
        {
            if (killerNpc.Face != null)
            {
                Npc.ShowVisionRayToTarget(killerNpc.Face.gameObject);
                LaunchAggressionToNpc(killerNpc);
            }
            
            Npc.StatusData.IsCallingCops = true;
            StartCallPoliceBeh();
        }
    }

    /// <summary>
    /// Gathers other NPCs within 40 units of the target that can be found as killers and can
    /// aggress. The break after the count exceeds 5 caps the list at 6.
    /// </summary>
    private void LaunchAggressionToNpc(NpcBase targetNpc)
    {
        if (targetNpc == null || targetNpc.GetNpcCompsData().Clip == null) return;
        
        var nearList = new List<NpcBase>();
        foreach (var npcEl in NpcController.GetNpcList())
        {
            if (npcEl.BaseAiComp != this && npcEl != targetNpc)
            {
                var dist = Vector2.Distance(
                    targetNpc.GetNpcCompsData().Clip.transform.position, 
                    npcEl.GetNpcCompsData().Clip.transform.position
                );
                if (dist < 40f && 
                    NpcStatusDataController.CompareToStatus(npcEl, NpcStatusDataController.StatusE.CanBeFoundAsKiller) &&
                    NpcStatusDataController.CompareToStatus(npcEl, NpcStatusDataController.StatusE.CanAggressionToNpc))
                {
                    nearList.Add(npcEl);
                    if (nearList.Count > 5) break;
                }
            }
        }

        // Each gathered NPC joins with chance 2 in 3, because Range(1, 4) yields 1, 2 or 3 and the
        // test accepts 2 or 3. No one joins when 2 or fewer are nearby. The delays stack, so the
        // first joiner starts at 15, the second at 30, and so on.
        int delay = 0;
        foreach (var npcEl in nearList)
        {
            if (UnityEngine.Random.Range(1, 4) >= 2 && nearList.Count > 2)
            {
                delay += 15;
                DelayedAggression(npcEl, targetNpc, delay);
            }
        }
    }

    /// <summary>
    /// Runs after cnt frames of delay. It loads the AggressiveWitness tree on srcNpc and hands it
    /// the target through the tree's "Target" variable.
    /// </summary>
    private static void DelayedAggression(NpcBase srcNpc, NpcBase targetNpc, int cnt)
    {
        FrameCreator.AddDelayedTask(cnt, "AggressiveWitness", () =>
        {
            var targetList = new List<NpcBaseAi> {targetNpc.BaseAiComp};
            BehaviourController.LoadAndRunTree(srcNpc.BaseAiComp, BehaviourController.TreeBehE.AggressiveWitness);
            // The variable is set only when the loaded tree declares "Target", so trees without it
            // are left untouched.
            if (srcNpc.BaseAiComp.BehaviourTree.GetAllVariables().Count(a => a.Name == "Target") > 0)
            {
                srcNpc.BaseAiComp.BehaviourTree.SetVariableValue("Target", targetList);
            }
        });
    }

    /// <summary>
    /// Loads the report-to-cop tree, then passes the killer's AI through the tree variable "Killer"
    /// when the tree declares it. Npc.BaseAiComp is this component, as set in Init.
    /// </summary>
    private void RunToReportKillerForCop(NpcBase targetNpc)
    {
        BehaviourController.LoadAndRunTree(this, BehaviourController.TreeBehE.RuntoReportForCop);
        var killerList = new List<NpcBaseAi> {targetNpc.BaseAiComp};
        if (Npc.BaseAiComp.BehaviourTree.GetAllVariables().Count(e => e.Name == "Killer") > 0)
        {
            Npc.BaseAiComp.BehaviourTree.SetVariableValue("Killer", killerList);
        }
    }

    private void RunAwayWithScream()
    {
        if (Npc == null) return; // Maybe we have already destroyed
        
        // The random delay of 1 to 99 spreads out the flight of several witnesses. The scream is
        // replayed at the NPC's position when the delayed task runs.
        FrameCreator.AddDelayedTask(UnityEngine.Random.Range(1, 100), "RunAwayWithScream", () =>
        {
            BehaviourController.LoadAndRunTree(this, BehaviourController.TreeBehE.RunAwayFromCrimeBeh);
            AudioController.Instance.PlayAudio(Npc.GetWitnessScream(), AudioController.ChannelTypeE.Effects);
            AudioController.Instance.SetSoundProps(Npc.GetWitnessScream(), Npc.GetNpcCompsData().Clip.transform.position);
        });
    }

    /// <summary>
    /// Callers set StatusData.IsCallingCops before this call. CallCopAct clears that flag again.
    /// </summary>
    private void StartCallPoliceBeh()
    {
        BehaviourController.LoadAndRunTree(this, BehaviourController.TreeBehE.CallCopsBeh);
        Npc.AddLog("StartCallPoliceBeh");
    }

    /// <summary>
    /// Completes a police call. It moves every spotted body into the shared investigation list and
    /// empties SpotedBodyList.
    /// </summary>
    public void CallCopAct()
    {
        Npc.StatusData.IsCallingCops = false;
        Npc.StatusData.CanSearchBodies = true;
        AudioController.Instance.PlayAudio(AudioController.Instance.S_PHONE, AudioController.ChannelTypeE.Effects);

        foreach (var body in Npc.StatusData.SpotedBodyList)
        {
            GameController.Instance.AddInvestigationBody(body);
        }

        Npc.StatusData.SpotedBodyList.Clear();
        // With a cop already on the level, the cop is retargeted to the spotted killer unless that
        // killer is already the arrest target. The remembered killer is then forgotten.
        if (NpcController.GetCop() != null)
        {
            if (Npc.StatusData.SpotedKiller != GameController.Instance.PoliceArrestNpc)
            {
                NpcController.Instance.ChangeCopCurrTarget(Npc.StatusData.SpotedKiller);
                Npc.StatusData.SpotedKiller = null;
            }
        }
        else
        {
            // Without a cop, a police vehicle carrying one Cop NPC is driven in. It is set to
            // leave once every NPC it spawned is null.
            NpcController.Instance.ChangeCopCurrTarget(Npc.StatusData.SpotedKiller);
            GameController.Instance.ReSearchInvestigationList();
            var list = Enumerable.Repeat(NpcAiController.NpcAiTypeE.Cop, 1).ToList();
            var npcVeh = NpcVehicleController.Instance.DriveInNpcVehicleSub(NpcVehicleBaseAi.VehicleAiSubTypeE.Police, list);
            if (npcVeh != null)
            {
                npcVeh.SetDriveOutCondition(NpcVehicleBaseAi.DriveOutConditionE.OnAllSpawnedNpcNull);
            }

            // The ambulance check runs only when more than 3 NPCs (that is, 4 or more) are
            // reported but not yet covered.
            int uncoveredBodyCnt = NpcController.GetNpcList().Count(e => NpcStatusDataController.CompareToStatus(e, NpcStatusDataController.StatusE.ReportedButNotCovered));
            if (uncoveredBodyCnt > 3)
            {
                GameController.Instance.CheckAmbulance();
            }
        }
    }

    /// <summary>
    /// Turns this NPC's clip to face the target, using RIGHT as the sprite's reference facing. It
    /// does nothing when either NPC or either clip is missing.
    /// </summary>
    public void PointToTarget(NpcBase target)
    {
        if (Npc == null || Npc.GetNpcCompsData().Clip == null || target == null || target.GetNpcCompsData().Clip == null)
        {
            return;
        }
        
        Npc.GetNpcCompsData().Clip.transform.rotation = GameObjectManager.GOManager.FaceObject(
            new Vector2(Npc.GetNpcCompsData().Clip.transform.position.x, Npc.GetNpcCompsData().Clip.transform.position.y),
            target.GetNpcCompsData().Clip.transform.position,
            GameObjectManager.GOManager.FacingDirection.RIGHT
        );
    }

    /// <summary>
    /// Marks this NPC's body as covered and disables its colliders. It plays CoverWithBag when the
    /// animator has such a clip, otherwise Dead. The callback runs even when Npc is null.
    /// </summary>
    public void CoverBody(Action act)
    {
        if (Npc != null)
        {
            Npc.StatusData.IsCovered = true;
            NpcController.SetCollidersActive(Npc, false);
            
            if (Npc.GetNpcCompsData().AnimatorComp.GetClipByName(
                NpcBase.AnimationTypeE.CoverWithBag.ToString()) != null)
            {
                Npc.LaunchAnimation(NpcBase.AnimationTypeE.CoverWithBag);
            }
            else
            {
                Npc.LaunchAnimation(NpcBase.AnimationTypeE.Dead);
            }
        }
        act?.Invoke();
    }

    /// <summary>
    /// Claims the nearest reported but uncovered body for this NPC.
    /// </summary>
    public void TargetSelfToNextBody()
    {
        Npc.AddLog("TargetSelfToNextBody: ");
        NpcBase foundBody = null;
        // The copy is sorted by 3D distance from this NPC, so removing the chosen body from the
        // shared list below does not disturb the loop.
        var sortedList = new List<NpcBase>(
            GameController.Instance.GetInvestigationBodyList().OrderBy(e => { 
                return Vector3.Distance(e.GetNpcCompsData().Clip.transform.position, Npc.GetNpcCompsData().Clip.transform.position);
            })
        );

        foreach (var body in sortedList)
        {
            if (NpcStatusDataController.CompareToStatus(body, NpcStatusDataController.StatusE.ReportedButNotCovered))
            {
                foundBody = body;
                break;
            }
        }

        if (foundBody != null)
        {
            // Removing the body from the shared investigation list keeps other NPCs from claiming
            // it too.
            GameController.Instance.GetInvestigationBodyList().Remove(foundBody);
        }
        
        Npc.AddLog("foundBody: " + foundBody);
        
        // With nothing left to claim, the path target is cleared.
        if (foundBody == null)
        {
            Npc.SetPathTarget(null);
        }
        else
        {
            NpcController.SetNpcTarget(Npc, foundBody.GetNpcCompsData().Clip);
        }
    }

    public void CalmDownAct()
    {
        Npc.AddLog("CalmDown");
    }

    /// <summary>
    /// Looks for whoever should be blamed for body. A body killed by accident and not being carried
    /// has no killer. The player is searched first, then other suspects.
    /// </summary>
    public NpcBase SearchKiller(NpcBase body)
    {
        Npc.AddLog("SearchKiller");
        if (body.StatusData.KilledWithAccident && body.StatusData.CarryingNpc == null)
        {
            return null;
        }
        // Only colliders on the given layer mask within the spot-killer radius of the body are
        // considered. This NPC's own GameObject is skipped by instance id in every pass.
        var hitColliders = Physics.OverlapSphere(body.GetReyCastPosition(), Npc.ParamsData.GetSpotKillerRadius(), 512);
        var exceptedNpcList = new List<NpcBase>();

        NpcBase foundKiller = null;

        // Non-player NPCs in range get their colliders disabled, so they cannot block the
        // line-of-sight ray from this NPC to the player.
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (gameObject.GetInstanceID() != hitColliders[i].gameObject.GetInstanceID())
            {
                var npc = NpcController.GetNpcFromObject(hitColliders[i].gameObject);
                if (npc != null && !npc.StatusData.IsPlayer)
                {
                    exceptedNpcList.Add(npc);
                    NpcController.SetCollidersActive(npc, false);
                }
            }
        }

        // Search player
        RaycastHelper.RaycastColor = Color.red;
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (gameObject.GetInstanceID() != hitColliders[i].gameObject.GetInstanceID())
            {
                var npc = NpcController.GetNpcFromObject(hitColliders[i].gameObject);
                // The player counts only if arrestable, reached directly by the ray, and not
                // invisible. The first match ends the search.
                if (NpcStatusDataController.CompareToStatus(npc, NpcStatusDataController.StatusE.CanBeArrested) &&
                    RaycastHelper.RaycastPingOneObject(
                    Npc.GetReyCastPosition(),
                    npc.GetReyCastPosition(),
                    hitColliders[i].transform,
                    6656) && 
                    npc.StatusData.IsPlayer && !npc.StatusData.Invisible)
                {
                    foundKiller = npc;
                    Npc.AddLog("SearchKiller just player found");
                    break;
                }
            }
        }
        RaycastHelper.RaycastColor = Color.yellow;
        // Colliders are restored and the list emptied before the second pass reuses it.
        foreach (var npc in exceptedNpcList)
        {
            NpcController.SetCollidersActive(npc, true);
        }
        exceptedNpcList.Clear();
        // SpotedKiller is written after each pass, so it ends up null when nobody is found.
        Npc.StatusData.SpotedKiller = foundKiller;
        if (foundKiller != null) return foundKiller;

        // Search root killer
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (gameObject.GetInstanceID() != hitColliders[i].gameObject.GetInstanceID())
            {
                var npc = NpcController.GetNpcFromObject(hitColliders[i].gameObject);
                // This time only NPCs that cannot be arrested are hidden, leaving arrestable NPCs
                // as both candidates and possible blockers.
                if (!NpcStatusDataController.CompareToStatus(npc, NpcStatusDataController.StatusE.CanBeArrested))
                {
                    exceptedNpcList.Add(npc);
                    NpcController.SetCollidersActive(npc, false);
                }
            }
        }

        float minDist = Mathf.Infinity;
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (gameObject.GetInstanceID() != hitColliders[i].gameObject.GetInstanceID())
            {
                var npc = NpcController.GetNpcFromObject(hitColliders[i].gameObject);
                if (NpcStatusDataController.CompareToStatus(npc, NpcStatusDataController.StatusE.CanBeFoundAsKiller) &&
                    RaycastHelper.RaycastPingOneObject(
                        Npc.GetReyCastPosition(),
                        npc.GetReyCastPosition(),
                        hitColliders[i].transform,
                        6656)
                    )
                {
                    float dist1 = Vector2.Distance(body.GetReyCastPosition(), Npc.GetReyCastPosition());
                    float dist2 = Vector2.Distance(body.GetReyCastPosition(), npc.GetReyCastPosition());
                    // A candidate must also stand within 35 units of the body and be visible.
                    if (dist1 < minDist && dist2 < 35f && !npc.StatusData.Invisible)
                    {
                        minDist = dist1;
                        foundKiller = npc;
                        Npc.AddLog("SearchKiller killer near body");
                    }
                }
            }
        }
        
        foreach (var npc in exceptedNpcList)
        {
            NpcController.SetCollidersActive(npc, true);
        }
        
        Npc.StatusData.SpotedKiller = foundKiller;
        if (foundKiller != null) return foundKiller;

        return null;
    }

    /// <summary>
    /// Picks a spot 20 units left of the position, or failing that 20 units right, whose 20-radius
    /// sphere has no colliders on the mask. For example, (100, 50) tries (80, 50), then (120, 50),
    /// then keeps (100, 50).
    /// </summary>
    private Vector3 TargetOffsetPlacement(Vector3 originalPosition)
    {
        var p1 = new Vector3(originalPosition.x - 20f, originalPosition.y, originalPosition.z);
        var p2 = new Vector3(originalPosition.x + 20f, originalPosition.y, originalPosition.z);
        if (Physics.OverlapSphere(p1, 20f, 3072).Length == 0)
        {
            return p1;
        }
        else if (Physics.OverlapSphere(p2, 20f, 3072).Length == 0)
        {
            return p2;
        }
        return originalPosition;
    }

    /// <summary>
    /// Moves this cop toward the arrest target and freezes that target. It does nothing when there
    /// is no arrest target.
    /// </summary>
    public void PrepareForArrestNpcAct()
    {
        Npc.AddLog("PrepareForArrestNpcAct");
        if (GameController.Instance.PoliceArrestNpc == null) return;

        // A static target is approached at its exact position. A moving one gets a side spot from
        // TargetOffsetPlacement.
        if (GameController.Instance.PoliceArrestNpc.StatusData.IsStatic)
        {
            NpcController.SetNpcTarget(Npc, (Vector2)GameController.Instance.PoliceArrestNpc.GetNpcCompsData().Clip.transform.position);
        }
        else
        {
            NpcController.SetNpcTarget(Npc, (Vector2)TargetOffsetPlacement(GameController.Instance.PoliceArrestNpc.GetReyCastPosition()));
        }

        // Arresting the player locks all input, makes every NPC point at and spot the killer, and
        // fills the player's exhausted charge to 100. A won game skips all of this.
        if (GameController.Instance.PoliceArrestNpc.StatusData.IsPlayer)
        {
            if (GameController.Instance.IsWinGame) return;
            GameController.Instance.PointEveryoneToKiller();
            NpcController.SpotAllNpc();
            GameController.Instance.PlayerCanControll = false;
            TouchController.TouchEnabled = false;
            NpcController.GetPlayer().ParamsData.ChangeExhaustedCharge(100);
            
            KillerTargetController.ResetPoint();

            // The player's tree is stopped only in touch mobile mode.
            if (GameController.Instance.PoliceArrestNpc.BaseAiComp.BehaviourTree != null &&
                TouchController.TouchMobileMode)
            {
                BehaviourController.StopBehavior(GameController.Instance.PoliceArrestNpc.BaseAiComp.BehaviourTree);
            }
            GameController.Instance.PoliceArrestNpc.SetHighLight(false);
            
            if (!GameController.Instance.PoliceArrestNpc.StatusData.IsStuned)
            {
                GameController.Instance.PoliceArrestNpc.LaunchAnimation(NpcBase.AnimationTypeE.Stand);
            }

            if (GameController.Instance.PoliceArrestNpc.BaseAiComp != null)
            {
                GameController.Instance.PoliceArrestNpc.BaseAiComp.DropCarriedBody();
            }
        }
        else
        {
            // A non-player target has its tree and chains stopped and falls back to its default
            // animation.
            if (GameController.Instance.PoliceArrestNpc.BaseAiComp.BehaviourTree != null)
            {
                BehaviourController.StopBehavior(GameController.Instance.PoliceArrestNpc.BaseAiComp.BehaviourTree);
            }
            
            GameController.Instance.PoliceArrestNpc.BaseAiComp.StopAllChains();
            GameController.Instance.PoliceArrestNpc.BaseAiComp.LaunchDefaultAnimation();
        }
    }

    /// <summary>
    /// An NPC (not the player) picks up body. With a null body, the callback still runs so the
    /// calling behaviour can continue.
    /// </summary>
    public void PickBodyAct(Action action, NpcBase body)
    {
        Npc.AddLog("PickBody");
        if (body == null)
        {
            action?.Invoke();
            return;
        }
        
        TargetController.ReleaseTarget(body, body.GetCurrentTarget());
        
        body.LaunchAnimation(NpcBase.AnimationTypeE.PickingBody);
        NpcController.SetCollidersActive(body, false);

        // The body's clip is parented under the carrier's Face. It is flagged arrested with
        // CarryingNpc set, and its z updates are switched off while carried.
        GameObjectManager.GOManager.SetParent(Npc.Face.gameObject, body.GetNpcCompsData().Clip.gameObject);
        Npc.StatusData.CarriedBody = body;

        body.StatusData.IsArrested = true;
        body.StatusData.CarryingNpc = Npc;
        body.UpdateZcoords = false;

        // The carry offset is applied only once the body's picking animation ends. A carried
        // player also starts reading restart input each frame.
        body.GetNpcCompsData().AnimatorComp.AnimationCompleted = (a, b) =>
        {
            body.GetNpcCompsData().Clip.transform.localPosition = new Vector3(0, 10, 0.001f);
            if (body != null && body.StatusData.IsPlayer)
            {
                FrameCreator.AddNormal(GameController.Instance.ReadRawInputToRestart);
            }
        };
        action?.Invoke();
        
        // Remove complete event on owner animation end
        Npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = null;
    }

    /// <summary>
    /// The player picks up bodyNpc. Control and touch stay locked until the player's pick animation
    /// completes.
    /// </summary>
    public void PickBodyActByPlayer(NpcBase bodyNpc)
    {
        GameController.Instance.PlayerCanControll = false;
        TouchController.TouchEnabled = false;
        TouchHandler.HaveTouch = false;

        Npc.LaunchAnimation(NpcBase.AnimationTypeE.PickSomebody);
        if (bodyNpc == null) return;
        
        Npc.LaunchAnimation(NpcBase.AnimationTypeE.PickSomebody);
        GameController.Instance.PlayerCanControll = false;

        if (bodyNpc.GetNpcBaseAlternativeAnimation() != null && bodyNpc.GetNpcBaseAlternativeAnimation().ActiveAlternativeAnimation)
            bodyNpc.GetNpcBaseAlternativeAnimation().SwitchAnimationToType(AlternativeAnimation.AnimationTypeE.Default);
        
        // The body starts its PickingBody animation on the player's animation event, in sync with
        // the grab.
        Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = 
            (a, b, c) =>
            {
                bodyNpc.LaunchAnimation(NpcBase.AnimationTypeE.PickingBody);
            };

        Npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = (a, b) =>
        {
            // The carry links are made only if the body can still be picked by the player when the
            // animation ends. Control is restored either way.
            if (NpcStatusDataController.CompareToStatus(bodyNpc, NpcStatusDataController.StatusE.CanBePickedByPlayer))
            {
                bodyNpc.ResetSignPosition();
                bodyNpc.ShiftRayCastCenter(Vector3.zero);
                
                TargetController.ReleaseTarget(bodyNpc, bodyNpc.GetCurrentTarget());
                // Overweighten is added while carrying. The put-down methods remove it again with
                // RemoveInTurn.
                StatusEffectController.AddUnique(Npc, StatusEffectData.EffectTidE.Overweighten);
                
                Npc.StatusData.CarriedBody = bodyNpc;
                bodyNpc.StatusData.CarryingNpc = Npc;
                bodyNpc.UpdateZcoords = false;
                
                GameObjectManager.GOManager.SetParent(Npc.Face.gameObject, bodyNpc.GetNpcCompsData().Clip.gameObject);
                bodyNpc.GetNpcCompsData().Clip.transform.localPosition = new Vector3(0, 10, 0.001f);
                Npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = null;

                if (bodyNpc.StatusData.IsDead)
                {
                    bodyNpc.StartBloodSpillCounter();
                }
                
                UObjectsController.ShowHideBodyTraps(true);
            }
                
            GameController.Instance.PlayerCanControll = true;
            TouchController.TouchEnabled = true;
        };
        AudioController.Instance.PlayAudio(AudioController.Instance.S_TAKE_BODY, AudioController.ChannelTypeE.Effects);
        AudioController.Instance.SetSoundProps(AudioController.Instance.S_TAKE_BODY, bodyNpc.GetNpcCompsData().Clip.transform.position, 100f, 50f, bodyNpc.GetNpcCompsData().Clip);
    }

    /// <summary>
    /// Puts the carried body down and hides it. Covering, lowering and trap hiding happen at once,
    /// while the actual hiding, the achievement, the input unlock and the callback wait for the
    /// animation event.
    /// </summary>
    public void LieDownBodyAndHide(NpcBase carriedBody, Action act)
    {
        if (carriedBody == null) return;
        GameController.Instance.PlayerCanControll = false;
        TouchController.TouchEnabled = false;
        TouchHandler.HaveTouch = false;
        
        Npc.LaunchAnimation(NpcBase.AnimationTypeE.PickSomebody);
        StatusEffectController.RemoveInTurn(Npc, StatusEffectData.EffectTidE.Overweighten);
        UObjectsController.ShowHideBodyTraps(false);
        
        carriedBody.UpdateZcoords = true;
        carriedBody.StatusData.IsCovered = true;
        
        DescendCarriedBodyAnimation();
        Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = (a, b, c) =>
        {
            Npc.BaseAiComp.HideCarriedBody(carriedBody);
            AchievementController.AchievementController.Instance.ProcessAchievement(AchievementController.SteamStatsAndAchievements.EClientGameState.HideBody);
            GameController.Instance.PlayerCanControll = true;
            TouchController.TouchEnabled = true;
            act?.Invoke();
        };
    }

    /// <summary>
    /// Puts the carried body down and keeps it in the scene. DropCarriedBody runs on the animation
    /// event.
    /// </summary>
    public void LieDownBodyAndRestoreSpeed(NpcBase carriedBody, Action act = null)
    {
        if (carriedBody == null) return;
        GameController.Instance.PlayerCanControll = false;
        TouchController.TouchEnabled = false;
        TouchHandler.HaveTouch = false;
        
        StatusEffectController.RemoveInTurn(Npc, StatusEffectData.EffectTidE.Overweighten);
        Npc.LaunchAnimation(NpcBase.AnimationTypeE.PickSomebody);

        DescendCarriedBodyAnimation();
        Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = (a, b, c) => 
        {
            Npc.BaseAiComp.DropCarriedBody();
            GameController.Instance.PlayerCanControll = true;
            TouchController.TouchEnabled = true;
            act?.Invoke();
        };
        
        AudioController.Instance.PlayAudio(AudioController.Instance.S_PUT_BODY, AudioController.ChannelTypeE.Effects);
        // Npc.StatusData.CarriedBody must still be set here, because the event above has not fired
        // yet.
        AudioController.Instance.SetSoundProps(AudioController.Instance.S_PUT_BODY, Npc.StatusData.CarriedBody.GetNpcCompsData().Clip.transform.position, 100f, 50f, Npc.StatusData.CarriedBody.GetNpcCompsData().Clip);
    }
    
    /// <summary>
    /// Stands the body upright at once instead of lowering it, and only the input unlock waits for
    /// the animation event.
    /// </summary>
    public void StandDownBodyAndRestoreSpeed(NpcBase carriedBody, Action act = null)
    {
        if (carriedBody == null) return;
        GameController.Instance.PlayerCanControll = false;
        TouchController.TouchEnabled = false;
        TouchHandler.HaveTouch = false;
        
        StatusEffectController.RemoveInTurn(Npc, StatusEffectData.EffectTidE.Overweighten);
        Npc.LaunchAnimation(NpcBase.AnimationTypeE.PickSomebody);

        Npc.BaseAiComp.StandBodyOnGround();
        carriedBody.LaunchAnimation(NpcBase.AnimationTypeE.Dead);
        
        Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = (a, b, c) => 
        {
            GameController.Instance.PlayerCanControll = true;
            TouchController.TouchEnabled = true;
            act?.Invoke();
        };
        
        AudioController.Instance.PlayAudio(AudioController.Instance.S_PUT_BODY, AudioController.ChannelTypeE.Effects);
        AudioController.Instance.SetSoundProps(AudioController.Instance.S_PUT_BODY, carriedBody.GetNpcCompsData().Clip.transform.position, 100f, 50f, Npc.StatusData.CarriedBody.GetNpcCompsData().Clip);
        // Cleared after the sound call, which still reads CarriedBody.
        Npc.StatusData.CarriedBody = null;
    }

    /// <summary>
    /// Stops the body's blood counter, lowers it, restores its z updates and clears the carry link.
    /// It does nothing when nothing is carried.
    /// </summary>
    public void DropCarriedBody()
    {
        if (Npc.StatusData.CarriedBody == null) return;
        Npc.StatusData.CarriedBody.StopBloodSpillCounter();
        
        PutBodyOnGround();
        Npc.StatusData.CarriedBody.UpdateZcoords = true;
        Npc.StatusData.CarriedBody = null;
    }
    
    /// <summary>
    /// Despite the parameter, the lowering acts on Npc.StatusData.CarriedBody. npc itself is only
    /// logged, has its colliders disabled, and has its clip deactivated.
    /// </summary>
    public void HideCarriedBody(NpcBase npc)
    {
        Npc.AddLog("DropBody:" + npc.GetNpcCompsData().Clip.name);
      
        PutBodyOnGround();

        NpcController.SetCollidersActive(npc, false);
        npc.GetNpcCompsData().Clip.SetActive(false);
        Npc.StatusData.CarriedBody = null;
    }
    
    /// <summary>
    /// Clears the back link, sets the local position (0, 2) while keeping z, plays LowerBody, and
    /// returns the clip to the shared NpcContainer.
    /// </summary>
    private void PutBodyOnGround()
    {
        if (Npc.StatusData.CarriedBody == null) return;
        Npc.StatusData.CarriedBody.StatusData.CarryingNpc = null;
        Npc.StatusData.CarriedBody.GetNpcCompsData().Clip.transform.localPosition = new Vector3(0, 2, Npc.StatusData.CarriedBody.GetNpcCompsData().Clip.transform.localPosition.z);
        
        Npc.StatusData.CarriedBody.LaunchAnimation(NpcBase.AnimationTypeE.LowerBody);
        Npc.UpdateSpecEffect();
        GameObjectManager.GOManager.SetParent(GameController.Instance.NpcContainer, Npc.StatusData.CarriedBody.GetNpcCompsData().Clip, false);
    }
    
    /// <summary>
    /// Same detachment as PutBodyOnGround, but the body stands instead of lowering, and the
    /// carrier's special effect is not updated.
    /// </summary>
    private void StandBodyOnGround()
    {
        if (Npc.StatusData.CarriedBody == null) return;
        Npc.StatusData.CarriedBody.StatusData.CarryingNpc = null;
        Npc.StatusData.CarriedBody.GetNpcCompsData().Clip.transform.localPosition = new Vector3(0, 2, Npc.StatusData.CarriedBody.GetNpcCompsData().Clip.transform.localPosition.z);
        Npc.StatusData.CarriedBody.LaunchAnimation(NpcBase.AnimationTypeE.Stand);
        GameObjectManager.GOManager.SetParent(GameController.Instance.NpcContainer, Npc.StatusData.CarriedBody.GetNpcCompsData().Clip, false);
    }

    public void PlayArrestTargetAnimationAct()
    {
        if (GameController.Instance.PoliceArrestNpc != null)
            GameController.Instance.PoliceArrestNpc.LaunchAnimation(NpcBase.AnimationTypeE.PickedLoop);
    }

    public void DriveAwayInCarAct()
    {
        NpcController.DestructNpc(Npc);
    }

    /// <summary>
    /// A cop's arrest move. It always ends by calling action: at once when the target is missing or
    /// stunned, otherwise when the Arrest animation completes.
    /// </summary>
    public void ArrestAttack(Action action)
    {
        PointToTarget(GameController.Instance.PoliceArrestNpc);
        
        if (GameController.Instance.PoliceArrestNpc == null)
        {
            action();
            return;
        }
        
        if (GameController.Instance.PoliceArrestNpc.StatusData.IsStuned)
        {
            ArrestNpcProcess(GameController.Instance.PoliceArrestNpc);
            action();
            return;
        }
        
        Npc.LaunchAnimation(NpcBase.AnimationTypeE.Arrest);
        Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = (a, b, c) =>
        {
            
            // The hit lands on the cop's animation event. The target plays Dying when it has that
            // clip, otherwise Dead.
            if (GameController.Instance.PoliceArrestNpc.GetNpcCompsData().AnimatorComp.GetClipByName(NpcBase.AnimationTypeE.Dying.ToString()) != null)
                GameController.Instance.PoliceArrestNpc.LaunchAnimation(NpcBase.AnimationTypeE.Dying);
            else
                GameController.Instance.PoliceArrestNpc.LaunchAnimation(NpcBase.AnimationTypeE.Dead);

            if (GameController.Instance.PoliceArrestNpc.StatusData.IsPlayer)
            {
                GameController.Instance.ActivateRedFlash();
                GameController.Instance.PoliceArrestNpc.HideNpcSpot();
                KillerTargetController.ResetPoint();
                TouchCameraController.UnzoomCamera();
            }

            AudioController.Instance.PlayAudio(AudioController.Instance.S_NPCHIT, AudioController.ChannelTypeE.Effects);
            ArrestNpcProcess(GameController.Instance.PoliceArrestNpc);
        };
        
        Npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = (a, b) => { action(); };
    }

    /// <summary>
    /// Puts npc in the arrested state and clears its pending animator callbacks.
    /// </summary>
    private void ArrestNpcProcess(NpcBase npc)
    {
        if (npc == null) return;
        npc.StatusData.IsHandcuffs = false;
        npc.StatusData.IsAlerted = false;
        npc.StatusData.IsArrested = true;
        npc.StatusData.IsCallingCops = false;
        npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = null;
        npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = null;
        // The AffectedOnCounter flag makes sure an NPC lowers the shared counter only once, even
        // if it is arrested again.
        if (npc.ParamsData.GetAffectedOnCounter())
        {
            NpcController.ChangeNpcCounter(-1);
            npc.ParamsData.SetAffectedOnCounter(false);
        }
    }

    public void PlayWinGameBeh()
    {
        BehaviourController.LoadAndRunTree(this, BehaviourController.TreeBehE.PlayerWinDanceBeh);
    }

    /// <summary>
    /// Freezes the NPC in a finger-pointing pose toward npc. CheckIfStopPointing runs after a
    /// random 5 to 9 delay.
    /// </summary>
    public void StartPointingTask(NpcBase npc)
    {
        Npc.AddLog("StartPointingTask");
        StopAllChains();
        PointToTarget(npc);
        BehaviourController.StopBehavior(Npc.BaseAiComp.BehaviourTree);
        Npc.LaunchAnimation(NpcBase.AnimationTypeE.PointFinger);
        FrameCreator.AddDelayedTask(UnityEngine.Random.Range(5, 10), "StartPointingTask", CheckIfStopPointing);
    }

    /// <summary>
    /// Stuns the NPC for time, lowers suspicion by 10, and drops any carried body. It does nothing
    /// when the NPC is not stunable or is already stunned.
    /// </summary>
    public void StoonNpc(int time)
    {
        if (!Npc.StatusData.IsStunable || Npc.StatusData.IsStuned) return;

        NpcController.ChangeSuspicionVal(Npc, -10);
        StopAllChains();
        Npc.StunNpc();
        DropCarriedBody();

        Npc.LaunchAnimation(NpcBase.AnimationTypeE.Dying);
        if (Npc.StatusData.IsPlayer)
        {
            GameController.Instance.ActivateRedFlash();
            UObjectsController.ShowHideBodyTraps(false);
        }
        BehaviourController.StopBehavior(Npc.BaseAiComp.BehaviourTree);
        Npc.StatusData.StunTimer = time;
        
        StatusEffectController.AddUnique(Npc, StatusEffectData.EffectTidE.Stun);
    }

    public void LaunchDefaultAnimation()
    {
        if (!Npc.StatusData.IsStatic && !Npc.StatusData.IsPlayer)
        {
            Npc.LaunchAnimation(NpcBase.AnimationTypeE.Dance);
        }
    }

    /// <summary>
    /// Clearing both animator callbacks stops lambdas left by earlier actions from firing into a
    /// new one. Setting speed to 0 halts path movement.
    /// </summary>
    public void StopAllChains(bool releaseTarget = true)
    {
        Npc.AddLog("StopAllChains");
        Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = null;
        Npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = null;
        if (releaseTarget)
        {
            TargetController.ReleaseTarget(Npc, Npc.GetCurrentTarget());
        }
        Npc.GetNpcCompsData().AiPathScript.Speed = 0;
    }

    /// <summary>
    /// Like StopAllChains, but movement is not stopped: a random path target is picked instead.
    /// </summary>
    public void ComeOut()
    {
        Npc.AddLog("ComeOut");
        Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = null;
        Npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = null;
        TargetController.ReleaseTarget(Npc, Npc.GetCurrentTarget());
        NpcController.SetNpcRandomTarget(Npc);
    }

    /// <summary>
    /// Returns the tree's external behaviour to BehaviourPool and drops the references. Methods
    /// that read Npc cannot be used after this.
    /// </summary>
    public virtual void Destruct()
    {
        if (BehaviourTree != null)
        {
            BehaviourController.StopBehavior(BehaviourTree);
            BehaviourPool.Add(BehaviourTree.ExternalBehavior);
        }

        if (Npc != null)
        {
            if (Npc.StatusData != null)
            {
                if (Npc.StatusData.SpotedBodyList != null)
                {
                    Npc.StatusData.SpotedBodyList = null;
                }
            }
        }
        
        MessageAnim = null;
        Npc = null;
    }

    /// <summary>
    /// SpotedBodyList is null after Destruct.
    /// </summary>
    public  void AddSpotedBody(NpcBase body)
    {
        Npc.StatusData.SpotedBodyList.Add(body);
    }

    /// <summary>
    /// Nudges the body by a random whole-unit offset of -5 to 4 on x and y over 0.5 seconds. Static
    /// bodies and bodies killed by accident stay put.
    /// </summary>
    public void MoveBody()
    {
        if (Npc.StatusData.IsStatic || Npc.StatusData.KilledWithAccident) return;
        
        var randOffset = new Vector3(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), 0);
        var wantPos = Npc.GetNpcCompsData().Clip.transform.position + randOffset;
        HOTween.To(Npc.GetNpcCompsData().Clip.transform, 0.5f, new TweenParms().Prop("position", wantPos).Ease(EaseType.EaseInExpo));
    }
    
    public void DescendCarriedBodyAnimation()
    {
        if (Npc.StatusData.CarriedBody != null)
        {
            Npc.StatusData.CarriedBody.LaunchAnimation(NpcBase.AnimationTypeE.LowerBody);
        }
    }

    /// <summary>
    /// Plays Walk and tweens the clip over 0.6 seconds. act runs only when the tween completes, so
    /// it is never called when the early return applies.
    /// </summary>
    public void ShiftFinalPosition(Action<NpcBaseAi> act)
    {
        if (Npc.StatusData.IsStatic || Npc.StatusData.KilledWithAccident) return;
        Npc.LaunchAnimation(NpcBase.AnimationTypeE.Walk);
        
        // A fixed 10-unit step forward in the direction the NPC faces.
        float offsetX = 10;
        if (Npc.StatusData.IsFlipped)
        {
            offsetX = -10;
        }
        var offset = new Vector3(offsetX, 0, 0);
        var wantPos = Npc.GetNpcCompsData().Clip.transform.position + offset;
        HOTween.To(Npc.GetNpcCompsData().Clip.transform, 0.6f, new TweenParms().Prop("position", wantPos).Ease(EaseType.Linear).OnComplete(() =>
        {
            act?.Invoke(this);
        }));
    }

    public void ChangeCopCurrTargetToSelf()
    {
        NpcController.Instance.ChangeCopCurrTarget(Npc);
    }

    /// <summary>
    /// Disables control, plays Squeeze, teleports the clip to position on the animation event, then
    /// runs act and restores control on completion.
    /// </summary>
    public void SqueezeToPoint(Vector2 position, Action act, Action triggerAction = null)
    {
        GameController.Instance.PlayerCanControll = false;
        Npc.LaunchAnimation(NpcBase.AnimationTypeE.Squeeze);
        Npc.GetNpcCompsData().AnimatorComp.AnimationEventTriggered = (a, b, c) =>
        {
            Npc.GetNpcCompsData().Clip.transform.position = position;
            triggerAction?.Invoke();
        };
        Npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = (a, b) =>
        {
            act?.Invoke();
            GameController.Instance.PlayerCanControll = true;
        };
    }

    /// <summary>
    /// A static NPC is hidden at once. Others hide only after their Dying animation completes.
    /// </summary>
    public void FallAndHideBody()
    {
        if (Npc.StatusData.IsStatic)
        {
            HideBody();
        }
        else
        {
            Npc.LaunchAnimation(NpcBase.AnimationTypeE.Dying);
            Npc.GetNpcCompsData().AnimatorComp.AnimationCompleted = (a, b) => { HideBody(); };
        }
    }

    /// <summary>
    /// Disables colliders, marks any carried body as covered, and deactivates the whole Face
    /// GameObject.
    /// </summary>
    public void HideBody()
    {
        NpcController.SetCollidersActive(Npc, false);
        if (Npc.StatusData.CarriedBody != null)
        {
            Npc.StatusData.CarriedBody.StatusData.IsCovered = true;
        }
        Npc.Face.gameObject.SetActive(false);
    }

    /// <summary>
    /// Spawns a Baton item spawner at the NPC and stores it in GameController's single
    /// invisibleItemSpawner slot. This overwrites any previous spawner there.
    /// </summary>
    public void GenerateTrap()
    {
        GameController.Instance.invisibleItemSpawner = UObjectsController.CreateUObj(Npc.GetNpcCompsData().Clip.transform.position, "ItemSpawner", UObjectBase.ObjectAiTypeE.ItemSpawner, ItemTemplate.ItemTidE.no, ItemTemplate.ItemTidE.Baton, false, 0f, null, "InvisibleItemSpawner");
    }
    /// <summary>
    /// Same as GenerateTrap, but spawns the item given by tid and uses a different object name.
    /// </summary>
    public void GenerateInvisibleItemSpawner(ItemTemplate.ItemTidE tid)
    {
        GameController.Instance.invisibleItemSpawner = UObjectsController.CreateUObj(Npc.GetNpcCompsData().Clip.transform.position, "InvisibleItemSpawner", UObjectBase.ObjectAiTypeE.ItemSpawner, ItemTemplate.ItemTidE.no, tid, false, 0f, null, "InvisibleItemSpawner");
    }
    public void RemoveInvisibleItemSpawner()
    {
        if (GameController.Instance.invisibleItemSpawner != null)
        {
            UObjectsController.DestructUObject(GameController.Instance.invisibleItemSpawner);
        }
    }
    
    /// <summary>
    /// The spawner is not stored, so RemoveInvisibleItemSpawner does not affect it.
    /// </summary>
    public void DropItemSpawner(ItemTemplate.ItemTidE tid)
    {
        UObjectsController.CreateUObj(Npc.GetNpcCompsData().Clip.transform.position, "ItemSpawner"+tid, UObjectBase.ObjectAiTypeE.ItemSpawner, ItemTemplate.ItemTidE.no, tid, false, 0f, null, "DropItemSpawner");
    }

    /// <summary>
    /// Recognises a merchant only by its external behaviour's asset name being exactly
    /// "ItemMerchantStart".
    /// </summary>
    public bool IsMerchant()
    {
        if (BehaviourTree != null && BehaviourTree.ExternalBehavior != null && BehaviourTree.ExternalBehavior.name == "ItemMerchantStart")
        {
            return true;
        }
        return false;
    }
}
