/*
 * Loads a theatre's amenities through ITheaterClient and wraps each one in a
 * TheaterAmenityViewModel for the section's list. LoadAmenities sets the busy and try-again state
 * around the request. It raises ShowAmenities at the end, so the section shows only after a load
 * that succeeded and returned at least one amenity. The try-again command comes from the owning
 * screen rather than being built here.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The amenities section of the theatre home; a tapped amenity opens its details popup.
/// </summary>
public partial class TheaterAmenitiesViewModel : TalvabexViewModel
{
    private readonly int _theaterId;
    private readonly ITheaterClient _theaterClient;
    private ObservableCollection<TheaterAmenityViewModel> _amenities = new();

    public ObservableCollection<TheaterAmenityViewModel> Amenities
    {
        get => _amenities;
        private set
        {
            // Replacing the collection changes its count, so the setter also raises ShowAmenities,
            // which depends on it.
            SetProperty(ref _amenities, value);
            RaisePropertyChanged(nameof(ShowAmenities));
        }
    }

    /// <summary>
    /// A null list makes Count null, and null &gt; 0 is false. So a null list, an empty list or a
    /// shown retry panel all hide the section.
    /// </summary>
    public bool ShowAmenities => !ShowTryAgain && Amenities?.Count > 0;

    public TheaterAmenitiesViewModel(int theaterId, ICommand tryAgainCommand)
    {
        _theaterId = theaterId;
        _theaterClient = ServiceHelper.GetService<ITheaterClient>();
        TryAgainCommand = tryAgainCommand;
        Title = "Amenities";
        TryAgainHeaderText = "Unable to download amenities";
    }

    /// <summary>
    /// A failed load shows the retry panel; the screen's Try Again reloads this section.
    /// </summary>
    public async Task LoadAmenities(BasicTheater theater)
    {
        // Cleared first, so a retry hides the error panel while the new request runs.
        ShowTryAgain = false;
        IsBusy = true;
        try
        {
            var response = await _theaterClient.AmenitiesAsync(_theaterId);
            // A null or blank name gives plain "Amenities"; a name X gives "Amenities at X".
            Title = string.IsNullOrWhiteSpace(theater?.Name) ? "Amenities" : $"Amenities at {theater.Name}";
            // Missing amenity data becomes an empty list instead of throwing.
            var items = (response.Data?.Amenities ?? new()).Select(a => new TheaterAmenityViewModel(a, null));
            Amenities = new ObservableCollection<TheaterAmenityViewModel>(items);
            MakeThreadSafe(Amenities);
            IsInitialized = true;
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
            // The old Amenities stay in place, but ShowAmenities turns false through ShowTryAgain.
            // IsInitialized is left unchanged.
            ShowTryAgain = true;
        }
        finally
        {
            IsBusy = false;
            // Raised in finally because ShowTryAgain may have changed on either path.
            RaisePropertyChanged(nameof(ShowAmenities));
        }
    }
}
