using CommunityToolkit.Mvvm.Input;
using Lanrovo.Framework.Enums;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Shown once the delete request is sent. Closing it signs the customer out, since the account is
/// on its way out, and the account screens close with the sign-out.
/// </summary>
public partial class AccountDeleteVerificationViewModel : TalvabexViewModel
{
    public Message Message { get; private set; }

    public AccountDeleteVerificationViewModel()
    {
        Title = "Delete Account";
        Message = MobileApp.Instance.GenericMessages?.GetValueOrDefault(MobileGenericMessageKey.PostAccountDeletionConfirmation)
            ?? new Message { Title = "Check your email" };
    }

    [RelayCommand]
    async Task CloseModal()
    {
        Account.Instance.Logout(true);
        await DismissModal();
        await ClearToRoot();
    }
}
