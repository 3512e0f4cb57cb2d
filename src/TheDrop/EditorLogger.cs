/*
 * Turns the z positions of objects evaluated one after another into travel times at a given speed.
 * m_PrevPos carries the last z between calls, so each result is the gap from the previous object
 * divided by the speed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TheDrop
{
    public class EditorLogger : MonoBehaviour
    {
        public float m_GlobalSpeed = 3;
        [SerializeField]
        protected GameManifest m_Manifest;
        [SerializeField]
        protected SpawnList m_SpawnList;
        [SerializeField]
        protected GameObject m_ParentObject;

        [SerializeField]
        protected float m_BaseHeight; //used to calculate where the rail level is

        protected float m_Timer;
        protected bool m_TimerStarted;

        protected Vector3 m_PrevPos;

        private List<Transform> objList;

        private float EvaluateObject(GameObject obj, float speed)
        {
            Vector3 localDistancePos;
            Vector3 zDist = new Vector3(0, 0, obj.transform.position.z);
            if (m_PrevPos != Vector3.zero)
            {
                localDistancePos = m_PrevPos;
            }
            else
            {
                localDistancePos = zDist;
            }

            // Example: previous z 10, object z 16 and speed 3 give distance 6 and time 2. On the
            // first call m_PrevPos is still zero, so the object is measured against itself and the
            // result is 0; an object at z 0 also resets that state.
            float dist = Vector3.Distance(localDistancePos, zDist);
            float time = dist / speed;

            m_PrevPos = zDist;
            return time;
        }
    }
}//End namespace
