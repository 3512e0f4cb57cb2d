using UnityEngine;

/// <summary>
/// Layer masks dont expose the ability to add/remove layers so here
/// are some extensions to do just that, along with a helper method to check
/// layers
/// </summary>
namespace ExtensionMethods {
    public static class LayerMaskExtensions {
        public static LayerMask Add(this LayerMask layerMask, string layerName) {
            // NameToLayer returns -1 for an unknown name, and 1 << -1 sets bit 31.
            return layerMask | (1 << LayerMask.NameToLayer(layerName));
        }

        public static LayerMask Remove(this LayerMask layerMask, string layerName) {
            return layerMask & ~(1 << LayerMask.NameToLayer(layerName));
        }

        public static bool IsInLayerMask(this LayerMask layerMask, int layer) {
            // Layer 31 sets the sign bit, making the value negative so this returns false for it.
            return ((layerMask.value & (1 << layer)) > 0);
        }

        public static bool IsInLayerMask(this LayerMask layerMask, GameObject gameObject) {
            return ((layerMask.value & (1 << gameObject.layer)) > 0);
        }
    }
}
