using System;

/// <summary>
/// Enums Dont expose any of the 'has flag' consistent comparisons to flags so simple extension method to provide
/// a means to check for properly
/// </summary>
namespace ExtensionMethods {
    public static class EnumExtensions {
        /// <summary>
        /// True only when every bit in flags is set in keys, e.g. keys 0b0110 with flags 0b0100 is
        /// true, with 0b1100 false; a zero flags value is always true.
        /// </summary>
        public static bool Any(this Enum keys, Enum flags) {
            ulong keysVal = Convert.ToUInt64(keys);
            ulong flagsVal = Convert.ToUInt64(flags);
            return (keysVal & flagsVal) == flagsVal;
        }
    }
}
