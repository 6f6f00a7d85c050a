using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Maui.Views;

namespace Lanrovo.Mobile.Views;

public partial class ViewStoreCreditPage : TalvabexContentPage<ViewStoreCreditViewModel>
{
    /// <summary>
    /// View model type comes from the TalvabexContentPage type argument; layout bindings live in XAML.
    /// </summary>
    public ViewStoreCreditPage()
    {
        InitializeComponent();
 
    }
}
