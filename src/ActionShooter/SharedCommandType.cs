/*
 * Behavior Designer shared variable holding an AI command type, with an implicit conversion from a
 * plain enum value.
 */
using BehaviorDesigner.Runtime;
using System;

namespace ActionShooter
{
    [Serializable]
    public class SharedCommandType : SharedVariable<AICommand.eCommandType>
    {
        public static implicit operator SharedCommandType(AICommand.eCommandType value)
        {
            return new SharedCommandType
            {
                Value = value
            };
        }
    }
}
