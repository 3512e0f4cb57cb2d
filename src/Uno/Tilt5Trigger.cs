using TiltFive;
using UnityEngine;

namespace Uno {
    /// <summary>
    /// Class to handle an analog trigger input on a controller wand.
    /// </summary>
    public class Tilt5Trigger : Trigger {
        private string m_analogID;

        private PlayerIndex m_playerIndex;
        private ControllerIndex m_controllerIndex;

        public Tilt5Trigger(eID id, string analogID, PlayerIndex playerIndex, ControllerIndex controllerIndex) : base(id) {
            m_analogID          = analogID;
            m_playerIndex       = playerIndex;
            m_controllerIndex   = controllerIndex;
        }

        public override void Update() {
            // Abs keeps the value non-negative whatever sign the SDK returns.
            axis = Mathf.Abs(TiltFive.Input.GetTrigger(m_controllerIndex, m_playerIndex));
        }
    } // End of class: Tilt5Trigger
} // End of namespace: Uno
