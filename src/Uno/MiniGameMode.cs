/*
 * Runs a minigame as a mode: activation zeroes the player's game score and economy and listens for
 * score and economy signals, and deactivation stops listening. In episode sessions, each NPC also
 * gets a random score between the first and last score-meter goals. Next always returns false, so
 * this mode never advances itself.
 */
using UnityEngine;

namespace Uno {
    /// <summary>
    /// A mode element for playing a minigame. 
    /// </summary>
    public class MiniGameMode : ModeBase {

        public static readonly string kID = "Game";

        public MiniGameMode() : base(eType.GAME) {

        }

        public override void Restart() {
            player.gameScore = 0;
            player.gameEconomy = 0;
        }
        public override void Activate() {
            player.gameScore = 0;
            player.gameEconomy = 0;

            // Each subscription here is removed in Deactivate, so Activate and Deactivate must be
            // called in pairs.
            SignalManager.Instance.SubscribeToSignal<int>("SetScore", SetScore);
            SignalManager.Instance.SubscribeToSignal<int>("AddGameEconomy", AddGameEconomy);
            SignalManager.Instance.SubscribeToSignal<int>("SetGameEconomy", SetGameEconomy);
            if(session.type == SessionBase.eType.EPISODE) {
                for(int i = 0; i < session.players.Count; ++i) {
                    if(session.players[i].type != GamePlayer.eType.NPC) continue;
                    GameDefinition gameData = session.mode.sequenceStepData as GameDefinition;
                    if(gameData != null) {
                        // Lerps from the first goal's score toward the last goal's score by a
                        // random fraction between 0.2 and 0.5. With goals of 100 and 500 and a
                        // fraction of 0.25, an NPC gets 200. The goal array must not be empty.
                        int score = (int)Mathf.Lerp(gameData.ScoreMeterGoalData[0].score, gameData.ScoreMeterGoalData[gameData.ScoreMeterGoalData.Length - 1].score, Random.Range(0.2f, 0.5f));
                        session.players[i].gameScore = score;
                    }
                }
            }
        }

        public override void Deactivate() {
            SignalManager.Instance.UnsubscribeToSignal<int>("SetScore", SetScore);
            SignalManager.Instance.UnsubscribeToSignal<int>("AddGameEconomy", AddGameEconomy);
            SignalManager.Instance.UnsubscribeToSignal<int>("SetGameEconomy", SetGameEconomy);
        }

        public override bool Next() {
            return false;
        }

        void AddScore(int value) {
            player.gameScore += value;
        }

        void SetScore(int value) {
            player.gameScore = value;
        }

        void AddGameEconomy(int economy) {
            player.gameEconomy += economy;
        }

        void SetGameEconomy(int economy) {
            player.gameEconomy = economy;
        }

        public static MiniGameMode Creator() {
            MiniGameMode mode = new MiniGameMode();
            return mode;
        }
    }
}
