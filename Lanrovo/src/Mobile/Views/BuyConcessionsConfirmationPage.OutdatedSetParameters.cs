/*
 * Outdated_SetParameters builds a new view model, hands it the two strings and banner flag, then
 * binds it to the page, all synchronously.
 */
using System.Threading.Tasks;

namespace Lanrovo.Mobile.Views;

public partial class BuyConcessionsConfirmationPage : TalvabexContentPage<ViewModels.BuyConcessionsConfirmationViewModel>
{
    public BuyConcessionsConfirmationPage()
    {
        InitializeComponent();
    }

    public Task Outdated_SetParameters(string arg1, string arg2, bool showTopBanner)
    {
        var viewModel = new ViewModels.BuyConcessionsConfirmationViewModel();

        viewModel.SetParameters(arg1, arg2, showTopBanner);
        // Assigned after SetParameters, so bindings first read the already-set values.
        BindingContext = viewModel;

        return Task.CompletedTask;
    }
}
