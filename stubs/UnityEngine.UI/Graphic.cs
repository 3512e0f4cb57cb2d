// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (base of every UI visual): color, material and
// raycastTarget are kept; CrossFadeColor/CrossFadeAlpha tint the CanvasRenderer at once or over time (driven
// from EngineLoop.OnUpdate); dirtying and rebuilding do nothing since nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultUI;
        /// <summary>
        /// Always null in this stub, because s_DefaultUI is never set; Unity returns the canvas
        /// default material.
        /// </summary>
        public static Material defaultGraphicMaterial => s_DefaultUI;

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [NonSerialized] CanvasRenderer m_CanvasRenderer;

        public virtual Color color { get => m_Color; set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }

        public virtual Material defaultMaterial => defaultGraphicMaterial;
        public virtual Material material { get => m_Material != null ? m_Material : defaultMaterial; set { if (m_Material == value) return; m_Material = value; SetMaterialDirty(); } }
        /// <summary>
        /// Null in this stub; Unity's Graphic returns a white texture.
        /// </summary>
        public virtual Texture mainTexture => null;

        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>
        /// A fixed -1 in this stub; Unity gives the CanvasRenderer's absolute depth.
        /// </summary>
        public int depth => -1;

        public Canvas canvas
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null && c.isActiveAndEnabled) return c;
                }
                return null;
            }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null) m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetNativeSize() { }

        /// <summary>
        /// Only a rectangle test in this stub; Unity's Graphic.Raycast instead asks the raycast
        /// filters on its parents, such as masks and canvas groups.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
            => isActiveAndEnabled && rectTransform != null && RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
            => CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (!useRGB && !useAlpha) return;
            Color from = canvasRenderer.GetColor();
            Color to = targetColor;
            if (!useRGB) to = new Color(from.r, from.g, from.b, targetColor.a);
            if (!useAlpha) to = new Color(targetColor.r, targetColor.g, targetColor.b, from.a);
            GraphicFades.Start(this, from, to, duration, ignoreTimeScale);
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Color c = canvasRenderer.GetColor();
            GraphicFades.Start(this, c, new Color(c.r, c.g, c.b, alpha), duration, ignoreTimeScale);
        }

        /// <summary>Running cross-fades; one per graphic, a new one replaces the old.</summary>
        static class GraphicFades
        {
            sealed class Fade { public Graphic g; public Color from, to; public float duration, elapsed; public bool unscaled; }
            static readonly List<Fade> s_Fades = new List<Fade>();
            static bool s_Hooked;

            public static void Start(Graphic g, Color from, Color to, float duration, bool unscaled)
            {
                s_Fades.RemoveAll(f => f.g == g);
                if (duration <= 0f || !g.isActiveAndEnabled) { g.canvasRenderer.SetColor(to); return; }
                if (!s_Hooked) { s_Hooked = true; EngineLoop.OnUpdate += Tick; }
                s_Fades.Add(new Fade { g = g, from = from, to = to, duration = duration, unscaled = unscaled });
            }

            static void Tick()
            {
                foreach (var f in s_Fades.ToArray())
                {
                    if (f.g == null) { s_Fades.Remove(f); continue; }
                    f.elapsed += f.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                    float t = Mathf.Clamp01(f.elapsed / f.duration);
                    f.g.canvasRenderer.SetColor(Color.Lerp(f.from, f.to, t));
                    if (t >= 1f) s_Fades.Remove(f);
                }
            }
        }
    }

    public interface IMaskable { void RecalculateMasking(); }

    public abstract class MaskableGraphic : Graphic, IMaskable
    {
        public virtual void RecalculateMasking() { }
    }
}
