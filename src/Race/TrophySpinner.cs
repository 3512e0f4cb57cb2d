/*
 * Spins or rocks a transform each frame while Spin is set. In kRotate it turns by m_spinAxis
 * degrees per second, so the axis length sets the speed. In kSinRotate it sets the local angles to
 * sin(time × SignSpeed) scaled by m_spinAxis, so they swing between minus and plus the axis.
 * ConfigureSpin sets speed, axis and style and switches spinning on.
 */
using UnityEngine;
using TiltFive;

namespace Race
{
    public class TrophySpinner : MonoBehaviour
    {
        public enum eSpinnerStyle
        {
            kRotate         ,
            kSinRotate      ,
        };

        /// <summary>
        /// Keeps the axis direction but sets its length to _speed, which kRotate uses as degrees
        /// per second. For example, (0, 2, 0) with speed 90 becomes (0, 90, 0). A zero axis stays
        /// zero.
        /// </summary>
        public void SetSpinSpeed(float _speed)
        {
            m_spinAxis.Normalize( );
            m_spinAxis *= _speed;
        }

        public Vector3      m_spinAxis      = new Vector3(0, 1, 0);
        [SerializeField ] 
        float               SignSpeed       = 5f;
        public eSpinnerStyle SpinStyle    = eSpinnerStyle.kRotate;
        public bool         Spin            = false;

        private void Update()
        {
            if(Spin)
            {
                switch(SpinStyle)
                {
                    case eSpinnerStyle.kRotate:
                    {
                        transform.Rotate(m_spinAxis * Time.deltaTime);

                        // Angles are read back and clamped after each turn.
                        Vector3 eulers = transform.eulerAngles;
                        eulers.x = BoundCheck(eulers.x);
                        eulers.y = BoundCheck(eulers.y);
                        eulers.z = BoundCheck(eulers.z);
                        transform.eulerAngles = eulers;

                        break;
                    }

                    case eSpinnerStyle.kSinRotate:
                    {
                        // t runs from -1 to 1, so with an axis of (0, 30, 0) the yaw swings
                        // between -30 and 30 degrees.
                        float t = Mathf.Sin(Time.time * SignSpeed);
                        Vector3 angles = new Vector3(t, t, t);
                        angles.Scale(m_spinAxis);

                        transform.localEulerAngles = angles;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Moves a value by one full turn if it lies beyond ±360. For example, 370 becomes 10.
        /// </summary>
        float BoundCheck( float _val )
        {
            if(_val < -360.0f)
            {
                _val += 360.0f;
            }
            else if(_val > 360.0f)
            {
                _val -= 360.0f;
            }

            return _val;
        }

        public void ConfigureSpin( float _speed, Vector3 _axis , eSpinnerStyle _style)
        {
            // Here _speed sets the sine frequency for kSinRotate. It does not set the axis length
            // as SetSpinSpeed does.
            SignSpeed = _speed;
            m_spinAxis = _axis;
            SpinStyle  = _style;
            Spin = true;
        }
    }
}
