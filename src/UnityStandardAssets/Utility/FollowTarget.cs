/*
 * After the frame's updates, places this object at the target's position plus an offset, 7.5 units
 * up by default.
 */
using UnityEngine;


namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        public Transform target;  
        public Vector3 offset = new Vector3(0f, 7.5f, 0f);   


        private void LateUpdate()
        {
            transform.position = target.position + offset;
        }
    }
}
