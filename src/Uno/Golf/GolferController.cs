/*
 * Drives the golfer model from GolfSignal. kGolfer picks a swing animation by shot speed,
 * kAimGolfer turns the golfer to face along the aim, and kBadShot spawns a miss effect. The
 * animation event GolferStrikeBall emits kGolferStrikesBall and spawns a strike effect, and other
 * code starts the ball moving from that signal.
 */
using UnityEngine;
using Uno.Golf;

namespace Uno.Golf
{
	public class GolferController : MonoBehaviour
	{
		public enum kGolfState
		{
			kIdle
		}
		private kGolfState m_state;

		private Animator m_animator;

		public enum eGolfAnim
		{
			kTakeSwing
		}
		[SerializeField]
		private eGolfAnim TestState;
		[SerializeField]
		private bool DoTest;

		[SerializeField]
		GameObject m_missedShotFxBlueprint;
		[SerializeField]
		Transform m_missedShotAP;

		[SerializeField]
		GameObject m_strikeBallFxBlueprint;
		[SerializeField]
		Transform m_strikeBallAP;

		void Awake()
		{
			m_animator = gameObject.GetComponent<Animator>();

			GolfSignal.Instance.SubscribeToSignal<eGolfAnim, float>("kGolfer", OnGolfAnim);
			GolfSignal.Instance.SubscribeToSignal<Vector3>("kAimGolfer", OnAimGolfer);
			GolfSignal.Instance.SubscribeToSignal("kBadShot", OnBadShot);
			m_state = kGolfState.kIdle;
		}
		void OnDestroy()
		{
			GolfSignal.Instance.UnsubscribeToSignal<eGolfAnim, float>("kGolfer", OnGolfAnim);
			GolfSignal.Instance.UnsubscribeToSignal<Vector3>("kAimGolfer", OnAimGolfer);
			GolfSignal.Instance.UnsubscribeToSignal("kBadShot", OnBadShot);
		}

		/// <summary>
		/// Swing speed chooses the animation trigger: below 0.35 gives puttShot, below 0.75 gives
		/// takeMidShot, and anything else gives takeShot. For example, 0.5 gives takeMidShot and
		/// 0.75 gives takeShot.
		/// </summary>
		void OnGolfAnim(eGolfAnim _a, float _speed)
		{
			switch (_a)
			{
				case eGolfAnim.kTakeSwing:
					print("Speed: " + _speed);
					if (_speed < .35)
                    {
						m_animator.SetTrigger("puttShot");
                    }
					else if (_speed < .75f)
                    {
						m_animator.SetTrigger("takeMidShot");
                    }
					else
                    {
						m_animator.SetTrigger("takeShot");
                    }
					break;

			}
		}

		public void OnBadShot()
        {
			GameObject missFX = Instantiate(m_missedShotFxBlueprint, m_missedShotAP);
			missFX.transform.localPosition = Vector3.zero;
		}

		// An anim event is fired during the shot.
		// This is when you hit the ball and it should start rolling.
		public void GolferStrikeBall(float _speed)
		{
			GolfSignal.Instance.EmitSignal("kGolferStrikesBall");

			GameObject strikeFX = Instantiate(m_strikeBallFxBlueprint, m_strikeBallAP);
			strikeFX.transform.localPosition = Vector3.zero;
		}

		public void GolfStrikeBallSound()
		{
		}

		/// <summary>
		/// Uses only the yaw of the aim direction, plus 90° so that the model's side faces the
		/// shot. Aiming along +z gives a yaw of 0, so the golfer is set to 90.
		/// </summary>
		public void OnAimGolfer(Vector3 _aimVector)
        {
			float rot = Quaternion.LookRotation(_aimVector, Vector3.up).eulerAngles.y;
			rot += 90;
			Vector3 eulerAngles = new Vector3(0, rot, 0);
			transform.eulerAngles = eulerAngles;
        }

		/// <summary>
		/// A one-shot inspector test: ticking DoTest plays TestState at speed 1.0, which chooses
		/// takeShot, and then clears the checkbox.
		/// </summary>
		void Update()
		{
			if (DoTest)
			{
				DoTest = false;
				OnGolfAnim(TestState, 1.0f);
			}
		}
	}
}
