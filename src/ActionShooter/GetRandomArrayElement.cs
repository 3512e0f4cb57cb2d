/*
 * Action that moves a shared index forward by a random step, wrapping around the array. It outputs
 * the Transform at the new index, and its GameObject when bound.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace ActionShooter
{
    [TaskCategory("Basic/Transform")]
    [TaskDescription("Get element in Transform array at random index")]

    public class GetRandomArrayElement : Action
    {
        public SharedTransformArray array;

        public SharedInt currentIndex;

        public SharedTransform storeTransform;

        public SharedGameObject storeGameObject;
        
        public override TaskStatus OnUpdate()
        {
            int len = array.Value.Length;

            // The int overload of Random.Range excludes its maximum, so the step is 0 to len-1 and
            // the index may stay the same. With length 4, index 3 and step 2, the new index is 1.
            int step = Random.Range(0, array.Value.Length);

            currentIndex.Value = (currentIndex.Value + step) % len;

            Transform tr = array.Value[currentIndex.Value];

            if (storeTransform.IsShared)
            {
                storeTransform.Value = tr;
            }

            if (storeGameObject.IsShared)
            {
                storeGameObject.Value = tr.gameObject;
            }

            return TaskStatus.Success;
        }
        
    }
}
