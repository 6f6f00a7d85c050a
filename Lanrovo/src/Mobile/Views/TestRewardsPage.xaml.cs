/*
 * Rewards test page whose code-behind only loads its XAML.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class TestRewardsPage : TalvabexContentPage<TestRewardsViewModel>
{
    public TestRewardsPage()
    {
        InitializeComponent();
    }
}
