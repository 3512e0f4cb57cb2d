// Stand-in helper for Unity's PhysX collision geometry (Unity engine): world-space sphere, capsule and oriented-box
// shapes with closest-point, overlap/penetration, ray and sweep tests, used by the simple physics and its queries.
using System;

namespace UnityEngine
{
    internal enum ShapeKind { Sphere, Capsule, Box }

    /// <summary>A collider's shape in world space. Sphere and capsule are a core segment (p0..p1, equal for a sphere)
    /// swollen by radius; a box is a center, rotation (axes ax/ay/az) and half extents.</summary>
    internal struct PShape
    {
        public ShapeKind kind;
        public Vector3 center;
        public Vector3 ax, ay, az;
        public Vector3 half;
        public Vector3 p0, p1;
        public float radius;

        public static PShape Sphere(Vector3 c, float r)
        {
            return new PShape { kind = ShapeKind.Sphere, center = c, p0 = c, p1 = c, radius = Mathf.Abs(r), ax = Vector3.right, ay = Vector3.up, az = Vector3.forward };
        }

        public static PShape Capsule(Vector3 a, Vector3 b, float r)
        {
            return new PShape { kind = ShapeKind.Capsule, center = (a + b) * 0.5f, p0 = a, p1 = b, radius = Mathf.Abs(r), ax = Vector3.right, ay = Vector3.up, az = Vector3.forward };
        }

        public static PShape Box(Vector3 c, Quaternion rot, Vector3 halfExtents)
        {
            return new PShape
            {
                kind = ShapeKind.Box, center = c, p0 = c, p1 = c,
                ax = rot * Vector3.right, ay = rot * Vector3.up, az = rot * Vector3.forward,
                half = new Vector3(Mathf.Abs(halfExtents.x), Mathf.Abs(halfExtents.y), Mathf.Abs(halfExtents.z))
            };
        }

        public bool IsRound { get { return kind != ShapeKind.Box; } }

        public Vector3 Axis(int i) { return i == 0 ? ax : i == 1 ? ay : az; }

        public Bounds Bounds()
        {
            if (kind == ShapeKind.Box)
            {
                var e = new Vector3(
                    Mathf.Abs(ax.x) * half.x + Mathf.Abs(ay.x) * half.y + Mathf.Abs(az.x) * half.z,
                    Mathf.Abs(ax.y) * half.x + Mathf.Abs(ay.y) * half.y + Mathf.Abs(az.y) * half.z,
                    Mathf.Abs(ax.z) * half.x + Mathf.Abs(ay.z) * half.y + Mathf.Abs(az.z) * half.z);
                return new Bounds(center, e * 2f);
            }
            var r = new Vector3(radius, radius, radius);
            var b = new Bounds(p0, r * 2f);
            b.Encapsulate(new Bounds(p1, r * 2f));
            return b;
        }

        public Vector3 ToLocal(Vector3 p)
        {
            var d = p - center;
            return new Vector3(Vector3.Dot(d, ax), Vector3.Dot(d, ay), Vector3.Dot(d, az));
        }

        public Vector3 ToWorld(Vector3 l) { return center + ax * l.x + ay * l.y + az * l.z; }
    }

    internal static class Geometry
    {
        const float Eps = 1e-6f;

        // ---------- closest points ----------
        public static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            var ab = b - a;
            float len2 = Vector3.Dot(ab, ab);
            if (len2 < Eps) return a;
            float t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
            return a + ab * t;
        }

        /// <summary>Closest points between segments p1-q1 and p2-q2 (minimising |c1-c2|).</summary>
        public static void ClosestSegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
            float s, t;
            if (a <= Eps && e <= Eps) { s = 0; t = 0; }
            else if (a <= Eps) { s = 0; t = Mathf.Clamp01(f / e); }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e <= Eps) { t = 0; s = Mathf.Clamp01(-c / a); }
                else
                {
                    float b = Vector3.Dot(d1, d2);
                    float denom = a * e - b * b;
                    s = denom > Eps ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / a); }
                    else if (t > 1f) { t = 1f; s = Mathf.Clamp01((b - c) / a); }
                }
            }
            c1 = p1 + d1 * s;
            c2 = p2 + d2 * t;
        }

        public static Vector3 ClosestOnBox(in PShape b, Vector3 p)
        {
            var l = b.ToLocal(p);
            l.x = Mathf.Clamp(l.x, -b.half.x, b.half.x);
            l.y = Mathf.Clamp(l.y, -b.half.y, b.half.y);
            l.z = Mathf.Clamp(l.z, -b.half.z, b.half.z);
            return b.ToWorld(l);
        }

        /// <summary>The closest point of the solid shape to p (p itself when inside).</summary>
        public static Vector3 ClosestPoint(in PShape s, Vector3 p)
        {
            if (s.kind == ShapeKind.Box) return ClosestOnBox(s, p);
            var c = ClosestOnSegment(s.p0, s.p1, p);
            var d = p - c;
            float m = d.magnitude;
            return m <= s.radius ? p : c + d * (s.radius / m);
        }

        public static float Distance(in PShape s, Vector3 p) { return (ClosestPoint(s, p) - p).magnitude; }

        // ---------- penetration ----------
        /// <summary>Signed overlap of two shapes: depth &gt; 0 is penetration, &lt; 0 a gap (for boxes a lower bound).
        /// normal points from a toward b (the way to push b out of a); point is a contact point.</summary>
        public static void Penetration(in PShape a, in PShape b, out Vector3 normal, out float depth, out Vector3 point)
        {
            if (a.IsRound && b.IsRound)
            {
                ClosestSegmentSegment(a.p0, a.p1, b.p0, b.p1, out var c1, out var c2);
                RoundRound(c1, a.radius, c2, b.radius, b.center - a.center, out normal, out depth, out point);
            }
            else if (a.IsRound)
            {
                BoxRound(b, a, out normal, out depth, out point);
                normal = -normal;
            }
            else if (b.IsRound) BoxRound(a, b, out normal, out depth, out point);
            else BoxBox(a, b, out normal, out depth, out point);
        }

        public static bool Overlaps(in PShape a, in PShape b)
        {
            Penetration(a, b, out _, out float depth, out _);
            return depth >= 0f;
        }

        static void RoundRound(Vector3 c1, float r1, Vector3 c2, float r2, Vector3 fallback, out Vector3 normal, out float depth, out Vector3 point)
        {
            var d = c2 - c1;
            float dist = d.magnitude;
            if (dist > Eps) normal = d / dist;
            else normal = fallback.sqrMagnitude > Eps ? fallback.normalized : Vector3.up;
            depth = r1 + r2 - dist;
            point = c1 + normal * (r1 - depth * 0.5f);
        }

        // sphere at c (radius r) against a box; normal from box toward the sphere
        static void BoxSphere(in PShape box, Vector3 c, float r, out Vector3 normal, out float depth, out Vector3 point)
        {
            var l = box.ToLocal(c);
            bool inside = Mathf.Abs(l.x) <= box.half.x && Mathf.Abs(l.y) <= box.half.y && Mathf.Abs(l.z) <= box.half.z;
            if (!inside)
            {
                var q = ClosestOnBox(box, c);
                var d = c - q;
                float dist = d.magnitude;
                normal = dist > Eps ? d / dist : Vector3.up;
                depth = r - dist;
                point = q;
                return;
            }
            int axis = 0;
            float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float li = i == 0 ? l.x : i == 1 ? l.y : l.z;
                float hi = i == 0 ? box.half.x : i == 1 ? box.half.y : box.half.z;
                float faceDist = hi - Mathf.Abs(li);
                if (faceDist < best) { best = faceDist; axis = i; }
            }
            float comp = axis == 0 ? l.x : axis == 1 ? l.y : l.z;
            normal = box.Axis(axis) * (comp >= 0f ? 1f : -1f);
            depth = r + best;
            point = c + normal * best;
        }

        // round shape (sphere or capsule) against a box; normal from box toward the round shape
        static void BoxRound(in PShape box, in PShape round, out Vector3 normal, out float depth, out Vector3 point)
        {
            if ((round.p1 - round.p0).sqrMagnitude < Eps)
            {
                BoxSphere(box, round.p0, round.radius, out normal, out depth, out point);
                return;
            }
            // Closest pair by alternating projections, then a few samples along the core for deep overlaps.
            var p = round.center;
            for (int i = 0; i < 8; i++)
            {
                var q = ClosestOnBox(box, p);
                p = ClosestOnSegment(round.p0, round.p1, q);
            }
            BoxSphere(box, p, round.radius, out normal, out depth, out point);
            for (int i = 0; i <= 4; i++)
            {
                var s = Vector3.Lerp(round.p0, round.p1, i / 4f);
                BoxSphere(box, s, round.radius, out var n2, out var d2, out var pt2);
                if (d2 > depth) { normal = n2; depth = d2; point = pt2; }
            }
        }

        /// <summary>
        /// Depth is the smallest overlap over the 15 separating axes, with each edge axis given a
        /// 0.001 handicap. The single contact point is the midpoint of each box's closest point to
        /// the other's center. PhysX instead gives two resting boxes a manifold of several contact
        /// points, so Collision.contacts differs here for box pairs.
        /// </summary>
        static void BoxBox(in PShape a, in PShape b, out Vector3 normal, out float depth, out Vector3 point)
        {
            var t = b.center - a.center;
            float minOverlap = float.MaxValue;
            Vector3 bestAxis = Vector3.up;
            for (int k = 0; k < 15; k++)
            {
                Vector3 L;
                if (k < 3) L = a.Axis(k);
                else if (k < 6) L = b.Axis(k - 3);
                else L = Vector3.Cross(a.Axis((k - 6) / 3), b.Axis((k - 6) % 3));
                float len = L.magnitude;
                if (len < 1e-4f) continue;
                L /= len;
                float ra = a.half.x * Mathf.Abs(Vector3.Dot(a.ax, L)) + a.half.y * Mathf.Abs(Vector3.Dot(a.ay, L)) + a.half.z * Mathf.Abs(Vector3.Dot(a.az, L));
                float rb = b.half.x * Mathf.Abs(Vector3.Dot(b.ax, L)) + b.half.y * Mathf.Abs(Vector3.Dot(b.ay, L)) + b.half.z * Mathf.Abs(Vector3.Dot(b.az, L));
                float dist = Vector3.Dot(t, L);
                float overlap = ra + rb - Mathf.Abs(dist);
                // face axes are preferred over edge axes for stable resting contacts
                float score = k < 6 ? overlap : overlap + 1e-3f;
                if (score < minOverlap)
                {
                    minOverlap = score;
                    bestAxis = dist >= 0f ? L : -L;
                }
            }
            normal = bestAxis;
            depth = minOverlap;
            point = (ClosestOnBox(b, a.center) + ClosestOnBox(a, b.center)) * 0.5f;
        }

        // ---------- rays ----------
        /// <summary>Entering hit of a ray (unit dir) on the shape's surface; a ray starting inside does not hit.</summary>
        public static bool Raycast(in PShape s, Vector3 o, Vector3 dir, float maxDistance, out float t, out Vector3 normal)
        {
            t = 0f; normal = Vector3.zero;
            switch (s.kind)
            {
                case ShapeKind.Box: return RayBox(s, o, dir, maxDistance, out t, out normal);
                case ShapeKind.Sphere: return RaySphere(s.p0, s.radius, o, dir, maxDistance, out t, out normal);
                default: return RayCapsule(s.p0, s.p1, s.radius, o, dir, maxDistance, out t, out normal);
            }
        }

        static bool RaySphere(Vector3 c, float r, Vector3 o, Vector3 dir, float maxDistance, out float t, out Vector3 normal)
        {
            t = 0f; normal = Vector3.zero;
            var m = o - c;
            float b = Vector3.Dot(m, dir);
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc < 0f || b > 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            t = -b - Mathf.Sqrt(disc);
            if (t < 0f) t = 0f;
            if (t > maxDistance) return false;
            normal = r > Eps ? (o + dir * t - c) / r : -dir;
            return true;
        }

        static bool RayCapsule(Vector3 pa, Vector3 pb, float r, Vector3 o, Vector3 dir, float maxDistance, out float t, out Vector3 normal)
        {
            t = 0f; normal = Vector3.zero;
            if ((ClosestOnSegment(pa, pb, o) - o).sqrMagnitude < r * r) return false;
            var ba = pb - pa;
            var oa = o - pa;
            float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, dir), baoa = Vector3.Dot(ba, oa);
            float rdoa = Vector3.Dot(dir, oa), oaoa = Vector3.Dot(oa, oa);
            float best = float.MaxValue;
            float a = baba - bard * bard;
            if (a > Eps)
            {
                float b = baba * rdoa - baoa * bard;
                float c = baba * oaoa - baoa * baoa - r * r * baba;
                float h = b * b - a * c;
                if (h >= 0f)
                {
                    float tc = (-b - Mathf.Sqrt(h)) / a;
                    float y = baoa + tc * bard;
                    if (tc >= 0f && y > 0f && y < baba) best = tc;
                }
            }
            if (RaySphere(pa, r, o, dir, float.MaxValue, out float t1, out _) && t1 < best) best = t1;
            if (RaySphere(pb, r, o, dir, float.MaxValue, out float t2, out _) && t2 < best) best = t2;
            if (best > maxDistance) return false;
            t = best;
            var p = o + dir * t;
            var n = p - ClosestOnSegment(pa, pb, p);
            normal = n.sqrMagnitude > Eps ? n.normalized : -dir;
            return true;
        }

        static bool RayBox(in PShape b, Vector3 o, Vector3 dir, float maxDistance, out float t, out Vector3 normal)
        {
            t = 0f; normal = Vector3.zero;
            var lo = b.ToLocal(o);
            var ld = new Vector3(Vector3.Dot(dir, b.ax), Vector3.Dot(dir, b.ay), Vector3.Dot(dir, b.az));
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
            int enterAxis = -1;
            float enterSign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? lo.x : i == 1 ? lo.y : lo.z;
                float di = i == 0 ? ld.x : i == 1 ? ld.y : ld.z;
                float hi = i == 0 ? b.half.x : i == 1 ? b.half.y : b.half.z;
                if (Mathf.Abs(di) < 1e-9f)
                {
                    if (oi < -hi || oi > hi) return false;
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tEnter) { tEnter = t1; enterAxis = i; enterSign = sign; }
                if (t2 < tExit) tExit = t2;
                if (tEnter > tExit) return false;
            }
            if (enterAxis < 0 || tEnter < 0f || tEnter > maxDistance) return false;
            t = tEnter;
            normal = b.Axis(enterAxis) * enterSign;
            return true;
        }

        /// <summary>Entry and exit distances of a ray on an axis-aligned box (for pruning sweeps).</summary>
        public static bool RayAabb(Bounds box, Vector3 o, Vector3 dir, out float tMin, out float tMax)
        {
            tMin = float.NegativeInfinity; tMax = float.PositiveInfinity;
            var mn = box.min; var mx = box.max;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = dir[i];
                if (Mathf.Abs(di) < 1e-9f)
                {
                    if (oi < mn[i] || oi > mx[i]) return false;
                    continue;
                }
                float t1 = (mn[i] - oi) / di, t2 = (mx[i] - oi) / di;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            return tMax >= 0f;
        }

        // ---------- sweeps ----------
        /// <summary>Sweeps a sphere (radius r, from o along unit dir) against a shape. A sphere already overlapping
        /// the shape at the start does not hit (as Unity). point/normal are on the shape's surface.</summary>
        public static bool SphereCast(in PShape s, Vector3 o, float r, Vector3 dir, float maxDistance, out float t, out Vector3 point, out Vector3 normal)
        {
            t = 0f; point = Vector3.zero; normal = Vector3.zero;
            if (Distance(s, o) <= r) return false;
            if (s.IsRound)
            {
                // the Minkowski sum of a round shape and a sphere is the same core swollen by r
                var grown = s;
                grown.radius += r;
                if (!Raycast(grown, o, dir, maxDistance, out t, out normal)) return false;
                var c = o + dir * t;
                point = c - normal * r;
                return true;
            }
            var bb = s.Bounds();
            bb.Expand(2f * r);
            if (!RayAabb(bb, o, dir, out float tMin, out float tMax) || tMin > maxDistance) return false;
            float tt = Mathf.Max(0f, tMin);
            float limit = Mathf.Min(maxDistance, tMax);
            for (int i = 0; i < 256 && tt <= limit; i++)
            {
                var c = o + dir * tt;
                var q = ClosestPoint(s, c);
                float gap = (c - q).magnitude - r;
                if (gap < 1e-4f)
                {
                    t = tt;
                    point = q;
                    var n = c - q;
                    normal = n.sqrMagnitude > Eps ? n.normalized : -dir;
                    return true;
                }
                tt += gap;
            }
            return false;
        }

        /// <summary>Sweeps any shape (moved by offset = dir * t) against another by stepping and bisection; a shape
        /// overlapping at the start does not hit.</summary>
        public static bool ShapeCast(in PShape moving, in PShape s, Vector3 dir, float maxDistance, out float t, out Vector3 point, out Vector3 normal)
        {
            t = 0f; point = Vector3.zero; normal = Vector3.zero;
            if (Overlaps(moving, s)) return false;
            var mb = moving.Bounds();
            var sb = s.Bounds();
            var grown = new Bounds(sb.center, sb.size + mb.size);
            if (!RayAabb(grown, moving.center, dir, out float tMin, out float tMax) || tMin > maxDistance) return false;
            float start = Mathf.Max(0f, tMin), end = Mathf.Min(maxDistance, tMax);
            float minHalf = moving.IsRound ? moving.radius : Mathf.Min(moving.half.x, Mathf.Min(moving.half.y, moving.half.z));
            float step = Mathf.Max(0.01f, minHalf * 0.5f);
            float prev = start;
            for (float tt = start; ; tt += step)
            {
                if (tt > end) tt = end;
                if (Overlaps(Moved(moving, dir * tt), s))
                {
                    float lo = prev, hi = tt;
                    // The hit distance comes from 20 halvings of one step, so it is pinned only to
                    // about a millionth of the step size. PhysX computes sweep hits directly
                    // rather than by stepping and bisecting.
                    for (int i = 0; i < 20; i++)
                    {
                        float mid = (lo + hi) * 0.5f;
                        if (Overlaps(Moved(moving, dir * mid), s)) hi = mid; else lo = mid;
                    }
                    t = hi;
                    Penetration(s, Moved(moving, dir * hi), out normal, out _, out point);
                    return true;
                }
                prev = tt;
                if (tt >= end) return false;
            }
        }

        public static PShape Moved(in PShape s, Vector3 offset)
        {
            var m = s;
            m.center += offset; m.p0 += offset; m.p1 += offset;
            return m;
        }
    }
}
