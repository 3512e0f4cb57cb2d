/*
 * Holds an inspector list of animation events and broadcasts them through SignalManager. Play
 * sends each event on "VODialogEvent" and Stop sends each on "StopVODialogEvent". VODialogHandler
 * components pick them up by character type.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Uno
{
	public class VODialogObject : MonoBehaviour
	{
		/*
		####################################################################
		[SECTION] DATA STRUCTURE
		####################################################################
		*/

		public enum eCharacterType {

			Audience = 0,
			Host,
			CoHost,
			Player,
			NPC1,
			NPC2,
			NPC3,
		}

		[System.Serializable]
		public class AnimationEvent {
			public string 					m_AnimationName = null;
			public eCharacterType			m_CharacterType;
			public float					m_Delay = 0;
			public float					m_Duration = 0;
			public string 					m_ExitAnimationName = null;
		}

		/*
		####################################################################
		[SECTION] INSPECTOR DATA
		####################################################################
		*/
		
		[SerializeField] List< AnimationEvent > m_AnimationEvents = new List< AnimationEvent >();

		/*
		####################################################################
		[SECTION] PUBLIC METHODS
		####################################################################
		*/

		public void Play( float i_Duration ) {

			foreach ( AnimationEvent iEvent in m_AnimationEvents ) {

				// An event with zero duration is filled in so it lasts until the end of the given
				// total; a total of 5 and a delay of 1.5 give 3.5. The value is written back into
				// the list, so a later Play keeps 3.5 instead of recomputing it.
				if ( iEvent.m_Duration == 0 )
					iEvent.m_Duration = i_Duration - iEvent.m_Delay;
				
				// The list's own event instance is emitted, so every listener receives the same
				// object.
				SignalManager.Instance.EmitSignal( "VODialogEvent", iEvent );
			}
		}

		public void Stop() {

			foreach ( AnimationEvent iEvent in m_AnimationEvents ) {
				SignalManager.Instance.EmitSignal( "StopVODialogEvent", iEvent );
			}
		}

	}
}
