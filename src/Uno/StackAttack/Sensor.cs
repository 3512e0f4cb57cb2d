/*
 * Slides m_owner and m_origin together at m_rate per second while its trigger holds the right set
 * of resting ACTIVE elements: any at all for OCCUPIED, none for VACANT. m_active becomes true when
 * the first resting piece is seen and nothing here sets it false again, so VACANT movement starts
 * only after a piece has once rested inside. With m_limit set, each axis's step is clamped so the
 * owner does not pass the sensor's own starting coordinate in the direction of travel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ExtensionMethods;

namespace Uno.StackAttack
{
    public class Sensor : MonoBehaviour
    {
        [SerializeField] private Transform m_origin;
        [SerializeField] private Transform m_owner;
        [SerializeField] private Vector3 m_rate = Vector3.zero;
        
        public enum eCondition
        {
            OCCUPIED,
            VACANT
        }
        

        [SerializeField] private eCondition m_condition;

        [SerializeField] private bool m_limit;
        
        /// <summary>
        /// The sensor's own position at Start, used as the bound for the owner's coordinates.
        /// </summary>
        private Vector3 m_startPosition = Vector3.zero;

        private List<Element> m_elements;

        /// <summary>
        /// Becomes true on the first resting piece and is never cleared here.
        /// </summary>
        private bool m_active;

        void Awake()
        {
            m_elements = new List<Element>();
            m_active = false;
        }

        void Start()
        {
            m_startPosition = transform.position;
        }

        void Update()
        {

            if (m_active)
            {
                // Because && binds tighter than ||, this reads as (OCCUPIED and non-empty) or
                // (VACANT and empty).
                if (m_condition == eCondition.OCCUPIED && m_elements.Count != 0 || m_condition == eCondition.VACANT && m_elements.Count == 0)
                {
                    Vector3 dp = m_rate * Time.deltaTime;

                    if (m_limit)
                    {                    
                        // When there is no movement, the clamping is skipped.
                        if (dp.x != 0 || dp.y != 0 || dp.z != 0)
                        {
                            // For example, rate.y 2 and a 0.5 s frame give dp.y 1. With the owner
                            // at 9.5 and the start at 10, dp.y is cut to 0.5, so the owner stops
                            // at 10.
                            if (m_rate.x > 0 && m_owner.transform.position.x + dp.x > m_startPosition.x) dp.x = m_startPosition.x - m_owner.transform.position.x;
                            if (m_rate.y > 0 && m_owner.transform.position.y + dp.y > m_startPosition.y) dp.y = m_startPosition.y - m_owner.transform.position.y;
                            if (m_rate.z > 0 && m_owner.transform.position.z + dp.z > m_startPosition.z) dp.z = m_startPosition.z - m_owner.transform.position.z;
                            // Mathf.Sign(0) returns 1, so an axis with zero rate is clamped in
                            // neither branch.
                            if (Mathf.Sign(m_rate.x) == -1 && m_owner.transform.position.x + dp.x < m_startPosition.x) dp.x = m_startPosition.x - m_owner.transform.position.x;
                            if (Mathf.Sign(m_rate.y) == -1 && m_owner.transform.position.y + dp.y < m_startPosition.y) dp.y = m_startPosition.y - m_owner.transform.position.y;
                            if (Mathf.Sign(m_rate.z) == -1 && m_owner.transform.position.z + dp.z < m_startPosition.z) dp.z = m_startPosition.z - m_owner.transform.position.z;
                        }
                    }
                    
                    // The owner and the origin get the same step, so their offset never changes.
                    m_owner.transform.position = m_owner.transform.position + dp;
                    m_origin.transform.position = m_origin.transform.position + dp;
                }
            }
        }
        
        
        private void OnTriggerEnter(Collider collider)
        {
            Element element = collider.gameObject.GetComponent<Element>();
            if ((element != null) && (element.state == Element.eState.ACTIVE))
            {
                // Only resting pieces count. A piece that is still moving is ignored here but can
                // be added later by OnTriggerStay once it settles.
                if (element.status.Any(Element.eStatus.AT_REST))
                {
                    m_active = true;
                    if (!m_elements.Contains(element)) m_elements.Add(element);
                }
            }
        }

        private void OnTriggerStay(Collider collider)
        {
            Element element = collider.gameObject.GetComponent<Element>();
            if ((element != null) && (element.state == Element.eState.ACTIVE))
            {
                if (element.status.Any(Element.eStatus.AT_REST))
                {
                    m_active = true;
                    if (!m_elements.Contains(element)) m_elements.Add(element);
                }
                
            }
        }

        private void OnTriggerExit(Collider collider)
        {
            Element element = collider.gameObject.GetComponent<Element>();
            // Only a piece that is still ACTIVE is removed when it leaves.
            if ((element != null) && (element.state == Element.eState.ACTIVE))
            {
                if (m_elements.Contains(element)) m_elements.Remove(element);
            }
        }
    }
}
