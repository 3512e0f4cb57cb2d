using UnityEngine;

/// <summary>
/// Turns this listener off while another AudioListener exists, so only one stays active.
/// </summary>
public class dumplistener : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// The count includes this object's own listener, disabled or not, so two objects using
		// this script would both switch off.
		if (FindObjectsOfType<AudioListener>().Length > 1)
		{
			GetComponent<AudioListener>().enabled = false;
		}
		else
		{
			GetComponent<AudioListener>().enabled = true;
		}
		

	}
}
