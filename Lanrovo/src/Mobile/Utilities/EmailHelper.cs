/*
 * Returns the SHA-256 hash of the trimmed, lowercased email, or an empty string when tracking is
 * off or the email is blank.
 */
using System.Security.Cryptography;
using System.Text;

namespace Lanrovo.Mobile.Utilities;

public static class EmailHelper
{
	public static string GetHashedEmail(string email, bool isTrackingEnabled)
	{
		if (!isTrackingEnabled || string.IsNullOrWhiteSpace(email))
			return string.Empty;

		using (var sha256 = SHA256.Create())
		{
			byte[] hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(email.Trim().ToLower()));

			StringBuilder sb = new StringBuilder();
			foreach (byte b in hashBytes)
			{
				// The "x2" format gives two lowercase hex digits per byte, so the result is 64
				// characters.
				sb.Append(b.ToString("x2"));
			}

			return sb.ToString();
		}
	}
}
