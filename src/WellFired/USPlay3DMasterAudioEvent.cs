/*
 * A sequencer event that plays a named one-shot sound at the affected object's transform when
 * fired or processed while the sequence is playing, and stops that sound by name when the event is
 * stopped, ended or undone.
 */
using UnityEngine;

using Uno;

namespace WellFired
{
	// This Event will be called once, and never ran again.
	[USequencerFriendlyName("Play 3D Master Audio")]
	[USequencerEvent("Audio/Play 3D Master Audio")]
	[USequencerEventHideDuration]
	public class USPlay3DMasterAudioEvent : USEventBase
	{
        public string m_audioName;

		public void Update()
		{
		}
		
		public override void FireEvent()
		{
			if(Sequence.IsPlaying == true)
			{
                AudioManager.Instance.PlaySound3DOneShot(m_audioName, AffectedObject.transform);
			}
		}
		
		// Process the Event over a duration.
		public override void ProcessEvent(float deltaTime)
		{
            if (Sequence.IsPlaying == true)
            {
                AudioManager.Instance.PlaySound3DOneShot(m_audioName, AffectedObject.transform);
            }
        }
		
		// Process the Event over a duration.
		public override void ManuallySetTime(float deltaTime)
		{
		}
		
		public override void ResumeEvent()
		{
		}
		
		public override void PauseEvent()
		{
		}
		
		public override void StopEvent()
		{
            // Stopping and ending both go through UndoEvent, so the sound is stopped by name in
            // one place.
            UndoEvent();
		}
		
		public override void EndEvent()
		{
            UndoEvent();
		}
		
		public override void UndoEvent()
		{
			// Only the existence of AffectedObject is checked here; the stop itself goes by
			// m_audioName, not by object.
			if(AffectedObject)
			{
                AudioManager.Instance.StopSound(m_audioName);
            }
		}
	}
}
