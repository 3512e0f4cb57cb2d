/*
 * Plays voice-over dialog animations on one character. VODialogObject emits "VODialogEvent" and
 * "StopVODialogEvent" for each event, and this handler acts only on events whose character type
 * matches its own. A matching play event starts a coroutine that waits the delay, plays the
 * animation, waits the duration, then plays the exit animation. A matching stop event cancels
 * every running sequence.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Uno
{
	public class VODialogHandler : MonoBehaviour
	{
		/*
		####################################################################
		[SECTION] INSPECTOR DATA
		####################################################################
		*/

		[SerializeField] private VODialogObject.eCharacterType m_CharacterType;

		/*
		####################################################################
		[SECTION] MEMBERS
		####################################################################
		*/

		private IAnimationController   m_AnimationController = null;

		/*
		####################################################################
		[SECTION-0] INITIALIZATION
		####################################################################
		*/

		private void Awake() {

			m_AnimationController = GetComponent< IAnimationController >();

			// Without an IAnimationController nothing subscribes and the handler does nothing.
			// OnDestroy checks the same condition, so it only unsubscribes what was subscribed.
			if ( m_AnimationController != null ) {

				SignalManager.Instance.SubscribeToSignal<VODialogObject.AnimationEvent>( "VODialogEvent", OnVODialogAnimationEvent );
				SignalManager.Instance.SubscribeToSignal<VODialogObject.AnimationEvent>( "StopVODialogEvent", OnStopVODialogAnimationEvent );
			}
		}

		/*
		####################################################################
		[SECTION-1] UPDATE
		####################################################################
		*/

		private void OnVODialogAnimationEvent( VODialogObject.AnimationEvent i_AnimationEvent ) {

			if ( i_AnimationEvent.m_CharacterType != m_CharacterType )
				return;

			// Each event gets its own coroutine, so several events for the same character can
			// overlap.
			StartCoroutine( PlayAnimationEvent( i_AnimationEvent ) );
		}

		private void OnStopVODialogAnimationEvent( VODialogObject.AnimationEvent i_AnimationEvent ) {

			if ( i_AnimationEvent.m_CharacterType != m_CharacterType )
				return;

			// StopAllCoroutines cancels every pending sequence on this component, not only the one
			// for this event. An animation already started keeps playing, and the exit animation
			// of a cancelled sequence is skipped.
			StopAllCoroutines();
		}

		private System.Collections.IEnumerator PlayAnimationEvent( VODialogObject.AnimationEvent i_AnimationEvent )
		{
			// A delay of zero or less plays the animation at once, with no yield.
			if( i_AnimationEvent.m_Delay >0 ) {
				yield return new WaitForSeconds( i_AnimationEvent.m_Delay );
			}
			
			m_AnimationController.PlayAnimation( i_AnimationEvent.m_AnimationName );

			// With a duration of zero or less, the exit animation follows in the same frame. With
			// VODialogObject.Play(3) and a delay of 1, the duration becomes 2, so the animation
			// starts at 1 second and the exit animation plays at 3 seconds.
			if( i_AnimationEvent.m_Duration >0) {
				yield return new WaitForSeconds( i_AnimationEvent.m_Duration );
			}

			m_AnimationController.PlayAnimation( i_AnimationEvent.m_ExitAnimationName );
		}

		private void OnDestroy()	{

			if ( m_AnimationController != null ) {
				SignalManager.Instance.UnsubscribeToSignal<VODialogObject.AnimationEvent>( "VODialogEvent", OnVODialogAnimationEvent );
				SignalManager.Instance.UnsubscribeToSignal<VODialogObject.AnimationEvent>( "StopVODialogEvent", OnStopVODialogAnimationEvent );
			}
		}
		
	}
}
