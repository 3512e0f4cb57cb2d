using System;
using UnityEngine;

namespace Uno {
    /// <summary>
    /// Class to handle an analog joystick.
    /// </summary>
    public class Joystick : InputControl {
        public Vector2 axis { get; set; }
        public float deadzone { get; set; }

        public Joystick(eID id) : base(id) {
            type = eType.JOYSTICK;
            axis = Vector2.zero;
            // Default deadzone of 0.2; Joystick itself never applies it, so readers must compare
            // against it themselves.
            deadzone = 0.2f;
        }

        public override void Update() {
            throw new System.NotImplementedException();
        }
    } // End of class: Joystick

    /// <summary>
    /// Class to handle an analog joystick.
    /// </summary>
    public class Tilt5Joystick : Joystick {
        /// <summary>
        /// Stored but not read: the SDK stick read below needs no axis names.
        /// </summary>
        private string axisX; // x-axis of joystick
        private string axisY; // y-axis of joystick

        private TiltFive.PlayerIndex m_playerIndex;
        private TiltFive.ControllerIndex m_controllerIndex;

        public Tilt5Joystick(eID id, string axisX, string axisY, TiltFive.PlayerIndex playerIndex, TiltFive.ControllerIndex controllerIndex) : base(id) {
            this.axisX = axisX;
            this.axisY = axisY;
            m_playerIndex = playerIndex;
            m_controllerIndex = controllerIndex;
        }

        public override void Update() {
            // Reads stick tilt straight from the SDK for this player and controller, with no
            // deadzone applied.
            axis = TiltFive.Input.GetStickTilt(m_controllerIndex, m_playerIndex);
        }
    } // End of class: Tilt5Joystick

    /// <summary>
    /// Class to handle an analog joystick.
    /// </summary>
    public class UnityJoystick : Joystick {
        private string axisX; // x-axis of joystick
        private string axisY; // y-axis of joystick

        public UnityJoystick(eID id, string axisX, string axisY) : base(id) {
            this.axisX = axisX;
            this.axisY = axisY;
        }

        public override void Update() {
            Vector2 tempAxis = axis;

            // Axis names must exist in Unity's Input Manager or GetAxis throws.
            tempAxis.x = UnityEngine.Input.GetAxis(axisX);
            tempAxis.y = UnityEngine.Input.GetAxis(axisY);

            axis = tempAxis;
        }
    } // End of class: UnityJoystick
} // End of namespace: Uno
