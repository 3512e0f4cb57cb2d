/*
 * Keeps per-game high score tables keyed by game id, filled from PlayerPrefs in Initialize.
 * EvaluateGameDataScore tags a new score with the current player's name and merges it into its
 * table. It keeps the best m_MaxScoreCount, renumbers positions and saves every table through
 * Save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class GameScoreManager : ManagerBase
    {
        [SerializeField]
        private bool m_forceDefault = true;

		[SerializeField]
		public static string m_playerPrefsName = "UnoGameScore";

        [SerializeField]
		public static string m_pathname = "Uno/Data/Scores/";

        [SerializeField]
        private string m_filename = "Uno/Data/Scores/";

        [SerializeField]
        private int m_MaxScoreCount = 5;

        public static GameScoreManager Instance
        {
            get { return ServiceLocator.Inst != null ? ServiceLocator.Inst.GetManager<GameScoreManager>() : null; }
        }

        public Dictionary<string, GameScoreData> scores { get; set; }

        /// <summary>
        /// Loads the saved tables from PlayerPrefs.
        /// </summary>
        public override IEnumerator Initialize()
        {
            scores = new Dictionary<string, GameScoreData>();
            GameScoreDataList data = new GameScoreDataList();
            Data.LoadPlayerPrefs<GameScoreDataList>(m_playerPrefsName, ref data);
            foreach (GameScoreData gameData in data.data)
            {
                scores[gameData.id] = gameData;
            }
            yield break;
        }

        public void Save()
        {
            GameScoreDataList data = new GameScoreDataList();

            foreach (string id in scores.Keys)
            {
              data.data.Add(scores[id]);
            }

			Data.SavePlayerPrefs<GameScoreDataList>(m_playerPrefsName, ref data);
        }

        public List<ScoreData> EvaluateGameDataScore(string id, ScoreData score)
        {
            List<ScoreData> data;

            string playerName = GameDirector.Instance.player == null ? "" : GameDirector.Instance.player.data.name;
            // Falls back to "Player" when there is no player or the name is empty; the caller's
            // ScoreData object itself is changed.
            score.player = string.IsNullOrEmpty(playerName) ? "Player" : playerName;

            if (scores.ContainsKey(id))
            {
                data = scores[id].scores;

                data.Add(score);

                // Sorts highest first; List.Sort is unstable, so equal scores may swap order.
                data.Sort(delegate(ScoreData x, ScoreData y)
                {
                    return y.score.CompareTo(x.score);
                });

                // A table of 900, 700, 500, 300, 100 plus 600 grows to six entries, and the 100 is
                // dropped. A score below a full table is dropped itself, so callers can check
                // whether it is in the returned list.
                while (data.Count > m_MaxScoreCount)
                {
                    data.RemoveAt(data.Count - 1);
                }
            }
            else
            {
                // A new id starts a table holding only this score, which gets position 0.
                GameScoreData gameData = new GameScoreData();
                gameData.id = id;
                gameData.scores = new List<ScoreData>();
                gameData.scores.Add(score);
                scores[id] = gameData;

                data = gameData.scores;
            }

            for (int i = 0; i < data.Count; ++i)
            {
                // Positions are 0-based ranks, so the 600 above gets position 2.
                data[i].position = i;
            }

            Save();

            return data;
        }

		[System.Serializable]
		public class GameScoreDataList
		{
           public List<GameScoreData> data = new List<GameScoreData>();
		}
    }
}
