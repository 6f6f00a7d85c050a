/*
 * A content view for today's SIAT item that caches its typed binding context, adds a circle-image
 * border in the Light theme, and on tap hands the cached view model to the dashboard's barcode
 * command.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Views;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.ApplicationModel;
using System;
using Lanrovo.Mobile.Utilities;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TodaysSIATView : ContentView
{
	private ConcessionConfirmationMiniViewModel ViewModel = null;
	public TodaysSIATView()
	{
		InitializeComponent();
	}

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // The as-cast gives null when the context is another type, which makes the tap handler do
        // nothing.
        ViewModel = this.BindingContext as ConcessionConfirmationMiniViewModel;

        if (App.Current.SelectedTheme == AppTheme.Light)
            ApplyBorderToCircleImage();
    }

    /// <summary>
    /// Helper method that applies theme related border styling for Circle image.
    /// </summary>
    private void ApplyBorderToCircleImage()
    {
        // Styling is skipped unless this resource is an OnPlatform<double>, whose platform value
        // becomes the border size.
        if (App.Current.Resources["CircleImageBorderSize"] is OnPlatform<double> circleImageBorderSizeValue)
        {
            ConcessionImageCircleTransformation.BorderSize = circleImageBorderSizeValue;
            ConcessionImageCircleTransformation.BorderHexColor = App.Current.NamedResources.historyImageBorderColor.GetHexValue();
        }
    }

    void OnConcessionsTicketTapped(object sender, EventArgs e)
    {
        try
        {
            if (ViewModel != null)
            {
                // The dashboard view model is resolved from the service container on each tap; if
                // it can't be resolved, the tap is ignored.
                var AccountDashboardViewModel = ServiceHelper.GetService<ViewModels.AccountDashboardViewModel>();

                if (AccountDashboardViewModel == null)
                    return;

                // The item's view model is the command parameter.
                AccountDashboardViewModel?.ShowSIATBarCodeCommand?.Execute(ViewModel);
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged and traced instead of escaping the tap event.
            MobileApp.Instance.LogException(ex);
            MobileApp.Instance.TraceError(nameof(TicketForTodayItemView), ex.ToString());
        }
    }
}
