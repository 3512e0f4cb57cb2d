/*
 * Behavior Designer shared variable holding a Transform array, with an implicit conversion that
 * wraps a plain array.
 */
using BehaviorDesigner.Runtime;
using System;
using UnityEngine;

namespace ActionShooter
{
    [Serializable]
    public class SharedTransformArray : SharedVariable<Transform[]>
    {
        public static implicit operator SharedTransformArray(Transform[] value)
        {
            return new SharedTransformArray
            {
                Value = value
            };
        }
    }
}
