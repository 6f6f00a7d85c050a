using System;
using System.Text;

namespace Lanrovo.Mobile.Extensions
{
    public static class Base64Extensions
    {
        /// <summary>
        /// The UTF-8 bytes of the text in Base64, e.g. for a payment token handed to a web page.
        /// </summary>
        public static string Base64Encode(this string text)
            => Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
    }
}
