/*
 * Code-behind for an ActivityIndicator whose XAML markup InitializeComponent loads at
 * construction.
 */
namespace Lanrovo.Mobile.Views;

public partial class InlineLoadingIndicatorTemplate : ActivityIndicator
{
    public InlineLoadingIndicatorTemplate()
    {
        InitializeComponent();
    }
}
