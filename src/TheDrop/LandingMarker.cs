/*
 * Spawns the landing marker prefab at a hit position and uses iTween to grow its scale to 3 on
 * each axis over one second.
 */
using UnityEngine;

namespace TheDrop
{
    public class LandingMarker : MonoBehaviour
    {
        [SerializeField]
        protected GameObject m_LandingMarker;

        public void PlaceMarker(Vector3 hitPos)
        {
            iTween.ScaleTo(Instantiate(m_LandingMarker, hitPos, Quaternion.identity),
                new Vector3(3f, 3f, 3f), 1f);
        }
    }
}
