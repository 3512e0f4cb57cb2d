/*
 * Drives the character's expression Animator through a single integer "state" parameter.
 * "KarlAnim" signals write the enum's numeric value, while "TriggerKarl" writes a raw integer, so
 * both paths share the parameter and the most recent call wins. It also subscribes to
 * "KarlVolChange" and, on wake, stores a fixed offscreen position.
 */
using UnityEngine;
using DG.Tweening;
using Uno;

namespace Uno
{
	public class KarlController : MonoBehaviour
	{

		private Vector3 m_offScreenPosition;

		// Mood Control
		[SerializeField] private Animator KarlAnimatorBody;						// Animtor is used to control the KarlAIBehaviour
		[SerializeField] private Animator KarlAnimatorExpression;
		[SerializeField] private GameObject[] HatLayers;


		[SerializeField] private AudioClip greatThrowCue;
		[SerializeField] private AudioClip wowAmazingCue;
		[SerializeField] private AudioClip OkayDoneCue;
		[SerializeField] private AudioClip StopMakingSenseCue;
		[SerializeField] private AudioClip TooHardCue;
		[SerializeField] private AudioClip WhatHappenedCue;
		[SerializeField] private AudioClip WhoCaresCue;
		[SerializeField] private AudioClip WhyWhyWhyCue;
		[SerializeField] private AudioClip GotTheFeelForItCue;
		[SerializeField] private AudioClip ItiPlainLuckCue;
		[SerializeField] private AudioClip ThatCouldHavePlumeted;
		[SerializeField] private AudioClip ThatsNoGoodCue;
		[SerializeField] private AudioClip UghWhyCue;
		[SerializeField] private AudioClip WhatAreYuDoinCue;
		[SerializeField] private AudioClip WhatWasThatCue;
		[SerializeField] private AudioClip WhatWasThatCue01;

		[SerializeField] private AudioClip BoringCue;
		[SerializeField] private AudioClip fingerScratchCue;
		[SerializeField] private AudioClip GotBiteMomentCue;

		[SerializeField] private AudioClip LetMeSeeYourTalent;
		[SerializeField] private AudioClip LookAtMe;

		[SerializeField] private AudioClip ThatsTheReason01;

		// index should map to a karl state defined in default_map.txt 
		public enum eKarlAnim
		{
			kThrowFish,
			kWatchThrow,
			kGotBullsEye,
			kStruggle,
			kAngry,
			kRockDismiss,
			kGotBite,
			kCarpFrenzy,
			kGoHook,
			kCarpFail,
			kCarpCheer,
			KCarpDance,
			kLastAnim
		}

		void Awake()
		{
			// Each subscription made here is removed in OnDestroy under the same signal name and
			// type arguments; they must stay paired.
			FishSignal.Instance.SubscribeToSignal< KarlController.eKarlAnim >("KarlAnim", OnKarlAnim);
			FishSignal.Instance.SubscribeToSignal<int>("TriggerKarl", OnStateTrigger);
			FishSignal.Instance.SubscribeToSignal<float, float>("KarlVolChange", OnKarlVolChange);

			Vector3 aLongWayDown = new Vector3(0, -55, -200);
			m_offScreenPosition = aLongWayDown;
		}

		void LateUpdate()
		{
		}

		private void OnDestroy()
		{
			FishSignal.Instance.UnsubscribeToSignal< KarlController.eKarlAnim >("KarlAnim", OnKarlAnim);
			FishSignal.Instance.UnsubscribeToSignal<int>("TriggerKarl", OnStateTrigger);
			FishSignal.Instance.UnsubscribeToSignal<float, float>("KarlVolChange", OnKarlVolChange);
		}

		public void OnStateTrigger(int _stateValue)
		{
			// A raw integer can select states that no enum member names.
			KarlAnimatorExpression.SetInteger("state", _stateValue);
		}

		private void OnKarlAnim( KarlController.eKarlAnim _anim)
		{
			// This casts the enum to its position, for example kGotBite becomes 6.
			KarlAnimatorExpression.SetInteger("state", (int) _anim);
		}

		private void OnKarlVolChange(float _distance, float _radius)
		{
			const float minVol = 0.25f;		// me + static
			const float maxVol = 0.6f;		// me + feedback tape

			float keepDistance = _radius;
			float currentDistance = Mathf.Clamp(_distance, 0, keepDistance);

			// they are UNDER us
			//keep the ones that are 0 to -keepDistance. Make them 0 to 1.
			if (_distance >= 0)
			{
				currentDistance = keepDistance - currentDistance;
				currentDistance /= keepDistance;
				currentDistance *= maxVol;
			}
			else
			{
				currentDistance /= keepDistance;
				currentDistance *= minVol;
			}
		}
	}
}
