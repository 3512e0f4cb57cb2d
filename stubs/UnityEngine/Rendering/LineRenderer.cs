// Stand-in for UnityEngine.LineRenderer and TrailRenderer (Unity engine): a line keeps its points, widths and colors;
// a trail records the points its transform passes through (dropping ones older than `time`) and, with autodestruct,
// destroys its object once it has stood still for `time` seconds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2] { Vector3.zero, new Vector3(0f, 0f, 1f) };
        Gradient m_Gradient = new Gradient();

        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;

        public Gradient colorGradient { get { return m_Gradient; } set { m_Gradient = value ?? new Gradient(); } }

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { var a = new Vector3[Math.Max(0, value)]; Array.Copy(m_Positions, a, Math.Min(a.Length, m_Positions.Length)); m_Positions = a; }
        }

        [Obsolete]
        public void SetColors(Color start, Color end)
        {
            m_Gradient = new Gradient();
            m_Gradient.SetKeys(new[] { new GradientColorKey(start, 0f), new GradientColorKey(end, 1f) }, new[] { new GradientAlphaKey(start.a, 0f), new GradientAlphaKey(end.a, 1f) });
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.GetPosition index out of bounds!"); return Vector3.zero; }
            return m_Positions[index];
        }

        /// <summary>Copies as many points as positionCount holds (set positionCount first, as in Unity).</summary>
        public void SetPositions(Vector3[] positions) { Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length)); }

        internal override bool BoundsInWorldSpace { get { return useWorldSpace; } }
        internal override Bounds LocalBounds
        {
            get
            {
                if (m_Positions.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                var b = new Bounds(m_Positions[0], Vector3.zero);
                foreach (var p in m_Positions) b.Encapsulate(p);
                float w = Mathf.Max(startWidth, endWidth) * widthMultiplier;
                b.Expand(w);
                return b;
            }
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        Gradient m_Gradient = new Gradient();
        [NonSerialized] List<Vector3> m_Points;
        [NonSerialized] List<float> m_Times;
        [NonSerialized] Vector3 m_LastPos;
        [NonSerialized] float m_LastMoveTime = -1f;
        [NonSerialized] bool m_Registered;

        public float time { get; set; } = 5f;
        public float minVertexDistance { get; set; } = 0.1f;
        public bool autodestruct { get; set; }
        public bool emitting { get; set; } = true;
        public Gradient colorGradient { get { return m_Gradient; } set { m_Gradient = value ?? new Gradient(); } }

        List<Vector3> Points { get { return m_Points ?? (m_Points = new List<Vector3>()); } }
        List<float> Times { get { return m_Times ?? (m_Times = new List<float>()); } }

        public void AddPosition(Vector3 position) { Points.Add(position); Times.Add(Time.time); }

        void Awake() { Register(); }

        void Register()
        {
            if (m_Registered) return;
            m_Registered = true;
            TrailDriver.Add(this);
        }

        internal override bool BoundsInWorldSpace { get { return true; } }
        internal override Bounds LocalBounds
        {
            get
            {
                // Bounds cover only the current position and the recorded points, with no
                // allowance for trail width, unlike Unity, whose renderer bounds enclose the
                // trail's built mesh.
                var b = new Bounds(transform.position, Vector3.zero);
                foreach (var p in Points) b.Encapsulate(p);
                return b;
            }
        }

        /// <summary>One frame of trail upkeep; false once the trail is gone for good.</summary>
        internal bool Tick()
        {
            if (this == null) return false;
            float now = Time.time;
            var go = gameObject;
            var pos = transform.position;
            if (m_LastMoveTime < 0f) { m_LastMoveTime = now; m_LastPos = pos; }
            if ((pos - m_LastPos).sqrMagnitude > 1e-10f) { m_LastMoveTime = now; m_LastPos = pos; }
            if (go.activeInHierarchy && enabled && emitting)
            {
                if (Points.Count == 0 || (Points[Points.Count - 1] - pos).magnitude >= minVertexDistance) AddPosition(pos);
            }
            while (Times.Count > 0 && now - Times[0] > time) { Times.RemoveAt(0); Points.RemoveAt(0); }
            if (autodestruct && go.activeInHierarchy && now - m_LastMoveTime > time)
            {
                Destroy(go);
                return false;
            }
            return true;
        }
    }

    internal static class TrailDriver
    {
        static readonly List<TrailRenderer> s_Trails = new List<TrailRenderer>();

        public static void Add(TrailRenderer t)
        {
            // Re-subscribing each time keeps exactly one handler, even after EngineLoop.Reset cleared the hooks.
            EngineLoop.OnLateUpdate -= Tick;
            EngineLoop.OnLateUpdate += Tick;
            s_Trails.Add(t);
        }

        static void Tick()
        {
            for (int i = s_Trails.Count - 1; i >= 0; i--)
                if (!s_Trails[i].Tick()) s_Trails.RemoveAt(i);
        }
    }
}
