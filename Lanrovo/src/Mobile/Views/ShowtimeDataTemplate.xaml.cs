/*
 * Styles one showtime cell from its bound StartTimeViewModel and turns taps into ticket purchases.
 * On each binding change it records whether the movie is spotlighted, colours the border, clears
 * any strikethrough and then sets the label colour for the showtime's status. Spotlighted cells
 * use fixed colours in both themes, while other cells get light and dark theme pairs. A tap runs
 * the view model's buy-tickets command only for Saleable showtimes. _isSpotLightMovie is written
 * in OnBindingContextChanged before SetStatusStyle reads it, so that order must hold.
 */
using System;
using System.Windows.Input;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using StatusType = Lanrovo.Framework.Enums.Showtime.StatusType;

namespace Lanrovo.Mobile.Views;

public partial class ShowtimeDataTemplate : Grid
{
    /// <summary>
    /// Holds the bound movie's spotlight flag from the latest binding; SetStatusStyle branches on
    /// it in every status case.
    /// </summary>
    private bool _isSpotLightMovie;

    public ShowtimeDataTemplate()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        if (BindingContext is StartTimeViewModel showtimeVM)
        {
            _isSpotLightMovie = showtimeVM.Movie.IsSpotlightedMovie;
            // Spotlighted cells keep the white fill and light border even in dark theme, while
            // other cells switch to darkGray fill and stroke there.
            if (_isSpotLightMovie)
            {
                ShowtimeBorder.BackgroundColor = App.Current.NamedResources.lanrovoWhite;
                ShowtimeBorder.Stroke = App.Current.NamedResources.lightBorder;
            }
            else
            {
                ShowtimeBorder.SetAppThemeColor(VisualElement.BackgroundColorProperty, App.Current.NamedResources.lanrovoWhite, App.Current.NamedResources.darkGray);
                ShowtimeBorder.SetAppThemeColor(Shape.StrokeProperty, App.Current.NamedResources.lightBorder, App.Current.NamedResources.darkGray);
            }
            // Must run before SetStatusStyle, which may set strikethrough again for SoldOut.
            ShowtimeLabel.TextDecorations = TextDecorations.None;
            SetStatusStyle(showtimeVM);
        }
    }

    private void ShowTimeClicked_Clicked(object sender, EventArgs e)
    {
        // Taps on a cell without a StartTimeViewModel binding do nothing.
        if (BindingContext is not StartTimeViewModel showtimeVM)
        {
            return;
        }

        // Non-saleable showtimes never run the command; only a SeatStatus of exactly "Sold Out"
        // replaces the label text with that status, and Expired or PreSaleOnly taps change
        // nothing.
        if (showtimeVM.Showtime.Status != StatusType.Saleable)
        {
            if (showtimeVM.SeatStatus == "Sold Out")
            {
                ShowtimeLabel.TextDecorations = TextDecorations.None;
                ShowtimeLabel.Text = showtimeVM.SeatStatus;
            }
            return;
        }

        ICommand command = showtimeVM.ShowBuyTicketsCommand;
        // A null command makes the tap a no-op; no parameter is passed.
        command?.Execute(null);
    }

    /// <summary>
    /// Each case picks a label colour, fixed for spotlighted cells and a light/dark pair otherwise;
    /// for example, a Saleable showtime that the theater can't sell ends up with the same gray pair
    /// as Expired.
    /// </summary>
    private void SetStatusStyle(StartTimeViewModel showtimeVM)
    {
        switch (showtimeVM.Showtime.Status)
        {
            case StatusType.Saleable:
                // Saleable status alone isn't enough: IsSellable for the theater chooses between
                // dark active text and gray text.
                if (showtimeVM.Showtime.IsSellable(showtimeVM.Theater))
                {
                    if (_isSpotLightMovie)
                    {
                        ShowtimeLabel.TextColor = App.Current.NamedResources.lightBlack;
                        return;
                    }
                    ShowtimeLabel.SetAppThemeColor(Label.TextColorProperty, App.Current.NamedResources.lightBlack, App.Current.NamedResources.darkWhite);
                    return;
                }
                if (_isSpotLightMovie)
                {
                    ShowtimeLabel.TextColor = App.Current.NamedResources.lightGray;
                    return;
                }
                ShowtimeLabel.SetAppThemeColor(Label.TextColorProperty, App.Current.NamedResources.lightGray, App.Current.NamedResources.darkSilver);
                return;
            case StatusType.Expired:
                if (_isSpotLightMovie)
                {
                    ShowtimeLabel.TextColor = App.Current.NamedResources.lightGray;
                    return;
                }
                ShowtimeLabel.SetAppThemeColor(Label.TextColorProperty, App.Current.NamedResources.lightGray, App.Current.NamedResources.darkSilver);
                return;
            case StatusType.SoldOut:
                if (_isSpotLightMovie)
                {
                    ShowtimeLabel.TextColor = App.Current.NamedResources.lightGray;
                }
                else
                {
                    ShowtimeLabel.SetAppThemeColor(Label.TextColorProperty, App.Current.NamedResources.lightGray, App.Current.NamedResources.darkSilver);
                }
                // Strikethrough is added only for SoldOut; OnBindingContextChanged clears it before
                // each binding.
                ShowtimeLabel.TextDecorations = TextDecorations.Strikethrough;
                return;
            // Pre-sale showtimes get the same active colours as a sellable Saleable one.
            case StatusType.PreSaleOnly:
                if (_isSpotLightMovie)
                {
                    ShowtimeLabel.TextColor = App.Current.NamedResources.lightBlack;
                    return;
                }
                ShowtimeLabel.SetAppThemeColor(Label.TextColorProperty, App.Current.NamedResources.lightBlack, App.Current.NamedResources.darkWhite);
                return;
            // Any other status leaves the label's current text colour unchanged.
            default:
                return;
        }
    }
}
