/*
 * Code-behind whose constructor only loads the view's XAML layout.
 */
namespace Lanrovo.Mobile.Views;

public partial class BuyTicketsMovieInfo : ContentView
{
	public BuyTicketsMovieInfo()
	{
        InitializeComponent();
    }
}
