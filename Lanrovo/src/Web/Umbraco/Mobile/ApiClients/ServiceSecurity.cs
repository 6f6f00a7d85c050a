/*
 * Computes an HMAC-SHA256 of the input's ASCII bytes, keyed by the key's ASCII bytes, and returns
 * it as Base64. A null key becomes an empty key, and the 32-byte digest always yields a
 * 44-character string.
 */
using System;
using System.Security.Cryptography;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Extensions;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients
{
    public class ServiceSecurity
    {
        public static string Encode(string input, string key)
        {
            key = key ?? "";
            byte[] keyBytes = key.ToASCII();
            byte[] inputBytes = input.ToASCII();
            byte[] hashBytes;

            using (var hash = new HMACSHA256(keyBytes))
            {
                hashBytes = hash.ComputeHash(inputBytes);
            }

            return Convert.ToBase64String(hashBytes);
        }
    }
}
