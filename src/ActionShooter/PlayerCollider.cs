/*
 * Any collision or trigger entry on this object emits AddCounter with -1 and a Penalty signal.
 * Flow answers the Penalty signal with sounds and a time loss.
 */
using UnityEngine;
using Uno;
using UnityEngine.Networking;
using MixCast;

namespace ActionShooter
{
    public class PlayerCollider : MonoBehaviour
    {
        private void OnCollisionEnter(Collision col)
        {
            SignalManager.Instance.EmitSignal<float>("AddCounter", -1f);
            SignalManager.Instance.EmitSignal("Penalty");
        }

        private void OnTriggerEnter(Collider col)
        {
            SignalManager.Instance.EmitSignal<float>("AddCounter", -1f);
            SignalManager.Instance.EmitSignal("Penalty");
        }
    }
}
