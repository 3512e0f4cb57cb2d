using UnityEngine;

namespace Uno {
    /// <summary>
    /// A simple utility script to have trails left behind and faded out when the object is destroyed.
    /// </summary>
    internal class DetachTrailOnDestroy : MonoBehaviour {
        private TrailRenderer[] m_renderers;

        private void Start() {
            // Renderers are cached at Start, so trails added to children later are not detached.
            m_renderers = GetComponentsInChildren<TrailRenderer>();
        }

        private void OnDestroy() {
            foreach (TrailRenderer renderer in m_renderers) {
                // A renderer may already be destroyed along with the hierarchy, so Unity's null
                // check skips it.
                if (renderer) {
                    renderer.autodestruct = true;
                    // Unparenting keeps the trail alive after this object is gone; autodestruct
                    // removes it once it has faded.
                    renderer.transform.parent = null;
                }
            }
        }
    } // End of class: DetachTrailOnDestroy

} // End of namespace: Uno
