using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
	/// <summary>
	/// Asset with a display name and an ordered list of sessions.
	/// </summary>
	[CreateAssetMenu(fileName = "GameAgenda", menuName = "Manifests/GameAgenda", order = 13)]
	public class GameAgenda : ScriptableObject
	{
		public string m_displayName;
		// Minigame list to handle cycling between minigames
		public List<GameSession> m_gameSessionList = new List<GameSession>();
	}
}
