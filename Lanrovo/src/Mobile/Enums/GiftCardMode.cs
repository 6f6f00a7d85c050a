/*
 * Says whether gift card flows allow gifting; Gifting is zero and so the default.
 */
namespace Lanrovo.Mobile.Enums
{
    public enum GiftCardMode
    {
        Gifting,
        NoGifting
    }
}
