/*
 * Copies toFollow's world position onto this object each frame while it is assigned.
 */
using UnityEngine;

namespace CustomLorvavioScript
{
    public class MirrorTransformPos : MonoBehaviour
    {
        public Transform toFollow;

        void Update()
        {
            if(toFollow != null)
                transform.position = toFollow.position;
        }
    }
}
