// Stand-in for the PhysX scene behind UnityEngine.Physics (Unity engine): keeps every collider, rigidbody and joint,
// and once per fixed step integrates the bodies, holds joints together, finds overlapping collider pairs, pushes
// dynamic bodies out of what they hit (bounce and friction from PhysicMaterial), and sends OnTrigger*/OnCollision*
// Enter/Stay/Exit to both sides' objects (and their rigidbodies' objects), as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        static partial void SimulateStep(float step) { PhysicsWorld.Step(step); }
    }

    internal static class PhysicsWorld
    {
        static readonly List<Collider> s_Colliders = new List<Collider>();
        static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
        static readonly List<Joint> s_Joints = new List<Joint>();
        static int s_NextId;

        internal static readonly bool[] s_IgnoreLayers = new bool[32 * 32];
        internal static readonly HashSet<long> s_IgnorePairs = new HashSet<long>();

        class Contact
        {
            public Collider a, b;           // a.m_Id < b.m_Id
            public bool trigger;
            public Vector3 normal;          // from a toward b
            public Vector3 point;
            public float depth;
            public Vector3 velA, velB;      // before the response
            public Vector3 impulse;         // applied to b (a got the opposite)
        }

        static Dictionary<long, Contact> s_Previous = new Dictionary<long, Contact>();

        // ---------------- registry ----------------
        /// <summary>A fresh start (EngineLoop.Reset): default gravity, no ignored layers or pairs, no contacts.</summary>
        internal static void ResetSettings()
        {
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            System.Array.Clear(s_IgnoreLayers, 0, s_IgnoreLayers.Length);
            s_IgnorePairs.Clear();
            s_Previous.Clear();
        }

        public static void Register(Collider c)
        {
            if (c.m_Registered) return;
            c.m_Registered = true;
            c.m_Id = ++s_NextId;
            s_Colliders.Add(c);
        }

        public static void Register(Rigidbody rb)
        {
            if (rb.m_Registered) return;
            rb.m_Registered = true;
            s_Bodies.Add(rb);
        }

        public static void Register(Joint j)
        {
            if (j.m_Registered) return;
            j.m_Registered = true;
            s_Joints.Add(j);
        }

        static void Purge()
        {
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            s_Bodies.RemoveAll(b => b.m_Destroyed);
            s_Joints.RemoveAll(j => j.m_Destroyed);
        }

        /// <summary>Enabled colliders on active objects, right now.</summary>
        public static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            for (int i = 0; i < s_Colliders.Count; i++)
            {
                var c = s_Colliders[i];
                if (c.IsLive) list.Add(c);
            }
            return list;
        }

        static long PairKey(Collider a, Collider b)
        {
            int x = Math.Min(a.m_Id, b.m_Id), y = Math.Max(a.m_Id, b.m_Id);
            return ((long)x << 32) | (uint)y;
        }

        public static void SetIgnore(Collider a, Collider b, bool ignore)
        {
            if (ignore) s_IgnorePairs.Add(PairKey(a, b)); else s_IgnorePairs.Remove(PairKey(a, b));
        }

        /// <summary>Whether two colliders may touch at all (layer matrix, IgnoreCollision, same body, detectCollisions).</summary>
        public static bool CanCollide(Collider a, Collider b) { return CanCollide(a, a.attachedRigidbody, b, b.attachedRigidbody); }

        static bool CanCollide(Collider a, Rigidbody ra, Collider b, Rigidbody rb)
        {
            if (ReferenceEquals(a, b)) return false;
            int la = a.gameObject.layer & 31, lb = b.gameObject.layer & 31;
            if (s_IgnoreLayers[la * 32 + lb]) return false;
            if (s_IgnorePairs.Count > 0 && s_IgnorePairs.Contains(PairKey(a, b))) return false;
            if (ra != null && ReferenceEquals(ra, rb)) return false;
            if (ra != null && !ra.detectCollisions) return false;
            if (rb != null && !rb.detectCollisions) return false;
            if (a is CharacterController ca && !ca.detectCollisions) return false;
            if (b is CharacterController cb && !cb.detectCollisions) return false;
            return true;
        }

        // ---------------- body helpers ----------------
        public static Bounds BodyBounds(Rigidbody rb, out bool any)
        {
            any = false;
            var b = new Bounds();
            foreach (var c in rb.GetComponentsInChildren<Collider>())
            {
                if (!c.enabled || !ReferenceEquals(c.attachedRigidbody, rb) || !c.TryGetShape(out var s)) continue;
                if (!any) { b = s.Bounds(); any = true; } else b.Encapsulate(s.Bounds());
            }
            return b;
        }

        public static Vector3 ClosestPointOnBody(Rigidbody rb, Vector3 p, Vector3 fallback)
        {
            bool any = false;
            Vector3 best = fallback;
            float bestD = float.MaxValue;
            foreach (var c in rb.GetComponentsInChildren<Collider>())
            {
                if (!c.IsLive || !ReferenceEquals(c.attachedRigidbody, rb) || !c.TryGetShape(out var s)) continue;
                var q = Geometry.ClosestPoint(s, p);
                float d = (q - p).sqrMagnitude;
                if (d < bestD) { bestD = d; best = q; any = true; }
            }
            return any ? best : fallback;
        }

        static Vector3 FreezeLinear(Rigidbody rb, Vector3 v)
        {
            var c = rb.constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            return v;
        }

        static Vector3 FreezeAngular(Rigidbody rb, Vector3 w)
        {
            var c = rb.constraints;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            return w;
        }

        // ---------------- the step ----------------
        struct Entry
        {
            public Collider c;
            public PShape s;
            public Aabb b;
            public Rigidbody rb;          // attached body (may be kinematic)
            public bool hasBody;          // a rigidbody or a CharacterController
        }

        /// <summary>Plain min/max box, cheap to compare.</summary>
        struct Aabb
        {
            public float x0, y0, z0, x1, y1, z1;

            public Aabb(Bounds b)
            {
                var mn = b.min; var mx = b.max;
                x0 = mn.x; y0 = mn.y; z0 = mn.z; x1 = mx.x; y1 = mx.y; z1 = mx.z;
            }

            public Aabb Swept(Vector3 d)
            {
                var r = this;
                if (d.x < 0) r.x0 += d.x; else r.x1 += d.x;
                if (d.y < 0) r.y0 += d.y; else r.y1 += d.y;
                if (d.z < 0) r.z0 += d.z; else r.z1 += d.z;
                return r;
            }

            public bool Near(in Aabb o, float m)
            {
                return x0 <= o.x1 + m && x1 + m >= o.x0 && y0 <= o.y1 + m && y1 + m >= o.y0 && z0 <= o.z1 + m && z1 + m >= o.z0;
            }
        }

        static Entry[] s_Entries = new Entry[64];
        static float s_Dt = 0.02f;
        static int s_EntryCount;

        public static void Step(float dt)
        {
            if (dt <= 0f) return;
            s_Dt = dt;
            Purge();
            BuildEntries();
            Integrate(dt);
            SolveJoints(dt);
            RefreshBodies();
            var current = FindContacts();
            Relax(current);
            Dispatch(current);
        }

        static void Integrate(float dt)
        {
            var g = Physics.gravity;
            for (int i = 0; i < s_Bodies.Count; i++)
            {
                var rb = s_Bodies[i];
                if (!rb.IsLive) { rb.ClearPending(); rb.m_HasMovePosition = rb.m_HasMoveRotation = false; continue; }
                var t = rb.transform;
                if (rb.isKinematic)
                {
                    rb.m_KinematicVelocity = Vector3.zero;
                    if (rb.m_HasMovePosition)
                    {
                        rb.m_KinematicVelocity = (rb.m_MovePosition - t.position) / dt;
                        t.position = rb.m_MovePosition;
                    }
                    if (rb.m_HasMoveRotation) t.rotation = rb.m_MoveRotation;
                    rb.m_HasMovePosition = rb.m_HasMoveRotation = false;
                    rb.ClearPending();
                    continue;
                }
                if (rb.m_HasMovePosition) t.position = rb.m_MovePosition;
                if (rb.m_HasMoveRotation) t.rotation = rb.m_MoveRotation;
                rb.m_HasMovePosition = rb.m_HasMoveRotation = false;
                // Nothing in this step sets m_Sleeping, only clears it. Unity also puts a body to
                // sleep by itself once its energy stays below sleepThreshold.
                if (rb.m_Sleeping) { rb.ClearPending(); continue; }

                var v = rb.m_Velocity;
                if (rb.useGravity) v += g * dt;
                v += rb.m_PendingForce * (dt / rb.mass) + rb.m_PendingVelocityChange;
                v *= Mathf.Max(0f, 1f - rb.drag * dt);
                v = FreezeLinear(rb, v);

                var w = rb.m_AngularVelocity;
                if (rb.m_PendingTorque != Vector3.zero) w += rb.InverseInertia(rb.m_PendingTorque) * dt;
                w += rb.m_PendingAngularAccel * dt + rb.m_PendingAngularChange;
                w *= Mathf.Max(0f, 1f - rb.angularDrag * dt);
                if (w.magnitude > rb.maxAngularVelocity) w = w.normalized * rb.maxAngularVelocity;
                w = FreezeAngular(rb, w);
                rb.ClearPending();
                rb.m_Velocity = v;
                rb.m_AngularVelocity = w;

                var move = v * dt;
                if (move.sqrMagnitude > 0f) move = LimitBySweep(rb, move);
                if (move.sqrMagnitude > 0f) t.position += move;
                float ang = w.magnitude * dt;
                if (ang > 1e-7f) t.rotation = Quaternion.AngleAxis(ang * Mathf.Rad2Deg, w / w.magnitude) * t.rotation;
            }
        }

        /// <summary>Simple continuous detection: a body moving more than half its size in one step stops just
        /// inside the first solid, still collider on its way, so the contact pass sees (and answers) the hit.
        /// Uses the shapes from the start of the step.</summary>
        static Vector3 LimitBySweep(Rigidbody rb, Vector3 move)
        {
            // There is no check of rb.collisionDetectionMode here, so every dynamic body gets this
            // sweep. In Unity a body left on Discrete gets none, and a fast one can pass through a
            // thin collider.
            int own = -1;
            for (int i = 0; i < s_EntryCount; i++)
                if (ReferenceEquals(s_Entries[i].rb, rb) && !s_Entries[i].c.isTrigger) { own = i; break; }
            if (own < 0) return move;
            var shape = s_Entries[own].s;
            float size = shape.IsRound ? shape.radius : Mathf.Min(shape.half.x, Mathf.Min(shape.half.y, shape.half.z));
            float len = move.magnitude;
            if (len <= Mathf.Max(size * 0.5f, 0.01f)) return move;
            var dir = move / len;
            var swept = s_Entries[own].b.Swept(move);
            float best = len;
            for (int i = 0; i < s_EntryCount; i++)
            {
                ref Entry e = ref s_Entries[i];
                if (!swept.Near(e.b, 0f) || e.c.isTrigger) continue;
                if (e.rb != null && e.rb.IsDynamic && !e.rb.m_Sleeping) continue; // moving bodies meet in the contact pass
                if (!CanCollide(s_Entries[own].c, rb, e.c, e.rb)) continue;
                bool hit;
                float tHit;
                if (shape.kind == ShapeKind.Sphere) hit = Geometry.SphereCast(e.s, shape.p0, shape.radius, dir, best, out tHit, out _, out _);
                else hit = Geometry.ShapeCast(shape, e.s, dir, best, out tHit, out _, out _);
                if (hit && tHit < best) best = tHit;
            }
            if (best >= len) return move;
            return dir * Mathf.Min(len, best + 0.005f);
        }

        static void SolveJoints(float dt)
        {
            for (int i = 0; i < s_Joints.Count; i++)
            {
                var j = s_Joints[i];
                if (j.m_Destroyed || j.gameObject == null || !j.gameObject.activeInHierarchy) continue;
                var a = j.GetComponent<Rigidbody>();
                if (a == null || !a.IsLive) continue;
                var b = j.connectedBody;
                if (b != null && !b.IsLive) continue;
                if (!j.m_Configured || !ReferenceEquals(j.m_ConfiguredFor, b))
                {
                    var worldAnchor = a.transform.TransformPoint(j.anchor);
                    if (j.autoConfigureConnectedAnchor)
                        j.connectedAnchor = b != null ? b.transform.InverseTransformPoint(worldAnchor) : worldAnchor;
                    j.m_RelativeRotation = b != null ? Quaternion.Inverse(b.transform.rotation) * a.transform.rotation : a.transform.rotation;
                    j.m_Configured = true;
                    j.m_ConfiguredFor = b;
                }
                bool dynA = a.IsDynamic && !a.m_Sleeping, dynB = b != null && b.IsDynamic && !b.m_Sleeping;
                if (!dynA && !dynB) continue;
                float wA = dynA ? 1f / a.mass : 0f, wB = dynB ? 1f / b.mass : 0f;
                float share = wA / (wA + wB);

                // Locked linear axes are moved straight onto the anchor, and a rotation lock sets
                // the orientation outright and copies the angular velocity. This pass reads no
                // breakForce, limit, spring or drive, all of which Unity joints have.
                var pa = a.transform.TransformPoint(j.anchor);
                var pb = b != null ? b.transform.TransformPoint(j.connectedAnchor) : j.connectedAnchor;
                var err = pb - pa;
                var locked = j.LockedLinear();
                var X = a.transform.TransformDirection(j.axis.sqrMagnitude > 1e-8f ? j.axis.normalized : Vector3.right);
                var Y = a.transform.TransformDirection(j.SecondaryAxis);
                Y = (Y - X * Vector3.Dot(Y, X));
                if (Y.sqrMagnitude < 1e-8f) Y = Vector3.Cross(X, Mathf.Abs(X.y) < 0.9f ? Vector3.up : Vector3.right);
                Y.Normalize();
                var Z = Vector3.Cross(X, Y);
                Vector3 corr = Vector3.zero, relV = (b != null ? b.m_Velocity : Vector3.zero) - a.m_Velocity, velCorr = Vector3.zero;
                var axes = new[] { X, Y, Z };
                for (int k = 0; k < 3; k++)
                {
                    if (!locked[k]) continue;
                    corr += axes[k] * Vector3.Dot(err, axes[k]);
                    velCorr += axes[k] * Vector3.Dot(relV, axes[k]);
                }
                if (dynA)
                {
                    a.transform.position += FreezeLinear(a, corr * share);
                    a.m_Velocity += FreezeLinear(a, velCorr * share);
                }
                if (dynB)
                {
                    b.transform.position -= FreezeLinear(b, corr * (1f - share));
                    b.m_Velocity -= FreezeLinear(b, velCorr * (1f - share));
                }
                if (j.LocksRotation)
                {
                    if (dynA)
                    {
                        a.transform.rotation = b != null ? b.transform.rotation * j.m_RelativeRotation : j.m_RelativeRotation;
                        a.m_AngularVelocity = b != null ? b.m_AngularVelocity : Vector3.zero;
                    }
                    else if (dynB)
                    {
                        b.transform.rotation = a.transform.rotation * Quaternion.Inverse(j.m_RelativeRotation);
                        b.m_AngularVelocity = a.m_AngularVelocity;
                    }
                }
            }
        }

        static void BuildEntries()
        {
            s_EntryCount = 0;
            for (int i = 0; i < s_Colliders.Count; i++)
            {
                var c = s_Colliders[i];
                if (!c.IsLive || !c.TryGetShape(out var s)) continue;
                if (s_EntryCount == s_Entries.Length) Array.Resize(ref s_Entries, s_Entries.Length * 2);
                var rb = c.attachedRigidbody;
                s_Entries[s_EntryCount++] = new Entry { c = c, s = s, b = new Aabb(s.Bounds()), rb = rb, hasBody = rb != null || c is CharacterController };
            }
        }

        /// <summary>Shapes of everything on a rigidbody, after integration and joints moved them.</summary>
        static void RefreshBodies()
        {
            for (int i = 0; i < s_EntryCount; i++)
            {
                if (s_Entries[i].rb == null) continue;
                if (s_Entries[i].c.TryGetShape(out var s)) { s_Entries[i].s = s; s_Entries[i].b = new Aabb(s.Bounds()); }
            }
        }

        static void RefreshBody(Rigidbody rb)
        {
            for (int i = 0; i < s_EntryCount; i++)
            {
                if (!ReferenceEquals(s_Entries[i].rb, rb)) continue;
                if (s_Entries[i].c.TryGetShape(out var s)) { s_Entries[i].s = s; s_Entries[i].b = new Aabb(s.Bounds()); }
            }
        }

        static readonly List<int> s_Order = new List<int>();

        static Dictionary<long, Contact> FindContacts()
        {
            var current = new Dictionary<long, Contact>();
            // The margin is fixed at 0.01, Unity's default contact offset. No per-collider
            // contactOffset is read.
            const float margin = 0.01f;
            s_Order.Clear();
            for (int i = 0; i < s_EntryCount; i++) s_Order.Add(i);
            s_Order.Sort((x, y) => s_Entries[x].b.x0.CompareTo(s_Entries[y].b.x0));
            for (int oi = 0; oi < s_Order.Count; oi++)
            {
                int i = s_Order[oi];
                for (int oj = oi + 1; oj < s_Order.Count; oj++)
                {
                    int j = s_Order[oj];
                    if (s_Entries[j].b.x0 > s_Entries[i].b.x1 + margin) break;
                    ref Entry ea = ref s_Entries[i];
                    ref Entry eb = ref s_Entries[j];
                    if (!ea.b.Near(eb.b, margin)) continue;
                    bool trigger = ea.c.isTrigger || eb.c.isTrigger;
                    if (trigger)
                    {
                        if (!ea.hasBody && !eb.hasBody) continue;
                    }
                    else
                    {
                        bool dynA = ea.rb != null && ea.rb.IsDynamic, dynB = eb.rb != null && eb.rb.IsDynamic;
                        if (!dynA && !dynB) continue;
                    }
                    if (!CanCollide(ea.c, ea.rb, eb.c, eb.rb)) continue;
                    // order the pair by id so a pair keeps its key and orientation from step to step
                    bool swap = ea.c.m_Id > eb.c.m_Id;
                    ref Entry first = ref (swap ? ref eb : ref ea);
                    ref Entry second = ref (swap ? ref ea : ref eb);
                    Geometry.Penetration(first.s, second.s, out var n, out float depth, out var point);
                    if (trigger ? depth < 0f : depth < -margin) continue;
                    // a new contact starts only on real touch; the margin keeps a resting contact from flickering
                    if (!trigger && depth <= 0f && !(s_Previous.TryGetValue(PairKey(first.c, second.c), out var was) && !was.trigger)) continue;
                    var ct = new Contact
                    {
                        a = first.c, b = second.c, trigger = trigger, normal = n, point = point, depth = depth,
                        velA = VelocityOf(first), velB = VelocityOf(second)
                    };
                    if (!trigger && depth > 0f) Resolve(ref first, ref second, ct);
                    current[PairKey(first.c, second.c)] = ct;
                }
            }
            return current;
        }

        /// <summary>Solver iterations, as PhysX has: more passes over the touching pairs, so the push one body
        /// gives another reaches what holds that one up and a stack comes to rest instead of sinking.</summary>
        static void Relax(Dictionary<long, Contact> contacts)
        {
            // The pass count is fixed at 8 for every body. Unity's default is 6, and a Rigidbody
            // can set its own solverIterations, which this loop does not read.
            for (int pass = 0; pass < 8; pass++)
                foreach (var ct in contacts.Values)
                {
                    if (ct.trigger || ct.depth <= 0f) continue;
                    Rigidbody ra = ct.a.attachedRigidbody, rb = ct.b.attachedRigidbody;
                    bool dynA = ra != null && ra.IsDynamic && !ra.m_Sleeping, dynB = rb != null && rb.IsDynamic && !rb.m_Sleeping;
                    float wA = dynA ? 1f / ra.mass : 0f, wB = dynB ? 1f / rb.mass : 0f;
                    if (wA + wB <= 0f) continue;
                    var vA = ra != null ? ra.ContactVelocity : ct.a is CharacterController ca ? ca.velocity : Vector3.zero;
                    var vB = rb != null ? rb.ContactVelocity : ct.b is CharacterController cb ? cb.velocity : Vector3.zero;
                    float vn = Vector3.Dot(vB - vA, ct.normal);
                    if (vn >= 0f) continue;
                    var impulse = ct.normal * (-vn / (wA + wB));
                    if (dynA) ra.m_Velocity = FreezeLinear(ra, ra.m_Velocity - impulse * wA);
                    if (dynB) rb.m_Velocity = FreezeLinear(rb, rb.m_Velocity + impulse * wB);
                    ct.impulse += impulse;
                }
        }

        static Vector3 VelocityOf(in Entry e)
        {
            if (e.rb != null) return e.rb.ContactVelocity;
            if (e.c is CharacterController cc) return cc.velocity;
            return Vector3.zero;
        }

        static void Resolve(ref Entry ea, ref Entry eb, Contact ct)
        {
            var rbA = ea.rb; var rbB = eb.rb;
            bool dynA = rbA != null && rbA.IsDynamic, dynB = rbB != null && rbB.IsDynamic;
            var vA = ct.velA; var vB = ct.velB;
            bool moving = (vB - vA).sqrMagnitude > 1e-4f;
            if (dynA && rbA.m_Sleeping) { if (moving || (dynB && !rbB.m_Sleeping)) rbA.m_Sleeping = false; else dynA = false; }
            if (dynB && rbB.m_Sleeping) { if (moving || (dynA && !rbA.m_Sleeping)) rbB.m_Sleeping = false; else dynB = false; }
            float wA = dynA ? 1f / rbA.mass : 0f, wB = dynB ? 1f / rbB.mass : 0f;
            float wSum = wA + wB;
            if (wSum <= 0f) return;
            var n = ct.normal;

            // push apart
            if (dynA) { rbA.transform.position += FreezeLinear(rbA, -n * (ct.depth * wA / wSum)); RefreshBody(rbA); }
            if (dynB) { rbB.transform.position += FreezeLinear(rbB, n * (ct.depth * wB / wSum)); RefreshBody(rbB); }

            // velocity response
            var vRel = vB - vA;
            float vn = Vector3.Dot(vRel, n);
            if (vn >= 0f) return;
            PhysicMaterial ma = ea.c.sharedMaterial, mb = eb.c.sharedMaterial;
            float e = PhysicMaterial.Combine(ma != null ? ma.bounciness : 0f, mb != null ? mb.bounciness : 0f,
                ma != null ? ma.bounceCombine : PhysicMaterialCombine.Average, mb != null ? mb.bounceCombine : PhysicMaterialCombine.Average);
            if (-vn < Physics.bounceThreshold) e = 0f;
            // Only linear impulses are applied, never a torque about the contact point. So a box
            // struck off-center does not start spinning, as it would in PhysX; only spheres get
            // spin, through Roll.
            float jn = -(1f + e) * vn / wSum;
            var impulse = n * jn;

            // friction (a round body rolls instead of sliding)
            bool rollA = dynA && ea.s.kind == ShapeKind.Sphere, rollB = dynB && eb.s.kind == ShapeKind.Sphere;
            var vt = vRel - n * vn;
            float vtLen = vt.magnitude;
            if (vtLen > 1e-6f && !rollA && !rollB)
            {
                // Only dynamic friction is combined; staticFriction is not read, whereas PhysX
                // uses it for contacts at rest. With no material, both sides use 0.6 and Average,
                // the values of Unity's default material.
                float mu = PhysicMaterial.Combine(ma != null ? ma.dynamicFriction : 0.6f, mb != null ? mb.dynamicFriction : 0.6f,
                    ma != null ? ma.frictionCombine : PhysicMaterialCombine.Average, mb != null ? mb.frictionCombine : PhysicMaterialCombine.Average);
                float jt = Mathf.Min(vtLen / wSum, mu * jn);
                impulse -= vt / vtLen * jt;
            }
            if (dynA) rbA.m_Velocity = FreezeLinear(rbA, rbA.m_Velocity - impulse * wA);
            if (dynB) rbB.m_Velocity = FreezeLinear(rbB, rbB.m_Velocity + impulse * wB);
            if (rollA) Roll(rbA, -n, ea.s.radius);
            if (rollB) Roll(rbB, n, eb.s.radius);
            ct.impulse = n * jn;
        }

        /// <summary>A ball on a surface (normal toward the ball) rolls: it spins to match its speed, and its angular
        /// drag slows the roll (a solid ball keeps 5/7 of its energy in motion, so 2/7 of the drag acts on it).</summary>
        static void Roll(Rigidbody rb, Vector3 normal, float radius)
        {
            if (radius <= 1e-4f) return;
            var vn = normal * Vector3.Dot(rb.m_Velocity, normal);
            var vt = (rb.m_Velocity - vn) * Mathf.Max(0f, 1f - rb.angularDrag * s_Dt * (2f / 7f));
            rb.m_Velocity = FreezeLinear(rb, vn + vt);
            // The spin is written straight from the rolling condition, so a ball rolls without
            // slipping from its first contact. In PhysX, friction at the contact builds up the
            // spin over time.
            rb.m_AngularVelocity = FreezeAngular(rb, Vector3.Cross(normal, vt) / radius);
        }

        // ---------------- messages ----------------
        enum Phase { Enter, Stay, Exit }

        static void Dispatch(Dictionary<long, Contact> current)
        {
            var events = new List<(Contact c, Phase p)>();
            foreach (var kv in s_Previous)
            {
                if (!current.TryGetValue(kv.Key, out var now) || now.trigger != kv.Value.trigger)
                    events.Add((kv.Value, Phase.Exit));
            }
            foreach (var kv in current)
            {
                bool had = s_Previous.TryGetValue(kv.Key, out var before) && before.trigger == kv.Value.trigger;
                events.Add((kv.Value, had ? Phase.Stay : Phase.Enter));
            }
            s_Previous = current;
            foreach (var (c, p) in events)
            {
                if (c.trigger)
                {
                    string name = p == Phase.Enter ? "OnTriggerEnter" : p == Phase.Stay ? "OnTriggerStay" : "OnTriggerExit";
                    Send(c.a, name, c.b);
                    Send(c.b, name, c.a);
                }
                else
                {
                    string name = p == Phase.Enter ? "OnCollisionEnter" : p == Phase.Stay ? "OnCollisionStay" : "OnCollisionExit";
                    if (Receivable(c.a)) Send(c.a, name, MakeCollision(c, true, p == Phase.Exit));
                    if (Receivable(c.b)) Send(c.b, name, MakeCollision(c, false, p == Phase.Exit));
                }
            }
        }

        static bool Receivable(Collider c) { return !c.m_Destroyed && c.gameObject != null && c.gameObject.activeInHierarchy; }

        static Collision MakeCollision(Contact c, bool forA, bool exit)
        {
            var self = forA ? c.a : c.b;
            var other = forA ? c.b : c.a;
            var orb = other.m_Destroyed ? null : other.attachedRigidbody;
            var col = new Collision
            {
                m_Collider = other,
                m_Rigidbody = orb,
                m_RelativeVelocity = forA ? c.velB - c.velA : c.velA - c.velB,
                // the impulse points away from the receiver: the push the other side got
                m_Impulse = exit ? Vector3.zero : (forA ? c.impulse : -c.impulse)
            };
            if (!exit)
            {
                // Each collision carries one ContactPoint. Unity can report several for one pair,
                // such as the corners of a box resting on a floor.
                col.m_Contacts = new[]
                {
                    new ContactPoint
                    {
                        m_Point = c.point, m_Normal = forA ? -c.normal : c.normal,
                        m_ThisCollider = self, m_OtherCollider = other, m_Separation = -c.depth
                    }
                };
            }
            return col;
        }

        /// <summary>Delivers a message to every Behaviour of the collider's object and, if different, of its
        /// rigidbody's object (disabled scripts too, as Unity does).</summary>
        static void Send(Collider self, string message, object arg)
        {
            if (!Receivable(self)) return;
            var go = self.gameObject;
            SendTo(go, message, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && !ReferenceEquals(rb.gameObject, go)) SendTo(rb.gameObject, message, arg);
        }

        static void SendTo(GameObject go, string message, object arg)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (var comp in go.m_Components.ToArray())
            {
                if (comp.m_Destroyed || !(comp is Behaviour)) continue;
                if (!go.activeInHierarchy) return;
                EngineLoop.Call(comp, message, arg);
            }
        }
    }
}
