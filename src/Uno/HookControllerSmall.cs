using UnityEngine;
using DG.Tweening;

namespace Uno
{
	public class HookController : MonoBehaviour
	{
		public static HookController instance;
		public static int FishCaughtCount;

		[SerializeField] private AudioClip m_hookWaterSloshCue;          // Audio cue to the undulation of the hook in water.


		private void Awake()
		{
			// The last HookController to wake becomes the static instance and resets the catch
			// count.
			instance = this;
			FishCaughtCount = 0;
		}

		private void OnDestroy()
		{
			instance = null;
		}

		public bool CanFishBeCaught()
		{
			// Catching is never blocked here; the 15-fish cap lives in FishController.
			return true;
		}
	}
}
