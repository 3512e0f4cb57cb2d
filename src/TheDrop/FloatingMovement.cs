/*
 * Bobs the object around its starting x and y with sine waves of Time.time, keeping its current z.
 * The x motion gets random speed and amplitude factors so that several instances drift out of
 * step.
 */
using UnityEngine;

namespace TheDrop
{
    public class FloatingMovement : MonoBehaviour
    {
        [SerializeField] 
        protected float m_Speed = 10.0f;
        [SerializeField]
        protected float m_Amplitude;

        protected Vector3 m_OriginalPos;

        protected float m_RandA;
        protected float m_RandB;
        protected float m_RandC;
        
        void Start()
        {
            m_OriginalPos = transform.position;

            // The inspector amplitude is only the upper bound of a random amplitude starting at
            // 0.25; an inspector value of 1 gives something in 0.25..1.
            m_Amplitude = UnityEngine.Random.Range(0.25f, m_Amplitude);
            
            // Each factor is in 0.5..1.8; Update scales the x speed by m_RandA and the x amplitude
            // by m_RandC, while y uses the base values.
            m_RandA = UnityEngine.Random.Range(0.5f, 1.8f);
            m_RandB = UnityEngine.Random.Range(0.5f, 1.8f);
            m_RandC = UnityEngine.Random.Range(0.5f, 1.8f);
        }
        
        void Update()
        {
            //Calculating next position to move to
            var x = Offset(m_OriginalPos.x, m_Speed * m_RandA, m_Amplitude * m_RandC);
            var y = Offset(m_OriginalPos.y, m_Speed, m_Amplitude);

            transform.position = new Vector3(x, y, transform.position.z);
        }

        float Offset(float vector, float speed, float amplitude)
        {
            return vector + (amplitude * Mathf.Sin(speed * Time.time));
        }
    }//End class
}
