/*
 * Passes animation names through to the wrapped AnimationController so other components can play
 * clips by name.
 */
using Uno;
using UnityEngine;

namespace TheDrop
{
	public class AnimController : MonoBehaviour
	{
		[SerializeField]
		public AnimationController m_AnimController;

		public void SetAnim( string anim )
		{
			m_AnimController.PlayAnimation(anim);
		}
	}

}
