/*
 * Each frame, fades this object's material alpha by how far it has moved vertically from its
 * starting height.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Uno
{
    public class SnowCloud : MonoBehaviour
    {
        [SerializeField]
        [Range(-10, 10)]
        private float m_minPosition;
        [SerializeField]
        [Range(-10, 10)]
        private float m_maxPosition;
        [SerializeField]
        [Range(0, 1)]
        private float m_minAlpha;
        [SerializeField]
        [Range(0, 1)]
        private float m_maxAlpha = 1.0f;

        private Renderer m_renderer;
        private Vector3 m_origin;

        private void Start()
        {
            m_origin = transform.position;
            m_renderer = GetComponent<Renderer>();
        }

        public void Update()
        {
            float delta = transform.position.y - m_origin.y;
            float range = m_maxPosition - m_minPosition;
            // Vertical travel is divided by the min-to-max span and is not offset by the minimum.
            // With min -2 and max 2, moving up by 2 gives t = 0.5 and a halfway alpha. Lerp clamps
            // t, so moving down keeps the minimum alpha.
            float alpha = Mathf.Lerp(m_minAlpha, m_maxAlpha, delta / range);
            // renderer.material gives this renderer its own instance, so only this object's colour
            // changes, with its RGB kept.
            m_renderer.material.color = new Color(m_renderer.material.color.r,
                                                  m_renderer.material.color.g,
                                                  m_renderer.material.color.b,
                                                  alpha);
        }
    }
}
