/*
 * Runs an episode, a session whose step sequence, game lists and players come from an
 * EpisodeDefinition that Create looks up by name. CreateMode builds each step's mode from its
 * registered step data. It points the generic intro, intermission and outro steps at scenes named
 * after the episode's code name, and at the outro it also ranks the players and signals the
 * current player's place. Start and Next wrap the base session flow with signals that begin and
 * end episode tracking. StartDebug jumps straight to any step with preset session scores.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class EpisodeSession : SessionBase
    {
        public static readonly string kID = "EpisodeSession";

        public List<string> games;
        public List<string> gamesFeatured;
        public List<PlayerManager.ScoreRank> playerRank = new List<PlayerManager.ScoreRank>();

        private EpisodeDefinition _EpisodeDefinition;

        /// <summary>
        /// Returns false when there is no GameDirector or its session is not an EpisodeSession;
        /// otherwise it is true only while the current step id is "EpisodeOutro".
        /// </summary>
        public static bool IsOutro
        {
            get
            {
                EpisodeSession session = GameDirector.Instance != null ? GameDirector.Instance.session as EpisodeSession : null;

                if (session == null)
                {
                    return false;
                }

                return session.sequenceID == "EpisodeOutro";
            }
        }

        public EpisodeDefinition EpisodeDefinition
        {
            get { return _EpisodeDefinition; }
            set { _EpisodeDefinition = value; }
        }

        public EpisodeSession(Data data) : base(eType.EPISODE, data)
        {
        }

        public override void Start()
        {
            base.Start();

            SignalManager.Instance.EmitSignal("StartTrackingEpisode", EpisodeDefinition);
        }

        public override void Next()
        {
            base.Next();

            // Tracking stops once the last step is over.
            if (mode == null)
            {
                SignalManager.Instance.EmitSignal("StopTrackingEpisode");
            }
        }

        /// <summary>
        /// Jumps to the step at index without playing the earlier ones. The current player becomes
        /// the first non-NPC player counted from index 0, or null if every player is an NPC. Each
        /// player gets a preset session score, and the step's mode is created and activated
        /// directly. A GameDefinition step also starts game tracking.
        /// </summary>
        public void StartDebug(int index)
        {

            playerIndex = 0;
            GamePlayer player = null;
            for (int i = playerIndex; i < players.Count; i++)
            {
                GamePlayer usePlayer = players[i];
                if (usePlayer != null && usePlayer.type != GamePlayer.eType.NPC)
                {
                    player = usePlayer;
                    break;
                }
            }

            // Fake scores to test flow
            int[] scores = new int[] { 900, 800, 1600 };
            for (int i = 0; i < players.Count; i++)
            {
                players[i].sessionScore = scores[i];
            }

            sequenceIndex = index;
            sequenceID = data.sequence[sequenceIndex];

            // Create mode and activate it
            mode = CreateMode(sequenceID, player);
            mode.Activate();

            // Track new game
            GameDefinition gameDefinition = mode.sequenceStepData as GameDefinition;
            if (gameDefinition)
            {
                SignalManager.Instance.EmitSignal("StartTrackingGame", gameDefinition);
            }

            SignalManager.Instance.EmitSignal("StartTrackingEpisode", EpisodeDefinition);
        }

        public static EpisodeSession Create(string name)
        {
            // The definition's sequence, game and featured-game arrays are copied into new lists,
            // so changing the session's lists leaves the definition's arrays as they are.
            EpisodeDefinition episodeDefinition = OwnableItemManager.Instance.GetItem<EpisodeDefinition>(name);

            Data data = new Data();
            data.numPlayers = episodeDefinition.m_Players.Length;
            data.sequence = new List<string>(episodeDefinition.m_Sequence);

            EpisodeSession session = new EpisodeSession(data);
            session.games = new List<string>(episodeDefinition.m_Games);
            session.gamesFeatured = new List<string>(episodeDefinition.m_GamesFeatured);
            session.CreatePlayers(episodeDefinition.m_Players);
            session.EpisodeDefinition = episodeDefinition;
            return session;
        }

        public override ModeBase CreateMode(string sequenceID, GamePlayer player)
        {
            ModeBase mode = null;
            ISequenceStep sequence = SequenceStepManager.Instance.SequenceStepData[sequenceID];
            mode = ModeFactory.Instance.Create(sequence.Type);
            // The session is assigned before Initialize, so it is already in place while the mode
            // initializes.
            mode.session = this;
            mode.Initialize(sequence);

            // Map generic episode modes to their specific scenes
            if (sequenceID == "EpisodeIntro")
            {
                // For example, a code name of "Ep1" gives the scene "Ep1Intro"; the intermission
                // and outro steps follow the same pattern.
                mode.sequenceStepData.Scene = EpisodeDefinition.CodeName + "Intro";
            }

            if (sequenceID == "EpisodeIntermission")
            {
                mode.sequenceStepData.Scene = EpisodeDefinition.CodeName + "Intermission";
            }

            if (sequenceID == "EpisodeOutro")
            {
                mode.sequenceStepData.Scene = EpisodeDefinition.CodeName + "Outro";

                // Rank the players by session score; the player's place sends its place signal.
                playerRank.Clear();
                for (int i = 0; i < players.Count; i++)
                {
                    playerRank.Add(new PlayerManager.ScoreRank { playerIndex = i, score = players[i].sessionScore });
                }
                PlayerManager.RankPlayers(ref playerRank);
                // place is the player's zero-based position in the ranked list. If ranking gives
                // indices [2, 0, 1] and player is players[0], place is 1 and "2ndPlaceFSMEvent" is
                // sent. A null or unlisted player gives -1 and sends no signal, as does any place
                // past third.
                int place = playerRank.FindIndex(rank => players[rank.playerIndex] == player);
                string[] placeSignals = { "1stPlaceFSMEvent", "2ndPlaceFSMEvent", "3rdPlaceFSMEvent" };
                if (place >= 0 && place < placeSignals.Length)
                {
                    SignalManager.Instance.EmitSignal(placeSignals[place]);
                }
            }

            return mode;
        }

        // Episode<#>Debug
        public static string GetSessionName(string name)
        {
            string episodeName = "";

            int numIndex = name.IndexOf("Episode");
            if (numIndex != -1)
            {
                // 7 is the length of "Episode", so the two characters after it are kept:
                // "Episode03Debug" gives "Episode03". A name without "Episode" returns an empty
                // string, and fewer than two characters after it make Substring throw.
                string epNumber = name.Substring(numIndex + 7, 2);
                episodeName = "Episode" + epNumber;
            }

            return episodeName;
        }

        /// <summary>
        /// Returns the index of the first step with this id, or -1 when none matches; with
        /// duplicate ids the earliest one wins.
        /// </summary>
        public int GetSequenceIndex(string sequenceID)
        {
            int sequenceIndex = -1;
            for (int i = 0; i < data.sequence.Count; i++)
            {
                if (sequenceID == data.sequence[i])
                {
                    sequenceIndex = i;
                    break;
                }
            }
            return sequenceIndex;
        }
    }
}
