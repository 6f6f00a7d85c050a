/*
 * Wraps one ConcessionConfirmationMini and exposes its fields as read-only properties, taking the
 * screen title from the model.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// A food and drink order in its light form, for today's orders and the barcode screen.
/// </summary>
public class ConcessionConfirmationMiniViewModel : TalvabexViewModel
{
    readonly ConcessionConfirmationMini _confirmation;

    /// <summary>
    /// The model must not be null: its Title is read here, and every property reads it later.
    /// </summary>
    public ConcessionConfirmationMiniViewModel(ConcessionConfirmationMini confirmation)
    {
        _confirmation = confirmation;
        Title = confirmation.Title;
    }

    /// <summary>
    /// The wrapped model itself, for callers that need more than these properties.
    /// </summary>
    public ConcessionConfirmationMini ConcessionConfirmationMini => _confirmation;
    public long Confirmation => _confirmation.Confirmation;
    public string Email => _confirmation.Email;
    public string OrderNumber => _confirmation.OrderNumber;
    public bool IsRefund => _confirmation.IsRefund;
    public string TheaterName => _confirmation.TheaterName;
    public int ShowTimeId => _confirmation.ShowTimeId;
    public DateTime StartTime => _confirmation.StartTime;
    public DateTime PickupTime => _confirmation.PickupTime;
    public int FulFillmentTypeId => _confirmation.FulFillmentTypeId;
    public string ConcessionListString => _confirmation.ConcessionsString;
    public string ConcessionFulfillmentMessage => _confirmation.ConcessionFulfillmentMessage;
    public string ConcessionDeliveryMessage => _confirmation.ConcessionDeliveryMessage;
    /// <summary>
    /// Falls back to the movie image when the order has no item image, whether null or empty.
    /// </summary>
    public string ConcessionImageUrl => string.IsNullOrEmpty(_confirmation.ConcessionItemImageUrl) ? _confirmation.MovieImageUrl : _confirmation.ConcessionItemImageUrl;
}
