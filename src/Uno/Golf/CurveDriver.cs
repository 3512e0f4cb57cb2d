/*
 * Makes three random looping curves (x, y, z) and samples them at a time value scaled per axis.
 * GetVal returns the result as a position offset and GetQVal as Euler angles in degrees, which is
 * how GolfDrifter uses them.
 */
using UnityEngine;

namespace Uno.Golf
{
    /// <summary>
    /// stores three animation curves for smooth random
    /// motion for props, etc
    /// </summary>
    public class CurveDriver
    {
        AnimationCurve m_x;
        AnimationCurve m_y;
        AnimationCurve m_z;

        public CurveDriver()
        {
            m_x = new AnimationCurve();
            m_y = new AnimationCurve();
            m_z = new AnimationCurve();
            AddKeys(ref m_x);
            AddKeys(ref m_y);
            AddKeys(ref m_z);
        }

        void AddKeys(ref AnimationCurve _c)
        {
            // Times 0 and 1 share one value, so the curve ends where it starts and a time that
            // wraps back to 0 continues without a jump.
            float firstVal = UnityEngine.Random.Range(-1.0f, 1.0f);
            Keyframe keyA = new Keyframe(0.0f, firstVal);
            Keyframe keyC = new Keyframe(1.0f, firstVal);
            // Adds random keys at times 0.1 to 0.8 (i runs 1 to 8), each with a value in −1 to 1.
            for (int i = 1; i < 9; ++i)
            {
                float val = UnityEngine.Random.Range(-1.0f, 1.0f);
                float time = i * 0.1f;
                Keyframe key = new Keyframe(time, val);
                _c.AddKey(key);
            }
            _c.AddKey(keyA);
            _c.AddKey(keyC);
        }

        public Vector3 GetVal(Vector3 _scaler, float _time)
        {
            Vector3 toSet = Vector3.zero;
            // Each axis is scaled on its own, e.g. a curve value of −0.5 with a scale of 0.2 gives
            // −0.1.
            toSet.x = m_x.Evaluate(_time) * _scaler.x;
            toSet.y = m_y.Evaluate(_time) * _scaler.y;
            toSet.z = m_z.Evaluate(_time) * _scaler.z;
            return toSet;
        }

        public Quaternion GetQVal(Vector3 _scaler, float _time)
        {
            Vector3 toSet = Vector3.zero;
            toSet.x = m_x.Evaluate(_time) * _scaler.x;
            toSet.y = m_y.Evaluate(_time) * _scaler.y;
            toSet.z = m_z.Evaluate(_time) * _scaler.z;
            // Axis values are read as degrees, so a scale of 10 limits each angle to about ±10° at
            // the keys.
            return Quaternion.Euler(toSet);
        }


    }
}
