/*
 * Scene singleton that spawns a PointsTextNew copy at a world position with zero rotation and sets
 * its points; Instance is whichever object ran Awake last.
 */
namespace Uno
{
    using TMPro;
    using UnityEngine;

    public class PointsTextController : MonoBehaviour
    {
        private static PointsTextController m_instance;
        public static PointsTextController Instance { get { return m_instance; } }

        [SerializeField]
        PointsTextNew m_pointsText;

        private void Awake()
        {
            m_instance = this;
        }

        public void Create(int points, Vector3 position)
        {
            var instance = PointsTextNew.Instantiate(m_pointsText, position, Quaternion.Euler(0, 0, 0));
            instance.points = points;
        }
    }
}
