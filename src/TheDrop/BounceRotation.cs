/*
 * Rocks the object between two rotations. Each time the timer reaches m_RotationTime, it starts an
 * iTween rotate of that length toward the other side.
 */
using UnityEngine;

namespace TheDrop
{

    public class BounceRotation : MonoBehaviour
    {
        [SerializeField]
        protected Vector3 m_RotateR;
        [SerializeField]
        protected Vector3 m_RotateL;
        protected float m_Timer = 0;
        protected bool m_Toggle = false;
        protected float m_RotationTime = 0.5f;
        protected bool m_Swapped = false;

        void Update()
        {
            m_Timer += Time.deltaTime;

            // On the first frame both flags are false, so it rotates toward m_RotateR at once.
            // After that each side lasts 0.5 s, because starting a tween resets the timer.
            if( m_Timer >= m_RotationTime )
            {
                m_Toggle = !m_Toggle;
                m_Swapped = false;
            }

            if( m_Toggle && !m_Swapped )
            {
                iTween.RotateTo( this.gameObject, m_RotateL, m_RotationTime );
                m_Swapped = true;
                m_Timer = 0;
            }

            if ( !m_Toggle && !m_Swapped )
            {
                iTween.RotateTo(this.gameObject, m_RotateR, m_RotationTime);
                m_Swapped = true;
                m_Timer = 0;
            }
        }
    }
}
