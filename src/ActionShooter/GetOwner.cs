/*
 * Action that stores the GameObject running this behavior tree in a shared variable so later tasks
 * can refer to it, always succeeding.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace ActionShooter
{
    [TaskCategory("Basic/GameObject")]
    [TaskDescription("Get owner GameObject for this tree")]
    public class GetOwner : Action
    {
        public SharedGameObject storeValue;

        public override TaskStatus OnUpdate()
        {
            storeValue.Value = gameObject;
            return TaskStatus.Success;
        }
    }
}
