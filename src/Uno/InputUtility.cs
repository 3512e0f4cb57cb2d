using UnityEngine;

namespace Uno {
    /// <summary>
    /// Set of utilities relevant to input analysis.
    /// </summary>
    public static class InputUtility {
        /// <summary>
        /// Function to convert a position from a coordinate defined by a disc shape to one defined by a square shape.
        /// </summary>
        /// <param name="disc"> Vector2 value defined in a disc-shaped coordinate system. </param>
        /// <param name="square"> Reference to vector2 value for square to store the result in. </param>
        public static void DiscToSquare(Vector2 disc, ref Vector2 square) {
            // Points on an axis are the same in both shapes and are returned as is; this also
            // keeps the divisions below from hitting zero.
            if (Mathf.Abs(disc.x) < Mathf.Epsilon || Mathf.Abs(disc.y) < Mathf.Epsilon) {
                square = disc;
                return;
            }
            // Example: (0.6, 0.8) has length 1; y dominates, giving x = 1·0.6/0.8 = 0.75 and y =
            // 1, a point on the square's edge.
            float length = disc.magnitude;

            if (Mathf.Abs(disc.x) >= Mathf.Abs(disc.y)) {
                square.x = Mathf.Sign(disc.x) * length;
                square.y = Mathf.Sign(disc.x) * length * disc.y / disc.x;
            }
            else {
                square.x = Mathf.Sign(disc.y) * length * disc.x / disc.y;
                square.y = Mathf.Sign(disc.y) * length;
            }
        }

        /// <summary>
        /// Function to convert a position from a coordinate defined by a square shape to one defined by a disc shape.
        /// </summary>
        /// <param name="square"> Vector2 value defined in a square-shaped coordinate system. </param>
        /// <param name="disc"> Reference to vector2 value for disc to store the result in. </param>
        public static void SquareToDisc(Vector2 square, ref Vector2 disc) {
            // Values on an axis pass through unchanged and keep the magnitude below from being
            // zero.
            if (Mathf.Abs(square.x) < Mathf.Epsilon || Mathf.Abs(square.y) < Mathf.Epsilon) {
                disc = square;
                return;
            }

            float scale = 1f / square.magnitude;
            // maxAxis is the dominant component divided by the length. Example: (1, 1) gives 1/√2
            // ≈ 0.707, so the result is ≈ (0.707, 0.707).
            float maxAxis = Mathf.Abs(square.x) > Mathf.Abs(square.y) ? Mathf.Sign(square.x) * square.x * scale : Mathf.Sign(square.y) * square.y * scale;

            disc.x = square.x * maxAxis;
            disc.y = square.y * maxAxis;
        }
    } // End of class: InputUtility
} // End of namespace: Uno
