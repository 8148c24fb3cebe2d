/*
 * Holds an emitter's particle settings and one emitted particle's run values in a single
 * serializable class. CloneObject copies an emitter's instance into each particle, and the
 * per-particle fields below the settings are then filled in. ZennerelParticle reads those run
 * values, plus the speed and scale curves and colour keys, on each fixed step.
 */
using System;
using Assets.Scripts.Utilites.MeshGenerator;
using UnityEngine;

namespace Assets.Scripts.Core.ParticlesSystem
{
    /// <summary>
    /// Particle settings of an emitter; every emitted particle gets a copy (CloneObject) plus its own
    /// run values (speed vector, life, floor, z order).
    /// </summary>
    [Serializable]
    public class ParticleData
    {
        public enum ParticleLifeE
        {
            Const,
            Random
        }

        public enum StartRotationE
        {
            Const,
            Random
        }

        public enum PartcFloorE
        {
            Normal,
            Random
        }

        public enum StartScaleE
        {
            Const,
            Random
        }

        public GameObject[] sprite;
        public int SpriteVariation = 1;
        public int _countVariation;
        public Material renderMaterial;
        /// <summary>
        /// Defaults to one white key. ZennerelParticle uses a single key unchanged for the whole
        /// life, and spreads two or more keys evenly over it.
        /// </summary>
        public Color32[] ColorKeys = { new Color32(255, 255, 255, 255) };

        public AnimationCurve Gravity;
        public AnimationCurve ScaleCurveX;
        public AnimationCurve ScaleCurveY;
        public AnimationCurve ParticleSpeed;

        public ParticleLifeE ParticleLifeType = ParticleLifeE.Const;
        public StartRotationE StartRotationType = StartRotationE.Const;
        public PartcFloorE FloorParticleType = PartcFloorE.Normal;
        public StartScaleE StartScaleType = StartScaleE.Const;

        public Vector2 ParticleLife = new Vector2(50, 50);
        public Vector2 ParticleRandomStart;
        public Vector2 MiMaxSpeedVector;
        public Vector2 ParticleFloor = new Vector2(-1000, -1000);
        public Vector2 ParticleSize = Vector2.one;
        public Vector2 ParticleRandomSize;
        public Vector3 ParticleStartRotation;
        public Vector3 RandomAngle;
        public float ParticleRotationSpeed;
        public Vector2 ParticleScaleSpeed;
        public float FlipAngle = 180;
        public float SpeedFloat;

        public bool UseObjectPool;
        public bool LockFlipEmmiter;
        public bool FlipEmitter;
        public bool LockFlipParticle;
        public bool LockParticleAngle;
        public bool LocalOffsetPosition;
        public bool SortByFirst;
        public bool autoRotate;

        // Per-particle values, filled by the emitter when it emits.
        public bool IsEmitter;
        public bool IsMesh;
        public bool Fliped;
        public bool DestroyOnBorder;
        public bool UseTweenAsUpdate;
        public int PrewarmFrames;
        /// <summary>
        /// Life length in ticks as ZennerelParticle counts them. At zero or less the particle ends
        /// on its first step, because its age already meets the life.
        /// </summary>
        public float ParticleLifeFloat;
        public float SpeedYFloat;
        public float ZOrder;
        /// <summary>
        /// Lowest y a particle may reach; touching it also cancels the fall built up so far.
        /// </summary>
        public float ParticleFloorVal;
        public float AutoRotateAngleMod;
        public float RotationSpeed;
        public Vector2 ScaleSpeed;
        public Vector3 SpeedVector;
        public AnimationCurve GravityCurve;
        public tk2dBaseSprite _sprite;
        public GeneratedMesh Mesh;
        public ZennerelEmitter ParentEmitter;

        /// <summary>
        /// Copies every public field from src by reflection, settings and run values alike. Arrays,
        /// curves and object references are assigned rather than duplicated, so particles cloned
        /// from one source share the same ColorKeys array and AnimationCurve objects.
        /// </summary>
        public void CloneObject(ParticleData src)
        {
            foreach (var field in typeof(ParticleData).GetFields())
            {
                field.SetValue(this, field.GetValue(src));
            }
        }
    }
}
