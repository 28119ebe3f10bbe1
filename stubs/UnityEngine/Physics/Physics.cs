// Stand-in for UnityEngine's Physics: queries and trigger events on colliders' world boxes (the Unity engine is not available here).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Plain physics. Every collider is its world axis-aligned box (Collider.bounds). Queries test rays
    /// against those boxes; box and sphere casts are rays against the boxes grown by the cast's half
    /// extents. Simulate, called by the engine once per frame after FixedUpdate, moves non-kinematic
    /// rigidbodies (velocity, forces, gravity; solid colliders stop each other axis by axis) and sends
    /// OnTriggerEnter/Stay/Exit.
    /// </summary>
    public static class Physics
    {
        const int IgnoreRaycastLayer = 1 << 2;
        const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        const float Skin = 1e-4f;

        static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // Bit b of s_IgnoreMatrix[a] set: layers a and b do not collide (kept symmetric).
        static readonly uint[] s_IgnoreMatrix = new uint[32];

        // The trigger pairs overlapping at the last step, in the order they were found.
        static readonly Dictionary<Pair, int> s_Pairs = new Dictionary<Pair, int>();
        static readonly List<Pair> s_PairOrder = new List<Pair>();

        // ------------------------------------------------------------------ collision matrix

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            CheckLayer(layer1);
            CheckLayer(layer2);
            if (ignore)
            {
                s_IgnoreMatrix[layer1] |= 1u << layer2;
                s_IgnoreMatrix[layer2] |= 1u << layer1;
            }
            else
            {
                s_IgnoreMatrix[layer1] &= ~(1u << layer2);
                s_IgnoreMatrix[layer2] &= ~(1u << layer1);
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            CheckLayer(layer1);
            CheckLayer(layer2);
            return (s_IgnoreMatrix[layer1] & (1u << layer2)) != 0;
        }

        static void CheckLayer(int layer)
        {
            if (layer < 0 || layer > 31)
                throw new System.ArgumentException("Layer numbers must be between 0 and 31");
        }

        static bool Ignored(Collider a, Collider b)
        {
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            if (la < 0 || la > 31 || lb < 0 || lb > 31) return false;
            return (s_IgnoreMatrix[la] & (1u << lb)) != 0;
        }

        // ------------------------------------------------------------------ queries

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Cast(origin, direction, maxDistance, Vector3.zero, layerMask, queryTriggerInteraction, false), out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, maxDistance, Vector3.zero, layerMask, queryTriggerInteraction, false).ToArray();
        }

        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo,
            Quaternion orientation, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // As in Unity, a single cast ignores colliders the box overlaps at its start.
            return Nearest(Cast(center, direction, maxDistance, RotatedHalfExtents(halfExtents, orientation), layerMask,
                queryTriggerInteraction, false), out hitInfo);
        }

        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation,
            float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(center, direction, maxDistance, RotatedHalfExtents(halfExtents, orientation), layerMask,
                queryTriggerInteraction, true).ToArray();
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction,
            float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            float r = System.Math.Abs(radius);
            return Cast(origin, direction, maxDistance, new Vector3(r, r, r), layerMask, queryTriggerInteraction, true).ToArray();
        }

        static bool Nearest(List<RaycastHit> hits, out RaycastHit hit)
        {
            if (hits.Count == 0) { hit = default; return false; }
            hit = hits[0];
            return true;
        }

        /// <summary>The world half extents of a box of half extents h turned by q (the box around it).</summary>
        static Vector3 RotatedHalfExtents(Vector3 h, Quaternion q)
        {
            h = new Vector3(System.Math.Abs(h.x), System.Math.Abs(h.y), System.Math.Abs(h.z));
            Vector3 ax = q * new Vector3(h.x, 0f, 0f), ay = q * new Vector3(0f, h.y, 0f), az = q * new Vector3(0f, 0f, h.z);
            return new Vector3(
                System.Math.Abs(ax.x) + System.Math.Abs(ay.x) + System.Math.Abs(az.x),
                System.Math.Abs(ax.y) + System.Math.Abs(ay.y) + System.Math.Abs(az.y),
                System.Math.Abs(ax.z) + System.Math.Abs(ay.z) + System.Math.Abs(az.z));
        }

        /// <summary>
        /// A ray (or a box of half extents `grow` swept along it) against every live collider, nearest first.
        /// A collider that holds the start is skipped, as Unity does for rays and single casts; with
        /// reportStartOverlaps (the *CastAll sweeps) it is a hit at distance 0, point zero, normal against the sweep.
        /// </summary>
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, Vector3 grow, int layerMask,
            QueryTriggerInteraction qti, bool reportStartOverlaps)
        {
            var hits = new List<RaycastHit>();
            float len = direction.magnitude;
            if (len < 1e-12f || float.IsNaN(len) || !(maxDistance >= 0f)) return hits;
            Vector3 dir = direction / len;
            bool hitTriggers = qti != QueryTriggerInteraction.Ignore;

            foreach (Collider c in LiveColliders())
            {
                int layer = c.gameObject.layer;
                if (layer < 0 || layer > 31 || (layerMask & (1 << layer)) == 0) continue;
                if (c.isTrigger && !hitTriggers) continue;

                Bounds b = c.bounds;
                Vector3 min = b.min - grow, max = b.max + grow;
                if (!SlabTest(origin, dir, min, max, out float tEnter, out int axis))
                    continue;
                if (tEnter <= 0f)
                {
                    // The start is inside (or on) the box.
                    if (!reportStartOverlaps) continue;
                    hits.Add(new RaycastHit { m_Collider = c, m_Distance = 0f, m_Point = Vector3.zero, m_Normal = -dir });
                    continue;
                }
                if (tEnter > maxDistance) continue;

                Vector3 p = origin + dir * tEnter;
                // For a sweep the contact lies on the collider's own box.
                p = new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
                Vector3 n = Vector3.zero;
                float s = Get(dir, axis) > 0f ? -1f : 1f;
                if (axis == 0) n.x = s; else if (axis == 1) n.y = s; else n.z = s;
                hits.Add(new RaycastHit { m_Collider = c, m_Distance = tEnter, m_Point = p, m_Normal = n });
            }
            // Stable sort by distance (the order found breaks ties).
            var sorted = new List<RaycastHit>(hits.Count);
            int[] idx = new int[hits.Count];
            for (int i = 0; i < idx.Length; i++) idx[i] = i;
            System.Array.Sort(idx, (i, j) => hits[i].m_Distance != hits[j].m_Distance ? hits[i].m_Distance.CompareTo(hits[j].m_Distance) : i.CompareTo(j));
            foreach (int i in idx) sorted.Add(hits[i]);
            return sorted;
        }

        /// <summary>Ray against box: the entry distance (≤ 0 when the origin is inside) and the entry axis.</summary>
        static bool SlabTest(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out int axis)
        {
            double tNear = double.NegativeInfinity, tFar = double.PositiveInfinity;
            axis = 0;
            for (int a = 0; a < 3; a++)
            {
                double oa = Get(o, a), da = Get(d, a), lo = Get(min, a), hi = Get(max, a);
                if (System.Math.Abs(da) < 1e-12)
                {
                    if (oa < lo || oa > hi) { tEnter = 0f; return false; }
                    continue;
                }
                double t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (t1 > t2) { double tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tNear) { tNear = t1; axis = a; }
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar || tFar < 0) { tEnter = 0f; return false; }
            }
            tEnter = double.IsNegativeInfinity(tNear) ? 0f : (float)tNear;
            return true;
        }

        static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        static void Set(ref Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
        }

        /// <summary>Enabled colliders on active objects.</summary>
        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.IsLive) list.Add(c);
            return list;
        }

        static bool Overlap(Bounds a, Bounds b, Vector3 offsetA)
        {
            Vector3 amin = a.min + offsetA, amax = a.max + offsetA, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        // ------------------------------------------------------------------ simulation

        /// <summary>
        /// One physics step, called by the engine once per frame after FixedUpdate: moves the
        /// rigidbodies, then sends the trigger messages.
        /// </summary>
        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            if (dt > 0f) StepBodies(dt);
            UpdateTriggers();
        }

        /// <summary>Clears the trigger pairs and the collision matrix (Engine.Reset calls it).</summary>
        internal static void ResetState()
        {
            s_Pairs.Clear();
            s_PairOrder.Clear();
            System.Array.Clear(s_IgnoreMatrix, 0, s_IgnoreMatrix.Length);
        }

        static void StepBodies(float dt)
        {
            Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
            if (bodies.Length == 0) return;
            List<Collider> live = null;
            var solidBounds = new Dictionary<Collider, Bounds>(ReferenceComparer<Collider>.Instance);

            foreach (Rigidbody body in bodies)
            {
                if (body == null || body.gameObject == null || !body.gameObject.activeInHierarchy) continue;
                Vector3 move = body.Integrate(dt, gravity);
                if (move.x == 0f && move.y == 0f && move.z == 0f) continue;

                // The body's solid colliders stop at other solid colliders, one axis at a time.
                live ??= LiveColliders();
                var own = new List<Collider>();
                var others = new List<Collider>();
                foreach (Collider c in live)
                {
                    if (c.isTrigger) continue;
                    if (ReferenceEquals(c.attachedRigidbody, body)) own.Add(c); else others.Add(c);
                }
                Vector3 offset = Vector3.zero;
                if (own.Count > 0 && others.Count > 0)
                {
                    Vector3 v = body.velocity;
                    for (int axis = 0; axis < 3; axis++)
                    {
                        float d = Get(move, axis);
                        if (d == 0f) continue;
                        float allowed = System.Math.Abs(d);
                        foreach (Collider s in own)
                        {
                            Bounds sb = s.bounds;
                            foreach (Collider o in others)
                            {
                                if (Ignored(s, o)) continue;
                                if (!solidBounds.TryGetValue(o, out Bounds ob)) { ob = o.bounds; solidBounds[o] = ob; }
                                // must overlap on the two other axes (after the axes already moved)
                                Vector3 probe = offset;
                                Set(ref probe, axis, 0f);
                                Vector3 smin = sb.min + probe, smax = sb.max + probe;
                                bool side = true;
                                for (int k = 0; k < 3 && side; k++)
                                    if (k != axis && !(Get(smin, k) < Get(ob.max, k) && Get(ob.min, k) < Get(smax, k))) side = false;
                                if (!side) continue;
                                float gap = d > 0f ? Get(ob.min, axis) - Get(smax, axis) : Get(smin, axis) - Get(ob.max, axis);
                                if (gap < -Skin) continue; // already inside: let it move out
                                allowed = System.Math.Min(allowed, System.Math.Max(gap, 0f));
                            }
                        }
                        if (allowed < System.Math.Abs(d))
                        {
                            Set(ref move, axis, d > 0f ? allowed : -allowed);
                            Set(ref v, axis, 0f);
                        }
                        Set(ref offset, axis, Get(move, axis));
                    }
                    body.velocity = v;
                }
                body.transform.position = body.transform.position + move;
                // the body's colliders moved: their cached boxes are stale
                foreach (Collider c in own) solidBounds.Remove(c);
            }
        }

        static void UpdateTriggers()
        {
            List<Collider> live = LiveColliders();
            int n = live.Count;
            var bounds = new Bounds[n];
            var rbs = new Rigidbody[n];
            int[] order = new int[n];
            for (int i = 0; i < n; i++)
            {
                bounds[i] = live[i].bounds;
                rbs[i] = live[i].attachedRigidbody;
                order[i] = i;
            }
            // sweep along x
            System.Array.Sort(order, (i, j) =>
            {
                int c = bounds[i].min.x.CompareTo(bounds[j].min.x);
                return c != 0 ? c : i.CompareTo(j);
            });

            var current = new Dictionary<Pair, int>();
            var currentOrder = new List<Pair>();
            for (int oi = 0; oi < n; oi++)
            {
                int i = order[oi];
                float maxX = bounds[i].max.x;
                for (int oj = oi + 1; oj < n; oj++)
                {
                    int j = order[oj];
                    if (!(bounds[j].min.x < maxX)) break;
                    Collider a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    // Unity: a trigger event needs a rigidbody on one side, and colliders of one body ignore each other.
                    if (rbs[i] == null && rbs[j] == null) continue;
                    if (rbs[i] != null && ReferenceEquals(rbs[i], rbs[j])) continue;
                    if (Ignored(a, b)) continue;
                    if (!Overlap(bounds[i], bounds[j], Vector3.zero)) continue;
                    var p = new Pair(a, b);
                    if (current.ContainsKey(p)) continue;
                    current.Add(p, currentOrder.Count);
                    currentOrder.Add(p);
                }
            }

            var exits = new List<Pair>();
            foreach (Pair p in s_PairOrder)
            {
                if (current.ContainsKey(p)) continue;
                // As in Unity, no OnTriggerExit when a collider was disabled, deactivated or destroyed
                // (the game's scripts are written for that); the pair is just forgotten.
                if (p.A.IsLive && p.B.IsLive) exits.Add(p);
            }
            var enters = new List<Pair>();
            var stays = new List<Pair>();
            foreach (Pair p in currentOrder)
                (s_Pairs.ContainsKey(p) ? stays : enters).Add(p);

            s_Pairs.Clear();
            s_PairOrder.Clear();
            foreach (Pair p in currentOrder) { s_Pairs.Add(p, s_PairOrder.Count); s_PairOrder.Add(p); }

            foreach (Pair p in exits) SendBoth(p, "OnTriggerExit");
            foreach (Pair p in enters) SendBoth(p, "OnTriggerEnter");
            foreach (Pair p in stays) SendBoth(p, "OnTriggerStay");
        }

        static void SendBoth(Pair p, string message)
        {
            Send(p.A, p.B, message);
            Send(p.B, p.A, message);
        }

        /// <summary>To the collider's object, and to its rigidbody's object when that is another one (as Unity does).</summary>
        static void Send(Collider self, Collider other, string message)
        {
            if (self == null || other == null) return;
            GameObject go = self.gameObject;
            if (go == null) return;
            go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            if (self == null || other == null) return;
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != null && !ReferenceEquals(rb.gameObject, go))
                rb.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>An unordered pair of colliders, compared by reference.</summary>
        readonly struct Pair : System.IEquatable<Pair>
        {
            public readonly Collider A;
            public readonly Collider B;
            public Pair(Collider a, Collider b) { A = a; B = b; }
            public bool Equals(Pair o) =>
                (ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B)) || (ReferenceEquals(A, o.B) && ReferenceEquals(B, o.A));
            public override bool Equals(object obj) => obj is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B);
        }

        sealed class ReferenceComparer<T> : IEqualityComparer<T> where T : class
        {
            public static readonly ReferenceComparer<T> Instance = new ReferenceComparer<T>();
            public bool Equals(T x, T y) => ReferenceEquals(x, y);
            public int GetHashCode(T obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
