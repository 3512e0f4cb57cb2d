/*
 * Builds a flat, tilted grid mesh from a signed size, a tilt axis and an angle, and shares that
 * one mesh between the MeshFilter and MeshCollider so the drawn shape and the collision shape
 * match. Awake gives the component its own mesh and records the settings. In the editor, Update
 * asks IsDirty whether a setting changed and only then rebuilds through UpdateMesh2. In play mode
 * rebuilding is off and the mesh is kept as loaded.
 */
using UnityEngine;

/// <summary>
/// This module outlines a piece of a level.
/// It has its own mesh behind the hood, which is also used as its collider.
/// 
/// overall several independant variables control the shape of the piece:
///  amount of dimension in that direction
///  which axis it is tilted around
///  angle
///  
/// </summary>
[ExecuteInEditMode()]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshCollider))]
public class LevelModule : MonoBehaviour
{
    /// <summary>
    /// Cleared in Awake while playing; when false, Update never rebuilds and OnDestroy leaves the
    /// mesh alone.
    /// </summary>
    bool m_UpdateGeometry = true;

    public enum EOrientation { X, Z };

    public Vector2 m_Dimensions;
    public float m_Angle;
    public EOrientation m_Orientation;
    Vector2 m_PreviousDimensions;
    float m_PreviousAngle;
    EOrientation m_PreviousOrientation;

    public Mesh m_Mesh;
    MeshFilter mf;
    MeshCollider mc;

    void Awake()
    {
        if(Application.isPlaying)
        {
            m_UpdateGeometry = false;
        }

        if(m_Mesh != null)
        {
            // A copy is taken so this module's rebuilds change its own mesh, not the assigned
            // asset that other objects may share.
            m_Mesh = GameObject.Instantiate(m_Mesh);
        }

        if(m_Mesh == null)
        {
            m_Mesh = new Mesh();
        }
        m_Mesh.name = "Mesh_" + (uint)m_Mesh.GetInstanceID();

        mf = GetComponent<MeshFilter>();
        mf.sharedMesh = m_Mesh;
        mc = GetComponent<MeshCollider>();
        mc.sharedMesh = m_Mesh;

        // Called only for its side effect of copying the current settings into the previous-value
        // fields, so Update does not rebuild until a setting changes.
        IsDirty();
    }

    void OnEnable()
    {

    }

    void Start()
    {

    }

    void Update()
    {
        if(m_Mesh == null)
        {
            return;
        }

        if(m_UpdateGeometry == false)
        {
            return;
        }

        if(IsDirty())
        {
            UpdateMesh2();
        }
    }

    void LateUpdate()
    {

    }

    void OnGUI()
    {

    }

    void OnDestroy()
    {
        if(m_UpdateGeometry == true)
        {
            if(Application.isEditor)
            {
                // Destroy is not permitted in edit mode, so the editor path frees the mesh with
                // DestroyImmediate.
                GameObject.DestroyImmediate(m_Mesh);
            }
            else
            {
                GameObject.Destroy(m_Mesh);
            }
        }
    }

    /// <summary>
    /// Updates every stored copy that differs and reports whether any did, so a second call with
    /// unchanged settings returns false; all three checks run even after the first hit, so no copy
    /// stays stale.
    /// </summary>
    bool IsDirty()
    {
        bool dirty = false;
        if(m_Angle != m_PreviousAngle)
        {
            m_PreviousAngle = m_Angle;
            dirty = true;
        }

        if(m_Orientation != m_PreviousOrientation)
        {
            m_PreviousOrientation = m_Orientation;
            dirty = true;
        }

        if(m_Dimensions != m_PreviousDimensions)
        {
            m_PreviousDimensions = m_Dimensions;
            dirty = true;
        }
        return dirty;
    }

    void UpdateMesh()
    {

    }

    /// <summary>
    /// Both components are detached first and reattached at the end, which makes the collider take
    /// up the new vertex data.
    /// </summary>
    void UpdateMesh2()
    {
        // detach mesh as a check
        mc.sharedMesh = null;
        mf.sharedMesh = null;

        Quaternion rotation = Quaternion.identity;
        // The grid is built flat in the XZ plane facing up, then tilted by m_Angle degrees about X
        // or about Z.
        if(m_Orientation == EOrientation.X)
        {
            rotation = Quaternion.Euler(m_Angle, 0, 0);
        }
        else if(m_Orientation == EOrientation.Z)
        {
            rotation = Quaternion.Euler(0, 0, m_Angle);
        }

        float x = Mathf.Abs(m_Dimensions.x);
        float z = Mathf.Abs(m_Dimensions.y);
        float xSign = Mathf.Sign(m_Dimensions.x);
        float ySign = Mathf.Sign(m_Dimensions.y);

        // Sizes round up to whole cells. Example: m_Dimensions (2.5, -1) gives 3 by 1 cells, 4 by
        // 2 = 8 vertices and 6 triangles.
        int xSegments = Mathf.CeilToInt(x);
        int ySegments = Mathf.CeilToInt(z);
        
        int nVertices = (xSegments+1) * (ySegments+1);
        int nAtomicFaces = (xSegments * ySegments) * 2; // quad is two tri
        
        Vector3[] vertices = new Vector3[nVertices];
        Vector2[] uvs = new Vector2[nVertices];
        Vector3[] normals = new Vector3[nVertices];
        Vector4[] tangents = new Vector4[nVertices];
        int[] triangles = new int[nAtomicFaces * 6];

        int triIndex = 0;
        
        // PositionVertices
        for(int z_step = 0; z_step <= ySegments; ++z_step)
        {
            for(int x_step = 0; x_step <= xSegments; ++x_step)
            {
                float zPos = z_step;
                // Clamping pulls the last row or column back to the exact size, so with x 2.5 the
                // columns sit at 0, 1, 2 and 2.5; the sign then mirrors them when that dimension
                // is negative.
                float z_clampValue = ySign * ((zPos > z) ? z : zPos);
                float xPos = x_step;
                float x_clampValue = xSign * ((xPos > x) ? x : xPos);
                vertices[triIndex] = rotation * new Vector3(x_clampValue, 0.0f, z_clampValue);
                // UVs are the unrotated planar coordinates, so a texture repeats once per unit and
                // the last partial cell gets a partial tile.
                uvs[triIndex] = new Vector2(x_clampValue, z_clampValue);
                normals[triIndex] = rotation * Vector3.up;
                ++triIndex;
            }
        }

        // Run a d4 to determine the winding order
        bool windingOrder = (xSign < 0.0f) ^ (ySign < 0.0f);

        // Calculate Faces
        triIndex = 0;
        int xStride = xSegments + 1;
        for(int rowIndex = 0; rowIndex < ySegments; ++rowIndex)
        {
            for(int colIndex = 0; colIndex < xSegments; ++colIndex)
            {
                // atomicQuad is the cell's first corner; +1 is the next column, +xStride the next
                // row and +xStride+1 the diagonal. Example with xSegments 3: cell row 0, column 1
                // uses vertices 1, 2, 5 and 6.
                int atomicQuad = (rowIndex * xStride) + colIndex;
                triangles[triIndex] =       atomicQuad;
                // Mirroring along exactly one axis reverses each triangle's turn, so windingOrder
                // swaps the second and third corners to keep front faces on the side the normals
                // point to.
                triangles[triIndex+1] =     atomicQuad + (windingOrder ? 1 : xSegments + 1);
                triangles[triIndex+2] =     atomicQuad + (xSegments + 2);

                triangles[triIndex+3] =     atomicQuad;
                triangles[triIndex+4] =     atomicQuad + (xSegments + 2);
                triangles[triIndex+5] =     atomicQuad + (windingOrder ? xSegments + 1 : 1);
                triIndex += 6;
            }
        }

        // Reset the buffers for the calculation
        Vector3[] tan1 = new Vector3[nVertices];
        Vector3[] tan2 = new Vector3[nVertices];

        // This steps over every index written for the grid cells, so each triangle adds to the
        // tangents.
        for (int i = 0; i < nAtomicFaces * 3; i += 3)
        {
            int i1 = triangles[i + 0];
            int i2 = triangles[i + 1];
            int i3 = triangles[i + 2];

            Vector3 v1 = vertices[i1];
            Vector3 v2 = vertices[i2];
            Vector3 v3 = vertices[i3];

            Vector2 w1 = uvs[i1];
            Vector2 w2 = uvs[i2];
            Vector2 w3 = uvs[i3];

            float x1 = v2.x - v1.x;
            float x2 = v3.x - v1.x;
            float y1 = v2.y - v1.y;
            float y2 = v3.y - v1.y;
            float z1 = v2.z - v1.z;
            float z2 = v3.z - v1.z;

            float s1 = w2.x - w1.x;
            float s2 = w3.x - w1.x;
            float t1 = w2.y - w1.y;
            float t2 = w3.y - w1.y;

            // Reciprocal of twice the signed UV area of the triangle; sdir and tdir come out as
            // the mesh-space directions in which U and V grow.
            float denominator = 1.0f / (s1 * t2 - s2 * t1);
            Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * denominator, (t2 * y1 - t1 * y2) * denominator, (t2 * z1 - t1 * z2) * denominator);
            Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * denominator, (s1 * y2 - s2 * y1) * denominator, (s1 * z2 - s2 * z1) * denominator);

            // A vertex shared by several triangles gets the sum of their directions, which the
            // next loop normalizes.
            tan1[i1] += sdir;
            tan1[i2] += sdir;
            tan1[i3] += sdir;

            tan2[i1] += tdir;
            tan2[i2] += tdir;
            tan2[i3] += tdir;
        }

        for (int a = 0; a < nVertices; ++a)
        {
            Vector3 n = normals[a];
            Vector3 t = tan1[a];

            // Gram-Schmidt orthogonalize
            Vector3.OrthoNormalize(ref n, ref t);

            // w is -1 when the summed V direction lies opposite cross(normal, tangent), so shaders
            // can rebuild the bitangent with the right sign.
            float handedness = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0.0f) ? -1.0f : 1.0f;
            tangents[a] = new Vector4(t.x, t.y, t.z, handedness);
        }

        // Reattach mesh
        m_Mesh.Clear();
        m_Mesh.vertices = vertices;
        m_Mesh.uv = uvs;
        m_Mesh.normals = normals;
        m_Mesh.tangents = tangents;
        m_Mesh.triangles = triangles;
        m_Mesh.RecalculateBounds();

        mc.sharedMesh = m_Mesh;
        mf.sharedMesh = m_Mesh;
    }

    /// <summary>
    /// Runs the same per-triangle tangent build on any mesh and writes the tangents back; UVs and
    /// normals must have one entry per vertex, since both are read by vertex index.
    /// </summary>
    public static void calculateMeshTangents(Mesh mesh)
    {
        //speed up math by copying the mesh arrays
        int[] triangles = mesh.triangles;
        Vector3[] vertices = mesh.vertices;
        Vector2[] uv = mesh.uv;
        Vector3[] normals = mesh.normals;

        //variable definitions
        int triangleCount = triangles.Length;
        int vertexCount = vertices.Length;

        Vector3[] tan1 = new Vector3[vertexCount];
        Vector3[] tan2 = new Vector3[vertexCount];

        Vector4[] tangents = new Vector4[vertexCount];

        for (long a = 0; a < triangleCount; a += 3)
        {
            long i1 = triangles[a + 0];
            long i2 = triangles[a + 1];
            long i3 = triangles[a + 2];

            Vector3 v1 = vertices[i1];
            Vector3 v2 = vertices[i2];
            Vector3 v3 = vertices[i3];

            Vector2 w1 = uv[i1];
            Vector2 w2 = uv[i2];
            Vector2 w3 = uv[i3];

            float x1 = v2.x - v1.x;
            float x2 = v3.x - v1.x;
            float y1 = v2.y - v1.y;
            float y2 = v3.y - v1.y;
            float z1 = v2.z - v1.z;
            float z2 = v3.z - v1.z;

            float s1 = w2.x - w1.x;
            float s2 = w3.x - w1.x;
            float t1 = w2.y - w1.y;
            float t2 = w3.y - w1.y;

            float r = 1.0f / (s1 * t2 - s2 * t1);
            Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
            Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);

            tan1[i1] += sdir;
            tan1[i2] += sdir;
            tan1[i3] += sdir;

            tan2[i1] += tdir;
            tan2[i2] += tdir;
            tan2[i3] += tdir;
        }

        for (long a = 0; a < vertexCount; ++a)
        {
            Vector3 n = normals[a];
            Vector3 t = tan1[a];

            Vector3.OrthoNormalize(ref n, ref t);
            tangents[a].x = t.x;
            tangents[a].y = t.y;
            tangents[a].z = t.z;

            tangents[a].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0.0f) ? -1.0f : 1.0f;
        }

        mesh.tangents = tangents;
    }
}
