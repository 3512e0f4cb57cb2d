using UnityEngine;

namespace Uno
{
    /// <summary>
    /// Ballistics for launched projectiles.
    /// </summary>
    public static class Projectile
    {
        /// <summary>
        /// Launch velocities of the given speed that reach target from origin under gravity: the low
        /// arc first, then the high arc. Out of range, the single result is the longest throw (45
        /// degrees) toward the target.
        /// </summary>
        public static Vector3[] HitTargetBySpeed(Vector3 origin, Vector3 target, Vector3 gravity, float speed)
        {
            Vector3 delta = target - origin;
            float g = gravity.magnitude;
            Vector3 up = g > 0f ? -gravity / g : Vector3.up;
            float y = Vector3.Dot(delta, up);
            Vector3 horizontal = delta - up * y;
            float x = horizontal.magnitude;

            if (g <= 0f || x < 1e-5f)
            {
                return new Vector3[] { delta.normalized * speed };
            }

            Vector3 forward = horizontal / x;
            float v2 = speed * speed;
            float root = v2 * v2 - g * (g * x * x + 2f * y * v2);

            if (root < 0f)
            {
                return new Vector3[] { (forward + up).normalized * speed };
            }

            float sqrt = Mathf.Sqrt(root);
            float low = Mathf.Atan2(v2 - sqrt, g * x);
            float high = Mathf.Atan2(v2 + sqrt, g * x);
            return new Vector3[]
            {
                (forward * Mathf.Cos(low) + up * Mathf.Sin(low)) * speed,
                (forward * Mathf.Cos(high) + up * Mathf.Sin(high)) * speed
            };
        }
    }
}
