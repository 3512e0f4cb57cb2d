// Stand-in for UnityEngine.Camera (Unity engine): cameras keep their settings and do the real
// projection math (world<->viewport<->screen, rays, frustum planes) from their transform; Camera.main is the first
// enabled camera tagged "MainCamera". Render() draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_Enabled = new List<Camera>();

        float m_Aspect = -1f;
        bool m_HasWorldToCamera, m_HasProjection;
        Matrix4x4 m_WorldToCamera, m_Projection;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public static Camera current { get; private set; }

        public static Camera main
        {
            get
            {
                foreach (var c in s_Enabled)
                    if (c != null && c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                var r = new List<Camera>();
                foreach (var c in s_Enabled) if (c != null && c.isActiveAndEnabled) r.Add(c);
                return r.ToArray();
            }
        }

        void OnEnable() { if (!s_Enabled.Contains(this)) s_Enabled.Add(this); }
        void OnDisable() { s_Enabled.Remove(this); }
        void OnDestroy() { s_Enabled.Remove(this); }

        // ---- sizes ----

        float TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        float TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public Rect pixelRect
        {
            get { var r = rect; return new Rect(r.x * TargetWidth, r.y * TargetHeight, r.width * TargetWidth, r.height * TargetHeight); }
            set { rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight); }
        }

        /// <summary>Width over height of the pixel rect unless set explicitly.</summary>
        public float aspect
        {
            get
            {
                if (m_Aspect > 0f) return m_Aspect;
                var r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { m_Aspect = value; }
        }

        // ---- matrices (OpenGL convention, as Unity: camera space looks down -z) ----
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                if (m_HasWorldToCamera) return m_WorldToCamera;
                var t = transform;
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(t.position, t.rotation, Vector3.one).inverse;
            }
            set { m_WorldToCamera = value; m_HasWorldToCamera = true; }
        }

        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_HasProjection) return m_Projection;
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect;
                    return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set { m_Projection = value; m_HasProjection = true; }
        }

        // ---- projections ----
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var view = worldToCameraMatrix.MultiplyPoint3x4(position);
            var clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
            float w = clip.w;
            if (w == 0f) w = 1e-20f;
            return new Vector3(clip.x / w * 0.5f + 0.5f, clip.y / w * 0.5f + 0.5f, -view.z);
        }

        /// <summary>Viewport (0..1, z = distance along the view direction) to world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
            var inv = projectionMatrix.inverse;
            Vector3 a = Unproject(inv, nx, ny, -1f), b = Unproject(inv, nx, ny, 1f);
            float dz = b.z - a.z;
            float t = Mathf.Abs(dz) < 1e-20f ? 0f : (-position.z - a.z) / dz;
            var view = a + (b - a) * t;
            return cameraToWorldMatrix.MultiplyPoint3x4(view);
        }

        static Vector3 Unproject(Matrix4x4 inv, float x, float y, float z)
        {
            var v = inv * new Vector4(x, y, z, 1f);
            return new Vector3(v.x / v.w, v.y / v.w, v.z / v.w);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        /// <summary>A ray from the near plane through the viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            var near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            var far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, (far - near).normalized);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

        // ---- rendering (nothing is drawn) ----
        /// <summary>Draws nothing; a camera rendering into a texture leaves it cleared to its background color.</summary>
        public void Render()
        {
            // Unlike Unity, nothing is rendered and culling, depth and rect are not used; only the
            // SolidColor clear flag with a target texture has an effect, and current points at
            // this camera just for the length of the call.
            var prev = current;
            current = this;
            try
            {
                if (targetTexture != null && (clearFlags == CameraClearFlags.SolidColor)) targetTexture.clearColor = backgroundColor;
            }
            finally { current = prev; }
        }

        public bool RenderToCubemap(RenderTexture rt) { return RenderToCubemap(rt, 63); }
        /// <summary>
        /// Unlike Unity, which renders the scene into the cubemap faces that faceMask selects, this
        /// ignores faceMask, draws nothing and returns true whenever rt is not null.
        /// </summary>
        public bool RenderToCubemap(RenderTexture rt, int faceMask) { return rt != null; }
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView; orthographic = other.orthographic; orthographicSize = other.orthographicSize;
            nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; depth = other.depth; cullingMask = other.cullingMask;
            clearFlags = other.clearFlags; backgroundColor = other.backgroundColor; targetTexture = other.targetTexture; rect = other.rect;
            m_Aspect = other.m_Aspect;
            if (transform != null && other.transform != null) { transform.position = other.transform.position; transform.rotation = other.transform.rotation; }
        }
    }
}
