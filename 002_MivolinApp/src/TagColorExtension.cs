/*
 * Turns a TagColor's Id into a hex colour string with exactly one leading '#'.
 */
using System;
using Mivolin.Common;

namespace Mivolin.App
{
    public static class TagColorExtension
    {
        public static string ToHexString(this TagColor value)
        {
            // Id must not be null. Both "ab12cd" and "#ab12cd" give "#ab12cd".
            string hex = value.Id;

            if (hex.StartsWith("#"))
            {
                hex = hex.Substring(1);
            }

            if (!StringExtension.IsValidHexString(hex))
            {
                // The message shows the text after the '#' was stripped.
                throw new Exception("The input argument " + hex + " is not a valid hex string.");
            }

            return "#" + hex;
        }
    }
}
