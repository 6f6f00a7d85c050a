/*
 * Code-behind for a page that edits a default payment card, reshaping the card-entry controls as
 * the view model changes. Focusing the card entry clears a stored masked number. Changes to the
 * view model's card number, card type and card error message all flow through one handler. At
 * exactly four characters the number's prefix is matched against card-network patterns to set the
 * card type. A card-type change then dims the other network icons and sets the number and
 * security-code length limits, and the handlers attached in the constructor and OnViewModelSet are
 * detached in Stop.
 */
namespace Lanrovo.Mobile.Views;

using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using System.Text.RegularExpressions;

public partial class EditDefaultPaymentPage : CustomElements.TalvabexContentPage<EditDefaultPaymentViewModel>
{
    public EditDefaultPaymentPage(EditDefaultPaymentViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
        // Detached again in Stop.
        CreditCardEntry.Entry.Focused += OnCreditCardEntryFocused;
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        // Paired with the removal in Stop; subscribing again without Stop would run each change
        // handler twice per event.
        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    public override void Stop()
    {
        // Both handlers are removed before base.Stop, matching the two subscriptions.
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        CreditCardEntry.Entry.Focused -= OnCreditCardEntryFocused;
        base.Stop();
    }

    /// <summary>
    /// checks if the MaskedCard number is filled and cleans it on touch
    /// </summary>
    private void OnCreditCardEntryFocused(object sender, FocusEventArgs e)
    {

        // Only a non-blank masked number is cleared, so focusing an empty or freshly typed entry
        // keeps its text; the null-conditional chain skips the step when the view model or payment
        // method is missing.
        if (!string.IsNullOrWhiteSpace(this.ViewModel?.DefaultPaymentMethod?.CardNumberMasked))
        {
            this.ViewModel.DefaultPaymentMethod.CardNumberMasked = string.Empty;
            this.CreditCardEntry.Text = string.Empty;
            // Raised by hand so anything bound to IsSaveButtonEnabled re-reads it after the masked
            // number is cleared.
            this.ViewModel.RaisePropertyChanged("IsSaveButtonEnabled");
        }
    }

    private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        switch (e.PropertyName) {
            case (nameof(EditDefaultPaymentViewModel.CreditCardNumber)):
                // Detection runs only at exactly four characters; at five or more CardType keeps
                // its last value, and below four it resets to unknown. Example: "3714" matches
                // ^3[47] and gives AMERICANEXPRESS.
                if (this.ViewModel.CreditCardNumber.Length == 4)
                {
                    var cardType = this.GetCardTypeFromNumber(this.ViewModel.CreditCardNumber);
                    this.ViewModel.CardType = cardType;
                }
                else if (this.ViewModel.CreditCardNumber.Length < 4)
                {
                    this.ViewModel.CardType = "unknown";
                }
                break;

            case (nameof(EditDefaultPaymentViewModel.CardType)):
                // Reached when the view model reports a CardType change, such as one set in the
                // case above.
                this.HighlightCreditCardIcon(this.ViewModel.CardType);
                break;

            case (nameof(EditDefaultPaymentViewModel.CreditCardErrorMessage)):
                // A blank or whitespace-only message counts as no error and marks the entry valid.
                if (string.IsNullOrWhiteSpace(this.ViewModel.CreditCardErrorMessage))
                {
                    this.CreditCardEntry.ErrorMessageText = string.Empty;
                    this.CreditCardEntry.IsValid = true;
                }
                else
                {
                    this.CreditCardEntry.ErrorMessageText = this.ViewModel.CreditCardErrorMessage;
                    this.CreditCardEntry.IsValid = false;
                }
                break;

            default:
                break;
        }
    }

    private void HighlightCreditCardIcon(string cardType)
    {
        var selectedOpacity = 1.0f;
        var unSelectedOpacity = 0.35f;

        // Spaces are stripped and letters upper-cased before matching, so any value outside the
        // four listed names, including "unknown" and the "unknown card:" labels, lands in default.
        switch (cardType.Replace(" ", string.Empty).ToUpper())
        {
            // Example: VISA gives the Visa icon opacity 1.0, the other three 0.35, a 3-character
            // security code and a 19-character number limit.
            case "VISA":
                this.VisaIcon.Opacity = selectedOpacity;
                this.MasterCardIcon.Opacity = unSelectedOpacity;
                this.DiscoverIcon.Opacity = unSelectedOpacity;
                this.AmxIcon.Opacity = unSelectedOpacity;
                this.CardSecurityCodeEntry.MaxLength = 3;
                this.CreditCardEntry.MaxLength = 19;
                break;
            case "MASTERCARD":
                this.VisaIcon.Opacity = unSelectedOpacity;
                this.MasterCardIcon.Opacity = selectedOpacity;
                this.DiscoverIcon.Opacity = unSelectedOpacity;
                this.AmxIcon.Opacity = unSelectedOpacity;
                this.CardSecurityCodeEntry.MaxLength = 3;
                this.CreditCardEntry.MaxLength = 19;
                break;
            case "DISCOVER":
                this.VisaIcon.Opacity = unSelectedOpacity;
                this.MasterCardIcon.Opacity = unSelectedOpacity;
                this.DiscoverIcon.Opacity = selectedOpacity;
                this.AmxIcon.Opacity = unSelectedOpacity;
                this.CardSecurityCodeEntry.MaxLength = 3;
                this.CreditCardEntry.MaxLength = 19;
                break;
            // The only case with a 4-character security code and a 17-character number limit.
            case "AMERICANEXPRESS":
                this.VisaIcon.Opacity = unSelectedOpacity;
                this.MasterCardIcon.Opacity = unSelectedOpacity;
                this.DiscoverIcon.Opacity = unSelectedOpacity;
                this.AmxIcon.Opacity = selectedOpacity;
                this.CardSecurityCodeEntry.MaxLength = 4;
                this.CreditCardEntry.MaxLength = 17;
                break;
            // With no recognized type all four icons stay fully opaque and the limits fall back to
            // 3 and 19.
            default:
                this.VisaIcon.Opacity = selectedOpacity;
                this.MasterCardIcon.Opacity = selectedOpacity;
                this.DiscoverIcon.Opacity = selectedOpacity;
                this.AmxIcon.Opacity = selectedOpacity;
                this.CardSecurityCodeEntry.MaxLength = 3;
                this.CreditCardEntry.MaxLength = 19;
                break;
        }
    }

    /// <summary>
    /// Tests the prefix against patterns in a fixed order and returns the first match's label; only
    /// the first four labels are names HighlightCreditCardIcon recognizes.
    /// </summary>
    private string GetCardTypeFromNumber(string cardNumber) {
        var visaRegEx = new Regex("^4");
        // First match wins, so the order of these checks decides overlapping prefixes.
        if (visaRegEx.Match(cardNumber).Success) {
            return "VISA";
        }

        var masterRegEx = new Regex("^5[1-5]");
        if (masterRegEx.Match(cardNumber).Success) {
            return "MASTERCARD";
        }

        var amexRegEx = new Regex("^3[47]");
        if (amexRegEx.Match(cardNumber).Success) {
            return "AMERICANEXPRESS";
        }

        // Matches a leading 6011 or 65, or 622 followed by one of the listed three-digit ranges.
        var discoverRegEx = new Regex("^(6011|622(12[6-9]|1[3-9][0-9]|[2-8][0-9]{2}|9[0-1][0-9]|92[0-5]|64[4-9])|65)");
        if (discoverRegEx.Match(cardNumber).Success) {
            return "DISCOVER";
        }

        var dinersRegEx = new Regex("^36");
        if (dinersRegEx.Match(cardNumber).Success) {
            return "unknown card: Diners";
        }

        var dinersCarteBlancheRegEx = new Regex("^30[0-5]");
        if (dinersCarteBlancheRegEx.Match(cardNumber).Success) {
            return "unknown card: Diners - Carte Blanche";
        }

        var jcbRegEx = new Regex("^35(2[89]|[3-8][0-9])");
        if (jcbRegEx.Match(cardNumber).Success) {
            return "unknown card: JCB";
        }

        var visaElectronRegEx = new Regex("^(4026|417500|4508|4844|491(3|7))");
        if (visaElectronRegEx.Match(cardNumber).Success) {
            return "unknown card: Visa Electron";
        }

        // Plain "unknown" when nothing matches, the same value the handler sets below four
        // characters.
        return "unknown";
    }
}
