/*
 * Code-behind for a view typed by NoShowtimesItemViewModel; construction only loads its XAML
 * layout.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class NoShowtimesItemView : TalvabexContentView<NoShowtimesItemViewModel>
{
    public NoShowtimesItemView()
    {
        InitializeComponent();
    }
}
