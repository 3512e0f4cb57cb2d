using DG.Tweening;
using TMPro;
using Uno;

using UnityEngine;

namespace Uno
{
	/// <summary>
	/// Handles basic motion sequence for tubes, also hooks to fishing logic
	/// </summary>
	public class TubeController : MonoBehaviour
	{
		//value to estimate motion logic to determine effect spawn pt
		Vector3 m_lastPos;
		Vector3 m_nowPos;

		[SerializeField] GameObject NPCMaleBlueprint;
		[SerializeField] GameObject NPCFemaleBlueprint;
		[SerializeField] Transform NPC_AP;
		[SerializeField] Transform ParticlePosition;
		[SerializeField] Spin360 Spinner;
		[SerializeField] TextMeshPro RewardText;
		Animator m_NPCAnimator;
		//------------------------------------


		private void Awake()
		{
			// Range 0 to 9 with under 5 meaning female, so each is chosen half the time.
			int randomNumber = Random.Range(0, 10);
			GameObject blueprint = NPCMaleBlueprint;
			m_female = false;
			if(randomNumber<5)
	        {
				blueprint = NPCFemaleBlueprint;
				m_female = true;
			}
			GameObject NPC = Instantiate(blueprint, NPC_AP);
			NPC.transform.localPosition = Vector3.zero;
			m_NPCAnimator = NPC.GetComponent<Animator>();

			m_lastPos = transform.position;
			m_nowPos = m_lastPos;

			RewardText.gameObject.SetActive(false);
		}

		//------------------------------------

		// continually update our position
		void Update()
		{
			m_lastPos = m_nowPos;
			m_nowPos = transform.position;

			//estimate direction of motion loogic to determine where to place effect source
			Vector3 normalizedVector = m_lastPos - m_nowPos;
			// Skipped when not moving, since LookRotation of zero would be invalid; the last
			// rotation is kept.
			if (normalizedVector != Vector3.zero)
			{
				//find direction of impulse for orientation logic
				Quaternion targetRotation = Quaternion.LookRotation(normalizedVector);
				targetRotation *= Quaternion.Euler(90, 0, 0);

				//rotate the effect spawn set direction of impulse
				ParticlePosition.rotation = targetRotation;
			}
		}

		bool m_female = false;
		//------------------------------------

		// the player's lure caught us while it is in the water
		void OnTriggerEnter(Collider other)
		{
			// Layer 12 on its own is not enough; the hook must also be in the water, so touches
			// while casting or reeling are ignored.
			if (other.gameObject.layer == 12 && HookController.instance.IsLureInWater())
			{
				RewardText.gameObject.SetActive(true);
				RewardText.text = string.Format("+{0} Seconds", TubeManager.Instance.TuberAddTime);
				// Stops this tube's path tweens so it halts where it was caught.
				DOTween.Kill(transform, false);
				ParticlePosition.GetComponent<ParticleSystem>().Stop();
				Spinner.enabled = false;
				Spinner.transform.DORotate(Vector3.zero, 0.25f);
				GetComponent<Animator>().SetTrigger("Caught");
				m_NPCAnimator.SetTrigger("caught");

				AudioManager.Instance.PlaySound3DOneShot("SE_deflateBalloon", transform);
				AudioManager.Instance.PlaySound3DOneShot("SE_gainTime", transform);
				if (m_female)
				{
					AudioManager.Instance.PlaySound3DOneShot("SE_womanScream", transform);
				}
	            else
	            {
					AudioManager.Instance.PlaySound3DOneShot("SE_manScream", transform);
				}
			}
		}

		/// <summary>
		/// Called from outside this class, after the caught animation.
		/// </summary>
		public void CleanupAfterTuberCaught()
		{
			FishSignal.Instance.EmitSignal<GameObject>("kCaughtTuber", gameObject);
		}

		public void DoSplash()
	    {
			FishSignal.Instance.EmitSignal<string, Vector3>("PlayEffect", "SplashHugeFx", transform.position);
			AudioManager.Instance.PlaySound3DOneShot("SE_Splash01", transform);
			// Bonus time is added on the splash, not at the moment of catching.
			TubeManager.Instance.AddTuberTime();
	    }
	}     

	[System.Serializable]
	public class TubePathGenerator
	{
		public Transform WayPoint;
		public float MaxExtent;
		public Vector3 GeneratePoint()
		{
			Vector3 pt = WayPoint.position;
			// Scatters points only along z, up to MaxExtent either side of the waypoint; zero
			// MaxExtent returns the waypoint itself.
			pt.z += Random.Range(-MaxExtent, MaxExtent);
			return pt;
		}
	}
}
