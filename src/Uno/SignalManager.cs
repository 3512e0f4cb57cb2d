/*
 * Defines the game's named event channels and registers each one with a typed signal object. The
 * constants give the string keys, and the protected constructor passes each key, with a new
 * SKSignal whose generic arguments fix what that event carries, to the inherited AddSignal. The
 * single shared manager is built lazily by the Instance getter, so all registrations run on first
 * access and every caller shares one set of signals. Code that raises or handles an event should
 * use the constant rather than a literal, with the same payload types as in the constructor.
 */
using UnityEngine;
using SKGeneric;
using SKSignals;
using Avatar;

namespace Uno
{
    public class SignalManager : SKSignals.SKSignalManager
    {
        /// <summary>
        /// Startup names; in the constructor only ManagerInitialized takes a type argument, a
        /// ManagerBase, and the rest carry nothing.
        /// </summary>
        public const string kManagerInitialized     = "ManagerInitialized";
        public const string kGlobalsInitialized     = "GlobalsInitialized"; 
        public const string kInitializeApp          = "InitializeApp";
        public const string kInitializeGame         = "InitializeGame";
        public const string kInitializeCore         = "InitializeCore";

        /// <summary>
        /// Game lifecycle names, all registered in the constructor without a payload.
        /// </summary>
        public const string kInstructionsUp         = "InstructionsUp";
        public const string kStartGame              = "StartGame"; 
        public const string kGameOver               = "GameOver";
        public const string kStopGame               = "StopGame";
        public const string kPauseGame              = "PauseGame";
        public const string kUnpauseGame            = "UnpauseGame";
        public const string kExitGame               = "ExitGame";

        //Score
        public const string kAddToScore             = "AddToScore";
        /// <summary>
        /// The plain score pair carries an int, while the T5 pair carries a T5_ScoreEvent.
        /// </summary>
        public const string kSetScore               = "SetScore";
        public const string kT5AddToScore           = "T5AddToScore";
        public const string kT5SetScore             = "T5SetScore";

        // Economy Events
        public const string kAddGameEconomy         = "AddGameEconomy";
        /// <summary>
        /// kPlayerEconomyChange carries a GamePlayer and an int, the other two an int. Its string
        /// value keeps the k prefix, which does not matter as long as callers use the constant,
        /// since only the value is used as the key.
        /// </summary>
        public const string kSetGameEconomy         = "SetGameEconomy";
        public const string kPlayerEconomyChange    = "kPlayerEconomyChange";



        // Scene Management
        public const string kLoadNextScene          = "LoadNextScene";
        /// <summary>
        /// Scene loading requests, both without a payload.
        /// </summary>
        public const string kLoadMainMenu           = "LoadMainMenu";

        // Countdown Events
        public const string kCountdownEnter         = "CountdownEnter";         
        /// <summary>
        /// Countdown and scoreboard enter/complete pairs, all payload-free.
        /// </summary>
        public const string kCountdownComplete      = "CountdownComplete";

        public const string kScoreboardEnter        = "ScoreboardEnter";
        public const string kScoreboardComplete     = "ScoreboardComplete";

        /// <summary>
        /// Fade requests and their completion notices, none of which carry a value.
        /// </summary>
        public const string kFadeOut                = "FadeOut";
        public const string kFadeIn                 = "FadeIn";
        public const string kFadeOutComplete        = "FadeOutComplete";
        public const string kFadeInComplete         = "FadeInComplete";

        // Timer Events
        public const string kStartTimer             = "StartTimer";
        public const string kStopTimer              = "StopTimer";
        public const string kDoneTimer              = "DoneTimer";
        public const string kAddTime                = "AddTime"; // a float containing the time in seconds
        /// <summary>
        /// Like kPlayerEconomyChange and kHideInstructions, this value starts with k; code using
        /// the constant is unaffected.
        /// </summary>
        public const string kTimerAnim              = "kTimerAnim";

        // Instructions
        public const string kHideInstructions       = "kHideInstructions";
        
        /// <summary>
        /// BeginGame and TimerUp carry nothing, while FinalTime carries a string.
        /// </summary>
        public const string kBeginGame              = "BeginGame";
        public const string kTimerUp                = "TimerUp";
        public const string kFinalTime              = "FinalTime";

        //Moment Events
        public const string kStartCounter           = "StartCounter";
        public const string kStopCounter            = "StopCounter";
        public const string kEndCounter             = "EndCounter";
        /// <summary>
        /// AddCounter is the only counter event with a payload, a float; the other five carry
        /// nothing.
        /// </summary>
        public const string kAddCounter             = "AddCounter";
        public const string kCounterWarning         = "CounterWarning";
        public const string kCounterComplete        = "CounterComplete";

        //Scoreboard Events
        public const string kRecordScore            = "RecordScore"; // This is no longer used
        /// <summary>
        /// Carries a GamePlayer and an int, in that order.
        /// </summary>
        public const string kRecordStarsEarned      = "RecordStarsEarned";

        //Episode Selector
        public const string kEpisodeSelector        = "EpisodeSelector";
        /// <summary>
        /// EpisodeStarsEarned carries an int, whereas EpisodeSelector carries nothing.
        /// </summary>
        public const string kEpisodeStarsEarned     = "EpisodeStarsEarned";
      
        //Episode Play Flow
        public const string kEpisodeEvent           = "EpisodeEvent"; // This is a string

        public const string kEpisodeState           = "EpisodeState"; // this is a string
        //Dialog Events
        public const string kVODialogEvent          = "VODialogEvent";
        /// <summary>
        /// Both dialog names carry a VODialogObject.AnimationEvent.
        /// </summary>
        public const string kStopVODialogEvent      = "StopVODialogEvent";

        //CustomizeEvents
        public const string kOwnableItemStateChanged = "OwnableItemStateChanged";

        //Notification Events
        public const string kNotificationsComplete  = "NotificationsComplete";

        //Camera Effects Events
        public const string kEndTemporaryCameraFilter = "EndTemporaryCameraFilter";

        //Reward Events
        public const string kInitializeRewardObjects = "InitializeRewardObjects";
        /// <summary>
        /// Episode and game tracking come in start, give and stop triples: start carries the
        /// definition, give carries a GamePlayer, and stop carries nothing.
        /// </summary>
        public const string kStartTrackingEpisode = "StartTrackingEpisode";
        public const string kGiveEpisodeRewards = "GiveEpisodeRewards";
        public const string kStopTrackingEpisode = "StopTrackingEpisode";

        public const string kStartTrackingGame = "StartTrackingGame";
        public const string kGiveGameRewards = "GiveGameRewards";
        public const string kStopTrackingGame = "StopTrackingGame";

        /// <summary>
        /// The completed multiplayer game carries an int, while both daily reward names carry a
        /// GamePlayer.
        /// </summary>
        public const string kMultiPlayerGameCompleted = "MultiPlayerGameCompleted";
        public const string kGiveDailyReward = "GiveDailyReward";
        public const string kDailyRewardComplete = "DailyRewardComplete";

        //Game Event UI
        public const string kGameEventUIComplete = "GameEventUIComplete";

        //Reward Pop up Events
        public const string kClearRewardPopUps       = "ClearRewardPopUps";
        /// <summary>
        /// Reward pop-up clear and complete names, both payload-free.
        /// </summary>
        public const string kRewardPopUpsComplete    = "RewardPopUpsComplete";

        //Input Event
        public const string kInputEvent              = "InputEvent";
        /// <summary>
        /// ItemEquipped carries nothing, while InputEvent carries an InputEvent.
        /// </summary>
        public const string kItemEquipped            = "ItemEquipped";

        //FSM Events
        public const string kFSMEventNext           = "FSMEventNext";
        /// <summary>
        /// Placement events are plain triggers with no payload.
        /// </summary>
        public const string k1stPlaceFSMEvent       = "1stPlaceFSMEvent";
        public const string k2ndPlaceFSMEvent       = "2ndPlaceFSMEvent";
        public const string k3rdPlaceFSMEvent       = "3rdPlaceFSMEvent";

        //Gameplay
        public const string kTargetMissed           = "TargetMissed";
        /// <summary>
        /// Of the gameplay names, only kCombo carries a value, an int.
        /// </summary>
        public const string kPointsGained           = "PointsGained";
        public const string kStarEarned             = "StarEarned";
        public const string kPenalty                = "Penalty";
        public const string kCombo                  = "Combo"; // i.e., get one target after another
        public const string kBossDefeated           = "BossDefeated";

        // Help Screens
        public const string kHelpStart01            = "HelpStart01";
        /// <summary>
        /// Help screens come in numbered start/stop pairs from 01 to 06, each without a payload;
        /// adding a seventh needs two constants and two AddSignal calls.
        /// </summary>
        public const string kHelpStop01             = "HelpStop01";
        public const string kHelpStart02            = "HelpStart02";
        public const string kHelpStop02             = "HelpStop02";
        public const string kHelpStart03            = "HelpStart03";
        public const string kHelpStop03             = "HelpStop03";
        public const string kHelpStart04            = "HelpStart04";
        public const string kHelpStop04             = "HelpStop04";
        public const string kHelpStart05            = "HelpStart05";
        public const string kHelpStop05             = "HelpStop05";
        public const string kHelpStart06            = "HelpStart06";
        public const string kHelpStop06             = "HelpStop06";

        // Tilt Five
        public const string kT5PlayerDisconnected = "T5PlayerDisconnected";
        /// <summary>
        /// AllPlayersConnected carries nothing; disconnection, death and spawn each carry their own
        /// event type.
        /// </summary>
        public const string kT5AllPlayersConnected = "T5AllPlayersConnected";
        public const string kT5PlayerDeathEvent = "T5PlayerDeathEvent";
        public const string kT5PlayerSpawnEvent = "T5PlayerSpawnEvent";

        /// <summary>
        /// Backing field for Instance, protected so subclasses can read or set it.
        /// </summary>
        protected static SignalManager            s_instance = null;
        public static SignalManager Instance
        {
            get
            {
                // Built on first access, so every AddSignal call in the constructor runs then
                // rather than when the class loads.
                if(s_instance == null) s_instance = new SignalManager();
                return s_instance;
            }
        }
        /// <summary>
        /// Protected, so code outside the class hierarchy goes through Instance instead of
        /// constructing its own manager.
        /// </summary>
        protected SignalManager()
        {
            // Each call pairs a key from above with a fresh signal; the number of generic
            // arguments matches the number of values the event carries, here one ManagerBase.
            AddSignal<ManagerBase>(kManagerInitialized, new SKSignal<ManagerBase>());
            AddSignal(kGlobalsInitialized, new SKSignal());
            AddSignal(kInitializeApp, new SKSignal());
            AddSignal(kInitializeCore, new SKSignal());
            AddSignal(kInitializeGame, new SKSignal());

            // Lifecycle signals take the non-generic SKSignal, so raising them passes no data.
            AddSignal(kInstructionsUp, new SKSignal());
            AddSignal(kStartGame, new SKSignal());
            AddSignal(kGameOver, new SKSignal());
            AddSignal(kStopGame, new SKSignal());
            AddSignal(kPauseGame, new SKSignal());
            AddSignal(kUnpauseGame, new SKSignal());
            AddSignal(kExitGame, new SKSignal());

            // Scorboard Events
            AddSignal(kScoreboardEnter, new SKSignal());
            AddSignal(kScoreboardComplete, new SKSignal());

            // Fading Events
            AddSignal(kFadeOut, new SKSignal());
            // The four fade signals are registered as two requests followed by their two
            // completion notices.
            AddSignal(kFadeIn, new SKSignal());
            AddSignal(kFadeOutComplete, new SKSignal());
            AddSignal(kFadeInComplete, new SKSignal());

            // Scene Managment
            AddSignal(kLoadNextScene, new SKSignal());
            AddSignal(kLoadMainMenu, new SKSignal());

            AddSignal(kCountdownEnter, new SKSignal());
            AddSignal(kCountdownComplete, new SKSignal());

            AddSignal(kStartTimer, new SKSignal());
            AddSignal(kStopTimer, new SKSignal());
            AddSignal(kDoneTimer, new SKSignal());
            AddSignal(kTimerAnim, new SKSignal());

            AddSignal(kHideInstructions, new SKSignal());

            // The float is the time in seconds to add, as the constant's comment notes.
            AddSignal<float>(kAddTime, new SKSignal<float>());

            AddSignal(kBeginGame, new SKSignal());
            AddSignal(kTimerUp, new SKSignal());
            // Unlike the timer signals above, FinalTime delivers its value as a string.
            AddSignal<string>(kFinalTime, new SKSignal<string>());

            AddSignal(kStartCounter, new SKSignal());
            AddSignal(kStopCounter, new SKSignal());
            AddSignal(kEndCounter, new SKSignal());
            // The counter to add is passed as a float, matching AddTime above.
            AddSignal<float>(kAddCounter, new SKSignal<float>());
            AddSignal(kCounterWarning, new SKSignal());
            AddSignal(kCounterComplete, new SKSignal());

            // The argument order is GamePlayer first, then the int count.
            AddSignal<GamePlayer, int>(kRecordStarsEarned, new SKSignal<GamePlayer, int>());

            AddSignal(kEpisodeSelector, new SKSignal());
            AddSignal<int>(kEpisodeStarsEarned, new SKSignal<int>());

            // Both episode flow signals deliver a string, so handlers compare text rather than an
            // enum.
            AddSignal<string>(kEpisodeEvent, new SKSignal<string>());
            AddSignal<string>(kEpisodeState, new SKSignal<string>());
            // The dialog start and stop signals share one payload type,
            // VODialogObject.AnimationEvent.
            AddSignal<VODialogObject.AnimationEvent>(kVODialogEvent, new SKSignal<VODialogObject.AnimationEvent>());
            AddSignal<VODialogObject.AnimationEvent>(kStopVODialogEvent, new SKSignal<VODialogObject.AnimationEvent>());

            // ItemEvents
            AddSignal<GamePlayer, OwnableItem, OwnableItem.eState, OwnableItem.eState>(kOwnableItemStateChanged, new SKSignal<GamePlayer, OwnableItem, OwnableItem.eState, OwnableItem.eState>());

            // Reward System Events
            AddSignal(kInitializeRewardObjects, new SKSignal());
            // Tracking an episode starts with an EpisodeDefinition, and rewards go to a
            // GamePlayer.
            AddSignal<EpisodeDefinition>(kStartTrackingEpisode, new SKSignal<EpisodeDefinition>());
            AddSignal<GamePlayer>(kGiveEpisodeRewards, new SKSignal<GamePlayer>());
            AddSignal(kStopTrackingEpisode, new SKSignal());

            // The game tracking triple mirrors the episode one, with a GameDefinition in place of
            // the EpisodeDefinition.
            AddSignal<GameDefinition>(kStartTrackingGame, new SKSignal<GameDefinition>());
            AddSignal<GamePlayer>(kGiveGameRewards, new SKSignal<GamePlayer>());
            AddSignal(kStopTrackingGame, new SKSignal());
            // The completed multiplayer game reports a single int.
            AddSignal<int>(kMultiPlayerGameCompleted, new SKSignal<int>());

            // Notification Events
            AddSignal(kNotificationsComplete, new SKSignal());

            // Registered without a payload, so handlers only learn that the camera filter should
            // end.
            AddSignal(kEndTemporaryCameraFilter, new SKSignal());

            // Both daily reward signals name the GamePlayer involved.
            AddSignal<GamePlayer>(kGiveDailyReward, new SKSignal<GamePlayer>());
            AddSignal<GamePlayer>(kDailyRewardComplete, new SKSignal<GamePlayer>());

            // The only signal here with a bool payload.
            AddSignal<bool>(kGameEventUIComplete, new SKSignal<bool>());

            AddSignal(kClearRewardPopUps, new SKSignal());
            AddSignal(kRewardPopUpsComplete, new SKSignal());

            // Score changes arrive as plain ints.
            AddSignal<int>(kAddToScore, new SKSignal<int>());
            AddSignal<int>(kSetScore, new SKSignal<int>());

            // The T5 score signals carry a T5_ScoreEvent object instead of an int.
            AddSignal<T5_ScoreEvent>(kT5AddToScore, new SKSignal<T5_ScoreEvent>());
            AddSignal<T5_ScoreEvent>(kT5SetScore, new SKSignal<T5_ScoreEvent>());
            
            // Reward System Events
            AddSignal<GamePlayer, int>(kPlayerEconomyChange, new SKSignal<GamePlayer, int>());
            // The game economy pair carries an int, while the player economy signal above also
            // names the GamePlayer.
            AddSignal<int>(kAddGameEconomy, new SKSignal<int>());
            AddSignal<int>(kSetGameEconomy, new SKSignal<int>());

            AddSignal(kTargetMissed, new SKSignal());
            AddSignal(kPointsGained, new SKSignal());
            AddSignal(kStarEarned, new SKSignal());
            AddSignal(kPenalty, new SKSignal());
            // Combo is the only gameplay signal with a payload, an int.
            AddSignal<int>(kCombo, new SKSignal<int>());
            AddSignal(kBossDefeated, new SKSignal());

            AddSignal<InputEvent>(kInputEvent, new SKSignal<InputEvent>());

            // Registered without a payload, so handlers are not told which item was equipped.
            AddSignal(kItemEquipped, new SKSignal());

            // New FSM Events
            AddSignal(kFSMEventNext, new SKSignal());
            // The placement triggers are registered in first to third order, each without a
            // payload.
            AddSignal(k1stPlaceFSMEvent, new SKSignal());
            AddSignal(k2ndPlaceFSMEvent, new SKSignal());
            AddSignal(k3rdPlaceFSMEvent, new SKSignal());

            // Every help screen number gets both its start and stop signal.
            AddSignal(kHelpStart01, new SKSignal());
            AddSignal(kHelpStop01, new SKSignal());
            AddSignal(kHelpStart02, new SKSignal());
            AddSignal(kHelpStop02, new SKSignal());
            AddSignal(kHelpStart03, new SKSignal());
            AddSignal(kHelpStop03, new SKSignal());
            AddSignal(kHelpStart04, new SKSignal());
            AddSignal(kHelpStop04, new SKSignal());
            AddSignal(kHelpStart05, new SKSignal());
            AddSignal(kHelpStop05, new SKSignal());
            AddSignal(kHelpStart06, new SKSignal());
            AddSignal(kHelpStop06, new SKSignal());

            // Tilt Five
            AddSignal<T5_DisconnectionEvent>(kT5PlayerDisconnected, new SKSignal<T5_DisconnectionEvent>());
            // The only payload-free signal in this group.
            AddSignal(kT5AllPlayersConnected, new SKSignal());
            // Death and spawn each carry their own event type, as disconnection does above.
            AddSignal<T5_PlayerDeathEvent>(kT5PlayerDeathEvent, new SKSignal<T5_PlayerDeathEvent>());
            AddSignal<T5_PlayerSpawnEvent>(kT5PlayerSpawnEvent, new SKSignal<T5_PlayerSpawnEvent>());

        }
    }
}
