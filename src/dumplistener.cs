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
		// Only enabled listeners other than this object's own are counted, so one listener stays on.
		AudioListener own = GetComponent<AudioListener>();
		int others = 0;
		foreach (AudioListener l in FindObjectsOfType<AudioListener>())
		{
			if (l != own && l.enabled)
			{
				others++;
			}
		}
		if (others > 0)
		{
			GetComponent<AudioListener>().enabled = false;
		}
		else
		{
			GetComponent<AudioListener>().enabled = true;
		}
		

	}
}
