/*
 * Spins a card when a ball strikes it. A "Ball" trigger animates SpinnerParent and plays a random
 * hit sound, and a Ball collision animates this object itself.
 */
using UnityEngine;

public class CardScore : MonoBehaviour
{
	[SerializeField]
	private string SpinnerAnimation;

	[SerializeField]
	private AudioClip[] HitSounds;

	[SerializeField]
	private GameObject SpinnerParent;

	private void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Ball")
		{
			SpinnerParent.gameObject.GetComponent<Animation>().CrossFade(SpinnerAnimation);
			// Random.Range with ints excludes its maximum, so any clip can be picked. HitSounds
			// must hold at least one clip.
			SpinnerParent.gameObject.GetComponent<AudioSource>().PlayOneShot(HitSounds[Random.Range(0, HitSounds.Length)]);
		}
	}

	private void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.GetComponent<Ball>() != null)
		{
			// Unlike the trigger path, this animates this object's own Animation and plays no
			// sound.
			GetComponent<Animation>().CrossFade(SpinnerAnimation);
		}
	}
}
