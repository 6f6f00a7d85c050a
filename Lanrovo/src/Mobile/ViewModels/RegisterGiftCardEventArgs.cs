/*
 * Carries a registered GiftCard to event handlers through EventArgs; the constructor sets it, but
 * it stays writable afterward.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;

namespace Lanrovo.Mobile.ViewModels
{
    public class RegisterGiftCardEventArgs : EventArgs
    {
        public RegisterGiftCardEventArgs(GiftCard giftCard)
        {
            RegisteredGiftCard = giftCard;
        }

        public GiftCard RegisteredGiftCard { get; set; }
    }
}
