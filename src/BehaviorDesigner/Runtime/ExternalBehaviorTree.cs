/*
 * Serializable concrete subtype of ExternalBehavior that adds no members of its own.
 */
namespace BehaviorDesigner.Runtime
{
    using BehaviorDesigner.Runtime.Tasks;
    using System;
    using UnityEngine;
    using UnityEngine.Serialization;

    [Serializable]
    public class ExternalBehaviorTree : ExternalBehavior
    {
    }
}
