/*
 * Behavior tree action that adds two shared Vector3 values component by component and stores the
 * sum, always succeeding.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace ActionShooter
{
    [TaskCategory("Basic/Vector3")]
    [TaskDescription("Add two Vector3 values.")]
    public class Add : Action
    {
        public SharedVector3 value1;
        public SharedVector3 value2;
        public SharedVector3 result;

        public override TaskStatus OnUpdate()
        {
            // For example, (1,2,3) plus (4,5,6) gives (5,7,9).
            result.Value = value1.Value + value2.Value;
            return TaskStatus.Success;
        }
    }

}
