/*
 * Behavior Designer shared variable holding an array of AI commands, with an implicit conversion
 * that wraps a plain array.
 */
using BehaviorDesigner.Runtime;
using System;

namespace ActionShooter
{
    [Serializable]
    public class SharedAICommandArray : SharedVariable<AICommand[]>
    {
        public static implicit operator SharedAICommandArray(AICommand[] value)
        {
            return new SharedAICommandArray
            {
                Value = value
            };
        }
    }
}
