/*
 * Code-behind for a page that takes a view model and ten services and passes all eleven, in the
 * same order, to its base class constructor before building its markup-defined interface.
 * Appearance handling is left entirely to the base class.
 */
using Lanrovo.Mobile.Common;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MembershipManagementPage
{
    public MembershipManagementPage(MembershipManagementViewModel viewModel, ISeatOccupancyService seatOccupancyService, IUnEditableSmallCinemaStandardSeatMapRepository seatMapRepository, IGlobalDialogAlertService globalDialogAlertService, IGlobalToastService globalToastService, IDeviceManagerService deviceManagerService, IErrorLogLocalRepository errorLogLocalRepository, IAnalyticsService analyticsService, IErrorReportingService errorReportingService, IUnEditableSmallCinemaStandardSeatMapService downloadSeatMapsService, INavigationHandlerService navigationHandlerService)
        : base(viewModel, seatOccupancyService, seatMapRepository, globalDialogAlertService, globalToastService, deviceManagerService, errorLogLocalRepository, analyticsService, errorReportingService, downloadSeatMapsService, navigationHandlerService)
    {
        // Runs after the base constructor, so named elements from the markup exist only from here
        // on.
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        // Without this call the base class's appearance logic would be skipped.
        base.OnAppearing(); 
    }
}
