/*
 * Plays the post-game results screen as one coroutine, started by the "InitializeGame" signal. It
 * fills the leaderboard rows, then counts the player's game score up through the results mode's
 * goal thresholds. Each goal reached lights a Star and adds that goal's reward to the player's
 * game economy and to the chest's coin target. After the chest finishes counting, it hands out
 * item rewards and folds the game score and economy into the session totals. It then plays avatar,
 * audience and host reactions chosen by the number of goals reached, and emits "GameOver". Update
 * mirrors the counted score and money to text every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;
using DG.Tweening;

namespace Uno
{
    public class ResultsControl : MonoBehaviour
    {
        /// <summary>
        /// Pairs a goal meter with its reward display; Initialize has to run first, because the
        /// goal meter ignores fill updates unless it is active.
        /// </summary>
        [System.Serializable]
        public class Star
        {
            [SerializeField] ScoreMeterGoal m_goal = default;
            [SerializeField] ScoreMeterEconomy m_economy = default;

            public int reward { set { m_economy.economy = value; } }

            public void Initialize()
            {
                m_goal.state = ScoreMeterGoal.eState.ACTIVE;
                m_economy.state = ScoreMeterEconomy.eState.IDLE;
            }

            public void Increase(float value)
            {
                m_goal.UpdateMeter(value);
            }

            public void GoalReached()
            {
                m_economy.Activate();
                m_goal.Reached();
            }
        }

        /// <summary>
        /// One leaderboard row of name, place and score text.
        /// </summary>
        [System.Serializable]
        public class Leaderboard
        {
            [SerializeField] TextMeshProUGUI m_name = null;
            [SerializeField] TextMeshProUGUI m_place = null;
            [SerializeField] TextMeshProUGUI m_score = null;

            public void Initialize(ScoreData scoreData)
            {
                m_name.text = scoreData.player;
                // position is zero-based, so the top entry shows as 1.
                m_place.text = (scoreData.position + 1).ToString();
                m_score.text = scoreData.score.ToString();
            }

            internal void Clear()
            {
                m_name.text = string.Empty;
                m_place.text = string.Empty;
                m_score.text = string.Empty;
            }
        }

        /// <summary>
        /// Sound and avatar-state names for one outcome. The entry at index n is used when n goals
        /// were met, so the array needs one more entry than the largest goal count.
        /// </summary>
        [System.Serializable]
        public class Reaction
        {
            [SerializeField] public string m_host = default;
            [SerializeField] public string m_hostGame = default;
            [SerializeField] public string m_audience = default;
            [SerializeField] public string m_avatar = default;
        }

        [SerializeField] CharacterController m_avatar = default;
        [SerializeField] TextMeshPro m_scoreText = null;
        [SerializeField] TextMeshPro m_economyText = null;
        [SerializeField] Renderer m_highScore = null;
        [SerializeField] GameObject m_previousScore = null;
        [SerializeField] ResultsChest m_chest = null;

        [Header("Stars / Goals / Rewards")]
        [SerializeField] Star[] m_stars = default;

        [Header("Leaderboards")]
        [SerializeField] Leaderboard[] m_leaderboards = default;

        [Header("Avatar and Host reactions")]
        [SerializeField] Reaction[] m_reactions = default;

        ScoreMeter.Data m_scoreMeterData = default;
        ScoreMeterGoal.Data[] m_scoreMeterGoalData = default;
        /// <summary>
        /// Money the player had before this game; the displayed total adds the chest's counted
        /// coins on top.
        /// </summary>
        int m_economy = 0;
        /// <summary>
        /// The score as counted up on screen; it never exceeds the player's game score.
        /// </summary>
        float m_score = 0.0f;

        //=======================================================================
        void Awake()
        {
            SignalManager.Instance.SubscribeToSignal("InitializeGame", InitializeGame);
        }

        //=======================================================================
        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("InitializeGame", InitializeGame);
        }

        //=======================================================================
        void InitializeGame()
        {
            StartCoroutine(Sequence());
        }

        //=======================================================================
        IEnumerator Sequence()
        {
            GameDirector gameDirector = GameDirector.Instance;
            GamePlayer player = gameDirector.session.mode.player;
            // The game economy is rebuilt from zero by adding each reached goal's reward during
            // the count-up.
            player.gameEconomy = 0;

            ScoreData scoreData = new ScoreData()
            {
                player = player.data.name,
                score = player.gameScore
            };

            List<ScoreData> scores = null;
            // Leaderboard scores exist only when the session has a game mode; without one, the
            // rows keep their previous text and the high-score check is skipped.
            if (gameDirector.session.gameMode != null)
            {
                scores = GameScoreManager.Instance.EvaluateGameDataScore(gameDirector.session.gameMode.id, scoreData);
            }

            if (scores != null)
            {
                for (int i = 0; i < m_leaderboards.Length; i++)
                {
                    if (i < scores.Count)
                    {
                        m_leaderboards[i].Initialize(scores[i]);
                    }
                    else
                    {
                        // Rows past the returned entries are blanked; for example, three rows and
                        // two scores clear the third row.
                        m_leaderboards[i].Clear();
                    }
                }
            }

            // Display Previous Player Score -------------------------------
            if (gameDirector.session.playerIndex > 0)
            {
                int prevPlayerScore = gameDirector.session.players[gameDirector.session.playerIndex - 1].gameScore;
                m_previousScore.SetActive(true);
                m_previousScore.GetComponent<TextMeshPro>().text = "Previous:" + prevPlayerScore.ToString();
            }

            NotificationUI.TryShowNotifications(player);

            yield return null;

            m_score = 0.0f;
            m_economy = player.sessionEconomy;

            GameResultsMode resultsMode = (GameResultsMode)gameDirector.session.mode;
            m_scoreMeterData = resultsMode.scoreMeterData;
            m_scoreMeterGoalData = resultsMode.scoreMeterGoalData;

            // Without a current GameRewardMaster, or without this component on it, star counting
            // for rewards is skipped.
            StarsInGameReward starsInGameReward = GameRewardMaster.Current ? GameRewardMaster.Current.gameObject.GetComponent<StarsInGameReward>() : null;

            // Create stars and rewards
            if (starsInGameReward)
            {
                starsInGameReward.SetScoreMeterData(m_scoreMeterGoalData);

                //Master: update star amount for game and episode reward rewards.
                if (player.type == GamePlayer.eType.MASTER)
                {
                    var numStarsEarned = 0;
                    // A master player earns one star per goal whose score the game score meets or
                    // passes; goals of 1000, 2500 and 4000 with 3000 points give two stars.
                    foreach (var scoreGoal in m_scoreMeterGoalData)
                    {
                        if(player.gameScore >= scoreGoal.score)
                        {
                            numStarsEarned++;
                            starsInGameReward.OnStarEarned(); //play score anticipation sound
                        }
                    }

                    GameRewardMaster.Current.Game.SetStarCountForPlayer(player, numStarsEarned);
                }
            }

            int goalCount = m_scoreMeterGoalData.Length;
            // Initialize stars ---------------------------------
            int starIndex = 0;
            // m_stars needs at least as many entries as there are goals.
            for (int i = 0; i < goalCount; i++)
            {
                m_stars[i].Initialize();
                m_stars[i].reward = m_scoreMeterGoalData[i].reward;
            }

            // Wait for meter to light & economy
            yield return new WaitForSeconds(1.0f);

            // The chest opens only when the score strictly beats the first goal. It starts from
            // the pre-game money, and the coroutine waits while the chest is still entering.
            if (player.gameScore > m_scoreMeterGoalData[0].score)
            {
                m_chest.economy = m_economy;
                m_chest.Open();

                while (m_chest.state == ResultsChest.eState.ENTER)
                {
                    yield return null;
                }
            }

            yield return new WaitForSeconds(1.0f);

            int scoreIncrement = m_scoreMeterGoalData[starIndex].score - (int)m_score;
            // Counting speed is the points to the next goal per second, but never below 1000 per
            // second. A 2500-point gap therefore counts at 2500/s for one second, and a 400-point
            // gap at 1000/s for 0.4 s.
            scoreIncrement = Mathf.Max(scoreIncrement, 1000);
            AudioManager.Instance.PlaySound("SFX_StarRise");
            while (m_score < player.gameScore)
            {
                m_score = Mathf.Clamp(m_score + Time.deltaTime * scoreIncrement, 0, player.gameScore);

                if (starIndex < goalCount)
                {
                    // This is the fill fraction of the current star's segment. With goals at 1000
                    // and 2500 and m_score at 1600 on the second star, it is (1600 - 1000) / 1500
                    // = 0.4.
                    float value = starIndex == 0 ? m_score : m_score - m_scoreMeterGoalData[starIndex - 1].score;
                    float controlValue = starIndex == 0 ? m_scoreMeterGoalData[starIndex].score :
                        m_scoreMeterGoalData[starIndex].score - m_scoreMeterGoalData[starIndex - 1].score;
                    m_stars[starIndex].Increase(value / controlValue);
                }

                // Check if a goal has been meet
                if (starIndex < goalCount && m_scoreMeterGoalData[starIndex].score <= m_score)
                {
                    // Snapping to the goal undoes this frame's overshoot, so the counter shows the
                    // exact threshold while the star animates. A final score equal to a goal still
                    // reaches it because the test is <=.
                    m_score = m_scoreMeterGoalData[starIndex].score;
                    AudioManager.Instance.StopSound("SFX_StarRise");

                    // Execute goal reached animation
                    m_stars[starIndex].GoalReached();

                    // Wait for goal animation.
                    yield return new WaitForSeconds(1.0f);

                    // Add reward to player accumulator
                    player.gameEconomy += m_scoreMeterGoalData[starIndex].reward;
                    m_chest.targetCoins = player.gameEconomy;

                    starIndex++;
                    // After the last goal, the final stretch runs up to the player's own game
                    // score.
                    scoreIncrement = starIndex < goalCount ?
                        m_scoreMeterGoalData[starIndex].score - (int)m_score :
                        player.gameScore - (int)m_score;
                    scoreIncrement = Mathf.Max(scoreIncrement, 1000);

                    AudioManager.Instance.PlaySound("SFX_StarRise");
                }

                yield return null;
            }
            AudioManager.Instance.StopSound("SFX_StarRise");

            // Check high score
            if (scores != null && player.gameScore >= scores[0].score)
            {
                // Meeting the score of the first returned entry counts as a high score.
                AudioManager.Instance.PlaySound("SFX_HighScore");
                m_highScore.gameObject.SetActive(true);
            }

            yield return new WaitForSeconds(0.5f);

            // Wait for counting to end
            while (m_chest.state == ResultsChest.eState.COINS)
            {
                yield return null;
            }

            // Give any item rewards
            RewardPopUpUI.DialogType = RewardPopUpUI.eDialogType.ResultScreen;
            SignalManager.Instance.EmitSignal("GiveGameRewards", player);
            yield return null; //wait a frame so GiveGameRewards can establish a RewardPopUpUI before we set the DialogType to default.
            RewardPopUpUI.DialogType = RewardPopUpUI.eDialogType.Default;

            m_chest.Close();

            // Session totals are updated only after the count-up, once the game economy holds
            // every reached reward.
            player.sessionScore += player.gameScore;
            player.sessionEconomy += player.gameEconomy;

            // Give Penalties to non participants.
            if (gameDirector.session.type == SessionBase.eType.EPISODE)
            {
                for (int i = 0; i < gameDirector.session.players.Count; i++)
                {
                    // In an episode, each NPC player's game score and economy are also added to
                    // its session totals.
                    if (gameDirector.session.players[i].type == GamePlayer.eType.NPC)
                    {
                        gameDirector.session.players[i].sessionScore += gameDirector.session.players[i].gameScore;
                        gameDirector.session.players[i].sessionEconomy += gameDirector.session.players[i].gameEconomy;
                    }
                }
            }

            // starIndex now equals the number of goals reached, from 0 up to the goal count, and
            // selects the reaction set.
            string avatar = m_reactions[starIndex].m_avatar;
            m_avatar.SetState(avatar);

            string audience = m_reactions[starIndex].m_audience;
            AudioManager.Instance.PlaySound(audience);

            yield return new WaitForSeconds(0.5f);

            // When the game-specific host line exists it is picked with a 75% chance; otherwise
            // the general host line plays.
            string host = AudioManager.Instance.SoundExists(m_reactions[starIndex].m_hostGame) && Random.value <= 0.75f ?
                m_reactions[starIndex].m_hostGame : m_reactions[starIndex].m_host;
            // Yielding the returned value makes this coroutine wait for it to complete before the
            // pause and "GameOver".
            yield return AudioManager.Instance.PlaySoundWaitCoroutine(host);

            yield return new WaitForSeconds(0.5f);

            SignalManager.Instance.EmitSignal("GameOver");
        }

        void Update()
        {
            m_scoreText.text = ((int)m_score).ToString();
            // The money shown is the pre-game economy plus whatever the chest has counted so far.
            m_economyText.text = "$" + (m_economy + m_chest.coins).ToString();
        }
    }
}
