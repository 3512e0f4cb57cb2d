// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider and MeshCollider (Unity engine,
// PhysX module): shapes that the simple physics tests each fixed step and that queries hit. A MeshCollider is its
// mesh's bounds as an oriented box.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [NonSerialized] internal int m_Id;
        [NonSerialized] internal bool m_Registered;
        [NonSerialized] private PhysicMaterial m_MaterialInstance;
        private bool m_Enabled = true;
        private bool m_IsTrigger;
        private PhysicMaterial m_SharedMaterial;

        public Collider() { PhysicsWorld.Register(this); }

        void Awake() { PhysicsWorld.Register(this); }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        public PhysicMaterial sharedMaterial
        {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; m_MaterialInstance = null; }
        }

        /// <summary>Like Unity: hands out this collider's own copy of its material ("name (Instance)").</summary>
        public PhysicMaterial material
        {
            get
            {
                if (m_SharedMaterial == null) return null;
                if (m_MaterialInstance == null || m_MaterialInstance != m_SharedMaterial)
                {
                    m_MaterialInstance = m_SharedMaterial.CloneInstance();
                    m_SharedMaterial = m_MaterialInstance;
                }
                return m_MaterialInstance;
            }
            set { m_SharedMaterial = value; m_MaterialInstance = value; }
        }

        /// <summary>The rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                var go = gameObject;
                if (go == null) return null;
                for (var t = go.transform; t != null; t = t.m_Parent)
                {
                    foreach (var c in t.gameObject.m_Components)
                        if (c is Rigidbody rb && !rb.m_Destroyed) return rb;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get { return TryGetShape(out var s) ? s.Bounds() : new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); }
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            return TryGetShape(out var s) ? Geometry.ClosestPoint(s, position) : position;
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!TryGetShape(out var s)) return false;
            if (!Geometry.Raycast(s, ray.origin, ray.direction, maxDistance, out float t, out var n)) return false;
            hitInfo = new RaycastHit { m_Collider = this, m_Distance = t, m_Point = ray.origin + ray.direction * t, m_Normal = n };
            return true;
        }

        /// <summary>The world-space shape; false when there is none (e.g. a MeshCollider without a mesh).</summary>
        internal virtual bool TryGetShape(out PShape shape) { shape = default(PShape); return false; }

        /// <summary>Enabled, not destroyed, on an active object.</summary>
        internal bool IsLive
        {
            get { return !m_Destroyed && m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }

        internal static Vector3 AbsScale(Transform t)
        {
            var s = t.lossyScale;
            return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
        }

        internal static PShape CapsuleShape(Transform t, Vector3 center, float radius, float height, int direction)
        {
            var sc = AbsScale(t);
            var c = t.TransformPoint(center);
            float axisScale = direction == 0 ? sc.x : direction == 2 ? sc.z : sc.y;
            float radial = direction == 0 ? Mathf.Max(sc.y, sc.z) : direction == 2 ? Mathf.Max(sc.x, sc.y) : Mathf.Max(sc.x, sc.z);
            float r = Mathf.Abs(radius) * radial;
            float halfLen = Mathf.Max(0f, Mathf.Abs(height) * axisScale * 0.5f - r);
            var local = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            var axis = t.rotation * local;
            return PShape.Capsule(c - axis * halfLen, c + axis * halfLen, r);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool TryGetShape(out PShape shape)
        {
            var t = transform;
            if (t == null) { shape = default(PShape); return false; }
            shape = PShape.Box(t.TransformPoint(center), t.rotation, Vector3.Scale(size * 0.5f, AbsScale(t)));
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override bool TryGetShape(out PShape shape)
        {
            var t = transform;
            if (t == null) { shape = default(PShape); return false; }
            var sc = AbsScale(t);
            shape = PShape.Sphere(t.TransformPoint(center), radius * Mathf.Max(sc.x, Mathf.Max(sc.y, sc.z)));
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>0 = X, 1 = Y, 2 = Z.</summary>
        public int direction = 1;

        internal override bool TryGetShape(out PShape shape)
        {
            var t = transform;
            if (t == null) { shape = default(PShape); return false; }
            shape = CapsuleShape(t, center, radius, height, direction);
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        void Awake()
        {
            PhysicsWorld.Register(this);
            // Like Unity, a MeshCollider added next to a MeshFilter takes its mesh.
            if (sharedMesh == null)
            {
                var mf = GetComponent<MeshFilter>();
                if (mf != null) sharedMesh = mf.sharedMesh;
            }
        }

        internal override bool TryGetShape(out PShape shape)
        {
            var t = transform;
            if (t == null || sharedMesh == null) { shape = default(PShape); return false; }
            var b = sharedMesh.bounds;
            // Queries and contacts treat the whole bounds box as solid, so a hollow or concave
            // mesh also blocks its inside and its openings in this stub, unlike Unity, which tests
            // the mesh's own triangles (or its convex hull when convex is set).
            shape = PShape.Box(t.TransformPoint(b.center), t.rotation, Vector3.Scale(b.extents, AbsScale(t)));
            return true;
        }
    }
}
