/*
 * Action that takes a Transform from a shared array by index and writes it, and its GameObject,
 * into whichever outputs are bound to shared variables.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace ActionShooter
{

    [TaskCategory("Basic/Transform")]
    [TaskDescription("Get element in Transform array at given index")]

    public class GetArrayElement : Action
    {
        public SharedTransformArray array;

        public SharedInt index;

        public SharedBool cycle;

        public SharedTransform storeTransform;

        public SharedGameObject storeGameObject;
        
        public override TaskStatus OnUpdate()
        {
            int len = array.Value.Length;

            int newIndex;
            if (cycle.Value)
            {
                // C# % keeps the sign of the dividend. With length 4, an index of 9 gives 1, and
                // -1 gives -1, which the next step turns into 3.
                newIndex = index.Value % len;
                if(newIndex < 0)
                {
                    newIndex += len;
                }
            }
            else
            {
                newIndex = index.Value;
            }

            // Without cycling, an out-of-range index fails here. With cycling on, an empty array
            // throws at the modulo instead, because len is zero.
            if(newIndex < 0 || newIndex >= len)
            {
                return TaskStatus.Failure;
            }

            Transform tr = array.Value[newIndex];

            // Outputs that are not bound to a shared variable are left untouched.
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
