/*
 * Knocks a ball away with a glove. A "Ball" entering the trigger plays the glove animation, and
 * 0.15 s later it is replaced at its current pose by the level prefab chosen from
 * Score_Multiplier.AllLettersHit.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Boxing_Glove : MonoBehaviour
{
	[SerializeField]
	private GameObject GPBall;

	[SerializeField]
	private GameObject Level1BallPrefab;

	[SerializeField]
	private GameObject Level2BallPrefab;

	[SerializeField]
	private GameObject Level3BallPrefab;

	[SerializeField]
	private GameObject Level4BallPrefab;

	[SerializeField]
	private GameObject Level5BallPrefab;

	private IEnumerator OnTriggerEnter(Collider other)
	{
		if (other.tag == "Ball")
		{
			base.gameObject.GetComponent<Animation>().CrossFade("Boxing Glove");
			// The ball's transform is read only after this wait, so the new ball takes the pose
			// the old one has reached by then.
			yield return new WaitForSeconds(0.15f);
			if (Score_Multiplier.AllLettersHit == 0)
			{
				Object.Instantiate(Level1BallPrefab, other.transform.position, other.transform.rotation);
			}
			if (Score_Multiplier.AllLettersHit == 1)
			{
				Object.Instantiate(Level2BallPrefab, other.transform.position, other.transform.rotation);
			}
			if (Score_Multiplier.AllLettersHit == 2)
			{
				Object.Instantiate(Level3BallPrefab, other.transform.position, other.transform.rotation);
			}
			if (Score_Multiplier.AllLettersHit == 3)
			{
				Object.Instantiate(Level4BallPrefab, other.transform.position, other.transform.rotation);
			}
			// Every count of 4 and above uses the level-5 prefab.
			if (Score_Multiplier.AllLettersHit >= 4)
			{
				Object.Instantiate(Level5BallPrefab, other.transform.position, other.transform.rotation);
			}
			Object.Destroy(other.gameObject);
		}
	}
}
