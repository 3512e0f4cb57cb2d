using UnityEngine;

using TiltFive;

namespace Uno {
    /// <summary>
    /// Class that represents the trigger button of a controller wand.
    /// </summary>
    public class Tilt5TriggerButton : TriggerButton {
        private string m_analogID;

        private TiltFive.PlayerIndex m_playerIndex;
        private TiltFive.ControllerIndex m_controllerIndex;

        /// <summary>
        /// With the default threshold of 0 the trigger is always down, since any reading is &gt;=
        /// 0.
        /// </summary>
        public Tilt5TriggerButton(eID id, string analogID, PlayerIndex playerIndex, ControllerIndex controllerIndex, float threshold = 0.0f) : base(id, threshold) {
            m_analogID          = analogID;
            m_playerIndex       = playerIndex;
            m_controllerIndex   = controllerIndex;
        }

        public override void Update() {
            // State changes one step per call, so this must run exactly once per frame.
            float axis = Mathf.Abs(TiltFive.Input.GetTrigger(m_controllerIndex, m_playerIndex));
            EvaluateState(axis);
        }
    } // End of class: Tilt5TriggerButton
} // End of namespace: Uno
