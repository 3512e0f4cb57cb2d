using UnityEngine;

/// <summary>
/// Shows an element while the origin is not looking at anything on the masked layers, and hides it
/// while it is.
/// </summary>
public class CheckIfLookingAtGameArea : MonoBehaviour
{
	public LayerMask layermask;
	public Transform origin;

	private RaycastHit hit;

	public GameObject elementToActivate;

	// Update is called once per frame
	void Update()
    {
		if (elementToActivate != null)
		{
			// Does the ray intersect any objects in the layer mask
			if (Physics.Raycast(origin.position, origin.TransformDirection(Vector3.forward), out hit, Mathf.Infinity, layermask.value))
			{
				elementToActivate.SetActive(false);
			}
			else
			{
				elementToActivate.SetActive(true);

			}
		}

    }
}
