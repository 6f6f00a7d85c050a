/*
 * Message carrying a GiftCard; UpdatedGiftCard starts as Value but can be reassigned
 * independently.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Messages;

public class GiftCardUpdateMessage(GiftCard giftCard) : ValueChangedMessage<GiftCard>(giftCard)
{
    public GiftCard UpdatedGiftCard { get; set; } = giftCard;
}
