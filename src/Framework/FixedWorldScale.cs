/*
 * Records the object's starting local scale and copies the serialized base scale into the working
 * world scale at Start.
 */
using UnityEngine;

namespace Framework
{
    public class FixedWorldScale : MonoBehaviour
    {
        [Tooltip("Base scale")]
        [SerializeField]
        [Range(0f, 2f)] private float m_baseScale = 0.1f;

        private Vector3 m_startScale;
        /// <summary>
        /// Holds 0.1 only until Start replaces it with m_baseScale.
        /// </summary>
        private float m_worldScale = 0.1f;

        //-----------------------------------
        private void Awake()
        {
        }

        private void Start()
        {
            m_startScale = transform.localScale;
            m_worldScale = m_baseScale;
        }

        void OnDestroy()
        {
        }

        //-----------------------------------
        private void Update()
        {
        }
    }
}
