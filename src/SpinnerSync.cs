/*
 * At Start, registers this spinner with SpinnerManager under localId and switches any network view
 * on it to unreliable state sync. On clients it also removes the parent's hinge joint and
 * rigidbody and this object's own collider and rigidbody, so no physics runs for the spinner
 * there.
 */
using UnityEngine;

public class SpinnerSync : MonoBehaviour
{
	public int localId = -1;

	void Start()
	{
		SpinnerManager.Register(localId, this);
		var nv = GetComponent<NetworkingShim.NetworkView>();
		if (nv != null)
			nv.stateSynchronization = NetworkingShim.NetworkStateSynchronization.Unreliable;

		if (NetworkingShim.Network.isClient)
		{
			// clients disable joints
			Destroy(transform.parent.GetComponent<HingeJoint>());
			Destroy(transform.parent.GetComponent<Rigidbody>());

			Destroy(GetComponent<Collider>());
			Destroy(GetComponent<Rigidbody>());
		}		
	}

	void Reset()
	{
	}
}
