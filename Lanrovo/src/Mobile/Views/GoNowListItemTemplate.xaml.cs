/*
 * The constructor only calls InitializeComponent, which builds the layout declared in the paired
 * XAML.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class GoNowListItemTemplate
{
    public GoNowListItemTemplate()
    {
        InitializeComponent();
    }
}
