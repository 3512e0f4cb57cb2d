/*
 * Shows a help prompt when the player has gone too long without moving the lure, casting or
 * reeling in while the hook is in the water. Timers advance only when kUpdateHelpPos arrives,
 * which FishingPole emits each frame while playing, and that handler also moves this object to the
 * sent position. m_block allows one prompt at a time until its GameDisplay reports it is done.
 * Each prompt kind has a remaining count, and doing the action zeroes it so that prompt never
 * appears again.
 */
using UnityEngine;

namespace Uno
{
	public class FishingHelpController : MonoBehaviour
	{
		public enum eFishHelp
		{
			kMoveLureHelp,
			kCastHelp
		}
		[SerializeField]
		private GameObject m_helpMoveLureBP = null;
		[SerializeField]
		private GameObject m_helpCastBP = null;
		[SerializeField]
		private GameObject m_helpReelInBP = null;
		[SerializeField]
		private Transform m_helpAP = null;

		/// <summary>
		/// Seconds a timer must exceed, 8 by default, before its prompt can show.
		/// </summary>
		[SerializeField]
		private float m_helpDelay = 8f;
		/// <summary>
		/// Remaining showings per kind, counted down by HelpUpdate and zeroed by the player-action
		/// handlers.
		/// </summary>
		[SerializeField]
		private int m_maxMoveLureHelps = 2;
		[SerializeField]
		private int m_maxCastHelps = 2;
		[SerializeField]
		private int m_maxReelinHelps = 1;

		private float m_timeSinceCursorMoved = 0f;
		private float m_timeSinceCast = 0f;
		private float m_timeSinceReeledIn = 0f;

		private bool	m_timeSinceCursorMovedHelp = false;
		private bool m_timeSinceCastHelp = false;

		private bool m_block = false;

		private HookController.eHookState m_helpContext = HookController.eHookState.kInWater;

		private void Awake()
		{
			FishSignal.Instance.SubscribeToSignal<Vector3>("kUpdateHelpPos", HelpUpdate);
			FishSignal.Instance.SubscribeToSignal<HookController.eHookState>("kHelpSetHookState", HelpSetHookState);

			FishSignal.Instance.SubscribeToSignal("kHelpPlayerMovedLure", OnHelpPlayerMovedLure);
			FishSignal.Instance.SubscribeToSignal("kHelpPlayerCast", OnHelpPlayerCast);
			FishSignal.Instance.SubscribeToSignal("kHelpPlayerReeledIn", OnHelpPLayerReeledIn);

			m_block = false;
		}

		private void OnDestroy()
		{
			FishSignal.Instance.UnsubscribeToSignal<HookController.eHookState>("kHelpSetHookState", HelpSetHookState);
			FishSignal.Instance.UnsubscribeToSignal<Vector3>("kUpdateHelpPos", HelpUpdate);

			FishSignal.Instance.UnsubscribeToSignal("kHelpPlayerMovedLure", OnHelpPlayerMovedLure);
			FishSignal.Instance.UnsubscribeToSignal("kHelpPlayerCast", OnHelpPlayerCast);
			FishSignal.Instance.UnsubscribeToSignal("kHelpPlayerReeledIn", OnHelpPLayerReeledIn);
		}

		/// <summary>
		/// Any hook-state change restarts every timer, so idle time is measured within the current
		/// state.
		/// </summary>
		private void HelpSetHookState(HookController.eHookState _state)
		{
			m_helpContext = _state;
			ResetAllTimers();
		}

		private void HelpUpdate(Vector3 _wsPos)
		{
			transform.localPosition = _wsPos;

			m_timeSinceCursorMoved += Time.deltaTime;
			m_timeSinceCast += Time.deltaTime;
			m_timeSinceReeledIn += Time.deltaTime;

			if (m_block == false)
			{
				// The three checks run in order in one call, but ShowHelp resets all timers. With
				// a delay of zero or more, at most one prompt shows per call.
				if (m_timeSinceCursorMoved > m_helpDelay && m_helpContext == HookController.eHookState.kInWater && m_maxMoveLureHelps > 0)
				{
					ShowHelp(m_helpMoveLureBP);
					m_maxMoveLureHelps--;
				}

				if (m_timeSinceCast > m_helpDelay && m_helpContext == HookController.eHookState.kInWater && m_maxCastHelps > 0)
				{
					ShowHelp(m_helpCastBP);
					m_maxCastHelps--;
				}

				if (m_timeSinceReeledIn > m_helpDelay && m_maxReelinHelps > 0 && m_helpContext == HookController.eHookState.kInWater)
				{
					ShowHelp(m_helpReelInBP);
					m_maxReelinHelps--;
				}
			}
		}

		private void ShowHelp(GameObject _blueprint)
		{
			m_block = true;

			// Spawned under m_helpAP. Its GameDisplay calls ResetBlocker when finished, which
			// lifts the block and restarts the timers.
			GameObject sGO = Instantiate(_blueprint, m_helpAP);
			sGO.transform.localPosition = Vector3.zero;
			sGO.GetComponent<GameDisplay>().CallBackWhenDone(ResetBlocker);
			ResetAllTimers();
		}

		private void ResetBlocker()
		{
			m_block = false;
			ResetAllTimers ();
		}

		private void OnHelpPlayerMovedLure()
		{
			m_timeSinceCursorMoved = 0f;
			m_maxMoveLureHelps = 0;
		}

		private void OnHelpPlayerCast()
		{
			m_timeSinceCast = 0f;
			m_maxCastHelps = 0;
		}

		private void OnHelpPLayerReeledIn()
		{
			m_timeSinceReeledIn = 0f;
			m_maxReelinHelps = 0;
		}

		private void ResetAllTimers()
		{
			m_timeSinceCursorMoved = 0f;
			m_timeSinceCast = 0f;
			m_timeSinceReeledIn = 0f;
		}
	}
}
