/*
 * Follows a wand transform by default, and each press of the configured button swaps between the
 * wand and a camera, each with its own offsets. Initialize keeps the offsets captured in Awake as
 * the wand offsets, targets the wand and subscribes to input signals. Unitialize unsubscribes. In
 * Parent mode every swap reparents at once through Attach, while the other modes pick up the new
 * origin on the next Update.
 */
namespace Framework
{
    using UnityEngine;
    using Uno;
    public class FollowWand : FollowInput
    {
		public bool onWand = true;

        [SerializeField]
        private InputEvent.eID m_toggleButton;
		[SerializeField]
		private Vector3 m_camPosOffset;
		[SerializeField]
		private Vector3 m_camRotOffset;

		[SerializeField]
		private Transform cameraToFollow;
		[SerializeField]
		private Transform wandToFollow;

		private Vector3 m_wandPosOffset;
		private Quaternion m_wandRotOffset;

		protected override void Initialize()
		{
			base.Initialize();

			m_wandPosOffset = m_posOffset;
			m_wandRotOffset = m_rotOffset;

			m_origin = wandToFollow;
			SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
		}

        protected override void Unitialize()
        {
            base.Unitialize();
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        private void ToggleInput()
		{
			onWand = !onWand;
			if(onWand)
			{
				m_origin = wandToFollow;
				m_posOffset = m_wandPosOffset;
				m_rotOffset = m_wandRotOffset;
			}
			else 
			{
				m_origin = cameraToFollow;
				m_posOffset = m_camPosOffset;
				// The camera rotation offset is stored as Euler angles in degrees and converted to
				// a quaternion on each switch.
				m_rotOffset = Quaternion.Euler(m_camRotOffset);
			}

			if( m_followType == eFollowType.Parent )
			{
				Attach();
			}
		}
		void OnInputEvent(InputEvent inputEvent)
		{
			// Only the PRESSED state toggles, so a single press switches once rather than on both
			// press and release.
			if ( (inputEvent.id == m_toggleButton) 
				&& (InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED) )
			{
				ToggleInput();
			}
		}
    }
}
