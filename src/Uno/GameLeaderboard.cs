/*
 * Fills a fixed set of leaderboard rows for one game, either from the local high scores kept by
 * GameScoreManager or from a separate online list. GatherScores switches to a new game and resets
 * the view to offline. GoToOnline and GoToOffline flip the mode. Each of these redraws all rows
 * through PopulateScores, which also rewrites the title.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Uno
{
	public class GameLeaderboard : MonoBehaviour
	{
		const string kOfflineTitle = "Local High Scores";
		const string kOnlineTitle = " High Scores";

		[Header("Leaderboard UI")]
		[SerializeField] TextMeshProUGUI 			m_TitleText;
		[SerializeField] LeaderboardCell[]			m_LeaderboardCells;
		
		string									m_GameId;
		
		bool 									m_ShowingOnline;
		bool 									m_leaderboardResultAvail;
		bool 									m_leaderboardResultAvailA;

		bool 									m_closed;

		List<ScoreData>							m_OnlineScores;

		public bool IsShowingOnline { get { return m_ShowingOnline; } }

		public void GatherScores(string gameId)
		{
			// Asking again for the game already shown returns at once, so the current mode and
			// rows stay as they are.
			if (gameId == m_GameId)
				return;

			m_ShowingOnline = false;
			// A new game starts offline with an empty online list, so switching online before
			// anything is added to this list hides every row.
			m_OnlineScores = new List<ScoreData>();
			
			m_leaderboardResultAvail = false;
			m_leaderboardResultAvailA = false;

			m_GameId = gameId;

			PopulateScores();
		}

		public void GoToOnline()
		{
			m_ShowingOnline = true;

			PopulateScores();
		}

		public void GoToOffline()
		{
			m_ShowingOnline = false;
			PopulateScores();
		}

		void Update()
		{
		}

		void OnDestroy()
		{
			m_closed = true;
		}

		/// <summary>
		/// Fills each cell from the current list, hides cells beyond its length and writes the
		/// title for the current mode; offline shows the local high scores of the game.
		/// </summary>
		void PopulateScores()
		{
			List<ScoreData> leaderboard = null;
			if (m_ShowingOnline)
			{
				leaderboard = m_OnlineScores;
				m_TitleText.text = m_GameId + kOnlineTitle;
			}
			else
			{
				m_TitleText.text = kOfflineTitle;
				GameScoreData localScores;
				// A game with no local entry leaves leaderboard null, and the loop below then
				// hides every cell.
				if (GameScoreManager.Instance.scores.TryGetValue(m_GameId, out localScores))
				{
					leaderboard = localScores.scores;
				}
			}

			string UserName = "";

			for (int i = 0; i < m_LeaderboardCells.Length; ++i)
			{
				if (leaderboard != null && i < leaderboard.Count)
				{
					// Positions are zero-based, so a score at position 0 is shown as place 1.
					m_LeaderboardCells[i].Place.text = (leaderboard[i].position+1).ToString();
					m_LeaderboardCells[i].Name.text = leaderboard[i].player;
					m_LeaderboardCells[i].Score.text = leaderboard[i].score.ToString();

					// Colours change only in online mode: rows turn yellow when the player equals
					// UserName and white otherwise, while offline rows keep whatever colour they
					// were last given.
					if (m_ShowingOnline)
					{
						if (leaderboard[i].player.Equals(UserName))
						{
							m_LeaderboardCells[i].Name.color = Color.yellow;
							m_LeaderboardCells[i].Place.color = Color.yellow; 
							m_LeaderboardCells[i].Score.color = Color.yellow;
						}
						else
						{
							m_LeaderboardCells[i].Name.color = Color.white;
							m_LeaderboardCells[i].Place.color = Color.white;
							m_LeaderboardCells[i].Score.color = Color.white;
						}
					}

					m_LeaderboardCells[i].gameObject.SetActive (true);
				}
				else
				{
					m_LeaderboardCells[i].gameObject.SetActive (false);
				}

			}
		}
	}
}
