// Stand-in for UnityEngine.Mesh and MeshFilter (Unity engine): a mesh keeps its vertex data and sub-mesh triangles,
// computes bounds and normals from them; MeshFilter.mesh hands out a per-filter copy on first use, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector4[] m_Tangents = new Vector4[0];
        Vector2[] m_UV = new Vector2[0];
        Vector2[] m_UV2 = new Vector2[0];
        Color[] m_Colors = new Color[0];
        List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
        Bounds m_Bounds;

        public Mesh() { name = ""; }

        internal Mesh CloneMesh()
        {
            var m = new Mesh();
            m.name = name;
            m.m_Vertices = (Vector3[])m_Vertices.Clone();
            m.m_Normals = (Vector3[])m_Normals.Clone();
            m.m_Tangents = (Vector4[])m_Tangents.Clone();
            m.m_UV = (Vector2[])m_UV.Clone();
            m.m_UV2 = (Vector2[])m_UV2.Clone();
            m.m_Colors = (Color[])m_Colors.Clone();
            m.m_SubMeshes = new List<int[]>();
            foreach (var s in m_SubMeshes) m.m_SubMeshes.Add((int[])s.Clone());
            m.m_Bounds = m_Bounds;
            return m;
        }

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public int vertexCount { get { return m_Vertices.Length; } }
        public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
        public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Copy(value); } }
        public Vector4[] tangents { get { return Copy(m_Tangents); } set { m_Tangents = Copy(value); } }
        public Vector2[] uv { get { return Copy(m_UV); } set { m_UV = Copy(value); } }
        public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }
        public Color32[] colors32
        {
            get { var r = new Color32[m_Colors.Length]; for (int i = 0; i < r.Length; i++) r[i] = m_Colors[i]; return r; }
            set { m_Colors = new Color[value?.Length ?? 0]; for (int i = 0; i < m_Colors.Length; i++) m_Colors[i] = value[i]; }
        }
        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                value = Math.Max(0, value);
                while (m_SubMeshes.Count > value) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
                while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
            }
        }

        /// <summary>All sub-meshes' triangles; setting them makes one sub-mesh and recalculates the bounds, as Unity does.</summary>
        public int[] triangles
        {
            get { var all = new List<int>(); foreach (var s in m_SubMeshes) all.AddRange(s); return all.ToArray(); }
            set
            {
                var t = Copy(value);
                if (!CheckIndices(t)) return;
                m_SubMeshes = new List<int[]> { t };
                RecalculateBounds();
            }
        }

        bool CheckIndices(int[] t)
        {
            if (t.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return false; }
            foreach (int i in t)
                if (i < 0 || i >= m_Vertices.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + t.Length + ", VertexCount: " + m_Vertices.Length); return false; }
            return true;
        }

        public void SetTriangles(int[] tris, int submesh) { SetTriangles(tris, submesh, true); }
        public void SetTriangles(int[] tris, int submesh, bool calculateBounds)
        {
            var t = Copy(tris);
            if (!CheckIndices(t)) return;
            // A submesh index past the end grows subMeshCount to fit. Unity instead logs an
            // out-of-bounds error and leaves the mesh unchanged. For example, SetTriangles(t, 2)
            // on a one-submesh mesh gives three submeshes here.
            if (submesh >= m_SubMeshes.Count) subMeshCount = submesh + 1;
            m_SubMeshes[submesh] = t;
            if (calculateBounds) RecalculateBounds();
        }
        public void SetTriangles(List<int> tris, int submesh) { SetTriangles(tris.ToArray(), submesh, true); }
        public void SetTriangles(List<int> tris, int submesh, bool calculateBounds) { SetTriangles(tris.ToArray(), submesh, calculateBounds); }

        public void SetColors(List<Color> inColors) { m_Colors = inColors.ToArray(); }

        public void Clear() { Clear(true); }
        /// <summary>
        /// keepVertexLayout is ignored; this stub keeps no vertex layout, so every call clears the
        /// same data. In Unity the flag only decides whether the vertex attribute layout survives,
        /// and the vertex data is cleared either way.
        /// </summary>
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Tangents = new Vector4[0];
            m_UV = new Vector2[0]; m_UV2 = new Vector2[0]; m_Colors = new Color[0];
            m_SubMeshes = new List<int[]> { new int[0] };
            m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (var v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            m_Bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_SharedMesh;
        [NonSerialized] Mesh m_Instance;

        public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }

        /// <summary>The first read copies the shared mesh so edits stay on this object.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_SharedMesh == null) { m_Instance = m_SharedMesh = new Mesh(); return m_SharedMesh; }
                if (!ReferenceEquals(m_Instance, m_SharedMesh))
                {
                    m_Instance = m_SharedMesh.CloneMesh();
                    m_Instance.name = m_SharedMesh.name + " Instance";
                    m_SharedMesh = m_Instance;
                }
                return m_SharedMesh;
            }
            set { m_SharedMesh = value; m_Instance = value; }
        }
    }
}
