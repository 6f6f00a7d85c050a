/*
 * Code-behind for a XAML page, typed by its view model, whose constructor loads its markup.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class SubscriptionPauseConfirmationPage : TalvabexContentPage<SubscriptionPauseConfirmationViewModel>
{
    public SubscriptionPauseConfirmationPage()
    {
        InitializeComponent();
    }
}
