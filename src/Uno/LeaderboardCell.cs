/*
 * Holds the place, name and score labels that GameLeaderboard fills for one row.
 */
using TMPro;
using UnityEngine;

namespace Uno
{
	public class LeaderboardCell : MonoBehaviour
	{
		public TextMeshProUGUI Place;
		public TextMeshProUGUI Name;
		public TextMeshProUGUI Score;
	}
}
