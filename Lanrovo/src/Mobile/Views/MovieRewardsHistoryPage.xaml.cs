using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Sharpnado.Tabs;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// History of Movie Rewards Credits and Points for a user.
/// </summary>
public partial class MovieRewardsHistoryPage : TalvabexContentPage<MovieRewardsHistoryViewModel>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MovieRewardsHistoryPage"/> class.
    /// Contains a tabbed menu that switches between the Credits and Points containing view models
    /// </summary>
    public MovieRewardsHistoryPage()
    {
        // Loads the XAML, whose tab host binds SelectedTab; the view switcher and both underline
        // bars follow its index, so no code-behind handling is needed.
        InitializeComponent();
    }
}
