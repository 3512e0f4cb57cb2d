/*
 * Pops a moving target. On collision with a Ball component it requests a VO line, spawns the
 * PushPopTarget effect at its own pose, and hides its geometry. It then destroys the effect and
 * itself 2 s later.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Moving_PushPop : MonoBehaviour
{
	[SerializeField]
	private GameObject PushPopTarget;

	[SerializeField]
	private GameObject Geometry;

	[SerializeField]
	private Uno.AudioManager.ePriority SoundPriority;

	[SerializeField]
	private float Importance = 100f;

	[SerializeField]
	private string SoundGroup;

	[SerializeField]
	private float WaitTimeVO;

	private IEnumerator OnCollisionEnter(Collision col)
	{
		if (col.gameObject.GetComponent<Ball>() != null)
		{
			Uno.AudioManager.Instance.PlaySoundChannel(SoundGroup, Uno.AudioManager.eChannel.VO, SoundPriority, Importance, WaitTimeVO);
			GameObject PushPopTargetClone = Object.Instantiate(PushPopTarget, base.gameObject.transform.position, base.gameObject.transform.rotation);
			Geometry.SetActive(value: false);
			// Disabling the collider stops further collisions from starting more coroutines during
			// the 2-second wait.
			base.gameObject.GetComponent<Collider>().enabled = false;
			yield return new WaitForSeconds(2f);
			Object.Destroy(PushPopTargetClone.gameObject);
			// The clone is destroyed first because destroying this object does not remove
			// separately instantiated objects.
			Object.Destroy(base.gameObject);
		}
	}
}
