/*
 * Percent-encodes a string with Uri.EscapeDataString for use in URI components.
 */
using System;

namespace Lanrovo.Mobile.Extensions
{
    public static class EscapeExtension
    {
        public static string EscapeData(this string data)
        {
            return Uri.EscapeDataString(data);
        }
    }
}
