using UnityEngine;

namespace Assets.Scripts.Npc
{
    /// <summary>
    /// Movement, sight and sprint parameters of one character. Speeds are world units per fixed
    /// step for the path follower; a CharacterController (the player) moves by speed per second.
    /// </summary>
    public class NpcParamsData
    {
        public enum SpeedE
        {
            Walk,
            Run
        }

        private const float WALK_SPEED = 1f;
        private const float RUN_SPEED = 1.7f;

        public bool IsCharController;
        public float SearchUseObjectRadius = 30f;

        /// <summary>
        /// Product of the speed changes of the active status effects, set by StatusEffectController.
        /// </summary>
        public float SpeedModifier = 1f;

        public Vector2 LastForce;

        private float _sprintCharge = 100f;
        private bool _affectedOnCounter;
        private int _chaseDistance;
        private bool _chaseFinished;
        private bool _chaseSuccessful;
        private int _danceWatchCnt;

        public float GetSpeedByTid(SpeedE tid)
        {
            var speed = (tid == SpeedE.Run ? RUN_SPEED : WALK_SPEED) * SpeedModifier;
            return IsCharController ? speed / Time.fixedDeltaTime : speed;
        }

        public float GetNormalSpeed()
        {
            return GetSpeedByTid(SpeedE.Walk);
        }

        public float GetSpotBodiesRadius()
        {
            return 60f;
        }

        public float GetSpotKillerRadius()
        {
            return 60f;
        }

        public float GetSprintCharge()
        {
            return _sprintCharge;
        }

        public void ChangeExhaustedCharge(float value)
        {
            _sprintCharge = Mathf.Clamp(_sprintCharge + value, 0f, 100f);
        }

        public void SetLastForce(Vector2 force)
        {
            LastForce = force;
        }

        public bool GetAffectedOnCounter()
        {
            return _affectedOnCounter;
        }

        public void SetAffectedOnCounter(bool state)
        {
            _affectedOnCounter = state;
        }

        /// <summary>
        /// Starts a new chase: the path follower ends it within this distance of the target.
        /// </summary>
        public void SetChaseDistance(int distance)
        {
            _chaseDistance = distance;
            _chaseFinished = false;
            _chaseSuccessful = false;
        }

        public int GetChaseDistance()
        {
            return _chaseDistance;
        }

        public void FinishChase(bool successful)
        {
            _chaseFinished = true;
            _chaseSuccessful = successful;
        }

        public bool ChaseFinished()
        {
            return _chaseFinished;
        }

        public bool ChaseCussessfull()
        {
            return _chaseSuccessful;
        }

        public static void IncreaseDanceWatchCnt(NpcBase npc)
        {
            npc.ParamsData._danceWatchCnt++;
        }

        public int GetDanceWatchCnt()
        {
            return _danceWatchCnt;
        }
    }
}
