using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
	[CreateAssetMenu(fileName = "FrontEndMode", menuName = "Manifests/GameModes/FrontEndMode", order = 1)]
	public class FrontEndMode : ScriptableObject
	{
	}

	/// <summary>
	/// Derives from GameMode rather than ScriptableObject, so it carries whatever that base
	/// defines.
	/// </summary>
	[CreateAssetMenu(fileName = "MinigameMode", menuName = "Manifests/GameModes/MinigameMode", order = 2)]
	public class MinigameMode : GameMode
	{
	}

	/// <summary>
	/// One playable setup: master scene, extra additive scenes and a player count for testing.
	/// </summary>
	[CreateAssetMenu(fileName = "GameSession", menuName = "Manifests/GameSession", order = 11)]
	public class GameSession : ScriptableObject
	{
		/// Name of the scene to load
		public string m_sceneName;
		/// Additive scenes to load with the master scene (no folder, just the filename)
		public List<string> m_additiveSceneNames = new List<string>();
		/// Number of players to test minigame
		public int m_numPlayers;
	}
}
