// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer and SpriteRenderer (Unity engine): renderers keep
// their materials (reading `material` makes this renderer's own copy the first time, as Unity does), sorting, shadow
// settings and property blocks; bounds come from the mesh/sprite and the transform; isVisible tests the cameras' frustums.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
    public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2, CustomProvided = 4 }
    public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }
    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];
        [NonSerialized] HashSet<Material> m_OwnInstances;
        [NonSerialized] MaterialPropertyBlock m_Block;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
        public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
        public Transform probeAnchor { get; set; }
        public int lightmapIndex { get; set; } = -1;
        public bool allowOcclusionWhenDynamic { get; set; } = true;
        public uint renderingLayerMask { get; set; } = 1;
        public bool isPartOfStaticBatch { get { return false; } }

        Material[] Slots
        {
            get
            {
                if (m_Materials == null || m_Materials.Length == 0) m_Materials = new[] { Material.DefaultMaterial };
                return m_Materials;
            }
        }

        HashSet<Material> Own { get { return m_OwnInstances ?? (m_OwnInstances = new HashSet<Material>()); } }

        Material Instanced(int i)
        {
            var slots = Slots;
            var m = slots[i];
            if (m == null || Own.Contains(m)) return m;
            var copy = m.CloneMaterial(m.name + " (Instance)");
            Own.Add(copy);
            slots[i] = copy;
            return copy;
        }

        public Material sharedMaterial
        {
            get { return Slots[0]; }
            set { if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])Slots.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>This renderer's own copy of its first material; made from the shared one on first read.</summary>
        public Material material
        {
            get { return Instanced(0); }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get { var s = Slots; for (int i = 0; i < s.Length; i++) Instanced(i); return (Material[])s.Clone(); }
            set { sharedMaterials = value; }
        }

        public void GetSharedMaterials(List<Material> m) { m.Clear(); m.AddRange(Slots); }
        public void GetMaterials(List<Material> m) { m.Clear(); m.AddRange(materials); }

        public bool HasPropertyBlock() { return m_Block != null && !m_Block.isEmpty; }
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null) { m_Block = null; return; }
            m_Block = new MaterialPropertyBlock();
            m_Block.CopyFrom(properties);
        }
        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex) { SetPropertyBlock(properties); }
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.CopyFrom(m_Block); }
        public void GetPropertyBlock(MaterialPropertyBlock dest, int materialIndex) { dest.CopyFrom(m_Block); }

        /// <summary>The renderer's extent in its own space; a unit cube unless a mesh/sprite/line says otherwise.</summary>
        internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
        internal virtual bool BoundsInWorldSpace { get { return false; } }

        public Bounds localBounds { get { return LocalBounds; } }

        public Bounds bounds
        {
            get
            {
                var lb = LocalBounds;
                if (BoundsInWorldSpace || transform == null) return lb;
                return TransformBounds(transform, lb);
            }
        }

        internal static Bounds TransformBounds(Transform t, Bounds lb)
        {
            Vector3 c = lb.center, e = lb.extents;
            var b = new Bounds(t.TransformPoint(c + new Vector3(-e.x, -e.y, -e.z)), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
            return b;
        }

        /// <summary>Seen by some enabled camera: enabled, active, and inside a camera's frustum (and culling mask).</summary>
        public bool isVisible
        {
            get
            {
                if (!m_Enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
                var b = bounds;
                foreach (var cam in Camera.allCameras)
                {
                    if ((cam.cullingMask & (1 << gameObject.layer)) == 0) continue;
                    if (GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam), b)) return true;
                }
                return false;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        public Mesh additionalVertexStreams { get; set; }

        internal override Bounds LocalBounds
        {
            get
            {
                var mf = GetComponent<MeshFilter>();
                if (mf != null && mf.sharedMesh != null) return mf.sharedMesh.bounds;
                return base.LocalBounds;
            }
        }
    }

    public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

    public class SkinnedMeshRenderer : Renderer
    {
        Transform[] m_Bones = new Transform[0];
        [NonSerialized] List<float> m_BlendWeights;

        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get { return (Transform[])(m_Bones ?? new Transform[0]).Clone(); } set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); } }
        public bool updateWhenOffscreen { get; set; }
        public SkinQuality quality { get; set; }
        public bool skinnedMotionVectors { get; set; } = true;
        Bounds? m_LocalBounds;
        public new Bounds localBounds { get { return LocalBounds; } set { m_LocalBounds = value; } }

        internal override Bounds LocalBounds
        {
            get
            {
                if (m_LocalBounds.HasValue) return m_LocalBounds.Value;
                return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds;
            }
        }

        List<float> Weights { get { return m_BlendWeights ?? (m_BlendWeights = new List<float>()); } }
        public float GetBlendShapeWeight(int index) { return index < Weights.Count ? Weights[index] : 0f; }
        public void SetBlendShapeWeight(int index, float value) { while (Weights.Count <= index) Weights.Add(0f); Weights[index] = value; }
        public void BakeMesh(Mesh mesh) { }
    }

    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        public SpriteMaskInteraction maskInteraction { get; set; }

        internal override Bounds LocalBounds
        {
            get
            {
                if (sprite == null) return new Bounds(Vector3.zero, Vector3.zero);
                var b = sprite.bounds;
                var c = b.center;
                if (flipX) c.x = -c.x;
                if (flipY) c.y = -c.y;
                return new Bounds(c, b.size);
            }
        }
    }
}
