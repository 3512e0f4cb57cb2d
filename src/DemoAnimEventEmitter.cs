/*
 * Emits each animation event's string parameter as a signal name on the demo signal manager.
 */
using UnityEngine;

public class DemoAnimEventEmitter : MonoBehaviour
{
	private void EmitSignal(AnimationEvent animEvent)
	{
		DemoSignalManager.Instance.EmitSignal(animEvent.stringParameter);
	}
}
