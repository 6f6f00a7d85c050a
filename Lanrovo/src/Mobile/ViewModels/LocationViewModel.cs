/*
 * Wraps one city/state location for display and broadcasts it as a message when selected.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Messages;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

public partial class LocationViewModel : TalvabexViewModel
{
    public static string MsgLocationSelected = "MsgLocationSelected";
    public CityStateLocation Location { get; set; }

    /// <summary>
    /// The toolkit generates LocationSelectedCommand from this; recipients registered for
    /// CityStateLocationMessage receive the current Location.
    /// </summary>
    [RelayCommand]
    void LocationSelected() =>
        WeakReferenceMessenger.Default.Send(new CityStateLocationMessage(Location));

    public string CityStateText
    {
        get
        {
            // Location must be non-null; City "Austin" and State "TX" give "Austin, TX".
            return Location.City + ", " + Location.State;
        }
    }

    public LocationViewModel(CityStateLocation location)
        :base()
    {
        Location = location;
    }
}
