/*
 * A sequencer event that plays a named sound as a one-shot, with no position, whenever FireEvent
 * or ProcessEvent runs while the sequence is playing. StopEvent, EndEvent and UndoEvent all stop
 * that sound by name.
 */
using UnityEngine;

using Uno;

namespace WellFired
{
	// This Event will be called once, and never ran again.
	[USequencerFriendlyName("Play Master Audio")]
	[USequencerEvent("Audio/Play Master Audio")]
	[USequencerEventHideDuration]
	public class USPlayMasterAudioEvent : USEventBase
	{
        public string m_audioName;

		public void Update()
		{
		}
		
		public override void FireEvent()
		{
            if (Sequence.IsPlaying == true)
            {
                AudioManager.Instance.PlaySoundOneShot(m_audioName);
            }
		}
		
		// Process the Event over a duration.
		public override void ProcessEvent(float deltaTime)
		{
			if(Sequence.IsPlaying == true)
			{
                AudioManager.Instance.PlaySoundOneShot(m_audioName);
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
            UndoEvent();
		}
		
		public override void EndEvent()
		{
            UndoEvent();
		}
		
		public override void UndoEvent()
		{
			// AffectedObject gates the stop even though the sound is not attached to it; with no
			// affected object, nothing is stopped.
			if(AffectedObject)
			{
                AudioManager.Instance.StopSound(m_audioName);
            }
		}
	}
}
