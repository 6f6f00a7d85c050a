using CommunityToolkit.Mvvm.Messaging.Messages;
using Lanrovo.Mobile.Enums;

namespace Lanrovo.Mobile.Messages;

/// <summary>
/// Constructing it without an argument sends RefreshFlag.NotDefined.
/// </summary>
public class RefreshMessage : ValueChangedMessage<RefreshFlag>
{
    /// <summary>
    /// Used to indicate which flag should be refreshed
    /// </summary>
    public RefreshFlag RefreshFlag { get; set; }

    /// <summary>
    /// Constructor of a RefreshMessage
    /// </summary>
    /// <param name="value">
    /// indicated that the specific flag can be refresh.
    /// The refresh can be either FullRefresh or PartialRefresh.
    /// For FullRefresh, all data are reloaded for the the current user.
    /// For PartialRefres, data are reloaded except of those pertaining only to the current user.
    /// </param>
    public RefreshMessage(RefreshFlag value = RefreshFlag.NotDefined)
        : base(value)
    {
        // RefreshFlag has a public setter, so it can drift from Value, which stays fixed.
        RefreshFlag = value;
    }
}
