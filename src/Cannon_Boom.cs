/*
 * Runs a cannon shot for a ball. A "Ball" entering the trigger is swapped for a start-animation
 * object, and the trigger closes while a gate collider is enabled. After 3 s the fire object and
 * an explosion appear. At 4.35 s the end object replaces the fire object. At 6.85 s the gate opens
 * and a new ball is spawned.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Cannon_Boom : MonoBehaviour
{
	/// <summary>
	/// Set for the whole 6.85 s sequence, this flag blocks a second shot even before the collider
	/// is disabled.
	/// </summary>
	private bool Firing;

	[SerializeField]
	private GameObject CannonGateCollider;

	[SerializeField]
	private GameObject CannonBallStart;

	[SerializeField]
	private GameObject CannonBallFire;

	[SerializeField]
	private GameObject CannonBallEnd;

	[SerializeField]
	private GameObject NewPongBall;

	[SerializeField]
	private Transform CannonFireTransform;

	[SerializeField]
	private Transform NewBallSpawnTransform;

	[SerializeField]
	private GameObject ShooterExplosion;

	[SerializeField]
	private AudioSource PushPopAY;

	private IEnumerator OnTriggerEnter(Collider otherObj)
	{
		if (!Firing && otherObj.tag == "Ball")
		{
			Debug.Log("Start the Cannon");
			Firing = true;
			GameObject CannonBallStartClone = Object.Instantiate(CannonBallStart, otherObj.gameObject.transform.position, otherObj.gameObject.transform.rotation);
			Object.Destroy(otherObj.gameObject);
			// With the collider disabled, no more trigger events arrive until the end of the
			// sequence re-enables it and restores isTrigger.
			base.gameObject.GetComponent<Collider>().enabled = false;
			base.gameObject.GetComponent<Collider>().isTrigger = false;
			CannonGateCollider.SetActive(value: true);
			yield return new WaitForSeconds(3f);
			Object.Destroy(CannonBallStartClone.gameObject);
			GameObject CannonBallFireClone = Object.Instantiate(CannonBallFire, CannonFireTransform.transform.position, CannonFireTransform.transform.rotation);
			Object.Instantiate(ShooterExplosion, CannonFireTransform.transform.position, CannonFireTransform.transform.rotation);
			yield return new WaitForSeconds(1.35f);
			PushPopAY.Play();
			// The end object spawns where the fire clone's animation has carried it.
			GameObject CannonBallEndClone = Object.Instantiate(CannonBallEnd, CannonBallFireClone.transform.position, CannonBallFireClone.transform.rotation);
			Object.Destroy(CannonBallFireClone.gameObject);
			yield return new WaitForSeconds(2.5f);
			Firing = false;
			CannonGateCollider.SetActive(value: false);
			base.gameObject.GetComponent<Collider>().enabled = true;
			base.gameObject.GetComponent<Collider>().isTrigger = true;
			Debug.Log("New Ball Spawned");
			Object.Destroy(CannonBallEndClone.gameObject);
			Object.Instantiate(NewPongBall, NewBallSpawnTransform.transform.position, NewBallSpawnTransform.transform.rotation);
		}
	}
}
