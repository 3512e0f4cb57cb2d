using UnityEngine;

namespace Uno
{
	// This is a handclass which holds properties, ideally to be interpreted elsewhere.
	public class AHand 
	{	
		/// <summary>
		/// Plain data holder; Start and End are not checked against each other.
		/// </summary>
		public int Score;
		public int Start;
		public int End;
		public bool CarpHand;
		public int  Multiplier;
		public bool RainbowHand;

		public void Report(int _idx)
		{
		}
	}
}
