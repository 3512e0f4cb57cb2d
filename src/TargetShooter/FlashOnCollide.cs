/*
 * Briefly tints this object's material when an object with the configured tag hits it, then
 * restores the color read at Start. The flash color either replaces the base color or is added to
 * it. A new hit restarts the flash, so timings never overlap.
 */
using UnityEngine;
using System.Collections;

namespace TargetShooter
{
    [RequireComponent(typeof(Renderer))]
    public class FlashOnCollide : MonoBehaviour
    {
        [SerializeField] protected string m_CollidingObjectTag;
        [SerializeField] protected Color m_FlashColor;
        [SerializeField] protected bool m_Additive;
        [SerializeField] protected float m_FlashTime;
        private Renderer m_Renderer;
        private Color m_BaseColor;

        // Use this for initialization
        void Start()
        {
            m_Renderer = GetComponent<Renderer>();
            // Reading material gives this renderer its own material instance, so the tint affects
            // only this object.
            m_BaseColor = m_Renderer.material.color;
        }

        void OnCollisionEnter( Collision col )
        {
            // Collided with a Block - Flash then change colour 
            if( col.gameObject.tag == m_CollidingObjectTag )
            {
                // Stops an earlier flash so that its restore does not cut the new one short.
                StopAllCoroutines();
                StartCoroutine( CR_Flash() );
            }
        }

        IEnumerator CR_Flash()
        {
            if( m_Additive )
            {
                m_Renderer.material.color = m_FlashColor + m_BaseColor;
            }
            else
            {
                m_Renderer.material.color = m_FlashColor;
            }

            yield return new WaitForSeconds( m_FlashTime );

            m_Renderer.material.color = m_BaseColor;
        }
    }
}
