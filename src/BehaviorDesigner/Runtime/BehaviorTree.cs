/*
 * Concrete behavior tree component offered in the component menu; it declares nothing, so
 * everything comes from Behavior.
 */
namespace BehaviorDesigner.Runtime
{
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [AddComponentMenu("Behavior Designer/Behavior Tree")]
    public class BehaviorTree : Behavior
    {
    }
}
