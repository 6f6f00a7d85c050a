/*
 * Code-behind for a vertical stack layout built from its XAML markup.
 */
using Lanrovo.Mobile.CustomElements;

namespace Lanrovo.Mobile.Views;

public partial class CastMemberItemTemplate : VerticalStackLayout
{
    public CastMemberItemTemplate()
    {
        InitializeComponent();
    }
}
