/*
 * When a Ball component hits the bumper, it switches the bumper light on and plays "BumperBump".
 * The light is never switched off here.
 */
using UnityEngine;

public class Bumpers : MonoBehaviour
{
	[SerializeField]
	private Animator BumperAnimation;

	[SerializeField]
	private GameObject Bumperlight;

	private void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.GetComponent<Ball>() != null)
		{
			Bumperlight.SetActive(value: true);
			BumperAnimation.Play("BumperBump");
		}
	}
}
