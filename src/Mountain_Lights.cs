/*
 * Lights the mountain when a ball passes. A "Ball" entering gives all nine lights the SBLights
 * material, and 4 s later all nine get LightsOff.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Mountain_Lights : MonoBehaviour
{
	[SerializeField]
	private GameObject MountainLight1;

	[SerializeField]
	private GameObject MountainLight2;

	[SerializeField]
	private GameObject MountainLight3;

	[SerializeField]
	private GameObject MountainLight4;

	[SerializeField]
	private GameObject MountainLight5;

	[SerializeField]
	private GameObject MountainLight6;

	[SerializeField]
	private GameObject MountainLight7;

	[SerializeField]
	private GameObject MountainLight8;

	[SerializeField]
	private GameObject MountainLight9;

	[SerializeField]
	private Material SBLights;

	[SerializeField]
	private Material LightsOff;

	/// <summary>
	/// Each entering ball starts its own timer. With overlapping entries, the first timer to finish
	/// switches all nine lights off, even if a later ball's 4 s have not passed.
	/// </summary>
	private IEnumerator OnTriggerEnter(Collider other)
	{
		if (other.tag == "Ball")
		{
			// Assigning renderer.material replaces only the renderer's first material slot.
			MountainLight1.GetComponent<Renderer>().material = SBLights;
			MountainLight2.GetComponent<Renderer>().material = SBLights;
			MountainLight3.GetComponent<Renderer>().material = SBLights;
			MountainLight4.GetComponent<Renderer>().material = SBLights;
			MountainLight5.GetComponent<Renderer>().material = SBLights;
			MountainLight6.GetComponent<Renderer>().material = SBLights;
			MountainLight7.GetComponent<Renderer>().material = SBLights;
			MountainLight8.GetComponent<Renderer>().material = SBLights;
			MountainLight9.GetComponent<Renderer>().material = SBLights;
			yield return new WaitForSeconds(4f);
			MountainLight1.GetComponent<Renderer>().material = LightsOff;
			MountainLight2.GetComponent<Renderer>().material = LightsOff;
			MountainLight3.GetComponent<Renderer>().material = LightsOff;
			MountainLight4.GetComponent<Renderer>().material = LightsOff;
			MountainLight5.GetComponent<Renderer>().material = LightsOff;
			MountainLight6.GetComponent<Renderer>().material = LightsOff;
			MountainLight7.GetComponent<Renderer>().material = LightsOff;
			MountainLight8.GetComponent<Renderer>().material = LightsOff;
			MountainLight9.GetComponent<Renderer>().material = LightsOff;
		}
	}
}
