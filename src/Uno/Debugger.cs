/*
 * Static helper whose DrawText takes text, a position and an optional colour.
 */
using UnityEngine;

namespace Uno
{
    public static class Debugger
    {
        public static void DrawText(string text, Vector3 position, Color? colour = null)
		{
		}
    }
}
