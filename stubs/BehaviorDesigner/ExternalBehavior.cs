// Stand-in for BehaviorDesigner.Runtime.ExternalBehavior (a tree stored as an asset): only the base that src's
// ExternalBehaviorTree derives from; nothing in src or play/ gives a tree such an asset.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class ExternalBehavior : ScriptableObject
    {
    }
}
