/*
 * Checks the typed term, asks the mobile API client for grouped results and wraps each group in
 * item view models. It then hands the full lists, plus previews of the first three of each, to a
 * new OmniSearchResultsViewModel that the page binds to. A city picked elsewhere arrives as a
 * CityStateLocationMessage through the weak-reference messenger. The handler for it is registered
 * in Initialize and removed in Stop. Stop also stops the current results view model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Search for movies, theatres, rewards, pages and cities. The results page shows up to three of
/// each kind, with "View All" opening the full list; a picked city shows the theatres near it.
/// </summary>
public partial class OmniSearchViewModel : TalvabexViewModel
{
    private const int MinimumSearchLength = 2;
    private const int PreviewCount = 3;

    private readonly IMobileClient _mobileClient;
    private readonly IProgressIndicator _progressIndicator;

    public ValidatableObject<string> SearchTerm { get; } = new();

    [ObservableProperty] private bool _showSearchInstructions = true;
    [ObservableProperty] private OmniSearchResultsViewModel _searchResultsViewModel;

    public OmniSearchViewModel(IMobileClient mobileClient, IProgressIndicator progressIndicator)
    {
        _mobileClient = mobileClient;
        _progressIndicator = progressIndicator;
        Title = "Search";
        AutoTrackTealiumPageView = true;
    }

    /// <summary>
    /// The city handler is registered here, by the instance the page shows.
    /// </summary>
    public override async Task Initialize()
    {
        await base.Initialize();
        // The registration is keyed to this instance. Stop's UnregisterAll removes it. Registering
        // the same recipient for the same message type twice throws, so Initialize must not run
        // again without a Stop in between.
        WeakReferenceMessenger.Default.Register<CityStateLocationMessage>(this, async (r, m) => await OnCitySelected(m.Location));
        IsInitialized = true;
    }

    public override void Stop()
    {
        base.Stop();
        WeakReferenceMessenger.Default.UnregisterAll(this);
        SearchResultsViewModel?.Stop();
    }

    [RelayCommand]
    private async Task PerformSearch()
    {
        // The term is trimmed before the length check, so " a " (one character after trimming)
        // fails, and so does a null value. Earlier errors are cleared first, so a valid search
        // removes the old message. A failing term returns before any progress is shown or request
        // is made.
        var term = SearchTerm.Value?.Trim();
        SearchTerm.ClearErrors();
        if (string.IsNullOrEmpty(term) || term.Length < MinimumSearchLength)
        {
            SearchTerm.AddError($"Enter at least {MinimumSearchLength} characters to search.");
            return;
        }

        try
        {
            IsBusy = true;
            ShowProgress("Searching ...");
            // A null Data is replaced by a new empty results object before the groups are read.
            var results = (await _mobileClient.OmniSearchResultsAsync(term)).Data ?? new();

            // Movie and theatre items copy this page's InModalNavigation, so their own navigation
            // uses the same modal mode.
            var movies = results.Movies.Select(m => new OmniSearchMovieItemViewModel(m) { InModalNavigation = InModalNavigation }).ToList();
            var theaters = results.Theaters.Select(t => new TheaterItemViewModel(t) { InModalNavigation = InModalNavigation }).ToList();
            var cities = results.CityStateLocations.Select(c => new LocationViewModel(c)).ToList();
            var rewards = results.Rewards.Select(r => new OmniSearchRewardItemViewModel(r)).ToList();
            var pages = results.ContentPages.Select(p => new OmniSearchContentPageItemViewModel(p)).ToList();

            // The old results view model is stopped before it is replaced, so only the current one
            // stays live.
            SearchResultsViewModel?.Stop();
            // Each group gets its full list and its first three items in API order. For example, 7
            // movies give MovieSearchResults 7 items and MovieSearchResultPreview the first 3. A
            // group of 2 gives a preview of 2.
            SearchResultsViewModel = new OmniSearchResultsViewModel(term, _progressIndicator)
            {
                MovieSearchResults = movies,
                MovieSearchResultPreview = movies.Take(PreviewCount).ToList(),
                TheaterSearchResults = theaters,
                TheaterSearchResultsPreview = theaters.Take(PreviewCount).ToList(),
                CitySearchResults = cities,
                CitySearchResultsPreview = cities.Take(PreviewCount).ToList(),
                RewardSearchResults = rewards,
                RewardSearchResultsPreview = rewards.Take(PreviewCount).ToList(),
                ContentPageSearchResults = pages,
                ContentPageSearchResultsPreview = pages.Take(PreviewCount).ToList()
            };
            // The instructions hide only after a successful search. On failure the alert shows and
            // the previous results stay.
            ShowSearchInstructions = false;
        }
        catch (Exception ex)
        {
            HandleException(ex, "Search", handleExceptionType: HandleExceptionType.ShowAlert);
        }
        finally
        {
            // Runs on success and on failure, so the progress indicator never stays up and IsBusy
            // is always cleared.
            DismissProgress();
            IsBusy = false;
        }
    }

    /// <summary>
    /// The city becomes the searched location and the theatres near it open.
    /// </summary>
    private async Task OnCitySelected(Web.Umbraco.Mobile.ApiModels.CityStateLocation location)
    {
        // A city without a zip, or a null location, is ignored: nothing is recorded and no page
        // opens.
        if (string.IsNullOrWhiteSpace(location?.Zip))
        {
            return;
        }

        // The zip and the zip-code mode are stored on the app as the last search before the
        // theatres page opens on its nearby tag.
        MobileApp.Instance.LastSearchedZipCode = location.Zip;
        MobileApp.Instance.LastSearchedMode = MobileApp.LastSearchMode.ZipCode;
        await NavigateModal<TheatersViewModel, TheatersViewModel.Parameters>(new TheatersViewModel.Parameters { SelectedTag = TheatersViewModel.NearbyTag });
    }
}
