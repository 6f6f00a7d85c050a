/*
 * String helpers for base64-to-hex conversion, a lossy one-byte-per-char ASCII encoding, URI
 * escaping and taking the tail of a string.
 */
using System;
using System.Text;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients.Extensions
{
    public static class StringExtensions
    {
        public static string ConvertToHex(this string input)
        {
            // Throws FormatException when the input is not valid base64; each decoded byte becomes
            // two lowercase hex digits.
            byte[] encBuff = Convert.FromBase64String(input);

            var sb = new StringBuilder();
            foreach (byte b in encBuff)
            {
                sb.Append(b.ToString("x2"));
            }

            return sb.ToString();
        }

        public static byte[] ToASCII(this string s)
        {
            byte[] b = new byte[s.Length];

            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];

                // The output length always equals the string length; chars above 127 become 63,
                // the question mark.
                if (c <= 127)
                {
                    b[i] = (byte)c;
                    continue;
                }

                b[i] = (byte)63; // unknown char.
            }

            return b;
        }

        public static string Escape(this string data)
        {
            return Uri.EscapeUriString(data);
        }

        public static string Right(this string source, int tailLength)
        {
            // For example, Right("abcdef", 2) gives "ef", while a length of 6 or more returns the
            // whole string; a negative length makes Substring throw.
            if (tailLength >= source.Length)
            {
                return source;
            }

            return source.Substring(source.Length - tailLength);
        }
    }
}
