/*
 * Shows one showtime button that looks and reacts differently depending on whether the bound
 * StartTimeViewModel's showtime is Saleable. Colours are chosen when the binding context changes.
 * Taps run the view model's buy-tickets command only for saleable showtimes.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class ShowtimeVrItemTemplate : ContentView
    {
        public ShowtimeVrItemTemplate()
        {
            InitializeComponent();
            BindingContext = this;
            // The handler is attached after the context is set to this view, so it does not run
            // for that assignment. Because this view is not a StartTimeViewModel, styling only
            // happens once one is bound later.
            BindingContextChanged += View_BindingContextChanged;
        }

        private void ShowTimeClicked_Clicked(object sender, EventArgs e)
        {
            if (BindingContext is StartTimeViewModel viewModel)
            {
                // Any status other than Saleable makes the tap do nothing, so the command never
                // runs for those showtimes.
                if (viewModel.Showtime.Status != Lanrovo.Framework.Enums.Showtime.StatusType.Saleable)
                {
                    return;
                }

                viewModel.ShowBuyTicketsCommand.Execute(null);
            }
        }

        private void View_BindingContextChanged(object sender, EventArgs e)
        {
            if (BindingContext is StartTimeViewModel viewModel)
            {
                // This handler reacts only to context changes, so the colours reflect the status
                // at bind time. Each call passes the light-theme colour first, then the dark-theme
                // one.
                if (viewModel.Showtime.Status == Lanrovo.Framework.Enums.Showtime.StatusType.Saleable)
                {
                    ShowtimeVRButton.SetAppThemeColor(BackgroundColorProperty, App.Current.NamedResources.lanrovoWhite, App.Current.NamedResources.darkGray);
                    ShowtimeVRButton.SetAppThemeColor(Button.BorderColorProperty, App.Current.NamedResources.lightBorder, App.Current.NamedResources.darkGray);
                    ShowtimeLabel.SetAppThemeColor(Label.TextColorProperty, App.Current.NamedResources.lightBlack, App.Current.NamedResources.darkWhite);
                }
                else
                {
                    ShowtimeVRButton.SetAppThemeColor(BackgroundColorProperty,App.Current.NamedResources.lanrovoWhite,  App.Current.NamedResources.soldOutBackgroundColor_2);
                    ShowtimeVRButton.SetAppThemeColor(Button.BorderColorProperty, App.Current.NamedResources.inactiveBorderColor_1, App.Current.NamedResources.darkBlack);
                    ShowtimeLabel.SetAppThemeColor(Label.TextColorProperty, App.Current.NamedResources.lightGray, App.Current.NamedResources.darkSilver);
                }
            }
        }
    }
}
