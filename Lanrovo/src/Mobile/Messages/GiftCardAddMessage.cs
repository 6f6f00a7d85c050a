/*
 * Message carrying a GiftCard; RegisteredGiftCard starts as Value but can be reassigned
 * independently.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages;

public class GiftCardAddMessage(GiftCard giftCard) : ValueChangedMessage<GiftCard>(giftCard)
{
    public GiftCard RegisteredGiftCard { get; set; } = giftCard;
}
