/*
 * Screen controller that opens a GameLeaderboard for the game id passed to OnShow and lets button
 * 2 toggle it between local and online scores.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

namespace Uno
{
	[RequireComponent(typeof(GameLeaderboard))]
	public class LeaderboardUI : MonoBehaviour
	{
		const string kOfflinePrompt = "Local";
		const string kOnlinePrompt = "Online";

		[Header("Leaderboard UI")]
		[SerializeField] TextMeshProUGUI 			m_PromptText;

		string										m_GameId;

		public void OnShow(object parameter)
		{
			// OnShow and OnClose must be paired, or the InputEvent subscription outlives the
			// screen; the parameter must be a string, as the cast throws otherwise.
			SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnButtonPress);

			m_GameId = (string)parameter;

			GetComponent<GameLeaderboard>().GatherScores(m_GameId);
		}

		public void OnClose()
		{
			SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnButtonPress);
		}

		private void OnButtonPress(InputEvent inputEvent)
		{
			// Only the press state of button 2 toggles; the prompt then names the other mode, the
			// one the next press switches to.
			if (inputEvent.id == InputEvent.eID.BUTTON_2 && inputEvent.control.cast<Button>().state == Button.eState.PRESSED)
			{
				GameLeaderboard leaderboard = GetComponent<GameLeaderboard>();
				if (leaderboard.IsShowingOnline)
				{
					leaderboard.GoToOffline();
					m_PromptText.text = kOnlinePrompt;
				}
				else
				{
					leaderboard.GoToOnline();
					m_PromptText.text = kOfflinePrompt;
				}
			}
		}

	}
}
