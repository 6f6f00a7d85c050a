using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.GooglePay;

/// <summary>
/// The Google Pay payment data request, serialized with the Google Pay field names.
/// </summary>
public class GooglePaymentRequest
{
    [JsonProperty("apiVersion")]
    public int ApiVersion { get; set; }
    [JsonProperty("apiVersionMinor")]
    public int ApiVersionMinor { get; set; }
    [JsonProperty("merchantInfo")]
    public MerchantInfo MerchantInfo { get; set; }
    [JsonProperty("allowedPaymentMethods")]
    public PaymentMethod[] AllowedPaymentMethods { get; set; }
    [JsonProperty("transactionInfo")]
    public TalvabexTransactionInfo TransactionInfo { get; set; }
}
