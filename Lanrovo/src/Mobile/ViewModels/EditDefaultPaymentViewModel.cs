/*
 * Loads the customer's default card and shows its masked number, expiry and billing zip. Typing a
 * new number clears the masked one, which is what enables Save. UpdatePayment validates every
 * field, serializes the card to JSON, encrypts it as the summary describes and sends it through
 * ICustomerClient; DeletePayment removes the card. Both send a PaymentMethodUpdatedMessage and
 * close on success, and show an alert when the server does not return true.
 */
using System.Security.Cryptography;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Replaces or deletes the default card. The card goes out encrypted: the details under a fresh
/// AES key, and the key and IV under the app's RSA public key.
/// </summary>
public partial class EditDefaultPaymentViewModel : TalvabexViewModel, ICloseOnSignOut
{
    readonly ICustomerClient _customerClient;
    readonly ILanrovoCrypto _crypto;

    // Brand names as the card image converter knows them.
    public string VISA => "Visa";
    public string MASTER => "MasterCard";
    public string DISCOVER => "Discover";
    public string AMX => "American Express";

    /// <summary>
    /// Months as two-digit strings, "01" to "12", the same form that TryParse reads in
    /// AreAllFieldsValid.
    /// </summary>
    public List<string> ListOfMonths { get; } = Enumerable.Range(1, 12).Select(m => m.ToString("00")).ToList();
    /// <summary>
    /// The current year and the ten after it, fixed when the view model is created.
    /// </summary>
    public List<string> CCExpirationYears { get; } = Enumerable.Range(DateTime.Today.Year, 11).Select(y => y.ToString()).ToList();
    public ValidatableObject<string> BillingZipCode { get; } = new();
    public ValidatableObject<string> CardSecurityCode { get; } = new();

    /// <summary>
    /// Each change to the number re-evaluates IsSaveButtonEnabled.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(IsSaveButtonEnabled))] string creditCardNumber;
    /// <summary>
    /// Starts as "unknown", so the 16-digit and 3-digit rules apply until the type is set to
    /// "AMERICANEXPRESS".
    /// </summary>
    [ObservableProperty] string cardType = "unknown";
    [ObservableProperty] string creditCardErrorMessage;
    [ObservableProperty] string selectedExpireMonth;
    [ObservableProperty] string selectedExpireYear;

    /// <summary>
    /// Null when no card is on file; in that case Save needs only a typed number.
    /// </summary>
    public PaymentMethod DefaultPaymentMethod { get; private set; }

    /// <summary>
    /// Saving needs a newly typed number; the masked number on file cannot be sent back.
    /// </summary>
    public bool IsSaveButtonEnabled => string.IsNullOrWhiteSpace(DefaultPaymentMethod?.CardNumberMasked) && !string.IsNullOrWhiteSpace(CreditCardNumber);

    public EditDefaultPaymentViewModel(ICustomerClient customerClient, ILanrovoCrypto crypto)
    {
        _customerClient = customerClient;
        _crypto = crypto;
        Title = "Default Payment Method";
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        try
        {
            // DefaultPaymentMethod is set before CreditCardNumber, so the change handler sees the
            // masked number as unchanged and keeps it.
            DefaultPaymentMethod = (await _customerClient.GetPaymentMethod(Account.Instance.Customer.Id))?.Data;
            if (DefaultPaymentMethod != null)
            {
                CreditCardNumber = DefaultPaymentMethod.CardNumberMasked;
                SelectedExpireMonth = DefaultPaymentMethod.ExpirationMonth;
                SelectedExpireYear = DefaultPaymentMethod.ExpirationYear;
                BillingZipCode.Value = DefaultPaymentMethod.BillingZipCode;
            }
        }
        catch (Exception ex)
        {
            HandleException(ex, "Default Payment Method");
        }
    }

    partial void OnCreditCardNumberChanged(string value)
    {
        // Typing over the masked number starts a new card.
        if (DefaultPaymentMethod != null && value != DefaultPaymentMethod.CardNumberMasked)
        {
            // An empty masked number is what lets IsSaveButtonEnabled turn true. It is not
            // restored if the old masked text is typed back.
            DefaultPaymentMethod.CardNumberMasked = string.Empty;
        }
    }

    [RelayCommand]
    async Task Cancel() => await Close();

    [RelayCommand]
    async Task UpdatePayment()
    {
        // Nothing is sent unless every field passes, and AreAllFieldsValid has already shown the
        // errors.
        if (!AreAllFieldsValid())
        {
            return;
        }

        try
        {
            IsBusy = true;
            // The card is serialized to JSON with its number, code and zip trimmed.
            var card = JsonConvert.SerializeObject(new PaymentMethod
            {
                CustomerId = Account.Instance.Customer.Id,
                CardType = CardType,
                CardNumber = CreditCardNumber.Trim(),
                ExpirationMonth = SelectedExpireMonth,
                ExpirationYear = SelectedExpireYear,
                BillingZipCode = BillingZipCode.Value.Trim(),
                CardSecurityCode = CardSecurityCode.Value.Trim()
            });
            // Aes.Create makes a new random key and IV for each save; they are disposed when the
            // method ends.
            using var aes = Aes.Create();
            var publicKey = _crypto.GetRsaPublicKey(MobileApp.Instance.Settings.RsaPublicKey);
            // The key and IV are each Base64-encoded and RSA-encrypted separately into Key1 and
            // Key2. The JSON card goes in Payload, encrypted with that same key and IV.
            var saved = await _customerClient.UpdatePaymentMethod(new TalvabexEncryptedPayload
            {
                Key1 = _crypto.RsaEncrypt(Convert.ToBase64String(aes.Key), publicKey),
                Key2 = _crypto.RsaEncrypt(Convert.ToBase64String(aes.IV), publicKey),
                Payload = _crypto.AesEncrypt(card, aes.Key, aes.IV)
            });
            // Any result other than true counts as a failed save.
            if (saved?.Data != true)
            {
                ShowAlert("Default Payment Method", "Unable to save this card. Please check the details and try again.", "OK");
                return;
            }
            WeakReferenceMessenger.Default.Send(new PaymentMethodUpdatedMessage());
            await Close();
        }
        catch (Exception ex)
        {
            HandleException(ex, "Default Payment Method");
        }
        finally
        {
            IsBusy = false;
        }
    }

    [RelayCommand]
    async Task DeletePayment()
    {
        try
        {
            IsBusy = true;
            // A result other than true is read as there being no card to delete.
            if ((await _customerClient.DeletePaymentMethod(Account.Instance.Customer.Id))?.Data != true)
            {
                ShowAlert("Default Payment Method", "There is no saved card to delete.", "OK");
                return;
            }
            WeakReferenceMessenger.Default.Send(new PaymentMethodUpdatedMessage());
            await Close();
        }
        catch (Exception ex)
        {
            HandleException(ex, "Default Payment Method");
        }
        finally
        {
            IsBusy = false;
        }
    }

    bool AreAllFieldsValid()
    {
        // An "AMERICANEXPRESS" type switches to the 15-digit number and 4-digit code rules.
        bool amex = CardType == "AMERICANEXPRESS";
        // Every check runs before the final &&, so each field shows its error in one pass.
        var number = Check(amex ? ValidationType.CreditCard15Digit : ValidationType.CreditCard16Digit, CreditCardNumber);
        CreditCardErrorMessage = number.IsValid ? string.Empty : number.Messages[0];

        BillingZipCode.ClearErrors();
        var zip = Check(ValidationType.ZipCode, BillingZipCode.Value);
        if (!zip.IsValid) BillingZipCode.AddError(zip.Messages[0]);

        CardSecurityCode.ClearErrors();
        var code = Check(amex ? ValidationType.SecurityCode4Digit : ValidationType.SecurityCode3Digit, CardSecurityCode.Value);
        if (!code.IsValid) CardSecurityCode.AddError(code.Messages[0]);

        // A card is good through the end of its expiry month. Month 03 of a year gives the first
        // of April, so it passes while today is earlier than that date. An unset or unparsable
        // month or year fails.
        bool dateValid = int.TryParse(SelectedExpireMonth, out var month) && int.TryParse(SelectedExpireYear, out var year)
            && new DateTime(year, month, 1).AddMonths(1) > DateTime.Today;
        if (!dateValid)
        {
            ShowAlert("Default Payment Method", "Choose an expiration month and year that have not passed.", "OK");
        }
        return number.IsValid && zip.IsValid && code.IsValid && dateValid;
    }

    /// <summary>
    /// Trims the value, with null staying null, before the shared validator sees it.
    /// </summary>
    static ValidationResponse Check(ValidationType type, string value)
        => Web.Umbraco.Mobile.ApiModels.Validators.Validation.Validate(new ValidationRequest { Type = type, Object = value?.Trim() });
}
