/*
 * Loads the customer's marketing-email choice into a pair of yes/no radio flags, keeps the flags
 * exclusive as the user taps, and saves the yes flag back to the account. Initialize calls Load. A
 * failed load shows an inline error, and the try-again command runs Load again. SubscribeEmail
 * closes the screen only when the server returns the value that was sent.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Yes or no to marketing email, loaded from and saved to the customer's account.
/// </summary>
public partial class EmailSubscriptionsViewModel : TalvabexViewModel, ICloseOnSignOut
{
    readonly ICustomerClient _customerClient;

    [ObservableProperty] bool yesRadioButton;
    [ObservableProperty] bool noRadioButton;

    public EmailSubscriptionsViewModel(ICustomerClient customerClient)
    {
        _customerClient = customerClient;
        Title = "Email Subscriptions";
        TryAgainCommand = SetupAsyncCommand(Load);
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        await Load();
    }

    async Task Load()
    {
        try
        {
            // Hides an earlier inline error before this attempt.
            ShowTryAgain = false;
            // A null response or null Data counts as not subscribed, so the No button is selected
            // both when the answer is false and when it is missing.
            var subscribed = (await _customerClient.IsEmailSubscriber(Account.Instance.Customer.Id))?.Data == true;
            YesRadioButton = subscribed;
            NoRadioButton = !subscribed;
        }
        catch (Exception ex)
        {
            HandleException(ex, "Email Subscriptions", false, HandleExceptionType.InLineError);
        }
    }

    /// <summary>
    /// "0" is the yes button, "1" the no button; keeps the pair exclusive when one is checked.
    /// </summary>
    [RelayCommand]
    void CheckedChanged(string button)
    {
        if (button == "0" && YesRadioButton) NoRadioButton = false;
        else if (button == "1" && NoRadioButton) YesRadioButton = false;
    }

    [RelayCommand]
    async Task Cancel() => await Close();

    [RelayCommand]
    async Task SubscribeEmail()
    {
        try
        {
            IsBusy = true;
            var saved = await _customerClient.UpdateEmailSubscription(Account.Instance.Customer.Id, YesRadioButton);
            // The server returns the stored value. A null response, or a value that differs from
            // YesRadioButton, means the save did not take, so the screen stays open for another
            // try.
            if (saved?.Data != YesRadioButton)
            {
                ShowAlert("Email Subscriptions", "Unable to save your email preference. Please try again.", "OK");
                return;
            }
            ShowToast(YesRadioButton ? "You are subscribed to Lanrovo emails." : "You are unsubscribed from Lanrovo emails.");
            await Close();
        }
        catch (Exception ex)
        {
            HandleException(ex, "Email Subscriptions");
        }
        finally
        {
            // Runs on every path, including the early return after the alert.
            IsBusy = false;
        }
    }
}
