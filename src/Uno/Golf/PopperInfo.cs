/*
 * Carries a popper's world position, name and animator trigger, plus the text and number that the
 * flag Setup methods fill in.
 */
using UnityEngine;

namespace Uno.Golf
{
	[System.Serializable]
	public class PopperInfo
	{
		public Vector3 wsPosition;

		public string popperName;
		public string animation;
		public string dataString;
		public int dataInt;

		public PopperInfo(Vector3 _wsPos, string _popperName, string _anim)
        {
			wsPosition = _wsPos;
			popperName = _popperName;
			animation = _anim;
		}
	}
}
