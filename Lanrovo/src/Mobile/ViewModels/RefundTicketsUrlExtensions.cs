namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Builds the refund page address that RefundTicketsViewModel opens.
/// </summary>
public static class RefundTicketsUrlExtensions
{
    /// <summary>
    /// Appends the order number, and for a signed-in customer the id and token, to the query:
    /// "https://x/Refund" gives "https://x/Refund?ConfirmationNumber=123&amp;CustomerId=7&amp;Token=abc".
    /// The token is passed already escaped.
    /// </summary>
    public static string AppendConfirmationQueryString(this string url, int? customerId = null, string token = null, long ConfirmationNumber = 0)
    {
        var query = $"ConfirmationNumber={ConfirmationNumber}";
        if (customerId > 0 && !string.IsNullOrEmpty(token))
        {
            query += $"&CustomerId={customerId}&Token={token}";
        }
        return url + (url.Contains('?') ? "&" : "?") + query;
    }
}
