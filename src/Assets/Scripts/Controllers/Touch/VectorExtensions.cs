/*
 * Small per-component helpers on Unity vectors; each one returns a new vector and leaves the
 * receiver unchanged.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Touch
{
    /// <summary>
    /// Per-component vector helpers of the touch and camera code.
    /// </summary>
    public static class VectorExtensions
    {
        public static Vector2 ToVector2(this Vector3 vector)
        {
            // Drops z.
            return new Vector2(vector.x, vector.y);
        }

        public static Vector3 PlusToY(this Vector3 vector, float y)
        {
            return new Vector3(vector.x, vector.y + y, vector.z);
        }

        public static Vector2 ScalarDiv2(this Vector2 vector, Vector2 divider)
        {
            // Divides each component by its partner in divider; a zero component yields infinity
            // or NaN there, as float division does.
            return new Vector2(vector.x / divider.x, vector.y / divider.y);
        }

        public static Vector2 ScalarMult2(this Vector2 vector, Vector2 multiplier)
        {
            // Multiplies component by component, not a dot product.
            return new Vector2(vector.x * multiplier.x, vector.y * multiplier.y);
        }
    }
}
