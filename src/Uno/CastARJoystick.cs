using UnityEngine;

namespace Uno {
    /// <summary>
    /// Class to handle a Cast AR joystick.
    /// </summary>
    public class CastARJoystick : Joystick {
        public CastARJoystick(eID id) : base(id) {
            
        }

        public override void Update() {
            // These blocks only copy axis into a local that is then discarded, so this Update
            // leaves axis and every other value as they were.
            if (axis.x >= -deadzone && axis.x <= deadzone) {
                Vector2 a = axis;
            }
            if (axis.y >= -deadzone && axis.y <= deadzone) {
                Vector2 a = axis;
            }
        }
    } // End of class: CastARJoystick
} // End of namespace: Uno
