/*
 * Describes one mini-game as an ownable asset created from the editor menu. The scene, bundle,
 * variants, scoring setup, reward object and purchase voice-over groups are set in the inspector
 * and exposed read-only. The asset also stores the player's best star count for the game under its
 * CodeName. Reporting a result emits "RecordStarsEarned", which the games-completed reward
 * components listen to.
 */
using System;
using System.IO;
using UnityEngine;

namespace Uno
{
	[CreateAssetMenu(fileName = "GameDefinition", menuName = "Manifests/GameDefinition", order = 401)]
	public class GameDefinition : OwnableItem, ISequenceStep
	{
		[SerializeField]
		bool _IsAnEvent;

		[Header("Purchase Dialog")]
		[SerializeField]
		string _PrizeZonePurchaseVOSoundGroup;

		[SerializeField]
		string _FreePlayPurchaseVOSoundGroup;

		[Header("Game Specific")]
		[SerializeField]
		string _Datapath;

		[SerializeField]
		string _BundleName;

		[SerializeField]
		String[] _ActiveVariants;

		[SerializeField]
		String _Scene;

		[SerializeField]
		String _Description;

		[SerializeField]
		GameScoreboard.Data _ScoreboardData;

		[SerializeField]
		ScoreMeter.Data _ScoreMeterData;

		[SerializeField]
		ScoreMeterGoal.Data[] _ScoreMeterGoalData;

		[SerializeField]
		Counter.Data _CounterData;

		[SerializeField]
		String _GameOver;

		[SerializeField]
		float _Scale;

		[SerializeField]
		GameObject _GameRewardObject;

		/// <summary>
		/// Type and Mode return fixed strings that are the same for every game definition.
		/// </summary>
		public string Type { get { return "Game"; } }

		public bool IsAnEvent { get { return _IsAnEvent;} }

		public String PrizeZonePurchaseVOSoundGroup { get { return _PrizeZonePurchaseVOSoundGroup; } }

		public String FreePlayPurchaseVOSoundGroup { get { return _FreePlayPurchaseVOSoundGroup; } }

		public String DataPath { get { return _Datapath; } }

		/// <summary>
		/// Loaded from Resources on each access, from the data path joined with
		/// "Data/InstructionsInset"; Resources.Load returns null when nothing is found there.
		/// </summary>
		public GameObject InstructionInsetPrefab { get { return Resources.Load<GameObject>(Path.Combine(DataPath, "Data/InstructionsInset")); } }

		public String BundleName { get { return _BundleName; } }

		public String[] ActiveVariants { get { return _ActiveVariants; } }

		/// <summary>
		/// The setter never changes the scene; any assignment is only logged as an error.
		/// </summary>
		public String Scene { get { return _Scene; } set { Debug.LogErrorFormat("GameDefinition.Scene - Trying to replace '{0}' with '{1}'", _Scene, value); } }

		public String Mode { get { return "MiniGameMode"; } }

		public String Description { get { return _Description; } }

		public GameScoreboard.Data ScoreboardData { get { return _ScoreboardData; } }

		public ScoreMeter.Data ScoreMeterData { get { return _ScoreMeterData; } }

		public ScoreMeterGoal.Data[] ScoreMeterGoalData { get { return _ScoreMeterGoalData; } }

		public Counter.Data CounterData { get { return _CounterData; } }

		public String GameOver { get { return _GameOver; } }

		public float Scale { get { return _Scale;} }

		public GameObject GameRewardObject { get { return _GameRewardObject; } }

		/// <summary>
		/// The most stars the player has earned in this game.
		/// </summary>
		public int GetStarCountForPlayer(GamePlayer i_Player)
		{
			// With false, FindEntry may return null, which is read as 0 stars; the setter passes
			// true and assigns to the result directly.
			GamePlayer.Data.Entry entry = i_Player.data.FindEntry(i_Player.data.m_GameStars, CodeName, false);
			return entry != null ? entry.value : 0;
		}

		/// <summary>
		/// Keeps the player's best star count, then emits "RecordStarsEarned" with the star count
		/// given, not a running total.
		/// </summary>
		public void SetStarCountForPlayer(GamePlayer i_Player, int i_StarCount)
		{
			int oldStarCount = GetStarCountForPlayer(i_Player);
			// Only a better result is stored: a best of 2 stays 2 when 1 is reported and becomes 3
			// when 3 is. The signal is emitted either way.
			if (i_StarCount > oldStarCount)
				i_Player.data.FindEntry(i_Player.data.m_GameStars, CodeName, true).value = i_StarCount;

			SignalManager.Instance.EmitSignal<GamePlayer, int>("RecordStarsEarned", i_Player, i_StarCount);
		}
	}
}
