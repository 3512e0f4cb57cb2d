// Stand-in for TiltFive.GameBoard (Tilt Five SDK component marking the physical game board in the
// scene): a plain component; poses the host sets are relative to it.
using UnityEngine;

namespace TiltFive
{
    public class GameBoard : MonoBehaviour
    {
        /// <summary>World position of the board (its transform's position).</summary>
        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }
    }
}
