/*
 * Drives one particle's motion and look from its ParticleData over fixed steps measured in ticks.
 * The first unfrozen FixedUpdate records the start scale and runs the prewarm steps; after that,
 * each FixedUpdate runs one Step of EmitterGlobalData.TimeLapse ticks. Step turns age into a 0..1
 * life fraction that feeds every curve and the colour blend, and it ends the particle through Die,
 * which reports to the parent emitter.
 */
using Assets.Scripts.Core.DisplayManager;
using UnityEngine;

namespace Assets.Scripts.Core.ParticlesSystem
{
    /// <summary>
    /// One emitted particle: each fixed step it moves along its speed vector, falls by the gravity
    /// curve down to its floor, turns, scales and fades through the colour keys. When its life is
    /// over (or it leaves the screen with DestroyOnBorder) it tells its emitter and is destroyed.
    /// </summary>
    public class ZennerelParticle : MonoBehaviour
    {
        public ParticleData PartData = new ParticleData();

        private float _age;
        /// <summary>
        /// Downward speed built up by gravity; the whole of it is subtracted from y on every step.
        /// </summary>
        private float _fall;
        private bool _started;
        private Vector3 _startScale;

        private void FixedUpdate()
        {
            if (EmitterGlobalData.FreezeEmmiter)
            {
                return;
            }
            if (!_started)
            {
                _started = true;
                // Taken once, so the scale curves and ScaleSpeed add to the size the particle was
                // emitted with instead of compounding each step.
                _startScale = PartData._sprite != null ? PartData._sprite.scale : transform.localScale;
                for (int i = 0; i < PartData.PrewarmFrames; i++)
                {
                    Step(1);
                }
            }
            Step(EmitterGlobalData.TimeLapse);
        }

        private void Step(int ticks)
        {
            _age += ticks;
            // Example: a life of 50 and an age of 25 give t = 0.5; a life of zero or less pins t
            // at 1.
            float t = PartData.ParticleLifeFloat > 0 ? Mathf.Clamp01(_age / PartData.ParticleLifeFloat) : 1;

            float speed = PartData.SpeedYFloat + Evaluate(PartData.ParticleSpeed, t);
            // Drops grow because the accumulated fall is subtracted each step: a constant gravity
            // of 0.5 at one tick per step lowers y by 0.5, then 1.0, then 1.5.
            _fall += Evaluate(PartData.GravityCurve, t) * ticks;
            Vector3 move = PartData.SpeedVector * speed * ticks;
            Vector3 pos = transform.position + move;
            pos.y -= _fall;
            if (pos.y < PartData.ParticleFloorVal)
            {
                pos.y = PartData.ParticleFloorVal;
                _fall = 0;
            }
            pos.z = PartData.ZOrder;
            transform.position = pos;

            if (PartData.autoRotate && (move.x != 0 || move.y != 0))
            {
                // The heading includes the fall, so a rising particle tilts downward as gravity
                // takes over.
                float angle = Mathf.Atan2(move.y - _fall, move.x) * Mathf.Rad2Deg + PartData.AutoRotateAngleMod;
                transform.eulerAngles = new Vector3(0, 0, angle);
            }
            else if (PartData.RotationSpeed != 0)
            {
                transform.Rotate(0, 0, PartData.RotationSpeed * ticks);
            }

            Vector3 scale = new Vector3(
                _startScale.x + Evaluate(PartData.ScaleCurveX, t) + PartData.ScaleSpeed.x * _age,
                _startScale.y + Evaluate(PartData.ScaleCurveY, t) + PartData.ScaleSpeed.y * _age, 1);
            Color32 color = GetColor(t);
            if (PartData._sprite != null)
            {
                PartData._sprite.scale = scale;
                PartData._sprite.color = color;
            }
            else if (PartData.Mesh != null)
            {
                PartData.Mesh.Scale = scale;
                PartData.Mesh.ColorVerts = color;
            }

            // Without DestroyOnBorder, a particle ends only when its age reaches its life.
            bool outside = PartData.DestroyOnBorder && (pos.x < 0 || pos.y < 0 ||
                                                        pos.x > DisplayController.Width || pos.y > DisplayController.Height);
            if (_age >= PartData.ParticleLifeFloat || outside)
            {
                Die();
            }
        }

        private static float Evaluate(AnimationCurve curve, float t)
        {
            return curve == null ? 0 : curve.Evaluate(t);
        }

        private Color32 GetColor(float t)
        {
            Color32[] keys = PartData.ColorKeys;
            if (keys == null || keys.Length == 0)
            {
                return new Color32(255, 255, 255, 255);
            }
            if (keys.Length == 1)
            {
                return keys[0];
            }
            // Keys are spread evenly over t. With 3 keys, t = 0.75 gives pos 1.5, so keys 1 and 2
            // blend half and half; t = 1 clamps i to 1 with factor 1, which gives the last key.
            float pos = t * (keys.Length - 1);
            int i = System.Math.Min((int)pos, keys.Length - 2);
            return Color.Lerp(keys[i], keys[i + 1], pos - i);
        }

        private void Die()
        {
            // Disabling first stops further FixedUpdate calls, since Destroy takes effect only at
            // the end of the frame.
            enabled = false;
            if (PartData.ParentEmitter != null)
            {
                PartData.ParentEmitter.DecreaseParticleCount();
            }
            Destroy(gameObject);
        }
    }
}
