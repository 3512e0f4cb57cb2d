// Stand-in for UnityEngine.Rigidbody (Unity engine, PhysX module): a body that the simple physics integrates each
// fixed step (gravity, drag, forces by ForceMode, constraints, kinematic MovePosition/MoveRotation, sleeping).
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        private float m_Mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        private bool m_UseGravity = true;
        private bool m_IsKinematic;
        public RigidbodyConstraints constraints = RigidbodyConstraints.None;
        public RigidbodyInterpolation interpolation = RigidbodyInterpolation.None;
        public float maxAngularVelocity = 7f;
        public bool detectCollisions = true;

        [NonSerialized] internal Vector3 m_Velocity;
        [NonSerialized] internal Vector3 m_AngularVelocity;
        [NonSerialized] internal Vector3 m_PendingForce;          // N, integrated over the next step
        [NonSerialized] internal Vector3 m_PendingVelocityChange; // m/s, applied at the next step
        [NonSerialized] internal Vector3 m_PendingTorque;         // N·m
        [NonSerialized] internal Vector3 m_PendingAngularAccel;   // rad/s², integrated over the next step
        [NonSerialized] internal Vector3 m_PendingAngularChange;  // rad/s
        [NonSerialized] internal bool m_Sleeping;
        [NonSerialized] internal bool m_HasMovePosition, m_HasMoveRotation;
        [NonSerialized] internal Vector3 m_MovePosition;
        [NonSerialized] internal Quaternion m_MoveRotation;
        [NonSerialized] internal Vector3 m_KinematicVelocity;     // implied by MovePosition, used in contacts
        [NonSerialized] internal bool m_Registered;
        [NonSerialized] private bool m_HasCenterOfMass;
        [NonSerialized] private Vector3 m_CenterOfMass;
        [NonSerialized] private bool m_HasInertia;
        [NonSerialized] private Vector3 m_Inertia;

        public Rigidbody() { PhysicsWorld.Register(this); }

        void Awake() { PhysicsWorld.Register(this); }

        public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(1e-7f, value); } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set
            {
                if (m_IsKinematic == value) return;
                m_IsKinematic = value;
                m_KinematicVelocity = Vector3.zero;
                if (!value) m_Sleeping = false;
            }
        }

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; if (value != Vector3.zero) m_Sleeping = false; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; if (value != Vector3.zero) m_Sleeping = false; } }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        /// <summary>Local centre of mass: the colliders' centre unless set.</summary>
        public Vector3 centerOfMass
        {
            get
            {
                if (m_HasCenterOfMass) return m_CenterOfMass;
                var b = PhysicsWorld.BodyBounds(this, out bool any);
                return any ? transform.InverseTransformPoint(b.center) : Vector3.zero;
            }
            set { m_CenterOfMass = value; m_HasCenterOfMass = true; }
        }

        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

        /// <summary>Diagonal inertia; by default a solid box the size of the colliders' bounds.</summary>
        public Vector3 inertiaTensor
        {
            get
            {
                if (m_HasInertia) return m_Inertia;
                var b = PhysicsWorld.BodyBounds(this, out bool any);
                var s = any ? b.size : Vector3.one;
                // The default tensor treats the body as one solid box the size of its colliders'
                // combined bounds, whatever their shapes, with each side floored at 0.05 and a 1 m
                // box used when there are no colliders; Unity instead derives the tensor from the
                // actual collider geometry, so a sphere gets different values there than here.
                s = new Vector3(Mathf.Max(s.x, 0.05f), Mathf.Max(s.y, 0.05f), Mathf.Max(s.z, 0.05f));
                return new Vector3(s.y * s.y + s.z * s.z, s.x * s.x + s.z * s.z, s.x * s.x + s.y * s.y) * (mass / 12f);
            }
            set { m_Inertia = value; m_HasInertia = true; }
        }

        public Quaternion inertiaTensorRotation { get; set; } = Quaternion.identity;

        // ---- forces ----
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (m_IsKinematic || !IsFinite(force)) return;
            switch (mode)
            {
                case ForceMode.Force: m_PendingForce += force; break;
                case ForceMode.Acceleration: m_PendingForce += force * m_Mass; break;
                case ForceMode.Impulse: m_PendingVelocityChange += force / m_Mass; break;
                case ForceMode.VelocityChange: m_PendingVelocityChange += force; break;
            }
            if (force != Vector3.zero) m_Sleeping = false;
        }

        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
        public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
        public void AddRelativeForce(float x, float y, float z, ForceMode mode) { AddRelativeForce(new Vector3(x, y, z), mode); }

        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (m_IsKinematic || !IsFinite(torque)) return;
            switch (mode)
            {
                case ForceMode.Force: m_PendingTorque += torque; break;
                case ForceMode.Acceleration: m_PendingAngularAccel += torque; break;
                case ForceMode.Impulse: m_PendingAngularChange += InverseInertia(torque); break;
                case ForceMode.VelocityChange: m_PendingAngularChange += torque; break;
            }
            if (torque != Vector3.zero) m_Sleeping = false;
        }

        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
        public void AddTorque(float x, float y, float z, ForceMode mode) { AddTorque(new Vector3(x, y, z), mode); }
        public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.TransformDirection(torque)); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }
        public void AddRelativeTorque(float x, float y, float z) { AddRelativeTorque(new Vector3(x, y, z)); }
        public void AddRelativeTorque(float x, float y, float z, ForceMode mode) { AddRelativeTorque(new Vector3(x, y, z), mode); }

        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            if (m_IsKinematic) return;
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
        }

        /// <summary>Force falls off linearly to zero at the radius (measured to the body's colliders); the push
        /// direction is taken from a point moved down by upwardsModifier, which lifts bodies as in Unity.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            if (m_IsKinematic) return;
            var com = worldCenterOfMass;
            var nearest = PhysicsWorld.ClosestPointOnBody(this, explosionPosition, com);
            float dist = (nearest - explosionPosition).magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            var from = explosionPosition - Vector3.up * upwardsModifier;
            var dir = com - from;
            dir = dir.sqrMagnitude > 1e-10f ? dir.normalized : Vector3.up;
            AddForceAtPosition(dir * (explosionForce * scale), nearest, mode);
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            var b = PhysicsWorld.BodyBounds(this, out bool any);
            return any ? b.ClosestPoint(position) : transform.position;
        }

        // ---- kinematic moves ----
        public void MovePosition(Vector3 position) { m_MovePosition = position; m_HasMovePosition = true; m_Sleeping = false; }
        public void MoveRotation(Quaternion rot) { m_MoveRotation = rot; m_HasMoveRotation = true; m_Sleeping = false; }

        // ---- sleeping ----
        public void Sleep() { m_Sleeping = true; m_Velocity = Vector3.zero; m_AngularVelocity = Vector3.zero; ClearPending(); }
        public void WakeUp() { m_Sleeping = false; }
        public bool IsSleeping() { return m_Sleeping; }

        internal void ClearPending()
        {
            m_PendingForce = m_PendingVelocityChange = m_PendingTorque = m_PendingAngularAccel = m_PendingAngularChange = Vector3.zero;
        }

        /// <summary>World torque (or angular impulse) divided by the inertia, taken in the body's frame.</summary>
        internal Vector3 InverseInertia(Vector3 torque)
        {
            var I = inertiaTensor;
            var rot = transform.rotation * inertiaTensorRotation;
            var l = Quaternion.Inverse(rot) * torque;
            l = new Vector3(l.x / Mathf.Max(I.x, 1e-7f), l.y / Mathf.Max(I.y, 1e-7f), l.z / Mathf.Max(I.z, 1e-7f));
            return rot * l;
        }

        /// <summary>Velocity as seen by contacts: a kinematic body moves by MovePosition.</summary>
        internal Vector3 ContactVelocity { get { return m_IsKinematic ? m_KinematicVelocity : m_Velocity; } }

        internal bool IsDynamic { get { return !m_IsKinematic; } }

        internal bool IsLive { get { return !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; } }

        private static bool IsFinite(Vector3 v)
        {
            return !(float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z) || float.IsInfinity(v.x) || float.IsInfinity(v.y) || float.IsInfinity(v.z));
        }
    }
}
