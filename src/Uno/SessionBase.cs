/*
 * Base class for a play session that walks an ordered list of sequence step IDs, creating a mode
 * for each step and advancing on Next. Players sit in a list sized from the session data and are
 * filled by index through CreatePlayers or InsertPlayer; playerIndex marks whose turn it is. Start
 * must follow player setup because it builds the first step's mode. Next acts on the current
 * mode's type. A game mode is followed by a results mode, and after results the same game mode is
 * reused for the next non-NPC player, or the sequence moves on once none remains. A
 * StartTrackingGame signal is emitted whenever the new mode's step data is a GameDefinition.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
	public abstract class SessionBase 
	{
		#region Types

		public enum eType
		{
			DEVELOPMENT,
			FREEPLAY,
			EPISODE,
		};

		public class Data
		{
            public int numPlayers
            {
                get;
                set;
            }

            /// <summary>
            /// Step IDs that CreateMode looks up in SequenceStepManager, in play order.
            /// </summary>
            public List<string> sequence = new List<string>();
		}

		#endregion

		#region Instance Data

		public eType  type          { get; set; }

        public ModeBase mode
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps the game mode after its results mode replaces it, so Next can reuse it for the
        /// following player.
        /// </summary>
        public ModeBase gameMode
        {
            get;
            set;
        }

        public Data data            { get; set; }

		public List<GamePlayer> players
        {
            get;
            set;
        }

        /// <summary>
        /// Indexes the list directly, so it throws for an index past the end and returns null for
        /// an empty slot.
        /// </summary>
        public GamePlayer player
        {
            get
            {
                return players[playerIndex];
            }
        }

        public int playerIndex
        {
            get;
            set;
        }

		protected string sequenceID { get; set; }

        protected int sequenceIndex { get; set; }

		#endregion

		#region Lifecycle

		/// <summary>
		/// The list is filled with numPlayers nulls so that InsertPlayer can assign slots by index.
		/// </summary>
		public SessionBase( eType type, Data data )
        {
            this.type = type;
			this.data = data;

            players = new List<GamePlayer>();
			for( int i = 0; i < data.numPlayers; ++i )
            {
                players.Add(null);
            }
		}

		public virtual void Start()
        {
            playerIndex = 0;

            // Picks the first non-null, non-NPC slot from index 0, or null if there is none;
            // GetPlayer uses the same search.
            GamePlayer player = null;
            for (int i = playerIndex; i < players.Count; ++i)
            {
                GamePlayer activePlayer = players[i];
                if(activePlayer != null && activePlayer.type != GamePlayer.eType.NPC)
                {
                    player = activePlayer;
                    break;
                }
            }

            sequenceIndex = 0;
            // data.sequence must hold at least one entry.
            sequenceID = data.sequence[sequenceIndex];
            mode = CreateMode(sequenceID, player);
            mode.Activate();

            GameDefinition gameDef = mode.sequenceStepData as GameDefinition;
            if(gameDef)
            {
                SignalManager.Instance.EmitSignal<GameDefinition>("StartTrackingGame", gameDef);
            }

        }

		public virtual void Next()
		{
            ModeBase.eType modeType = mode.type;
			switch( modeType )
			{
			// A basic mode only ends; no next mode is created, so mode stays null.
			case ModeBase.eType.BASIC:
                    mode.Deactivate();
                    mode = null;
					break;
			case ModeBase.eType.EPISODE:
                    mode.Deactivate();
                    mode = null;

                    // Episode steps advance straight to the next sequence entry. Past the last
                    // entry, mode stays null.
                    sequenceIndex++;
                    if(sequenceIndex < data.sequence.Count)
                    {
                        sequenceID = data.sequence[sequenceIndex];
                        mode = CreateMode(sequenceID, player);
                        mode.Activate();
                    }
					break;
			case ModeBase.eType.GAME:
                    // The game mode is deactivated but kept in gameMode rather than discarded.
                    gameMode = mode;
                    gameMode.Deactivate();
                    mode = null;

                    //Create results
					ISequenceStep sequenceDef = SequenceStepManager.Instance.SequenceStepData[GameResultsMode.kID];

                    // The results mode is built here rather than through CreateMode because it
                    // also takes the game's code name, data path and score meter data.
                    GameResultsMode resultsMode = (GameResultsMode)ModeFactory.Instance.Create(sequenceDef.Type);
                    resultsMode.session = this;

                    resultsMode.gameID = gameMode.sequenceStepData.CodeName;
                    resultsMode.gameDataPath = gameMode.sequenceStepData.DataPath;

                    resultsMode.Initialize(sequenceDef);
                    GameDefinition gameDef = gameMode.sequenceStepData as GameDefinition;
                    if (gameDef != null)
                    {                        
                        resultsMode.scoreMeterData = gameDef.ScoreMeterData;
                        resultsMode.scoreMeterGoalData = gameDef.ScoreMeterGoalData;
                    }

                    mode = resultsMode;

					break;
			case ModeBase.eType.GAMERESULTS:
                    mode.Deactivate();
                    mode = null;

                    SignalManager.Instance.EmitSignal("StopTrackingGame");

					// Example: with players [NPC, A, B] and playerIndex 1 after A's results,
					// playerIndex becomes 2, GetPlayer finds B, and the stored game mode becomes
					// current again for B.
					playerIndex++;
                    GamePlayer nextPlayer = GetPlayer();
                    if (nextPlayer != null)
                    {
                        mode = gameMode;
                    }
                    else
                    {
                        sequenceIndex++;
                        if (sequenceIndex < data.sequence.Count)
                        {
                            sequenceID = data.sequence[sequenceIndex];

                            //reset player index because we'll need to start asking for input from the first playerIndex
                            playerIndex = 0;
                            // The search restarts at slot 0 because playerIndex was reset for the
                            // new step.
                            nextPlayer = GetPlayer();

                            mode = CreateMode(sequenceID, nextPlayer);
                            mode.Activate();
                        }
                    }
					break;
			case ModeBase.eType.FREEPLAYRESULTS:
                    mode.Deactivate();
                    mode = null;
					break;
				}

            // Runs after every branch, so a game mode reused for the next player is announced
            // again here.
            if(mode != null)
            {
                GameDefinition gameDef = mode.sequenceStepData as GameDefinition;
                if(gameDef)
                {
                    SignalManager.Instance.EmitSignal<GameDefinition>("StartTrackingGame", gameDef);
                }
            }
		}

        public virtual ModeBase CreateMode( string sequenceID, GamePlayer player )
        {
			// The returned mode is initialized but not activated; Start and Next call Activate
			// themselves.
			ISequenceStep sequenceDef = SequenceStepManager.Instance.SequenceStepData[sequenceID];

			ModeBase return_val = ModeFactory.Instance.Create( sequenceDef.Type );

			return_val.session = this;
			return_val.Initialize(sequenceDef);

            return return_val;
        }
        #endregion

		#region Players

		public void InsertPlayer( int index, GamePlayer gamePlayer )
        {
            // Resets session score and economy for the inserted player. Passing null empties the
            // slot.
            players[index] = gamePlayer;
            if(gamePlayer != null)
            {
                gamePlayer.sessionEconomy = 0;
                gamePlayer.sessionScore = 0;
            }
        }

        public void CreatePlayers(GamePlayer.eType[] players )
        {
            // Entry i fills slot i, so the array must not be longer than numPlayers or the list
            // indexer throws.
            for( int i = 0; i < players.Length; ++i )
            {
                GamePlayer player = null;
                switch( players[i] )
                {
                    case GamePlayer.eType.USER:
                        // USER is refused here, and its slot is filled with null.
                        Debug.LogError("Error: " + "Can't create user player here.");
                        break;
                    case GamePlayer.eType.USER_UNDEFINED:
                        player = new GamePlayer();
                        player.type = GamePlayer.eType.USER_UNDEFINED;
                        break;
                    case GamePlayer.eType.NPC:
                        player = new GamePlayer();
                        player.type = GamePlayer.eType.NPC;
                        break;
                    case GamePlayer.eType.NPC_UNDEFINED:
                        player = new GamePlayer();
                        player.data = new GamePlayer.Data();
                        player.type = GamePlayer.eType.NPC_UNDEFINED;
                        break;
                    case GamePlayer.eType.MASTER:
                        {
                            // The master is the profile logged in on the Game Director.
                            player = GameDirector.Instance.player;
                            // This changes the type on the director's own player object, which is
                            // shared rather than copied.
                            player.type = GamePlayer.eType.MASTER;
                        }
                        break;
                }
                InsertPlayer(i, player);
            }
        }

        public GamePlayer GetPlayer()
        {
            GamePlayer player = null;
            // Searches forward from the current playerIndex and skips NPCs, so a session of only
            // NPCs yields null.
            for (int i = playerIndex; i < players.Count; ++i)
            {
                GamePlayer activePlayer = players[i];
                if (activePlayer != null && activePlayer.type != GamePlayer.eType.NPC)
                {
                    player = activePlayer;
                    break;
                }
            }
            return player;
        }

		public int GetSequenceIndexFromName( string name )
        {
            // Returns the first matching index using ordinal string equality, or -1 when the name
            // is not in the sequence.
            int return_val = -1;

            for( int i = 0; i < data.sequence.Count; ++i )
            {
                if( name == data.sequence[i] )
                {
                    return_val = i;
                    break;
                }
            }

            return return_val;
        }

		#endregion
	}
}
