/*
 * Kills the avatar of any colliding object that has a PlayerController and ignores all other
 * collisions.
 */
using UnityEngine;

public class DeathPlane : MonoBehaviour 
{
	void OnCollisionEnter(Collision c)
	{
		PlayerController playerController = PlayerController.Fetch(c.gameObject);
		if(playerController == null)
			return;

		playerController.KillAvatar();
	}
}
