/*
 * Custom PlayMaker state actions that connect state machines to the game's signal bus, game
 * director session, audio manager and Resources loading. Listener actions subscribe on state entry
 * and unsubscribe on exit, so they react only while their state is active, raising an FSM event or
 * copying a value into a variable. Director actions copy session data into variables or create and
 * start a new session. Most other actions do one thing in OnEnter and call Finish; the fade and
 * sound-channel wait work per frame in OnUpdate.
 */
using UnityEngine;
namespace HutongGames.PlayMaker.Actions
{
    using System;
    using Framework.FileSystem;
    using Uno;
    using DarkTonic.MasterAudio;
    using UnityEngine.Audio;
    using System.Collections.Generic;
#region Uno custom fsm actions

	/// <summary>
	/// Raises the chosen FSM event whenever a button input with the configured id and state
	/// arrives, only between OnEnter and OnExit.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Listen for a button input event.")]
	public class InputListener : FsmStateAction
	{
		[RequiredField]
		public InputEvent.eID 			id;

		[RequiredField]
		public Button.eState 			state;

		[RequiredField]
		public FsmEvent         		inputEvent;

		public override void OnEnter()
		{
			base.OnEnter();

			// subscribe to signal
			SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
		}

		public override void OnExit()
		{
			base.OnExit();
			
			// unsubscribe to signal
			SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
		}

		void OnInputEvent(InputEvent _inputEvent)
		{
			// The type test comes first and && short-circuits, so the button cast never runs for
			// other controls sharing the id.
			if ( _inputEvent.control.type == InputControl.eType.BUTTON 
				&& _inputEvent.id == id 
				&& InputControl.cast<Button>(_inputEvent.control).state == state)
			{
				Fsm.Event(inputEvent); 
			}
		}
	}

	/// <summary>
	/// Copies the current sequence step's game data from the game director into variables of a
	/// target FSM, found on the owner object by optional FSM name.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Set the variables from the Game Director.")]
	public class GameDirectorVariables : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject that owns the FSM")]
		public FsmOwnerDefault		gameObject;

		[UIHint(UIHint.FsmName)]
		[Tooltip("Optional name of FSM on Game Object")]
		public FsmString			fsmName;

		private PlayMakerFSM		targetFsm;

		public override void OnEnter()
		{
			GameDirector gd = GameDirector.Instance;
			if (gd != null)
			{
				GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
				// Returning here skips Finish, so the action stays active when the owner or its
				// FSM cannot be found; a missing director instead falls through to Finish.
				if (go == null)	return;
				targetFsm = ActionHelpers.GetGameObjectFsm(go, fsmName.Value);
				if (targetFsm == null) return;

				// The as-cast yields null for steps that are not a GameDefinition, so only those
				// fill the six game variables, including the scoreboard asset's name.
				GameDefinition gameDef = gd.session.mode.sequenceStepData as GameDefinition;
				if (gameDef != null)
				{
					NamedVariable val;
					val = targetFsm.FsmVariables.GetVariable("GameName");
					val.RawValue = gameDef.CodeName;
					val = targetFsm.FsmVariables.GetVariable("GamePath");
					val.RawValue = gameDef.DataPath;
					val = targetFsm.FsmVariables.GetVariable("GameSceneName");
					val.RawValue = gameDef.Scene;
					val = targetFsm.FsmVariables.GetVariable("GameModeName");
					val.RawValue = gameDef.Mode;
					val = targetFsm.FsmVariables.GetVariable("GameScoreboardName");
					val.RawValue = gameDef.ScoreboardData.name;
					val = targetFsm.FsmVariables.GetVariable("GameOverName");
					val.RawValue = gameDef.GameOver;
				}
				
				// Runs for every non-null step, GameDefinition included, so path, scene and mode
				// are written again from the ISequenceStep members after the block above.
				ISequenceStep seqStep = gd.session.mode.sequenceStepData;
				if (seqStep != null)
				{
					NamedVariable val;
					val = targetFsm.FsmVariables.GetVariable("GamePath");
					val.RawValue = seqStep.DataPath;
					val = targetFsm.FsmVariables.GetVariable("GameSceneName");
					val.RawValue = seqStep.Scene;
					val = targetFsm.FsmVariables.GetVariable("GameModeName");
					val.RawValue = seqStep.Mode;
				}


			}
			Finish();
		}
	}

	/// <summary>
	/// Writes the session's player index, converted to a string, into variableString.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Get the current player number in the Game Director.")]
	public class GameDirectorPlayerNum : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject that owns the FSM")]
		public FsmOwnerDefault		gameObject;
		
		[UIHint(UIHint.FsmName)]
		[Tooltip("Optional name of FSM on Game Object")]
		public FsmString			fsmName;

		[UIHint(UIHint.FsmName)]
		[RequiredField]
		[Tooltip("The variable string to set")]
		public FsmString			variableString;
		
		private PlayMakerFSM		targetFsm;
		
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)	return;
			targetFsm = ActionHelpers.GetGameObjectFsm(go, fsmName.Value);
			if (targetFsm == null) return;
			
			GameDirector gd = GameDirector.Instance;
			// All three must exist, though only the player index is read; otherwise the variable
			// keeps its value.
			if (gd != null && gd.session != null && gd.session.mode != null)
			{
                variableString.RawValue = gd.session.playerIndex.ToString();
			}
			
			Finish();
		}
	}

	/// <summary>
	/// Creates and starts a new session on the game director: free play with one MASTER player for
	/// the active event's game, otherwise an episode session for an owned episode.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Set Episode session in the Game Director.")]
	public class QuickPlayFsm : FsmStateAction
	{
		public override void OnEnter()
		{
			GameDirector gd = GameDirector.Instance;
			
			if (gd == null)
			{
				Debug.LogError("QuickPlayFsm.OnEnter - GameDirector not Found.");
				return;
			}
			
			// Check if an event is active
			if(GameEventUI.EventData != null && GameEventUI.EventData.EventState == GameEventUI.eEventState.Active)
			{
				if(GameEventUI.EventData.Game == null)
				{
					Debug.LogError("QuickPlayFsm.OnEnter - Missing GameEventUI.EventData.Game");
					return;
				}
				
				GamePlayer.eType[] players = { GamePlayer.eType.MASTER };
				gd.session = FreePlaySession.Create(GameEventUI.EventData.Game.CodeName, players);
			}
			else
			{			
				// Scans sorted episodes, keeping the latest owned one in the first run of owned
				// entries, stopping at an owned Episode02 or at the first unowned entry after an
				// owned one. Example: owned A, owned B, unowned C, owned D picks B; unowned A,
				// owned B, owned C picks C.
				EpisodeDefinition defaultEpisode = null;
				List<EpisodeDefinition> episodes = OwnableItemManager.Instance.SortedEpisodes;
				
				for(int i = 0; i < episodes.Count; ++i)
				{
					EpisodeDefinition e = episodes[i];
					
					if(e.GetStateForPlayer(gd.player) == OwnableItem.eState.Owned)
					{
						defaultEpisode = e;
						
						// Play Episode 2
						if(defaultEpisode.CodeName == "Episode02")
						{
							break;
						}
						continue;
					}
					
					// Do not looping any further if an Episode was already found
					if(defaultEpisode != null)
					{
						break;
					}
				}
			
				// With no owned episode no session is created and the action does not finish.
				if(defaultEpisode == null)
				{
					Debug.LogError("QuickPlayFsm.OnEnter - Could not find an Owned Episode.");
					return;
				}
				
				gd.session = EpisodeSession.Create(defaultEpisode.CodeName);	
			}
			
			gd.session.Start();
			
			Finish();
		}
	}
	
	/// <summary>
	/// Copies the game id and data path of the director's current results mode into two string
	/// variables.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Get the Game Director game name and set variable.")]
	public class GameDirectorResultsGame : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmString gameVariable;
		
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmString gamePathVariable;
		
		public override void OnEnter()
		{
			SetGameString();
			
			Finish();
		}
		
		void SetGameString()
		{
			if (gameVariable == null) return;
			GameDirector gd = GameDirector.Instance;
			
			if (gd != null && gd.session.mode != null)
			{
				// A direct cast: a mode of any other type throws InvalidCastException instead of
				// giving null.
				GameResultsMode mode = (GameResultsMode)gd.session.mode;
				if (mode != null)
				{
					if (gameVariable != null) gameVariable.Value = mode.gameID;
					if (gamePathVariable != null) gamePathVariable.Value = mode.gameDataPath;
				}
			}
		}
	}

	/// <summary>
	/// Forwards a named signal without payload as signalEvent while this state is active, using the
	/// name's value at entry and at exit.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Listen for a signal event.")]
	public class SignalListener : FsmStateAction
	{
		[UIHint(UIHint.FsmName)]
		[Tooltip("Name of signal event to listen for.")]
		public FsmString        eventName;
		[RequiredField]
		public FsmEvent         signalEvent;
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			// subscribe to signal
			SignalManager.Instance.SubscribeToSignal(eventName.Value, OnEvent);
		}
		
		public override void OnExit()
		{
			base.OnExit();
			
			// unsubscribe to signal 
			SignalManager.Instance.UnsubscribeToSignal(eventName.Value, OnEvent);
		}
		
		void OnEvent()
		{
			Fsm.Event(signalEvent); 
		}
	}

	/// <summary>
	/// On each named signal, copies setValue into a variable of the same type, found by name, in a
	/// target FSM on the owner object.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Listen for a signal event and set variable on event.")]
	public class SignalListenerParameter : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject that owns the FSM")]
		public FsmOwnerDefault gameObject;

		[UIHint(UIHint.FsmName)]
		[Tooltip("Optional name of FSM on Game Object")]
		public FsmString fsmName;

		[UIHint(UIHint.FsmName)]
		[Tooltip("Name of signal event to listen for.")]
		public FsmString signalName;

		[Tooltip("The name of the variable in the target FSM.")]
		public FsmString variableName;

		[RequiredField]
		public FsmVar setValue;

		/// <summary>
		/// Lookup cache: the resolved FSM and variable, with the owner, FSM name and variable name
		/// they were resolved for, so repeated signals skip the searches.
		/// </summary>
		private PlayMakerFSM targetFsm;
		private NamedVariable targetVariable;
		private INamedVariable sourceVariable;
		private GameObject cachedGameObject;
		private string cachedFsmName;
		private string cachedVariableName;

		public override void OnEnter()
		{
			base.OnEnter();
			
			// subscribe to signal
			SignalManager.Instance.SubscribeToSignal(signalName.Value, OnEvent);
		}
		
		public override void OnExit()
		{
			base.OnExit();
			
			// unsubscribe to signal 
			SignalManager.Instance.UnsubscribeToSignal(signalName.Value, OnEvent);
		}
		
		void OnEvent()
		{
			DoSetFsmVariable();
		}

		private void DoSetFsmVariable()
		{
			// A None value or an empty variable name turns every signal into a no-op.
			if (setValue.IsNone || string.IsNullOrEmpty(variableName.Value))
			{
				return;
			}
			
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}
			
			// The FSM is looked up again only when the owner or FSM name changed; on failure the
			// cache keys stay unchanged, so the next signal retries.
			if (go != cachedGameObject || fsmName.Value != cachedFsmName)
			{
				targetFsm = ActionHelpers.GetGameObjectFsm(go, fsmName.Value);
				if (targetFsm == null)
				{
					return;
				}
				cachedGameObject = go;
				cachedFsmName = fsmName.Value;
			}
			
			if (variableName.Value != cachedVariableName)
			{
				// FindVariable also matches setValue's type. The name is cached even when nothing
				// is found, so a missing variable warns on every signal until the name changes.
				targetVariable = targetFsm.FsmVariables.FindVariable(setValue.Type, variableName.Value);
				cachedVariableName = variableName.Value;
			}
			
			if (targetVariable == null)
			{
				LogWarning("Missing Variable: " + variableName.Value);
				return;
			}

			setValue.ApplyValueTo(targetVariable);
		}
	}

    /// <summary>
    /// Starts a blend to the assigned mixer snapshot over TransitionTime seconds and finishes at
    /// once, without waiting for the blend to complete.
    /// </summary>
    [ActionCategory(ActionCategory.Audio)]
    public class TransitionToSnapshot : FsmStateAction
    {
        [RequiredField()]
        public AudioMixerSnapshot AudioSnapshot;

        [RequiredField()]
        public FsmFloat TransitionTime;

        public override void Reset()
        {
            TransitionTime = null;
            AudioSnapshot = null;
        }

        public override void OnEnter()
        {
            Transition();

            Finish();
        }

        private void Transition()
        {
            float transitionTime = TransitionTime.Value;

            AudioSnapshot.TransitionTo(transitionTime);
        }
    }
    
	/// <summary>
	/// Calls Restore on the SceneConfiguration that FindObjectOfType returns, if any, and finishes
	/// either way.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Restore the configuration of the camera and wand.")]
	public class RestoreConfiguration : FsmStateAction
	{
		public override void OnEnter()
		{
			SceneConfiguration sc = (SceneConfiguration)GameObject.FindObjectOfType(typeof(SceneConfiguration));
			if( sc != null )
			{
				sc.Restore();
			}

			Finish();
		}
	}
	
	/// <summary>
	/// Re-activates the current session mode when director, session and mode all exist, and
	/// finishes either way.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Activate the session mode in the Game Director.")]
	public class GameDirectorRestart : FsmStateAction
	{
		public override void OnEnter()
		{
			GameDirector gd = GameDirector.Instance;
			if (gd != null && gd.session != null && gd.session.mode != null)
			{
				gd.session.mode.Activate();
			}
			Finish();
		}
	}	

	/// <summary>
	/// Loads an asset from the GameModes folder under Resources into storeGameObject; a name of
	/// Arena loads GameModes/Arena.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Load the current game mode.")]
	public class LoadGameMode : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject that owns the FSM")]
		public FsmOwnerDefault		gameObject;

		[UIHint(UIHint.FsmName)]
		[Tooltip("Optional name of FSM on Game Object")]
		public FsmString			fsmName;

		[Tooltip("The name of the game mode to load.")]
		public FsmString 			gameModeName;

		[Tooltip("The variable to store the game mode.")]
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmObject			storeGameObject;

		[RequiredField]
		public FsmVar				setValue;

		private PlayMakerFSM		targetFsm;
		private NamedVariable		targetVariable;

		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)	return;
			targetFsm = ActionHelpers.GetGameObjectFsm(go, fsmName.Value);
			if (targetFsm == null) return;

			storeGameObject.Value = Resources.Load<UnityEngine.Object>("GameModes/" + gameModeName.Value);

			Finish();
		}
	}
	
	/// <summary>
	/// Counts elapsed time each frame and, once it reaches time, sends finishEvent if one is set
	/// and finishes.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Fade the screen from source to target color.")]
	public class GameScreenFade : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Color to fade from.")]
		public FsmColor colorSource;
		
		[RequiredField]
		[Tooltip("Color to fade to.")]
		public FsmColor colorTarget;
		
		[RequiredField]
		[HasFloatSlider(0, 10)]
		[Tooltip("Fade in time in seconds.")]
		public FsmFloat time;
		
		[Tooltip("Event to send when finished.")]
		public FsmEvent finishEvent;
		
		[Tooltip("Ignore TimeScale. Useful if the game is paused.")]
		public bool realTime;
		
		private float timer;
		
		public override void OnEnter()
		{		
			timer = 0;
		}
		
		public override void OnUpdate()
		{
			// With realTime, unscaled frame time is used, so the timer still advances while
			// Time.timeScale is zero.
			timer += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
			
			if(timer >= time.Value)
			{
				if(finishEvent != null)
				{				
					Fsm.Event(finishEvent);
				}
				
				Finish();
			}
		}
	}

	/// <summary>
	/// Stops the chosen audio channel if an AudioManager instance exists, and finishes either way.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Stop sound playing in sound channel.")]
	public class StopSoundChannel : FsmStateAction
	{
		public AudioManager.eChannel m_channel;
		
		public override void OnEnter()
		{
			if (AudioManager.Instance != null)
			{
				AudioManager.Instance.StopChannel(m_channel);
			}
			Finish();
		}
	}

	/// <summary>
	/// Plays the named sound on the chosen channel with the chosen priority if an AudioManager
	/// exists; the remaining arguments are fixed.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Play sound in sound channel with priority.")]
	public class PlaySoundChannel : FsmStateAction
	{
		public FsmString m_soundName;
		public AudioManager.eChannel m_channel;
		public AudioManager.ePriority m_priority;
		public override void OnEnter()
		{
			if (AudioManager.Instance != null)
			{
				AudioManager.Instance.PlaySoundChannel(m_soundName.Value, m_channel, m_priority, 100f, 0f, null);
			}
			Finish();
		}
	}

	/// <summary>
	/// Checks the channel every frame and sends m_doneEvent when it is not playing; nothing is sent
	/// while no AudioManager exists, and this action never calls Finish itself.
	/// </summary>
	[ActionCategory("Uno")]
	[Tooltip("Check the current status of a sound channel.")]
	public class WaitSoundChannel : FsmStateAction
	{
		public AudioManager.eChannel m_channel;
		public FsmEvent m_doneEvent;
		public override void OnUpdate()
		{
			if (AudioManager.Instance != null)
			{
				if (!AudioManager.Instance.IsChannelPlaying(m_channel))
				{
					Fsm.Event(m_doneEvent);
				}
			}
		}
	}

	/// <summary>
	/// Loads a DynamicSoundGroupCreator asset from Resources, instantiates a copy, sends
	/// successEvent or failureEvent, then finishes.
	/// </summary>
	[ActionCategory("Resources")]
	[Tooltip("Loads an asset stored at path in a Resources folder. The path is relative to any Resources folder inside the Assets folder of your project, extensions must be omitted.")]
	public class ResourcesLoadSoundGroup : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The path is relative to any Resources folder inside the Assets folder of your project, extensions must be omitted.")]
		public FsmString assetPath;
		
		public FsmEvent successEvent;
		public FsmEvent failureEvent;

		public override void Reset()
		{
			this.assetPath = null;
		}

		public override void OnEnter()
		{
			bool wasSuccessful = false;

			// A UnityException raised while loading or instantiating is logged as a warning and
			// then reported through failureEvent.
			try
			{
				wasSuccessful = this.loadResource();
			}
			catch (UnityException myException)
			{
				Debug.LogWarning(myException.Message);
			}

			if (wasSuccessful)
			{
				this.Fsm.Event(this.successEvent);
			}
			else
			{
				this.Fsm.Event(this.failureEvent);
			}
			this.Finish();
		}

		public override string ErrorCheck()
		{

			return "";
		}

		public bool loadResource()
		{
			// The typed load gives null when the path holds no asset of that type, which counts as
			// failure.
			var creator = (DynamicSoundGroupCreator)UnityEngine.Resources.Load(this.assetPath.Value, typeof(DynamicSoundGroupCreator));
			if (creator == null)
			{
				return false;
			}
			
			if (UnityEngine.Object.Instantiate(creator) == null)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Reads the Enable flag into a local variable and finishes on entry.
	/// </summary>
	[ActionCategory("Uno")]
    [Tooltip("Enable or disable the ui reticle.")]
	public class UIReticle : FsmStateAction
	{
		public FsmBool Enable;
		public override void OnEnter()
		{
			bool enableReticle = Enable.Value;
			
			Finish();
		}
	}
#endregion
}
