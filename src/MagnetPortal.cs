/*
 * Plays the portal sound and particle effect whenever a "Ball"-tagged collider enters the trigger.
 */
using UnityEngine;

public class MagnetPortal : MonoBehaviour
{
	[SerializeField]
	private AudioSource PortalEffectAudio;

	[SerializeField]
	private ParticleSystem PortalEffect;

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Ball")
		{
			PortalEffectAudio.Play();
			PortalEffect.Play();
		}
	}
}
