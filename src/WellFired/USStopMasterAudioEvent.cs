using UnityEngine;

using Uno;

namespace WellFired
{
	// This Event will be called once, and never ran again.
	[USequencerFriendlyName("Stop Master Audio")]
	[USequencerEvent("Audio/Stop Master Audio")]
	[USequencerEventHideDuration]
	public class USStopMasterAudioEvent : USEventBase
	{
		public string m_audioName;
		
		public void Update()
		{
		}
		
		public override void FireEvent()
		{
			// The sound is stopped only during playback, so firing while the sequence is paused
			// leaves it playing.
			if(Sequence.IsPlaying == true)
			{
                AudioManager.Instance.StopSound(m_audioName);
            }
		}
		
		// Process the Event over a duration.
		public override void ProcessEvent(float deltaTime)
		{
		}
	}
}
