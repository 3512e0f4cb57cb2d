/*
 * On each physics step, tests a sphere at an offset from this transform against the layer mask and
 * stores the result in onGround; when the object is selected, a gizmo draws the same sphere.
 */
using UnityEngine;
using UnityEngine.Assertions;

namespace Uno {
	public class GroundDetector : MonoBehaviour {
        [SerializeField] Vector3 m_castOffset;
        [SerializeField] LayerMask m_layerMask;
        [SerializeField] float m_radius;

        Vector3 worldOrigin => transform.position + transform.TransformVector(m_castOffset);
        /// <summary>
        /// The radius scales with the length of the whole lossy scale vector; e.g. scale (1, 1, 1)
        /// and radius 0.5 give about 0.87.
        /// </summary>
        float worldRadius => transform.lossyScale.magnitude * m_radius;

        public float groundDistance { get; private set; }
        public bool onGround { get; set; }

        void OnDrawGizmosSelected() {
            Gizmos.color = Color.cyan;
            Vector3 origin = transform.position + transform.TransformVector(m_castOffset);
            float radius = transform.lossyScale.magnitude * m_radius;
            Gizmos.DrawWireSphere(origin, radius);
        }

        void FixedUpdate() {
            onGround = Physics.CheckSphere(worldOrigin, worldRadius, m_layerMask);
        }
    }
}
