/*
 * Data only, with no methods; the field initialisers are the values a new instance starts with.
 * Marked Serializable, so Unity saves its public fields with whatever component holds it and shows
 * them in the inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Core.ParticlesSystem
{
    /// <summary>
    /// Emitter settings and run state of a ZennerelEmitter. Counters are in emitter ticks.
    /// </summary>
    [Serializable]
    public class EmmiterData
    {
        /// <summary>
        /// Each of the four mode enums offers Const and Random, and every mode field below defaults
        /// to Const.
        /// </summary>
        public enum EmissionEnum
        {
            Const,
            Random
        }

        public enum DurationEnum
        {
            Const,
            Random
        }

        public enum DelayEnum
        {
            Const,
            Random
        }

        public enum EmmStartRotationE
        {
            Const,
            Random
        }

        public bool state;
        public bool Looping;
        public bool simulate_editor;
        /// <summary>
        /// On a new instance PlayOnAwake and ShowGizmos are on, and every other flag is off.
        /// </summary>
        public bool PlayOnAwake = true;
        public bool ShowGizmos = true;
        public bool PrewarmEmission;
        public bool DelayToZero;
        public bool RandomAngleEachFrame;
        public bool DestroyOnBorder;
        public bool DestroyOnStop;
        public bool GlobalContainer;
        public bool RootContainer;
        public bool LockRootSize;
        public bool UseObjectPool;
        public bool PoolCanGrow;
        public bool UseTweenParticle;

        /// <summary>
        /// Duration starts at 100 ticks and Denisty and EmissionRate at 1; the counters, delays and
        /// pool size start at zero.
        /// </summary>
        public int Duration = 100;
        public int DurartionCount;
        public int StartDelay;
        public int DelayCount;
        public int DelayOffset;
        public int PrewarmFrames;
        public int Denisty = 1;
        public int PoolSize;
        public float CustomTimer;
        public float EmissionRate = 1;

        public Vector2 EmissionRnd;
        public Vector2 DurationRnd;
        public Vector2 StartDelayRnd;
        public Vector2 EmmiterStartRotation;

        public EmissionEnum EmissionType = EmissionEnum.Const;
        public DurationEnum DurationType = DurationEnum.Const;
        public DelayEnum DelayType = DelayEnum.Const;
        public EmmStartRotationE EmmStartRotationType = EmmStartRotationE.Const;

        /// <summary>
        /// Scene object references, null until assigned.
        /// </summary>
        public GameObject Vector;
        public GameObject VectorMin;
        public GameObject VectorMax;
        public GameObject VectorMirror;

        /// <summary>
        /// Starts as an empty list rather than null, even when no child emitters are set.
        /// </summary>
        public List<ZennerelEmitter> childEmmitersList = new List<ZennerelEmitter>();
    }
}
