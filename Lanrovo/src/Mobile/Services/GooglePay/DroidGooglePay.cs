/*
 * Opens the Google Pay sheet on Android and hands the resulting payment token back to shared code.
 * SelectGooglePayment stores the amount, subscribes this instance to
 * GooglePaySelectionCompleteMessage, builds a PaymentDataRequest from the JSON-attributed classes
 * below, and lets AutoResolveHelper launch the sheet from MainActivity.Instance. When the message
 * arrives, OnGooglePaySelectionComplete reads the token, raises GooglePaySelectionComplete with
 * the stored amount, and unsubscribes. The messenger holds only a weak reference, so this object
 * must stay referenced elsewhere until the result comes back.
 */
using Lanrovo.Mobile.Messages;
using Android.App;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using Android.Gms.Wallet;

namespace Lanrovo.Mobile.Services.GooglePay;

public class DroidGooglePay : IGooglePay
{
    private const int WalletEnvironment = WalletConstants.EnvironmentProduction;
    private const string GatewayMerchantId = "YOUR_GATEWAY_MERCHANT_ID"; 
    private const string Gateway = "adyen";
    private const string MerchantName = "Lanrovo";
    private const int GooglePayApiVersion = 2;
    private const int GooglePayApiVersionMinor = 0;
    public event EventHandler<GooglePaymentInfo> GooglePaySelectionComplete;
    /// <summary>
    /// Written by SelectGooglePayment and read by the callback, so a second selection made before
    /// the first result arrives replaces it.
    /// </summary>
    private decimal _amount;
    /// <summary>
    /// AutoResolveHelper reports the sheet's outcome to the activity under this request code, which
    /// tells it apart from other activity results.
    /// </summary>
    public static int LoadPaymentDataRequestCode = 991;
    
    public DroidGooglePay()
    {
       
    }
    
    public void SelectGooglePayment(decimal amount, string currencyCode = "USD")
    {
        try
        {
            // The native activity reports the payment result through the messenger
            if (!WeakReferenceMessenger.Default.IsRegistered<GooglePaySelectionCompleteMessage>(this))
            {
                // The check comes first because WeakReferenceMessenger throws if the same
                // recipient registers twice for one message type.
                WeakReferenceMessenger.Default.Register<GooglePaySelectionCompleteMessage>(this, OnGooglePaySelectionComplete);
            }
            
            _amount = amount;
            Activity activity = MainActivity.Instance;
            // A new payments client is created for each selection, bound to the activity and the
            // production wallet environment.
            PaymentsClient paymentsClient = global::Android.Gms.Wallet.WalletClass.GetPaymentsClient(activity, new WalletClass.WalletOptions.Builder().SetEnvironment(WalletEnvironment).Build());
            PaymentDataRequest request = CreatePaymentDataRequest(amount, currencyCode);
            
            // Returns at once: the sheet's outcome reaches the activity as an activity result, not
            // through this method. Exceptions here are only logged, so no event is raised for
            // them.
            global::Android.Gms.Wallet.AutoResolveHelper.ResolveTask(paymentsClient.LoadPaymentData(request), activity, LoadPaymentDataRequestCode);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }
    
    /// <summary>
    /// Builds a version 2.0 request with one CARD method that accepts PAN_ONLY and CRYPTOGRAM_3DS
    /// for four card networks, tokenized through the gateway named by Gateway and
    /// GatewayMerchantId.
    /// </summary>
    protected GooglePaymentRequest GetBaseRequest()
    {
        GooglePaymentRequest request = new GooglePaymentRequest();
        request.ApiVersion = GooglePayApiVersion;
        request.ApiVersionMinor = GooglePayApiVersionMinor;
        
        request.MerchantInfo = new MerchantInfo()
        {
            MerchantName = MerchantName   
        };
        
        request.AllowedPaymentMethods = new[]
        {
            new PaymentMethod()
            {
                Type = "CARD",
                Parameters = new PaymentParameters()
                {
                    AllowedAuthMethods = ["PAN_ONLY", "CRYPTOGRAM_3DS"],
                    AllowedCardNetworks =  ["AMEX", "DISCOVER", "MASTERCARD", "VISA"]
                },
                TokenizationSpecification =  new TokenizationSpecification()
                {
                    Type = "PAYMENT_GATEWAY",
                    Parameters = new TokenizationSpecificationParameters()
                    {
                        Gateway = Gateway,
                        GatewayMerchantId = GatewayMerchantId
                    }
                }
            }
        };
        
        return request;
    }
    
    protected PaymentDataRequest CreatePaymentDataRequest(decimal total, string currencyCode)
    {
        GooglePaymentRequest paymentRequest = GetBaseRequest();
        
        // TotalPrice is decimal.ToString() with the invariant culture, so its scale is kept:
        // 12.50m becomes "12.50" and 12.5m becomes "12.5".
        paymentRequest.TransactionInfo = new TalvabexTransactionInfo()
        {
            TotalPrice = total.ToString(System.Globalization.CultureInfo.InvariantCulture), 
            TotalPriceStatus = "FINAL", 
            CurrencyCode = currencyCode
        };
        
        // Newtonsoft writes the JsonProperty names, then FromJson parses that text into the native
        // request, so those names have to match the Google Pay request keys.
        return PaymentDataRequest.FromJson(JsonConvert.SerializeObject(paymentRequest));
    }

    // Callback from Activity when the payment has completed
    private void OnGooglePaySelectionComplete(object sender, GooglePaySelectionCompleteMessage message)
    {
        // A null message or intent returns without raising the event and leaves the subscription
        // in place.
        if (message is null || message.Intent is null)
            return;
        
        Android.Gms.Wallet.PaymentData paymentData = Android.Gms.Wallet.PaymentData.GetFromIntent(message.Intent);
        
        string? json =  paymentData.ToJson();

        string token = string.Empty;
        
        // Prefers the token at paymentMethodData.tokenizationData.token in the payment JSON, and
        // falls back to PaymentMethodToken only when ToJson returns null.
        if (json != null)
        {
            token = ((Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(json)).SelectToken("paymentMethodData.tokenizationData.token").ToString();
        }
        else
        {
            token = paymentData.PaymentMethodToken.Token;
        }

        // The amount comes from the stored _amount, not from the payment data.
        GooglePaySelectionComplete.Invoke(this, new GooglePaymentInfo(_amount, token));
        
        // Once unsubscribed, further messages are ignored until the next SelectGooglePayment call
        // registers again.
        if (WeakReferenceMessenger.Default.IsRegistered<GooglePaySelectionCompleteMessage>(this))
        {
            WeakReferenceMessenger.Default.Unregister<GooglePaySelectionCompleteMessage>(this);
        }
    }
}
public class MerchantInfo
{
    [JsonProperty("merchantName")]
    public string? MerchantName { get; set; }
}

/// <summary>
/// Transaction block. TotalPrice is a string filled by CreatePaymentDataRequest.
/// </summary>
public class TalvabexTransactionInfo
{
    [JsonProperty("totalPriceStatus")]
    public string? TotalPriceStatus { get; set; }
    [JsonProperty("totalPrice")]
    public string? TotalPrice { get; set; }
    [JsonProperty("currencyCode")]
    public string? CurrencyCode { get; set; }
}

public class PaymentMethod
{
    [JsonProperty("type")]
    public string? Type { get; set; }
    [JsonProperty("parameters")]
    public PaymentParameters? Parameters { get; set; }
    [JsonProperty("tokenizationSpecification")]
    public TokenizationSpecification? TokenizationSpecification { get; set; }
}

public class PaymentParameters
{
    [JsonProperty("allowedAuthMethods")]
    public string[]? AllowedAuthMethods { get; set; }
    [JsonProperty("allowedCardNetworks")]
    public string[]? AllowedCardNetworks { get; set; }
}

public class TokenizationSpecification
{
    [JsonProperty("type")]
    public string? Type { get; set; }
    [JsonProperty("parameters")]
    public TokenizationSpecificationParameters? Parameters { get; set; }
}

public class TokenizationSpecificationParameters
{
    [JsonProperty("gateway")]
    public string? Gateway { get; set; }
    [JsonProperty("gatewayMerchantId")]
    public string? GatewayMerchantId { get; set; }
}

/// <summary>
/// Properties without JsonProperty keep their own names, and client_ip is the only renamed key.
/// </summary>
public class GooglePaymentResponseToken
{
    public string? Id { get; set; }
    public string? Object { get; set; }
    [JsonProperty("client_ip")]
    public string? ClientIp { get; set; }
    public int Created { get; set; }
    public bool LiveMode { get; set; }
    public string? Type { get; set; }
    public bool Used { get; set; }
}

/// <summary>
/// Payload of GooglePaySelectionComplete: the amount stored at selection and the token read from
/// the payment data, which is null when the fallback token is null.
/// </summary>
public class GooglePaymentInfo
{
    public string? Token { get; set; }
    public decimal Amount { get; set; }

    public GooglePaymentInfo(decimal amount, string? token)
    {
        Amount = amount;
        Token = token;
    }
}
