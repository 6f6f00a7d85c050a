/*
 * Declares the asynchronous customer-account operations: sign-in, registration, profile, payment
 * method, watch list, favorites, gift cards, multi-factor devices, purchase history and order
 * confirmations. Every operation returns a Task of BaseResponse<T>, so callers await it and then
 * read the wrapped result. Most calls are keyed by an int customerId. Order lookups instead pair
 * an email with a long confirmation number. Only GetServiceAddressForCall and the UseCaching flag
 * are synchronous members.
 */
using Lanrovo.Framework.Enums;
using Lanrovo.Framework.Enums.Mobile;
using Platform = Lanrovo.Framework.Enums.Mobile.Platform;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces
{
    public interface ICustomerClient
    {
        /// <summary>
        /// Sign-in, CreateAsync, UpdateAsync and UpdateTermsPolicy all return CustomerTokenModel,
        /// so each of these four gives callers a fresh token model to keep.
        /// </summary>
        Task<BaseResponse<CustomerTokenModel>> CustomerV2Async(string email, string password);
        Task<BaseResponse<CustomerTokenModel>> CreateAsync(string firstName, string lastName, string email, string password, string phoneNumber, string postalCode);
        Task<BaseResponse<CustomerTokenModel>> UpdateAsync(ProfileUpdate profileUpdate);
        /// <summary>
        /// The availability answer arrives as a plain bool inside the response wrapper.
        /// </summary>
        Task<BaseResponse<bool>> CheckAvailabilityAsync(AvailabiltyParameters availabiltyParameters);
        Task<BaseResponse<CustomerTokenModel>> UpdateTermsPolicy(int customerId);
        /// <summary>
        /// skipCount and takeCount page the history. The same pair also appears on
        /// GetRecurringPayments, GetRecurringPaymentsMini and PurchaseHistoryMini.
        /// </summary>
        Task<BaseResponse<PurchaseConfirmationHistory>> PurchaseHistory(int customerId, int skipCount, int takeCount);
        Task<BaseResponse<List<SubscriptionConfirmation>>> GetRecurringPayments(int customerId, int skipCount, int takeCount);
        Task<BaseResponse<List<SubscriptionConfirmationMini>>> GetRecurringPaymentsMini(int customerId, int skipCount, int takeCount);
        Task<BaseResponse<PaymentMethod>> GetPaymentMethod(int customerId);
        /// <summary>
        /// Unlike GetPaymentMethod and DeletePaymentMethod, the update takes no customerId
        /// argument. It receives only the encrypted payload object.
        /// </summary>
        Task<BaseResponse<bool>> UpdatePaymentMethod(TalvabexEncryptedPayload encryptedPaymentMethod);
        Task<BaseResponse<bool>> DeletePaymentMethod(int customerId);
        Task<BaseResponse<List<MovieMetaData>>> GetCustomerWatchList(int customerId);
        Task<BaseResponse<List<int>>> GetCustomerWatchListMovieIds(int customerId);
        Task<BaseResponse<bool>> AddFavoriteAsync(int customerId, int theaterId);
        Task<BaseResponse<bool>> RemoveFavoriteAsync(int customerId, int theaterId);
        Task<BaseResponse<List<GiftCard>>> GiftCardsAsync(int customerId);
        Task<BaseResponse<UpsellSiatPanel>> AddUpsellSiatPanelAsync(int customerId);
        Task<BaseResponse<GiftCard>> RegisterGiftCardV2Async(int customerId, string giftCardName, string giftCardNumber);
        Task<BaseResponse<bool>> UpdateGiftCard(int customerId, string giftCardName, string giftCardNumber);
        Task<BaseResponse<bool>> ResetPasswordAsync(string email);
        /// <summary>
        /// An order is looked up by an email plus a long confirmation number.
        /// ConcessionConfirmationAsync and SpecialEventConfirmation take the same pair, and
        /// SendTickets adds a phone number to it.
        /// </summary>
        Task<BaseResponse<TicketConfirmation>> ConfirmationAsync(string email, long confirmation);
        Task<BaseResponse<TicketPriceInfo>> TicketPricesv3Async(int theaterId, int movieId, int showtimeId, DateTime showdate, string printTypeName, int customerId);
        Task<BaseResponse<Customer>> DetailsAsync(int customerId);
        Task<BaseResponse<Address>> AddressAsync(int customerId, AddressType addressType);
        Task<BaseResponse<bool>> UpdateAddress(Address address);
        /// <summary>
        /// Platform here is the alias to the Mobile enum. Because a using alias wins over imported
        /// namespaces, the name binds to that enum.
        /// </summary>
        Task<BaseResponse<AccountSummary>> AccountSummary(int customerId, Platform platform);
        Task<BaseResponse<StoreCreditSummary>> GetRefundableStoreCredits(int customerId);
        /// <summary>
        /// The nullable bool lets the response carry a third state besides subscribed and not
        /// subscribed. UpdateEmailSubscription returns the same type.
        /// </summary>
        Task<BaseResponse<bool?>> IsEmailSubscriber(int customerId);
        Task<BaseResponse<bool?>> UpdateEmailSubscription(int customerId, bool isEmailSubscriber);
        Task<BaseResponse<List<VerifiedDevice>>> GetVerifiedDevices(int customerId);
        Task<BaseResponse<bool>> EnrollMFA(int customerId);
        Task<BaseResponse<bool>> UnEnrollMFA(int customerId);
        Task<BaseResponse<bool>> SendCode(int customerId);
        /// <summary>
        /// Unlike SendCode, the V2 call takes an int provider argument that selects how the code is
        /// sent.
        /// </summary>
        Task<BaseResponse<bool>> SendCodeV2(int customerId, int provider);
        Task<BaseResponse<bool>> SendTickets(string email, long confirmation, string phoneNumber);
        Task<BaseResponse<bool>> RemoveVerifiedDevice(int customerId, string deviceId);
        Task<BaseResponse<DeviceVerificationResponse>> VerifyCode(DeviceVerificationRequest verifyCode);
        Task<BaseResponse<MovieMetaData>> AddMovieToWatchList(int customerId, int movieId);
        Task<BaseResponse<bool>> RemoveMovieFromWatchList(int customerId, int movieId);
        Task<BaseResponse<ConcessionConfirmation>> ConcessionConfirmationAsync(string email, long confirmation);
        /// <summary>
        /// If the caller omits all three optional arguments, each of them is passed as null.
        /// TodayConfirmationsV2Async has the same defaults but returns ConfirmationMinis.
        /// </summary>
        Task<BaseResponse<TodayConfirmations>> TodayConfirmationsAsync(int customerId, DateTime? startTime = null, DateTime? endTime = null, bool? includeRefunds = null);
        Task<BaseResponse<ConfirmationMinis>> TodayConfirmationsV2Async(int customerId, DateTime? startTime = null, DateTime? endTime = null, bool? includeRefunds = null);
        Task<BaseResponse<ConfirmationMinis>> UpcomingTicketsAsync(int customerId);
        Task<BaseResponse<WatchListModel>> GetCustomerWatchListByGroup(int customerId, float latitude, float longitude);
        Task<BaseResponse<bool>> InitiateAccountDeletion(int customerId);

        Task<BaseResponse<PurchaseHistoryMini>> PurchaseHistoryMini(int customerId, int skipCount, int takeCount);
        Task<BaseResponse<List<MovieMetaData>>> CustomerMovieScroller(int customerId);
        Task<BaseResponse<CustomerSpecialEventInfo>> CustomerSpecialEventInfo(int customerId);
        Task<BaseResponse<SpecialEventConfirmation>> SpecialEventConfirmation(string email, long confirmation);
        /// <summary>
        /// This is a synchronous string-returning member, so it can be read without awaiting.
        /// </summary>
        string GetServiceAddressForCall();

        /// <summary>
        /// The flag is read-write, so any holder of the interface can switch it between calls.
        /// </summary>
        bool UseCaching { get; set; }
    }


}
