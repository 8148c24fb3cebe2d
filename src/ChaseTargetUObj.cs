/*
 * Behaviour tree task that moves the player character to its current or dynamic target and reports
 * Success on arrival. OnStart picks the movement animation and starts the chase. While the chase
 * runs, CheckRunState sets walk or sprint speed every 0.1 seconds. The arrival callback stops the
 * character, plays the finish animation and clears TouchKiller's walk and rapid flags, and until
 * it fires OnUpdate reports Running.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.Other;
using Assets.Scripts.Char;
using Assets.Scripts.Npc;

[TaskCategory("TouchPlayer")]
[TaskIcon("Assets/Library/BehaviourIcons/ChaseTargetIcon.png")]
public class ChaseTargetUObj : Conditional
{
    private CharLogic _npc;
    private NpcBase.AnimationTypeE _animationFinish;

    private bool _actIsCompleted;
    public bool IsTargetDynamic = true;

    public Int32 StopOnDistance = 2;

    private NpcParamsData.SpeedE _speedPredefined = NpcParamsData.SpeedE.Walk;

    private NpcBase.AnimationTypeE _animationWalk = NpcBase.AnimationTypeE.Walk;

    private float SpeedModifier = 1.85f;

    public override void OnAwake()
    {
        _npc = NpcController.GetPlayerLogic();
    }

    public override void OnStart()
    {
        _actIsCompleted = false;
        // A Woodman in massacre time uses Walk2, and every other case uses Run, replacing the Walk
        // default.
        _animationWalk = GameController.CurrentPlayerType == NpcStatusData.PlayerTypeE.Woodman
                       && _npc.Npc.StatusData.MassacreTimeVal>0
            ? NpcBase.AnimationTypeE.Walk2
            : NpcBase.AnimationTypeE.Run;

        ProcessNpc();
    }

    private void ProcessNpc()
    {
        // The current target, if there is one, becomes the dynamic target that GoToDynamicTarget
        // follows.
        UpdateChaseTarget(_npc);

        if (_npc.Npc.GetCurrentTarget() == null && _npc.Npc.GetDynamicTarget() == null)
        {
            _npc.Npc.AddLog("currTarget is null, returning");
            // With no target at all, the task succeeds on its next update without moving.
            _actIsCompleted = true;
            return;
        }

        _npc.Npc.ParamsData.SetChaseDistance(StopOnDistance);

        _npc.Npc.LaunchAnimation(_animationWalk);
        TouchKiller.Walk = true;
        // Speed is re-evaluated every 0.1 seconds while moving; the arrival callback, or OnEnd when
        // the tree ends the task first, removes the check.
        FrameCreator.AddFixed(CheckRunState, 0.1f);
            _npc.Npc.GoToDynamicTarget(
        () =>
        {
            _actIsCompleted = true;
            StopNpcMovement.Stopcharacter(_npc.Npc);
            
            _npc.Npc.AddLog("run finish anim chase" + _animationFinish);
            _npc.Npc.LaunchAnimation( _animationFinish);
            TouchKiller.Set(rapid: false);
            TouchKiller.Walk = false;
            FrameCreator.RemoveFixed(CheckRunState);
        },

        chaseTarget: IsTargetDynamic
        );
    }

    private void CheckRunState()
    {
        if (_npc == null)
        {
            return;
        }

        if (GameController.CurrentPlayerType == NpcStatusData.PlayerTypeE.Woodman
            && !NpcController.GetPlayer().StatusData.IsMassacreMode)
        {
            _npc.Npc.StartSawFlaresEmmiter(true);
        }

        // Sprints only while the run button has set rapid and sprint charge remains; once the
        // charge runs out, rapid is cleared, so holding the button no longer sprints.
        if (TouchKiller.Rapid && NpcController.GetPlayer().ParamsData.GetSprintCharge() > 0)
        {

            _speedPredefined = NpcParamsData.SpeedE.Run;
        }
        else
        {
            _speedPredefined = NpcParamsData.SpeedE.Walk;
            TouchKiller.Set(rapid: false);
        }

        // The 1.85 modifier applies to both walking and sprinting.
        _npc.Npc.SetCurrSpeed(_speedPredefined, SpeedModifier);
        _npc.Npc.UpdateTouchSigns();
    }

    private void UpdateChaseTarget(NpcBaseAi npcAi)
    {
        if (npcAi.Npc.GetCurrentTarget()==null)
        {
            return;
        }

        var go = npcAi.Npc.GetCurrentTarget().gameObject;

        npcAi.Npc.SetDynamicTarget(go);
    }
    public override TaskStatus OnUpdate()
    {
        
        // Reports Failure when ChaseFinished and ChaseCussessfull both return true, and this check
        // comes before the Success check.
        if (_npc.Npc.ParamsData.ChaseFinished() && _npc.Npc.ParamsData.ChaseCussessfull())
        {
            return TaskStatus.Failure;
        }
        return _actIsCompleted ? TaskStatus.Success : TaskStatus.Running;
    }

    public override void OnEnd()
    {
        FrameCreator.RemoveFixed(CheckRunState);
    }
}
