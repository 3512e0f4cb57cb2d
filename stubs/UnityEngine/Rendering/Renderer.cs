// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer and SpriteRenderer (Unity engine): renderers keep
// their materials (reading `material` makes this renderer's own copy the first time, as Unity does), sorting, shadow
// settings and property blocks; bounds come from the mesh/sprite and the transform; isVisible tests the cameras' frustums.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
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

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null) { m_Block = null; return; }
            m_Block = new MaterialPropertyBlock();
            m_Block.CopyFrom(properties);
        }
        /// <summary>
        /// The material index is ignored, so the block is stored for the whole renderer, unlike
        /// Unity, where this overload sets a block for only that one material slot.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex) { SetPropertyBlock(properties); }

        /// <summary>The renderer's extent in its own space; a unit cube unless a mesh/sprite/line says otherwise.</summary>
        internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
        internal virtual bool BoundsInWorldSpace { get { return false; } }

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
                // The visibility is worked out on each read from the bounds and each camera's
                // frustum and culling mask, unlike Unity, where the flag is set by culling during
                // rendering and scene view cameras also count.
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
        [NonSerialized] List<float> m_BlendWeights;

        public Mesh sharedMesh { get; set; }
        public SkinQuality quality { get; set; }
        Bounds? m_LocalBounds;

        internal override Bounds LocalBounds
        {
            get
            {
                if (m_LocalBounds.HasValue) return m_LocalBounds.Value;
                return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds;
            }
        }

        List<float> Weights { get { return m_BlendWeights ?? (m_BlendWeights = new List<float>()); } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;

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
