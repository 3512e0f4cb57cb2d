/*
 * Once on Awake, gives one material of this renderer a random "_WaveSpeed" between the two bounds.
 */
using UnityEngine;

namespace Uno
{
    public class WaveRandomizer : MonoBehaviour
    {
        [SerializeField]
        private int m_materialIndex;
        [SerializeField]
        private float m_minWaveSpeed = 0.45f;
        [SerializeField]
        private float m_maxWaveSpeed = 0.55f;

        private void Awake()
        {
            Renderer renderer = GetComponent<Renderer>();
            if (renderer)
            {
                // The float Random.Range includes both bounds, and materials hands back this
                // renderer's own copies. m_materialIndex must lie within the material count.
                renderer.materials[m_materialIndex].SetFloat("_WaveSpeed", Random.Range(m_minWaveSpeed, m_maxWaveSpeed));
            }
        }
    }
}
