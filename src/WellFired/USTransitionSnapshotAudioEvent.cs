using UnityEngine;
using UnityEngine.Audio;

namespace WellFired
{
	// This Event will be called once, and never ran again.
	[USequencerFriendlyName("Transition Snapshot Audio")]
	[USequencerEvent("Audio/Transition Snapshot Audio")]
	[USequencerEventHideDuration]
	public class USTransitionSnapshotAudioEvent : USEventBase
	{
		public AudioMixerSnapshot m_audioSnapshot;
		public float m_transitionTime;
		
		
		public void Update()
		{
		}
		
		public override void FireEvent()
		{
			// An unassigned snapshot is skipped rather than dereferenced.
			if(Sequence.IsPlaying == true && m_audioSnapshot != null )
			{
				// This blends to the snapshot over m_transitionTime seconds. Zero switches at
				// once.
				m_audioSnapshot.TransitionTo(m_transitionTime);
			}
		}
		
		// Process the Event over a duration.
		public override void ProcessEvent(float deltaTime)
		{
		}
	}
}
