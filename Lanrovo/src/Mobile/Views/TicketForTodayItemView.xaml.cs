/*
 * Backs a list item for a showtime happening today, from which the user opens a movie-ticket or
 * concessions barcode page or starts a concessions order. Each tap handler reads the item from
 * BindingContext as a ConfirmationShowtimeMiniViewModel. Logged-in users go through the dashboard
 * view model's commands. Otherwise the order is found in locally stored ticket confirmations by
 * start time and a barcode page opens modally. In light theme, the two circle images get a border
 * whenever the bound item changes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

public partial class TicketForTodayItemView : ContentView
{
    /// <summary>
    /// Resolved once per view in the constructor; the ?. calls below skip the command if this is
    /// null.
    /// </summary>
    AccountDashboardViewModel dashboardVM;

	public TicketForTodayItemView()
	{
		InitializeComponent();
        dashboardVM = ServiceHelper.GetService<AccountDashboardViewModel>();
	}

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // Checked on every binding change; in other themes the transformations keep whatever
        // border settings they already have.
        if (App.Current.SelectedTheme == AppTheme.Light)
            ApplyBorderToCircleImage();
    }

    /// <summary>
    /// async void because it is an event handler, so this try/catch is the only place where
    /// exceptions from the awaited local lookup and navigation are caught.
    /// </summary>
    private async void OnMovieTicketTapped(object sender, EventArgs e)
    {
        try
        {
            // A BindingContext of another type throws InvalidCastException here, which the catch
            // logs and traces.
            var todayShowing = (ConfirmationShowtimeMiniViewModel)BindingContext;

            if (Account.Instance.IsLoggedIn)
            {
                dashboardVM?.ShowTodaysTicketBarcodeCommand.Execute(todayShowing);
            }
            else
            {
                await ShowLocalTodaysTicketBarcodePage(todayShowing);
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
            MobileApp.Instance.TraceError(nameof(TicketForTodayItemView), ex.ToString());
        }
    }

    private async void OnConcessionsTicketTapped(object sender, EventArgs e)
    {

        try
        {
            var todayShowing = (ConfirmationShowtimeMiniViewModel)BindingContext;

            if (Account.Instance.IsLoggedIn)
            {
                dashboardVM?.ShowConcessionsBarCodeCommand.Execute(todayShowing);
            }
            else
            {
                await ShowLocalConcessionBarcodePage(todayShowing);
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
            MobileApp.Instance.TraceError(nameof(TicketForTodayItemView), ex.ToString());
        }
    }

    void OnOrderConcessionsTapped(object sender, EventArgs e)
    {
        try
        {
            var todayShowing = (ConfirmationShowtimeMiniViewModel)BindingContext;

            // Passes no parameter and skips the login check; the item's own command handles the
            // order.
            todayShowing.OrderConcessionsCommand.Execute(null);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
            MobileApp.Instance.TraceError(nameof(TicketForTodayItemView), ex.ToString());
        }
    }

    void ApplyBorderToCircleImage()
    {
        // Nothing changes unless the resource exists and is an OnPlatform<double>; both images
        // then share one size and colour.
        if (App.Current.Resources["CircleImageBorderSize"] is OnPlatform<double> size)
        {
            MovieImageCircleTransformation.BorderSize = size;
            MovieImageCircleTransformation.BorderHexColor = App.Current.NamedResources.historyImageBorderColor.GetHexValue();

            ConcessionImageCircleTransformation.BorderSize = size;
            ConcessionImageCircleTransformation.BorderHexColor = App.Current.NamedResources.historyImageBorderColor.GetHexValue();
        }
    }

    async Task ShowLocalTodaysTicketBarcodePage(ConfirmationShowtimeMiniViewModel showtimeViewModel)
    {
        // Matches on StartTime alone, so with two stored orders at the same start time the first
        // in the list wins; if none matches, Find returns null and the next line throws, which the
        // tap handler catches.
        var foundOrder = Account.Instance.GetLocalTicketConfirmations(true).Find(confirmation => confirmation.Showtimes.Exists(x => x.StartTime == showtimeViewModel.StartTime));

        // Takes the order's showtime whose start time matches the tapped one.
        var confirmationShowtime = foundOrder.Showtimes.FirstOrDefault(x => x.StartTime == showtimeViewModel.StartTime);

        var parameter = new TicketBarcodeScanViewModel.Parameter()
        {
            ConfirmationNumber = foundOrder.Confirmation,
            OrderNumber = foundOrder.OrderNumber,
            SelectedTicketType = TicketBarcodeScanViewModel.TicketType.MovieTicket,
            ShowtimeDate = confirmationShowtime.StartTime,
            ShowTimeId = confirmationShowtime.ShowTimeId
        };

        // Navigation only happens if the item view model is also a TalvabexViewModel; otherwise
        // the tap silently does nothing.
        if (BindingContext is TalvabexViewModel viewModel)
        {
            await viewModel.NavigateModal<TicketBarcodeScanViewModel, TicketBarcodeScanViewModel.Parameter>(parameter, true);
        }
    }

    async Task ShowLocalConcessionBarcodePage(ConfirmationShowtimeMiniViewModel showtimeViewModel)
    {
        var foundOrder = Account.Instance.GetLocalTicketConfirmations(true).Find(confirmation => confirmation.Showtimes.Exists(x => x.StartTime == showtimeViewModel.StartTime));
        // Unlike the movie-ticket path, the date and showtime id come from the tapped item, not
        // from the stored order's showtime.
        var foundDate = showtimeViewModel.StartTime;

        var parameter = new TicketBarcodeScanViewModel.Parameter()
        {
            ConfirmationNumber = foundOrder.Confirmation,
            OrderNumber = foundOrder.OrderNumber,
            SelectedTicketType = TicketBarcodeScanViewModel.TicketType.ConcessionTicket,
            ShowtimeDate = foundDate,
            ShowTimeId = showtimeViewModel.ShowTimeId
        };

        if (BindingContext is TalvabexViewModel viewModel)
        {
            await viewModel.NavigateModal<TicketBarcodeScanViewModel, TicketBarcodeScanViewModel.Parameter>(parameter, false);
        }
    }
}
