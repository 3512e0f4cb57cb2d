/*
 * Holds scale settings in serialized ranges and a public scaleRatio that Awake sets to 1, before
 * any Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    public class FixedScale : MonoBehaviour
    {
        /// <summary>
        /// The Range attributes only limit inspector editing; scripts can still assign values
        /// outside them.
        /// </summary>
        [SerializeField] [Range(0.1f, 5f)] private float m_scale = 1.0f;
        [SerializeField] [Range(0.01f, 1f)] private float m_worldScaleBase = 0.1f;
        [SerializeField] [Range(0.1f, 20f)] private float m_worldDistanceBase = 8f;
        [SerializeField] private bool m_distanceScale;

        Vector3 m_startScale;

        public float scaleRatio { get; set; }

        //----------------------------------------------
        void Awake()
        {
            scaleRatio = 1f;
        }

        //----------------------------------------------
        IEnumerator Start()
        {
            yield return null;
        }

        //----------------------------------------------
        void LateUpdate()
        {

        }
    }
}
