/*
 * Runs the main menu each time it is shown: spawns the avatar once, starts a looping host banter
 * coroutine, writes the ticker text and walks through the login popups in a fixed order.
 * ShowNotifications disables every child collider, waits for the game event popup, then for the
 * notification queue, opens the daily reward popup and gives it one second, clears the static
 * login flags, and re-enables the colliders unless a game event was chosen. Each wait ends when a
 * SignalManager callback clears its flag and unsubscribes itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using System.Collections.Generic;

namespace Uno
{
	public class MainMenuUI : MonoBehaviour
	{
		[SerializeField] GameObject				m_MainMenuButtonHolder;
		[SerializeField] GameObject 			m_NumberPlayersButtonHolder;
		[SerializeField] GameObject 			m_PrizesButtonHolder;
		[SerializeField] Animator 				m_LogoAnimator;

		[SerializeField] Transform 				m_AvatarSpawnLocation;
		[SerializeField] GameObject 			m_AvatarPrefab;

		[SerializeField] TextMeshProUGUI			m_TickerLabel;
		[SerializeField] Camera						m_TickerRenderCamera;

		[Header("Audio")]
		[SerializeField] string 					m_monitorHighlightSound;
		[SerializeField] string 					m_monitorPressedSound;
		[SerializeField] [Range(0,1)] float			m_monitorPressedChanceForGeneric;
		[SerializeField] string[]					m_monitorPressedBanterSounds;
		[SerializeField] string 					m_monitorGenericPressedBanterSound;
		[SerializeField] string 					m_banterSoundGroup;
		[SerializeField] float						m_timeFirstBanter;
		[SerializeField] float						m_minTimeBetweenBanter;
		[SerializeField] float						m_maxTimeBetweenBanter;

		[SerializeField] string						m_HostSelectedSoundGroup;
		[SerializeField] string						m_CoHostSelectedSoundGroup;

		GameObject							m_AvatarInstance;

		PlayMakerFSM 						m_Fsm;

		bool 								m_ShowingDailyRewards = false;
		bool								m_ShowingGameEvent = false;
		bool								m_TriggerGameEvent = false;
		bool								m_ShowingNotification = false;

		
		public static bool IsNewLogin { get; set; }
		public static bool IsNewDailyLogin { get; set; }

		public void OnShow(object parameter)
		{
			bool isFreePlay = (string)parameter == "FreePlay";

			m_Fsm = GetComponent<PlayMakerFSM>();

			// The avatar is spawned once and reused on later shows.
			if (m_AvatarInstance == null)
			{
				m_AvatarInstance = Instantiate(m_AvatarPrefab, m_AvatarSpawnLocation);
                m_AvatarInstance.transform.localPosition = Vector3.zero;
                m_AvatarInstance.transform.localScale = Vector3.one;
				
				CharacterControllerGaze		gaze = m_AvatarInstance.GetComponent<CharacterControllerGaze>();
			}

            // Every show starts fresh coroutines; PlayBanter keeps looping while the menu stays
            // active in the hierarchy.
            StartCoroutine(PlayBanter());
			
			StartCoroutine(SetupTickerText());

			StartCoroutine(ShowNotifications(GameDirector.Instance.player));

			SignalManager.Instance.EmitSignal("EndTemporaryCameraFilter");
		}

		IEnumerator ShowNotifications( GamePlayer i_Player )
		{
			// Every child collider stays disabled until the popup sequence below has run.
			Collider[] mainMenuButtons = GetComponentsInChildren<Collider>();

			for (int i = 0; i < mainMenuButtons.Length; i++)
			{
				mainMenuButtons[i].enabled = false;
			}

			// The game event popup appears only on a new login; the loop yields each frame until
			// OnGameEventUIComplete clears the flag.
			if (IsNewLogin && GameEventUI.ShowNotification())
			{
				m_ShowingGameEvent = true;
				SignalManager.Instance.SubscribeToSignal<bool>("GameEventUIComplete", OnGameEventUIComplete);

				while(m_ShowingGameEvent)
				{
					yield return null;
				}
			}

			// TryShowNotifications empties the player's pending queue, so a later show finds
			// nothing unless more entries are added.
			if (NotificationUI.TryShowNotifications(i_Player))
			{
				m_ShowingNotification = true;
				SignalManager.Instance.SubscribeToSignal("NotificationsComplete", OnNotificationsComplete);
				
				while(m_ShowingNotification)
				{
					yield return null;
				}
			}

			// The daily reward popup is not waited on; only the one-second pause below separates
			// it from what follows.
			if (IsNewDailyLogin && DailyRewardUI.ShowNotification( i_Player ))
			{
				m_ShowingDailyRewards = true;
				SignalManager.Instance.SubscribeToSignal<GamePlayer>("DailyRewardComplete", OnDailyRewardComplete);
			}

			if (m_ShowingDailyRewards)
			{
				// Give Daily Reward UI a brief appearance before any subsequent popups
				yield return new WaitForSeconds(1.0f);
			}

			// Both static login flags are cleared here, so these popups appear only on the first
			// show after they are set.
			if (IsNewDailyLogin)
			{
				IsNewDailyLogin = false;
			}
			
			if (IsNewLogin)
			{
				IsNewLogin = false;
			}
			
			// Choosing to play the event emits ClearRewardPopUps and leaves the colliders
			// disabled; otherwise they are turned back on.
			if (m_TriggerGameEvent)
			{
				SignalManager.Instance.EmitSignal("ClearRewardPopUps");
			}
			else
			{
				for (int i = 0; i < mainMenuButtons.Length; i++)
				{
					mainMenuButtons[i].enabled = true;
				}
			}
		}
		
		void OnGameEventUIComplete(bool i_PlayEvent)
		{
			m_ShowingGameEvent = false;
			// The bool carried by the signal decides whether the event path is taken at the end of
			// ShowNotifications.
			m_TriggerGameEvent = i_PlayEvent;
			
			SignalManager.Instance.UnsubscribeToSignal<bool>("GameEventUIComplete", OnGameEventUIComplete);
		}
		
		void OnDailyRewardComplete(GamePlayer i_Player)
		{
			m_ShowingDailyRewards = false;
			SignalManager.Instance.UnsubscribeToSignal<GamePlayer>("DailyRewardComplete", OnDailyRewardComplete);
		}
		
		void OnNotificationsComplete()
		{
			m_ShowingNotification = false;
			SignalManager.Instance.UnsubscribeToSignal("NotificationsComplete", OnNotificationsComplete);
		}

		public void OnCancel(BaseEventData eventData)
		{
			if (m_NumberPlayersButtonHolder.activeSelf)
			{
				return;
			}

			if (m_PrizesButtonHolder.activeSelf)
			{
				return;
			}
		}

		IEnumerator PlayBanter()
		{
			HostSpawner				hostSpawner = GetComponent<HostSpawner>();

			bool						isFirst = true;
			// Waits the fixed first delay, then a random delay between the minimum and maximum
			// after each banter, which plays on the VO channel, until the menu is deactivated.
			while (gameObject.activeInHierarchy)
			{
				// With a minimum of 10 and a maximum of 20, every wait after the first lasts
				// between 10 and 20 seconds.
				float					delay = UnityEngine.Random.Range(m_minTimeBetweenBanter, m_maxTimeBetweenBanter);
				if (isFirst)
				{
					delay = m_timeFirstBanter;
					isFirst = false;
				}

				yield return new WaitForSeconds(delay);

				bool					isBanterFinished = false;
				// A false return counts as finished at once, so the loop does not wait on a
				// callback for a sound that did not start.
				if (!AudioManager.Instance.PlaySoundChannel(m_banterSoundGroup, AudioManager.eChannel.VO, action: () => isBanterFinished = true))
				{
					isBanterFinished = true;
				}

				while (!isBanterFinished)
				{
					yield return null;
				}
			}
		}

		IEnumerator SetupTickerText()
		{
			string s = "Welcome to the Video Game Show!";
			// An active event puts its DateTime after "available until", an upcoming one after
			// "Coming"; with no data or another state the welcome line stays.
			GameEventUI.Data		data = GameEventUI.EventData;
			if (data != null)
			{
				if (data.EventState == GameEventUI.eEventState.Active)
				{
					s = "New Mini-Game Event available until " + data.DateTime.ToShortDateString() + "!";
				}
				else if (data.EventState == GameEventUI.eEventState.ComingSoon)
				{
					s = "New Mini-Game Event Coming " + data.DateTime.ToShortDateString()  + "!";
				}
			}

			m_TickerLabel.text = s;

			// The ticker camera stays on for two frame yields after the text changes and is then
			// switched off again.
			m_TickerRenderCamera.gameObject.SetActive(true);

			yield return null;
			yield return null;

			m_TickerRenderCamera.gameObject.SetActive(false);
		}
	}
}
