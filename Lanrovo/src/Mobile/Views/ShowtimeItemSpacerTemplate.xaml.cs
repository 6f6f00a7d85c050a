/*
 * A BoxView element whose constructor only loads its XAML-defined appearance.
 */
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class ShowtimeItemSpacerTemplate : BoxView
{
    public ShowtimeItemSpacerTemplate()
    {
        InitializeComponent();
    }
}
