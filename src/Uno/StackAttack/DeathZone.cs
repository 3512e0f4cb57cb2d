/*
 * Trigger volume that removes an active stack piece falling into it and emits AddCounter with -1.
 * The ACTIVE check counts each piece once, since Remove moves the piece to DESTROY.
 */
using UnityEngine;
using ExtensionMethods;

namespace Uno.StackAttack
{
    public class DeathZone : MonoBehaviour
    {
        private void OnTriggerEnter(Collider collider)
        {
            Element element = collider.gameObject.GetComponent<Element>();

            if( element != null && element.state == Element.eState.ACTIVE )
            {
                element.Remove();
                SignalManager.Instance.EmitSignal<float>("AddCounter", -1);
            }
        }
    }
}
