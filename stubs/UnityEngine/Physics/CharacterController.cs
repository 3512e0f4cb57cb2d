// Stand-in for UnityEngine.CharacterController (Unity engine, PhysX module): a Y-axis capsule that Move slides
// against solid colliders (reporting CollisionFlags, isGrounded, velocity); it counts as a body for triggers.
using System;

namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public float skinWidth = 0.08f;
        public float minMoveDistance = 0.001f;
        public bool detectCollisions = true;

        [NonSerialized] private Vector3 m_Velocity;
        [NonSerialized] private CollisionFlags m_Flags;

        public Vector3 velocity { get { return m_Velocity; } }
        public bool isGrounded { get { return (m_Flags & CollisionFlags.Below) != 0; } }

        internal override bool TryGetShape(out PShape shape)
        {
            var t = transform;
            if (t == null) { shape = default(PShape); return false; }
            shape = CapsuleShape(t, center, radius, height, 1);
            return true;
        }

        /// <summary>Moves by motion, then pushes the capsule out of every solid collider it overlaps (sliding along
        /// them). Triggers are not obstacles. Returns which sides were touched.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            var t = transform;
            if (t == null || !IsLive) return CollisionFlags.None;
            var start = t.position;
            m_Flags = CollisionFlags.None;
            if (motion.magnitude >= minMoveDistance) t.position = start + motion;
            for (int iter = 0; iter < 4; iter++)
            {
                if (!TryGetShape(out var me)) break;
                bool moved = false;
                foreach (var other in PhysicsWorld.LiveColliders())
                {
                    if (other == this || other.isTrigger || !PhysicsWorld.CanCollide(this, other)) continue;
                    if (!other.TryGetShape(out var os)) continue;
                    Geometry.Penetration(os, me, out var n, out float depth, out _);
                    if (depth <= 0f) continue;
                    t.position += n * depth;
                    if (n.y > 0.7f) m_Flags |= CollisionFlags.Below;
                    else if (n.y < -0.7f) m_Flags |= CollisionFlags.Above;
                    else m_Flags |= CollisionFlags.Sides;
                    moved = true;
                    if (!TryGetShape(out me)) break;
                }
                if (!moved) break;
            }
            // a capsule resting on the ground is grounded even when this move did not press into it
            if ((m_Flags & CollisionFlags.Below) == 0 && motion.y <= 0f && TouchesGround()) m_Flags |= CollisionFlags.Below;
            float dt = Time.deltaTime;
            m_Velocity = dt > 0f ? (t.position - start) / dt : Vector3.zero;
            return m_Flags;
        }

        private bool TouchesGround()
        {
            if (!TryGetShape(out var me)) return false;
            var probe = Geometry.Moved(me, Vector3.down * Mathf.Max(skinWidth, 0.01f));
            foreach (var other in PhysicsWorld.LiveColliders())
            {
                if (other == this || other.isTrigger || !PhysicsWorld.CanCollide(this, other)) continue;
                if (!other.TryGetShape(out var os)) continue;
                Geometry.Penetration(os, probe, out var n, out float depth, out _);
                if (depth > 0f && n.y > 0.7f) return true;
            }
            return false;
        }
    }
}
