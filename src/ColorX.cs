/*
 * Converts between Color32 and six-digit RGB hex text. Alpha is dropped when encoding and forced
 * to 255 when decoding.
 */
using System.Globalization;
using UnityEngine;

public class ColorX
{
    public static string ColorToHex(Color32 color)
    {
        // X2 gives two uppercase digits per channel, so (255, 8, 0) becomes FF0800.
        return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
    }

    public static Color HexToColor(string hex)
    {
        hex = hex.ToUpper();
        // Needs at least six hex digits with no leading '#'. Shorter text throws in Substring.
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }
}
