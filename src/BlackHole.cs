/*
 * Runs the sequence for a ball falling into the hole. A "Ball" entering the trigger is hidden and
 * replaced by a hole ball, and a voice line and sound play. Five seconds later two pipe balls
 * launch left and right from one spawn point and each turns into a new ball where it lands. The
 * three lights are reset, the copter sphere drops, and GPSphere appears. The object then switches
 * itself off. Each prefab set is picked by the shared Score_Multiplier.AllLettersHit count, and
 * BallIn keeps two sequences from overlapping.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class BlackHole : MonoBehaviour
{
	/// <summary>
	/// SWBall to SWBall5, and likewise the PipeBall, SEBall and HoleBall sets below, are five-entry
	/// sets indexed by Score_Multiplier.AllLettersHit. A count of 0 picks the unnumbered field and
	/// 1 picks the "2" field, while every count of 4 and above shares the "5" field.
	/// </summary>
	[SerializeField]
	private GameObject SWBall;

	[SerializeField]
	private GameObject SWBall2;

	[SerializeField]
	private GameObject SWBall3;

	[SerializeField]
	private GameObject SWBall4;

	[SerializeField]
	private GameObject SWBall5;

	[SerializeField]
	private GameObject PipeBall;

	[SerializeField]
	private GameObject PipeBall2;

	[SerializeField]
	private GameObject PipeBall3;

	[SerializeField]
	private GameObject PipeBall4;

	[SerializeField]
	private GameObject PipeBall5;

	[SerializeField]
	private GameObject SEBall;

	[SerializeField]
	private GameObject SEBall2;

	[SerializeField]
	private GameObject SEBall3;

	[SerializeField]
	private GameObject SEBall4;

	[SerializeField]
	private GameObject SEBall5;

	/// <summary>
	/// Only its Animation component is used, to play "Drop Center Sphere" near the end of the
	/// sequence.
	/// </summary>
	[SerializeField]
	private GameObject CopterSphere;

	[SerializeField]
	private GameObject GPSphere;

	/// <summary>
	/// Both pipe clones spawn at this same pose, and only their launch animations move them apart.
	/// </summary>
	[SerializeField]
	private Transform BallSpawnLocation1;

	[SerializeField]
	private GameObject HoleBall;

	[SerializeField]
	private GameObject HoleBall2;

	[SerializeField]
	private GameObject HoleBall3;

	[SerializeField]
	private GameObject HoleBall4;

	[SerializeField]
	private GameObject HoleBall5;

	/// <summary>
	/// Every launch branch turns the three Lit objects off and these three plain ones on, so all
	/// three lights end up unlit.
	/// </summary>
	[SerializeField]
	private GameObject Three;

	[SerializeField]
	private GameObject Two;

	[SerializeField]
	private GameObject One;

	[SerializeField]
	private GameObject ThreeLit;

	[SerializeField]
	private GameObject TwoLit;

	[SerializeField]
	private GameObject OneLit;

	/// <summary>
	/// This starts from the inspector value, and only a finished sequence clears it. If it is set
	/// true in the scene, every ball is ignored.
	/// </summary>
	[SerializeField]
	private bool BallIn;

	[SerializeField]
	private AudioSource BallPop1;

	[SerializeField]
	private AudioSource BallPop2;

	[SerializeField]
	private AudioSource BallInSound;

	/// <summary>
	/// These four values go unchanged to the audio manager's VO channel request when a ball enters.
	/// </summary>
	[SerializeField]
	private Uno.AudioManager.ePriority SoundPriority;

	[SerializeField]
	private float Importance = 100f;

	[SerializeField]
	private string SoundGroup;

	[SerializeField]
	private float WaitTimeVO;

	/// <summary>
	/// Unity runs an IEnumerator OnTriggerEnter as a coroutine, so each entering collider starts
	/// its own run of this method.
	/// </summary>
	private IEnumerator OnTriggerEnter(Collider other)
	{
		// BallIn is set true as soon as a ball enters, so a second ball entering during the wait
		// is ignored until the sequence ends.
		if (other.tag == "Ball" && !BallIn)
		{
			BallIn = true;
			Uno.AudioManager.Instance.PlaySoundChannel(SoundGroup, Uno.AudioManager.eChannel.VO, SoundPriority, Importance, WaitTimeVO);
			BallInSound.Play();
			// Only one of these five checks can match a given count, so exactly one hole ball is
			// shown for any count of zero or more.
			if (Score_Multiplier.AllLettersHit == 0)
			{
				HoleBall.SetActive(value: true);
			}
			if (Score_Multiplier.AllLettersHit == 1)
			{
				HoleBall2.SetActive(value: true);
			}
			if (Score_Multiplier.AllLettersHit == 2)
			{
				HoleBall3.SetActive(value: true);
			}
			if (Score_Multiplier.AllLettersHit == 3)
			{
				HoleBall4.SetActive(value: true);
			}
			if (Score_Multiplier.AllLettersHit >= 4)
			{
				HoleBall5.SetActive(value: true);
			}
			// The entering ball is only hidden here, and the launch branch below destroys it.
			other.gameObject.SetActive(value: false);
			yield return new WaitForSeconds(5f);
			// The count is read again after the 5-second wait, so its value at that moment picks
			// the pipe, SW and SE prefabs.
			if (Score_Multiplier.AllLettersHit == 0)
			{
				BallIn = true;
				// While isTrigger is false, OnTriggerEnter cannot fire and balls meet the hole as
				// a solid collider. It is turned back on once the second pipe ball has launched.
				base.gameObject.GetComponent<Collider>().isTrigger = false;
				GameObject PipeBallClone = Object.Instantiate(PipeBall, BallSpawnLocation1.transform.position, BallSpawnLocation1.transform.rotation);
				// The PipeBall prefab must carry an Animation with clips named
				// "LaunchPipeBallLeft" and "LaunchPipeBallRight", or this lookup fails.
				PipeBallClone.gameObject.GetComponent<Animation>().CrossFade("LaunchPipeBallLeft");
				BallPop1.Play();
				Object.Destroy(other.gameObject);
				yield return new WaitForSeconds(0.8f);
				GameObject PipeBallClone2 = Object.Instantiate(PipeBall, BallSpawnLocation1.transform.position, BallSpawnLocation1.transform.rotation);
				PipeBallClone2.gameObject.GetComponent<Animation>().CrossFade("LaunchPipeBallRight");
				BallPop2.Play();
				HoleBall.SetActive(value: false);
				base.gameObject.GetComponent<Collider>().isTrigger = true;
				ThreeLit.SetActive(value: false);
				TwoLit.SetActive(value: false);
				OneLit.SetActive(value: false);
				Three.SetActive(value: true);
				Two.SetActive(value: true);
				One.SetActive(value: true);
				// Each clone animates for about 1 second before it is swapped. The left clone gets
				// 0.8 s plus 0.2 s, and the right clone gets 0.2 s plus 0.8 s.
				yield return new WaitForSeconds(0.2f);
				// The new ball takes the clone's current pose, so it appears where the launch
				// animation left it.
				Object.Instantiate(SWBall, PipeBallClone.transform.position, PipeBallClone.transform.rotation);
				Object.Destroy(PipeBallClone.gameObject);
				yield return new WaitForSeconds(0.8f);
				Object.Instantiate(SEBall, PipeBallClone2.transform.position, PipeBallClone2.transform.rotation);
				Object.Destroy(PipeBallClone2.gameObject);
				Debug.Log("Spawning Level 1");
			}
			// This and the remaining branches repeat the level-0 steps with that level's prefab
			// set, without the log line.
			if (Score_Multiplier.AllLettersHit == 1)
			{
				BallIn = true;
				base.gameObject.GetComponent<Collider>().isTrigger = false;
				GameObject PipeBall2Clone = Object.Instantiate(PipeBall2, BallSpawnLocation1.transform.position, BallSpawnLocation1.transform.rotation);
				PipeBall2Clone.gameObject.GetComponent<Animation>().CrossFade("LaunchPipeBallLeft");
				BallPop1.Play();
				Object.Destroy(other.gameObject);
				yield return new WaitForSeconds(0.8f);
				GameObject PipeBall2Clone2 = Object.Instantiate(PipeBall2, BallSpawnLocation1.transform.position, BallSpawnLocation1.transform.rotation);
				PipeBall2Clone2.gameObject.GetComponent<Animation>().CrossFade("LaunchPipeBallRight");
				BallPop2.Play();
				HoleBall2.SetActive(value: false);
				base.gameObject.GetComponent<Collider>().isTrigger = true;
				ThreeLit.SetActive(value: false);
				TwoLit.SetActive(value: false);
				OneLit.SetActive(value: false);
				Three.SetActive(value: true);
				Two.SetActive(value: true);
				One.SetActive(value: true);
				yield return new WaitForSeconds(0.2f);
				Object.Instantiate(SWBall2, PipeBall2Clone.transform.position, PipeBall2Clone.transform.rotation);
				Object.Destroy(PipeBall2Clone.gameObject);
				yield return new WaitForSeconds(0.8f);
				Object.Instantiate(SEBall2, PipeBall2Clone2.transform.position, PipeBall2Clone2.transform.rotation);
				Object.Destroy(PipeBall2Clone2.gameObject);
			}
			if (Score_Multiplier.AllLettersHit == 2)
			{
				BallIn = true;
				base.gameObject.GetComponent<Collider>().isTrigger = false;
				GameObject PipeBall3Clone = Object.Instantiate(PipeBall3, BallSpawnLocation1.transform.position, BallSpawnLocation1.transform.rotation);
				PipeBall3Clone.gameObject.GetComponent<Animation>().CrossFade("LaunchPipeBallLeft");
				BallPop1.Play();
				Object.Destroy(other.gameObject);
				yield return new WaitForSeconds(0.8f);
				GameObject PipeBall3Clone2 = Object.Instantiate(PipeBall3, BallSpawnLocation1.transform.position, BallSpawnLocation1.transform.rotation);
				PipeBall3Clone2.gameObject.GetComponent<Animation>().CrossFade("LaunchPipeBallRight");
				BallPop2.Play();
				HoleBall3.SetActive(value: false);
				base.gameObject.GetComponent<Collider>().isTrigger = true;
				ThreeLit.SetActive(value: false);
				TwoLit.SetActive(value: false);
				OneLit.SetActive(value: false);
				Three.SetActive(value: true);
				Two.SetActive(value: true);
				One.SetActive(value: true);
				yield return new WaitForSeconds(0.2f);
				Object.Instantiate(SWBall3, PipeBall3Clone.transform.position, PipeBall3Clone.transform.rotation);
				Object.Destroy(PipeBall3Clone.gameObject);
				yield return new WaitForSeconds(0.8f);
				Object.Instantiate(SEBall3, PipeBall3Clone2.transform.position, PipeBall3Clone2.transform.rotation);
				Object.Destroy(PipeBall3Clone2.gameObject);
			}
			if (Score_Multiplier.AllLettersHit == 3)
			{
				BallIn = true;
				base.gameObject.GetComponent<Collider>().isTrigger = false;
				GameObject PipeBall4Clone = Object.Instantiate(PipeBall4, BallSpawnLocation1.transform.position, BallSpawnLocation1.transform.rotation);
				PipeBall4Clone.gameObject.GetComponent<Animation>().CrossFade("LaunchPipeBallLeft");
				BallPop1.Play();
				Object.Destroy(other.gameObject);
				yield return new WaitForSeconds(0.8f);
				GameObject PipeBall4Clone2 = Object.Instantiate(PipeBall4, BallSpawnLocation1.transform.position, BallSpawnLocation1.transform.rotation);
				PipeBall4Clone2.gameObject.GetComponent<Animation>().CrossFade("LaunchPipeBallRight");
				BallPop2.Play();
				HoleBall4.SetActive(value: false);
				base.gameObject.GetComponent<Collider>().isTrigger = true;
				ThreeLit.SetActive(value: false);
				TwoLit.SetActive(value: false);
				OneLit.SetActive(value: false);
				Three.SetActive(value: true);
				Two.SetActive(value: true);
				One.SetActive(value: true);
				yield return new WaitForSeconds(0.2f);
				Object.Instantiate(SWBall4, PipeBall4Clone.transform.position, PipeBall4Clone.transform.rotation);
				Object.Destroy(PipeBall4Clone.gameObject);
				yield return new WaitForSeconds(0.8f);
				Object.Instantiate(SEBall4, PipeBall4Clone2.transform.position, PipeBall4Clone2.transform.rotation);
				Object.Destroy(PipeBall4Clone2.gameObject);
			}
			if (Score_Multiplier.AllLettersHit >= 4)
			{
				BallIn = true;
				base.gameObject.GetComponent<Collider>().isTrigger = false;
				GameObject PipeBall5Clone = Object.Instantiate(PipeBall5, BallSpawnLocation1.transform.position, BallSpawnLocation1.transform.rotation);
				PipeBall5Clone.gameObject.GetComponent<Animation>().CrossFade("LaunchPipeBallLeft");
				BallPop1.Play();
				Object.Destroy(other.gameObject);
				yield return new WaitForSeconds(0.8f);
				GameObject PipeBall5Clone2 = Object.Instantiate(PipeBall5, BallSpawnLocation1.transform.position, BallSpawnLocation1.transform.rotation);
				PipeBall5Clone2.gameObject.GetComponent<Animation>().CrossFade("LaunchPipeBallRight");
				BallPop2.Play();
				HoleBall5.SetActive(value: false);
				base.gameObject.GetComponent<Collider>().isTrigger = true;
				ThreeLit.SetActive(value: false);
				TwoLit.SetActive(value: false);
				OneLit.SetActive(value: false);
				Three.SetActive(value: true);
				Two.SetActive(value: true);
				One.SetActive(value: true);
				yield return new WaitForSeconds(0.2f);
				Object.Instantiate(SWBall5, PipeBall5Clone.transform.position, PipeBall5Clone.transform.rotation);
				Object.Destroy(PipeBall5Clone.gameObject);
				yield return new WaitForSeconds(0.8f);
				Object.Instantiate(SEBall5, PipeBall5Clone2.transform.position, PipeBall5Clone2.transform.rotation);
				Object.Destroy(PipeBall5Clone2.gameObject);
			}
			// Counted from the ball's entry, the copter drop starts about 8.8 s in (5 + 0.8 + 0.2
			// + 0.8 + 2), and GPSphere appears 5 s after that.
			yield return new WaitForSeconds(2f);
			CopterSphere.GetComponent<Animation>().CrossFade("Drop Center Sphere");
			yield return new WaitForSeconds(5f);
			GPSphere.SetActive(value: true);
			// Clearing the flag before the object turns itself off means a later reactivation
			// accepts a new ball.
			BallIn = false;
			// While the object is inactive its trigger gets no events, so no new sequence can
			// start until other code turns it back on.
			base.gameObject.SetActive(value: false);
		}
	}
}
