/*
 * Wraps one content page search result and gives it a command that navigates to the page's URL.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

public partial class OmniSearchContentPageItemViewModel : TalvabexViewModel
{
    public APIContentPage? ContentPage { get; set; }

    public OmniSearchContentPageItemViewModel(APIContentPage contentPage)
    {
        ContentPage = contentPage;
    }
    
    [RelayCommand]
    private async Task ViewContentPage()
    {
        // A null page or an empty URL makes the command do nothing.
        if (!string.IsNullOrEmpty(ContentPage?.Url))
        {
            await Navigate(ContentPage.Url);
        }
    }
}
