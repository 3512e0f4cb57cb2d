// Stand-in for UnityEngine.Physics (Unity engine, PhysX module): global settings, the layer collision matrix and
// IgnoreCollision, and the scene queries (Raycast/RaycastAll/RaycastNonAlloc, Linecast, SphereCast(All),
// BoxCast(All), CapsuleCast, Overlap*/Check*) over the live colliders' shapes with layer masks and triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static float bounceThreshold { get; set; } = 2f;

        // ---------------- collision filtering ----------------
        public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (collider1 == null || collider2 == null) return;
            PhysicsWorld.SetIgnore(collider1, collider2, ignore);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
                throw new ArgumentException("layer numbers must be between 0 and 31");
            PhysicsWorld.s_IgnoreLayers[layer1 * 32 + layer2] = ignore;
            PhysicsWorld.s_IgnoreLayers[layer2 * 32 + layer1] = ignore;
        }

        // ---------------- query core ----------------
        static bool HitsTriggers(QueryTriggerInteraction q)
        {
            return q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
        }

        /// <summary>Live colliders whose layer is in the mask (and triggers only if asked), with their shapes.</summary>
        static List<(Collider c, PShape s)> Candidates(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = HitsTriggers(q);
            var list = new List<(Collider, PShape)>();
            foreach (var c in PhysicsWorld.LiveColliders())
            {
                if (c.isTrigger && !triggers) continue;
                if ((layerMask & (1 << (c.gameObject.layer & 31))) == 0) continue;
                if (!c.TryGetShape(out var s)) continue;
                list.Add((c, s));
            }
            return list;
        }

        static RaycastHit Hit(Collider c, Vector3 point, Vector3 normal, float distance)
        {
            return new RaycastHit { m_Collider = c, m_Point = point, m_Normal = normal, m_Distance = distance };
        }

        static List<RaycastHit> RayHits(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f || maxDistance < 0f || float.IsNaN(maxDistance)) return hits;
            var dir = direction.normalized;
            foreach (var (c, s) in Candidates(layerMask, q))
            {
                if (Geometry.Raycast(s, origin, dir, maxDistance, out float t, out var n))
                    hits.Add(Hit(c, origin + dir * t, n, t));
            }
            // Hits come back sorted nearest first, so Raycast's hitInfo is the closest hit and
            // RaycastAll is ordered by distance in this stub, unlike Unity, whose RaycastAll gives
            // no set order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static List<RaycastHit> SweepHits(PShape moving, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f || maxDistance < 0f || float.IsNaN(maxDistance)) return hits;
            var dir = direction.normalized;
            foreach (var (c, s) in Candidates(layerMask, q))
            {
                bool hit;
                float t; Vector3 p, n;
                if (moving.kind == ShapeKind.Sphere) hit = Geometry.SphereCast(s, moving.p0, moving.radius, dir, maxDistance, out t, out p, out n);
                else hit = Geometry.ShapeCast(moving, s, dir, maxDistance, out t, out p, out n);
                if (hit) hits.Add(Hit(c, p, n, t));
            }
            // Sweep hits are sorted nearest first like ray hits, so SphereCastAll and BoxCastAll
            // are ordered by distance here, unlike Unity, which gives them in no set order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        /// <summary>
        /// Because the ray hits come in sorted, a results array that is too short keeps the nearest
        /// hits and drops the rest, and the returned count never exceeds results.Length; Unity's
        /// RaycastNonAlloc fills the array in no set order.
        /// </summary>
        static int Fill(List<RaycastHit> hits, RaycastHit[] results)
        {
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }

        static PShape CapsuleQuery(Vector3 point1, Vector3 point2, float radius)
        {
            return (point2 - point1).sqrMagnitude < 1e-12f ? PShape.Sphere(point1, radius) : PShape.Capsule(point1, point2, radius);
        }

        // ---------------- Raycast ----------------
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RayHits(origin, direction, maxDistance, layerMask, queryTriggerInteraction).Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(RayHits(origin, direction, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RayHits(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction).Count > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(RayHits(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RayHits(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RayHits(origin, direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(RayHits(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction), results);
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(RayHits(origin, direction, maxDistance, layerMask, queryTriggerInteraction), results);
        }

        // ---------------- Linecast ----------------
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Linecast(start, end, out _, layerMask, queryTriggerInteraction);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var d = end - start;
            return First(RayHits(start, d, d.magnitude, layerMask, queryTriggerInteraction), out hitInfo);
        }

        // ---------------- SphereCast ----------------
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(SweepHits(PShape.Sphere(origin, radius), direction, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static bool SphereCast(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SweepHits(PShape.Sphere(ray.origin, radius), ray.direction, maxDistance, layerMask, queryTriggerInteraction).Count > 0;
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(SweepHits(PShape.Sphere(ray.origin, radius), ray.direction, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SweepHits(PShape.Sphere(origin, radius), direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SweepHits(PShape.Sphere(ray.origin, radius), ray.direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        // ---------------- BoxCast / CapsuleCast ----------------
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(SweepHits(PShape.Box(center, orientation, halfExtents), direction, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo)
        {
            return BoxCast(center, halfExtents, direction, out hitInfo, Quaternion.identity);
        }

        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SweepHits(PShape.Box(center, orientation, halfExtents), direction, maxDistance, layerMask, queryTriggerInteraction).Count > 0;
        }

        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction)
        {
            return BoxCast(center, halfExtents, direction, Quaternion.identity);
        }

        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SweepHits(PShape.Box(center, orientation, halfExtents), direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction)
        {
            return BoxCastAll(center, halfExtents, direction, Quaternion.identity);
        }

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(SweepHits(CapsuleQuery(point1, point2, radius), direction, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SweepHits(CapsuleQuery(point1, point2, radius), direction, maxDistance, layerMask, queryTriggerInteraction).Count > 0;
        }

        // ---------------- overlaps ----------------
        static List<Collider> Overlapping(PShape query, int layerMask, QueryTriggerInteraction q)
        {
            var result = new List<Collider>();
            foreach (var (c, s) in Candidates(layerMask, q))
                if (Geometry.Overlaps(query, s)) result.Add(c);
            return result;
        }

        static int Fill(List<Collider> found, Collider[] results)
        {
            int n = Math.Min(found.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = found[i];
            return n;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Overlapping(PShape.Sphere(position, radius), layerMask, queryTriggerInteraction).ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Overlapping(PShape.Box(center, orientation, halfExtents), layerMask, queryTriggerInteraction).ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
        {
            return OverlapBox(center, halfExtents, Quaternion.identity);
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Overlapping(PShape.Sphere(position, radius), layerMask, queryTriggerInteraction).Count > 0;
        }

        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Overlapping(PShape.Box(center, orientation, halfExtents), layerMask, queryTriggerInteraction).Count > 0;
        }

        public static bool CheckBox(Vector3 center, Vector3 halfExtents)
        {
            return CheckBox(center, halfExtents, Quaternion.identity);
        }
    }
}
