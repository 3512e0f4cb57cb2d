/*
 * Two behavior tree actions that add a pair of shared numbers, one for floats and one for ints.
 * Each writes the sum to its shared result and succeeds on every update.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace ActionShooter
{
    [TaskCategory("Basic/Math")]
    [TaskDescription("Adds two float values")]
    public class AddFloat : Action
    {
        public SharedFloat Value1;
        public SharedFloat Value2;
        public SharedFloat Result;

        public override TaskStatus OnUpdate()
        {
            Result.Value = Value1.Value + Value2.Value;
            return TaskStatus.Success;
        }
    }

    [TaskCategory("Basic/Math")]
    [TaskDescription("Adds two int values")]
    public class AddInt : Action
    {
        public SharedInt Value1;
        public SharedInt Value2;
        public SharedInt Result;

        public override TaskStatus OnUpdate()
        {
            // In C#'s default unchecked context, an int sum that overflows wraps, so int.MaxValue
            // + 1 gives int.MinValue.
            Result.Value = Value1.Value + Value2.Value;
            return TaskStatus.Success;
        }
    }
}
