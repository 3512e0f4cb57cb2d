// The `dump` input command: prints the live objects (or one object's subtree) with their active state,
// world position, scale (when not 1) and components (a renderer's picture, colour and texture offset when set).
using System.Collections.Generic;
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
            var comps = string.Join(", ", go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name + (c is Behaviour b && !b.enabled ? "(off)" : "") + Picture(c)));
            EngineLoop.Print(new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " [inactive]") + " " + t.position + " " + t.eulerAngles
                + (t.localScale != Vector3.one ? " x" + t.localScale : "") + (comps.Length > 0 ? " {" + comps + "}" : ""));
            foreach (Transform child in t) Write(child, depth + 1);
        }

        /// <summary>What a renderer shows: "(picture)", "(material colour)" and "(offset ...)" when set; a particle system's start
        /// colour when not white; empty otherwise.</summary>
        private static string Picture(Component c)
        {
            if (c is ParticleSystem ps) return ps.main.startColor.color != Color.white ? "(" + ps.main.startColor.color + ")" : "";
            var material = c is Renderer r ? r.sharedMaterial : null;
            if (material == null) return "";
            var texture = material.mainTexture;
            return (texture != null && !string.IsNullOrEmpty(texture.name) ? "(" + texture.name + ")" : "")
                + (material.color != Color.white ? "(" + material.name + " " + material.color + ")" : "")
                + (material.mainTextureOffset != Vector2.zero ? "(offset " + material.mainTextureOffset + ")" : "");
        }
    }
}
