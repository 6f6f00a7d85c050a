using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Shown instead of the app when the server no longer supports this version; its only way on is
/// the store listing.
/// </summary>
public partial class NewVersionViewModel : TalvabexViewModel
{
    public string HeadingText => "Update Required";
    public string NewAppMessage => "A new version of the Lanrovo app is available. Please update to continue using the app.";
    public string UpdateButtonTitle => "Update Now";

    public NewVersionViewModel()
    {
        Title = "New Version";
    }

    [RelayCommand]
    void GoToAppStore()
    {
        try
        {
            ServiceHelper.GetService<IAppStoreDirector>().GoToAppStore();
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
            ShowAlert(HeadingText, "Unable to open the app store. Please update the app from the store.");
        }
    }
}
