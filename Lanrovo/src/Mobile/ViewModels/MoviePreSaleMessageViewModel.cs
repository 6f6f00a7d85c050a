/*
 * Presents the presale message and optional link of one BasicMovie, and opens that link in the
 * system browser on request. Every derived property reads SelectedMovie directly, so it must be
 * non-null before the view binds. Failures to open the link are logged instead of thrown.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Microsoft.Maui.ApplicationModel;

using System;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.ViewModels;

public partial class MoviePreSaleMessageViewModel : TalvabexViewModel
{
    [ObservableProperty]
    private BasicMovie _selectedMovie;

    [ObservableProperty]
    private bool _isIconVisible;

    public bool IsPreSale => SelectedMovie.FlagPreSale;

    /// <summary>
    /// A link counts only when both URL and text are non-blank. NoLink checks the URL alone, so a
    /// URL with blank text makes both false.
    /// </summary>
    public bool HasLink => !string.IsNullOrWhiteSpace(SelectedMovie.PreSaleLinkUrl) && !string.IsNullOrWhiteSpace(SelectedMovie.PreSaleLinkText);

    public bool NoLink => string.IsNullOrWhiteSpace(SelectedMovie.PreSaleLinkUrl);

    public string PreSaleMessage => SelectedMovie.PreSaleMessage;

    /// <summary>
    /// The link text is prefixed with one space; for example, link text "Tickets" becomes "
    /// Tickets".
    /// </summary>
    public string PreSaleLinkMessage => " " + SelectedMovie.PreSaleLinkText;

    public MoviePreSaleMessageViewModel(BasicMovie movie)
    {
        SelectedMovie = movie;
        IsIconVisible = true;
    }

    [RelayCommand]
    private async Task LaunchLink()
    {
        try
        {
            await Browser.OpenAsync(SelectedMovie.PreSaleLinkUrl);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }
}
