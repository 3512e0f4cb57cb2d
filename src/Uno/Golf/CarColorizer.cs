/*
 * Gives the assigned renderer one color, picked at random from m_colors, when the object starts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno.Golf
{

    public class CarColorizer : MonoBehaviour
    {
        [SerializeField]
        List<Color> m_colors = new List<Color>();

        [SerializeField]
        Renderer m_renderer;
        // Start is called before the first frame update
        void Start()
        {
            if (m_renderer != null)
            {
                // The integer Range excludes the upper bound, so any index from 0 to Count−1 can
                // be picked; m_colors must not be empty.
                int colorIndex = UnityEngine.Random.Range(0, m_colors.Count);
                m_renderer.material.color = m_colors[colorIndex];
            }
            else
            {
                Debug.LogError("Bad carcolorizer: " + gameObject.name);
            }
        }
    }

}
