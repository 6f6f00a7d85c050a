/*
 * Code-behind for the subscription pause page, which only loads its XAML layout.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class SubscriptionPausePage : TalvabexContentPage<SubscriptionPauseViewModel>
{
    public SubscriptionPausePage()
    {
        InitializeComponent();
    }
}
