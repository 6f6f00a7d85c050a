/*
 * Adds EscapeData, which percent-encodes a string for use as a URL query value.
 */
using System;
namespace Lanrovo.Mobile.Helpers
{
    public static class EscapeExtension
    {
        public static string EscapeData(this string data)
        {
            return Uri.EscapeDataString(data);
        }
    }
}
