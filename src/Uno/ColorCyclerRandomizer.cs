/*
 * Once on Awake, gives one material of this renderer a random "_CycleSpeed" between the two
 * bounds, so instances do not share one speed.
 */
using UnityEngine;

namespace Uno
{
    public class ColorCyclerRandomizer : MonoBehaviour
    {
        [SerializeField]
        private int m_materialIndex;
        [SerializeField]
        private float m_minCycleSpeed = 0.45f;
        [SerializeField]
        private float m_maxCycleSpeed = 0.55f;

        private void Awake()
        {
            Renderer renderer = GetComponent<Renderer>();
            if (renderer)
            {
                // renderer.materials hands back this renderer's own material copies.
                // m_materialIndex must lie within the material count.
                renderer.materials[m_materialIndex].SetFloat("_CycleSpeed", Random.Range(m_minCycleSpeed, m_maxCycleSpeed));
            }
        }
    }
}
