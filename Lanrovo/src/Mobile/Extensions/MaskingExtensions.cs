namespace Lanrovo.Mobile.Extensions;

/// <summary>
/// Shortened forms of contact details for screens that say where a code was sent.
/// </summary>
public static class MaskingExtensions
{
    /// <summary>
    /// "jane.doe@example.com" becomes "j*******@example.com"; text without an @ is masked whole.
    /// </summary>
    public static string MaskedEmail(this string email)
    {
        int at = email.IndexOf('@');
        return at <= 0 ? new string('*', email.Length) : email[0] + new string('*', at - 1) + email[at..];
    }

    /// <summary>
    /// The last four characters, or the whole text when it is shorter.
    /// </summary>
    public static string Last4(this string text) => text.Length <= 4 ? text : text[^4..];
}
