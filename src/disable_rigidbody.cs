/*
 * Clears every Rigidbody constraint on a "Ball"-tagged collider entering the trigger, and it needs
 * that collider to carry a Rigidbody.
 */
using UnityEngine;

public class disable_rigidbody : MonoBehaviour
{
	private void OnTriggerEnter(Collider otherObj)
	{
		if (otherObj.tag == "Ball")
		{
			otherObj.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		}
	}
}
