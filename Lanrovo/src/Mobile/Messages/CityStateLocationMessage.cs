/*
 * Message carrying a CityStateLocation, exposed through the base Value and the read-only Location
 * property.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Messages;

public class CityStateLocationMessage(CityStateLocation location) : ValueChangedMessage<CityStateLocation>(location)
{
    public CityStateLocation Location { get; } = location;
}
