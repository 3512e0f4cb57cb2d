/*
 * Serializable record for one AI command: a command type plus loose transform, vector, two float
 * and one bool slots whose meaning depends on that type.
 */
using UnityEngine;

namespace ActionShooter
{
    [System.Serializable]
    public class AICommand
    {
        public enum eCommandType
        {
            MoveToNextPoint,
            Wait,
            Attack,
            MoveToOffset,
            Wander
        }

        public eCommandType type;
        public Transform tVal;
        public Vector3 vVal;
        public float fVal;
        public float fVal2;
        public bool bVal;
    }
}
