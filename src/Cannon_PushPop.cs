using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Cannon_PushPop : MonoBehaviour
{
	[SerializeField]
	private GameObject ShootingExplosion;

	[SerializeField]
	private Transform SpawnLocation;

	[SerializeField]
	private GameObject PushPop;

	/// <summary>
	/// Fires when a "Player"-tagged collider leaves the trigger. After 0.8 s it puts an explosion
	/// at that object's pose, destroys the object, and spawns a new PushPop at SpawnLocation.
	/// </summary>
	private IEnumerator OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			yield return new WaitForSeconds(0.8f);
			Object.Instantiate(ShootingExplosion, other.gameObject.transform.position, other.gameObject.transform.rotation);
			Object.Destroy(other.gameObject);
			Object.Instantiate(PushPop, SpawnLocation.transform.position, SpawnLocation.transform.rotation);
		}
	}
}
