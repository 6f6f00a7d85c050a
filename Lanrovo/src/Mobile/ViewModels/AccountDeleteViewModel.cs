/*
 * Shows what deleting the account loses, using the server's generic message when one is there and
 * built-in text otherwise, and on confirmation asks the customer client to start deletion for the
 * signed-in customer. Only a Data value of true moves on to the verification modal; any other
 * answer shows an alert and stays on this page. IsBusy is cleared in the finally block on every
 * path.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Framework.Enums;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Explains what deleting the account loses and asks the server to send the delete verification
/// email; Movie Club members are offered membership management instead.
/// </summary>
public partial class AccountDeleteViewModel : TalvabexViewModel, ICloseOnSignOut
{
    readonly ICustomerClient _customerClient;

    [ObservableProperty] Message message;

    /// <summary>
    /// Read fresh each time; true only when the account status reports a subscription membership.
    /// </summary>
    public bool IsMovieClubMember => Account.Instance.CustomerAcctStatus?.HasSubscriptionMembership == true;

    public AccountDeleteViewModel(ICustomerClient customerClient)
    {
        _customerClient = customerClient;
        Title = "Delete Account";
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        Message = MobileApp.Instance.GenericMessages?.GetValueOrDefault(MobileGenericMessageKey.PreAccountDeletionConfirmaiton)
            ?? new Message { Title = "Delete your account?", Description = "We will email you a link to confirm the deletion." };
    }

    [RelayCommand]
    async Task SendVerification()
    {
        try
        {
            IsBusy = true;
            // A null response, null Data and false all count as a failure.
            if ((await _customerClient.InitiateAccountDeletion(Account.Instance.Customer.Id))?.Data != true)
            {
                ShowAlert("Delete Account", "Unable to start the account deletion. Please try again later.", "OK");
                return;
            }
            // Reached only after the server accepted the request; the verification modal signs the
            // customer out when closed.
            await NavigateModal<AccountDeleteVerificationViewModel>(false);
        }
        catch (Exception ex)
        {
            HandleException(ex, "Delete Account");
        }
        finally
        {
            IsBusy = false;
        }
    }

    [RelayCommand]
    Task ManageMembership() => Navigate<MembershipManagementViewModel>(true);
}
