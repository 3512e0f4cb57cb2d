/*
 * Conditional task that succeeds when two shared AI command types are equal and fails otherwise,
 * so a tree can branch on the current command.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace ActionShooter
{
    [TaskCategory("Uno/AI")]
    [TaskDescription("Determine if two commands are equal")]
    public class CommandEquals : Conditional
    {
        public SharedCommandType Value1;

        public SharedCommandType Value2;

        public override TaskStatus OnUpdate()
        {
            if(Value1.Value != Value2.Value)
            {
                return TaskStatus.Failure;
            }
            return TaskStatus.Success;
        }
    }
}
