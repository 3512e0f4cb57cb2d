// The `dump` input command: prints the live objects (or one object's subtree) with their active state,
// world position (to the thousandth where it needs it), scale (when not 1) and components: a disabled Behaviour or
// Renderer marked "(off)", a renderer's picture, material colour, texture offset and float properties, a particle
// system's start colour, an AudioSource's volume (each where it differs from the default), an Animator's state.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Play
{
    public static class Dump
    {
        public static IEnumerable<GameObject> LiveObjects()
        {
            return Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject);
        }

        public static void Print(string objectName)
        {
            var roots = objectName == null
                ? LiveObjects().Where(g => g.transform.parent == null).ToList()
                : LiveObjects().Where(g => g.name == objectName).Take(1).ToList();
            if (roots.Count == 0) { EngineLoop.Print("dump: no object named '" + objectName + "'"); return; }
            foreach (var r in roots) Write(r.transform, 0);
        }

        private static void Write(Transform t, int depth)
        {
            var go = t.gameObject;
            var comps = string.Join(", ", go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name + (c is Behaviour b && !b.enabled || c is Renderer r && !r.enabled ? "(off)" : "") + Picture(c) + Values(c)));
            var p = t.position;
            EngineLoop.Print(new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " [inactive]") + " (" + Coordinate(p.x) + ", " + Coordinate(p.y) + ", " + Coordinate(p.z) + ") " + t.eulerAngles
                + (t.localScale != Vector3.one ? " x" + t.localScale : "") + (comps.Length > 0 ? " {" + comps + "}" : ""));
            foreach (Transform child in t) Write(child, depth + 1);
        }

        private static string Coordinate(float v) { return v.ToString("0.0##", CultureInfo.InvariantCulture); }

        /// <summary>The named picture a renderer shows, as "(name)", or a particle system's start colour when not white;
        /// empty otherwise.</summary>
        private static string Picture(Component c)
        {
            if (c is ParticleSystem ps) return ps.main.startColor.color != Color.white ? "(" + ps.main.startColor.color + ")" : "";
            var texture = c is Renderer r && r.sharedMaterial != null ? r.sharedMaterial.mainTexture : null;
            return texture != null && !string.IsNullOrEmpty(texture.name) ? "(" + texture.name + ")" : "";
        }

        /// <summary>What a renderer's material and an AudioSource set away from their defaults, and an Animator's state,
        /// as "[...]".</summary>
        private static string Values(Component c)
        {
            var values = new List<string>();
            var m = c is Renderer r ? r.sharedMaterial : null;
            if (m != null)
            {
                if (m.color != Color.white) values.Add("colour " + m.color);
                if (m.mainTextureOffset != Vector2.zero) values.Add("offset " + m.mainTextureOffset.ToString("0.00"));
                values.AddRange(m.GetPropertyNames(MaterialPropertyType.Float).Select(n => n + " " + m.GetFloat(n).ToString("0.###", CultureInfo.InvariantCulture)));
            }
            if (c is AudioSource a && a.volume != 1f) values.Add("volume " + a.volume.ToString("0.###", CultureInfo.InvariantCulture));
            if (c is Animator an && an.runtimeAnimatorController is AnimatorControllerAsset ac && ac.layers.Count > 0)
                values.AddRange(ac.layers[0].states.Where(st => an.GetCurrentAnimatorStateInfo(0).IsName(st.name)).Select(st => "state " + st.name));
            return values.Count > 0 ? "[" + string.Join(", ", values) + "]" : "";
        }
    }
}
