using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

public partial class MovieShowtimeView : TalvabexContentView<MovieShowtimeViewModel>
{
    private MovieShowtimeViewModel _vm;
    private AppTheme _currTheme;

    public MovieShowtimeView()
    {
        InitializeComponent();
        _currTheme = (App.Current.SelectedTheme == AppTheme.Unspecified) ? AppTheme.Light : App.Current.UserAppTheme;
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // Stays null when the context is not a MovieShowtimeViewModel, and taps are then ignored.
        _vm = BindingContext as MovieShowtimeViewModel;
    }

    private void ShowTimeClicked_Clicked(object sender, EventArgs e)
    {
        if (_vm != null && _vm != null)
        {
            // Taps on a showtime whose status is anything but Saleable, such as sold out, do
            // nothing, so tickets can only be bought for available showtimes.
            if (_vm.Showtime.Status != Lanrovo.Framework.Enums.Showtime.StatusType.Saleable)
            {
                return;
            }
            _vm.ShowBuyTicketsCommand.Execute(null);
        }
    }
}
