// Stand-in for UnityEngine.AI.NavMeshAgent (Unity engine, AI module): with no baked navmesh, the agent walks in a
// straight line to its destination each frame, accelerating to its speed, braking to stop at stoppingDistance,
// and turning toward where it goes when updateRotation is set.
using System;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public bool autoBraking = true;
        /// <summary>
        /// autoRepath, radius, height and areaMask are kept but never read by this stub; in Unity
        /// they govern repathing, avoidance and which navmesh areas a path may cross.
        /// </summary>
        public bool autoRepath = true;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public float radius = 0.5f;
        public float height = 2f;
        public int areaMask = -1;

        [NonSerialized] private Vector3 m_Destination;
        [NonSerialized] private bool m_HasPath;
        [NonSerialized] private bool m_IsStopped;
        [NonSerialized] private Vector3 m_Velocity;
        [NonSerialized] private Vector3 m_DesiredVelocity;
        [NonSerialized] private bool m_HasNextPosition;
        [NonSerialized] private Vector3 m_NextPosition;

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : Position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public bool hasPath { get { return m_HasPath && isOnNavMesh; } }
        /// <summary>
        /// Always false here, because the straight-line path exists as soon as SetDestination
        /// returns; in Unity it stays true while a requested path is still being computed.
        /// </summary>
        public bool pathPending { get { return false; } }

        public bool isStopped
        {
            get { return m_IsStopped; }
            set { m_IsStopped = value; }
        }

        public Vector3 velocity { get { return isOnNavMesh ? m_Velocity : Vector3.zero; } set { m_Velocity = value; } }
        public Vector3 desiredVelocity { get { return isOnNavMesh ? m_DesiredVelocity : Vector3.zero; } }

        /// <summary>Straight-line distance to the destination (0 without a path, as Unity).</summary>
        public float remainingDistance { get { return m_HasPath ? (m_Destination - Position).magnitude : 0f; } }

        public Vector3 nextPosition
        {
            get { return Position; }
            set { m_NextPosition = value; m_HasNextPosition = true; }
        }

        private Vector3 Position { get { return m_HasNextPosition ? m_NextPosition : transform.position; } }

        public void Stop() { m_IsStopped = true; }
        public void Resume() { m_IsStopped = false; }

        /// <summary>
        /// Always succeeds here and moves the transform wherever asked; Unity returns false when no
        /// navmesh lies near the new position.
        /// </summary>
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_HasNextPosition = false;
            m_Velocity = Vector3.zero;
            m_HasPath = false;
            return true;
        }

        public void Move(Vector3 offset)
        {
            if (updatePosition) transform.position += offset;
            else { m_NextPosition = Position + offset; m_HasNextPosition = true; }
        }

        void OnDisable()
        {
            // Like Unity: an agent taken off the navmesh loses its path and motion.
            m_HasPath = false;
            m_Velocity = Vector3.zero;
            m_DesiredVelocity = Vector3.zero;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f) return;
            var pos = Position;
            Vector3 desired = Vector3.zero;
            float dist = 0f;
            Vector3 to = Vector3.zero;
            if (m_HasPath && !m_IsStopped)
            {
                to = m_Destination - pos;
                dist = to.magnitude;
                float left = dist - stoppingDistance;
                if (left > 1e-4f && dist > 1e-4f)
                {
                    float want = speed;
                    if (autoBraking && acceleration > 0f) want = Mathf.Min(want, Mathf.Sqrt(2f * acceleration * left));
                    desired = to / dist * want;
                }
            }
            m_DesiredVelocity = desired;
            m_Velocity = acceleration > 0f ? Vector3.MoveTowards(m_Velocity, desired, acceleration * dt) : desired;
            var step = m_Velocity * dt;
            // never walk past the destination
            if (m_HasPath && !m_IsStopped && dist > 0f && Vector3.Dot(step, to) > 0f && step.magnitude >= dist)
            {
                step = to;
                m_Velocity = Vector3.zero;
            }
            if (step.sqrMagnitude > 0f)
            {
                if (updatePosition) { transform.position = pos + step; m_HasNextPosition = false; }
                else { m_NextPosition = pos + step; m_HasNextPosition = true; }
            }
            if (updateRotation)
            {
                var flat = new Vector3(m_Velocity.x, 0f, m_Velocity.z);
                if (flat.sqrMagnitude > 1e-6f)
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat, Vector3.up), angularSpeed * dt);
            }
        }
    }

    /// <summary>Stand-in for UnityEngine.AI.NavMeshObstacle: settings only (there is no navmesh to carve).</summary>
    public class NavMeshObstacle : Behaviour
    {
        public NavMeshObstacleShape shape = NavMeshObstacleShape.Box;
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 velocity;
    }

    public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }
}
