using System.Collections.Generic;
using UnityEngine;

namespace Uno.Golf
{
    /// <summary>
    /// Hides stuff on blueprint startup. Useful for worms and other
    /// hidden prefabs that spawn over time.
    /// </summary>
    public class GolfBlockStartup : MonoBehaviour
    {
        [SerializeField]
        List<GameObject> m_stuffToHideOnStartup = new List<GameObject>();
        [SerializeField]
        float m_length;

        private void Awake()
        {
            for (int i = 0; i < m_stuffToHideOnStartup.Count; ++i)
            {
                m_stuffToHideOnStartup[i].SetActive(false);
            }
            // Hidden objects are deactivated before the block announces its length and transform.
            GolfSignal.Instance.EmitSignal<float,Transform>("kAddBlock", m_length, transform);
        }


    }
}
