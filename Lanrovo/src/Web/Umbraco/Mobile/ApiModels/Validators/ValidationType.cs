/*
 * Names each input that can fail validation, from coordinates and ids through account, gift card,
 * loyalty and payment fields. Values run implicitly from zero in declaration order, so inserting
 * or reordering members renumbers every later one.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators
{
    public enum ValidationType
    {
        Latitude = 0,
        Longitude,
        TheaterId,
        CustomerId,
        MovieId,
        ShowDate,
        SearchTerms,
        CityStateZip,
        Platform,
        Email,
        DeviceId,
        CouponEarnedDate,
        CouponCampaignId,
        CustomerPassword,
        FirstName,
        LastName,
        BirthDate,
        AnniversaryDate,
        ZipCode,
        GiftCardName,
        GiftCardNumber,
        ShowtimeId,
        ConfirmationCode,
        ConnectionsRewardId,
        ConnectionsAccumulationType,
        ConnectionsAccumulationPoints,
        EmployeeId,
        TransId,
        PhoneNumber,
        Name,
        Addressline1,
        AddressLine2,
        City,
        State,
        /// <summary>
        /// Each card and security code length has its own member, so 15 and 16 digits are separate
        /// cases.
        /// </summary>
        CreditCard16Digit,
        CreditCard15Digit,
        SecurityCode3Digit,
        SecurityCode4Digit
    }
}
