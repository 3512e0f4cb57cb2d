/*
 * Holds the local player profiles and stores them in one save file under the persistent data path.
 * Initialize reads the saved GamePlayer.Data list and wraps each entry as a USER player. If
 * nothing was read, it creates one profile and saves it at once. Save writes every player's data
 * back in list order. The class also offers temporary players that are never added to the list,
 * and helpers that rank players by score.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class PlayerManager : ManagerBase
    {
        public static string FullSaveFilePath { get { return Application.persistentDataPath + "/UnoGamePlayer.json"; } }
        
        public static PlayerManager Instance { get { return ServiceLocator.Inst != null ? ServiceLocator.Inst.GetManager<PlayerManager>() : null; } }

        [SerializeField] bool m_TestDailyReward;
        [SerializeField] double m_TestLastLoginDayOffset;
        [SerializeField] int m_TestConsecutiveLoginDays;

        [SerializeField] bool m_TestYearlyReward;

        public List<GamePlayer> players { get; set; }

        /// <summary>
        /// Loads the saved profiles; on a first run one new profile is created and saved.
        /// </summary>
        public override IEnumerator Initialize()
        {
            players = new List<GamePlayer>();
            GamePlayerDataList playerData = new GamePlayerDataList();
            Data.Load(FullSaveFilePath, ref playerData);
            foreach (GamePlayer.Data data in playerData.data)
            {
                players.Add(new GamePlayer { data = data, type = GamePlayer.eType.USER });
            }
            // When the load yields no entries, a first run gets one new USER profile, and it is
            // written out immediately.
            if (players.Count == 0)
            {
                CreateNewPlayer().type = GamePlayer.eType.USER;
                Save();
            }
            yield break;
        }

        [Serializable]
        public class GamePlayerDataList
        {
            public List<GamePlayer.Data> data = new List<GamePlayer.Data>();
        }

        public void Save()
        {
            PlayerManager.GamePlayerDataList playerData = new PlayerManager.GamePlayerDataList();
            // Data is written in list order, so a player's index from GetIndexOfGamePlayer matches
            // its entry's position in the saved list.
            for (int i = 0; i < players.Count; i++)
            {
                var item = players[i];
                playerData.data.Add(item.data);
            }
            Data.Save(PlayerManager.FullSaveFilePath, playerData, true);
        }

        public GamePlayer CreateNewPlayer()
        {
            GamePlayer player = new GamePlayer();
            player.data = new GamePlayer.Data();
            // The creation time is stored as a UTC DateTime in its ToBinary form.
            player.data.m_CreationDate = DateTime.UtcNow.ToBinary();
            players.Add(player);
            return player;
        }

        /// <summary>
        /// Uses the same data setup as CreateNewPlayer, but the player is not added to players, so
        /// Save never writes it.
        /// </summary>
        public static GamePlayer CreateTemporaryPlayer()
        {
            GamePlayer player = new GamePlayer();
            player.data = new GamePlayer.Data();
            player.data.m_CreationDate = DateTime.UtcNow.ToBinary();
            return player;
        }

        /// <summary>
        /// Returns -1 when no list entry matches, e.g. for a player made by CreateTemporaryPlayer.
        /// </summary>
        public int GetIndexOfGamePlayer(GamePlayer gamePlayer)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (gamePlayer == players[i])
                {
                    return i;
                }
            }
            return -1;
        }

        public struct ScoreRank
        {
            public int playerIndex;
            public int score;
        };

        /// <summary>
        /// rank[k] is the index of the player in place k, highest score first; e.g. scores [10, 30,
        /// 20] give rank [1, 2, 0]. List.Sort is not stable, so tied players may come out in either
        /// order.
        /// </summary>
        public static void RankPlayers(int[] scores, out int[] rank)
        {
            List<ScoreRank> playerRank = new List<ScoreRank>();

            for (int i = 0; i < scores.Length; ++i)
            {
                ScoreRank iRank;
                iRank.playerIndex = i;
                iRank.score = scores[i];
                playerRank.Add(iRank);
            }

            playerRank.Sort((s1, s2) => s2.score.CompareTo(s1.score));

            rank = new int[scores.Length];
            for (int i = 0; i< scores.Length; ++i)
            {
                rank[i] = playerRank[i].playerIndex;
            }
        }

        /// <summary>
        /// Sorts the caller's list in place by descending score, with the same tie behaviour as the
        /// overload above.
        /// </summary>
        public static void RankPlayers(ref List<ScoreRank> playerRank)
        {
            playerRank.Sort((s1, s2) => s2.score.CompareTo(s1.score));
        }
    }
}
