/*
 * Hides a hint once it moves above m_upperY or behind m_lowerZ. A static flag records this, so
 * later instances hide at Awake; Flow clears the flag when a game starts.
 */
using UnityEngine;

namespace ActionShooter
{
    public class DodgeText : MonoBehaviour
    {
        [SerializeField] private float m_upperY;
        [SerializeField] private float m_lowerZ; 

        public static bool hasDodged;

        void Awake()
        {
            if(hasDodged)
            {
                gameObject.SetActive(false);
            }
        }

        void Update()
        {
            if(transform.position.y > m_upperY || transform.position.z < m_lowerZ)
            {
                hasDodged = true;
                gameObject.SetActive(false);
            }
        }

    }
}
