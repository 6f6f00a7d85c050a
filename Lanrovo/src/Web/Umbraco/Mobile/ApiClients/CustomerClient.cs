/*
 * Wraps the customer endpoints of a remote service. Each public method turns its arguments into a
 * relative path, and sometimes a request body, passes them to the inherited InvokeMethodAsync, and
 * returns its BaseResponse. The credential, account-creation, profile-update and terms calls write
 * the returned token model into the static AuthenticatedServiceClient.Token. Because that token is
 * static, every client instance sees the newest one. Two static semaphores let only one
 * AccountSummary call and one GetCustomerWatchList call run at a time across all instances. Watch
 * list results have their untitled entries removed before being returned.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Framework.Enums;
using Lanrovo.Framework.Enums.Mobile;
using Platform = Lanrovo.Framework.Enums.Mobile.Platform;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using static Lanrovo.Web.Umbraco.Mobile.ApiClients.HttpServiceClient;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients
{
    /// <summary>
    /// All paths below are relative to the ServiceUrl set in the constructor and are handed to
    /// InvokeMethodAsync together with an HTTP verb, an optional body and a flag.
    /// </summary>
    public class CustomerClient : AuthenticatedServiceClient, ICustomerClient
    {
        /// <summary>
        /// Both semaphores are static with one slot, so they serialize calls across every
        /// CustomerClient instance in the process, not just within one object.
        /// </summary>
        private static SemaphoreSlim _accountSummarySemaphoreSlim = new SemaphoreSlim(1, 1);
        private static SemaphoreSlim _watchListSemaphoreSlim = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Only configures inherited state. The caching choice is looked up by the key
        /// "CustomerClient", and CompareAccountLastChanged is switched on for every instance.
        /// </summary>
        public CustomerClient() : base()
        {
            ServiceUrl = $"Base/Customer/";
            UseCaching = CheckCacheabilityHandler("CustomerClient");
            this.CompareAccountLastChanged = true;
        }

        /// <summary>
        /// The email and password travel in a POST body rather than the path. Whatever the
        /// response's Data holds, including null, is assigned to the shared static token with no
        /// check.
        /// </summary>
        public async Task<BaseResponse<CustomerTokenModel>> CustomerV2Async(string email, string password)
        {
            Console.WriteLine("***CustomerV2Async Invoked***");
            var credentials = new Credentials { UserName = email, Password = password };
            var response = await InvokeMethodAsync<CustomerTokenModel>(ServiceMethod.POST, $"Customerv2/", credentials, true);
            AuthenticatedServiceClient.Token = response.Data;
            return response;
        }

        /// <summary>
        /// The six fields are sent as one POST body. The returned token model replaces the shared
        /// static token unconditionally, just as in CustomerV2Async.
        /// </summary>
        public async Task<BaseResponse<CustomerTokenModel>> CreateAsync(string firstName, string lastName, string email, string password, string phoneNumber, string postalCode)
        {
            var model = new CustomerCreate
            {
                FirstName = firstName,
                LastName = lastName,
                Email = email,
                Password = password,
                PhoneNumber = phoneNumber,
                PostalCode = postalCode
            };

            var response = await InvokeMethodAsync<CustomerTokenModel>(ServiceMethod.POST, $"Createv2/", model, true);
            AuthenticatedServiceClient.Token = response.Data;
            return response;
        }

        public async Task<BaseResponse<CustomerTokenModel>> UpdateAsync(ProfileUpdate profileUpdate)
        {
            var response = await InvokeMethodAsync<CustomerTokenModel>(ServiceMethod.POST, $"Update/", profileUpdate, true);
            // A profile update returns a new token model. When present, it is written over the
            // shared static token.
            if (response?.Data != null)
                AuthenticatedServiceClient.Token = response.Data;
            return response;
        }

        public async Task<BaseResponse<bool>> CheckAvailabilityAsync(AvailabiltyParameters availabiltyParameters)
        {
            return await InvokeMethodAsync<bool>(ServiceMethod.POST, $"ConfirmAvailability/", availabiltyParameters, true);
        }

        public async Task<BaseResponse<CustomerTokenModel>> UpdateTermsPolicy(int customerId)
        {
            var response = await InvokeMethodAsync<CustomerTokenModel>(ServiceMethod.PUT, $"UpdateTermsPolicy/{customerId}", null, true);
            // Accepting the terms also returns a token model, which, when present, replaces the
            // shared static token.
            if (response?.Data != null)
                AuthenticatedServiceClient.Token = response.Data;
            return response;
        }

        /// <summary>
        /// Paging is encoded in the path. For example, customerId 42 with skipCount 20 and
        /// takeCount 10 requests "PurchaseHistory/42/20/10".
        /// </summary>
        public Task<BaseResponse<PurchaseConfirmationHistory>> PurchaseHistory(int customerId, int skipCount, int takeCount)
        {
            return InvokeMethodAsync<PurchaseConfirmationHistory>(ServiceMethod.GET, $"PurchaseHistory/{customerId}/{skipCount}/{takeCount}", null, false);
        }

        public Task<BaseResponse<List<SubscriptionConfirmation>>> GetRecurringPayments(int customerId, int skipCount, int takeCount)
        {
            return InvokeMethodAsync<List<SubscriptionConfirmation>>(ServiceMethod.GET, $"GetRecurringPayments/{customerId}/{skipCount}/{takeCount}", null, false);
        }

        public Task<BaseResponse<List<SubscriptionConfirmationMini>>> GetRecurringPaymentsMini(int customerId, int skipCount, int takeCount)
        {
            return InvokeMethodAsync<List<SubscriptionConfirmationMini>>(ServiceMethod.GET, $"GetRecurringPaymentsMini/{customerId}/{skipCount}/{takeCount}", null, false);
        }

        public Task<BaseResponse<PaymentMethod>> GetPaymentMethod(int customerId)
        {
            return InvokeMethodAsync<PaymentMethod>(ServiceMethod.GET, $"GetPaymentMethod/{customerId}", null, false);
        }

        /// <summary>
        /// The payload object is sent as the POST body exactly as given. Nothing is encrypted or
        /// transformed here.
        /// </summary>
        public Task<BaseResponse<bool>> UpdatePaymentMethod(TalvabexEncryptedPayload encryptedPaymentMethod)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.POST, $"UpdatePaymentMethod/", encryptedPaymentMethod, true);
        }

        public Task<BaseResponse<bool>> DeletePaymentMethod(int customerId)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.DELETE, $"DeletePaymentMethod/{customerId}", null, true);
        }

        /// <summary>
        /// Waits for the static watch list semaphore before sending the request. Concurrent callers
        /// queue here, and only one watch list request is in flight at a time.
        /// </summary>
        public async Task<BaseResponse<List<MovieMetaData>>> GetCustomerWatchList(int customerId)
        {
            try
            {
                await _watchListSemaphoreSlim?.WaitAsync();
                var response = await InvokeMethodAsync<List<MovieMetaData>>(ServiceMethod.GET, $"GetCustomerWatchList/{customerId}", null, false);

                // The untitled entries are removed from the returned list in place, so the caller
                // receives the already pruned Data.
                if (response?.Data != null)
                {
                    this.RemoveEmptyWatchListItems(response.Data);
                }

                return response;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The release sits in finally, so the slot is freed even when the request throws.
                // Without it, every later watch list call would wait forever.
                _watchListSemaphoreSlim?.Release();
            }
        }
        /// <summary>
        /// This call does not take the watch list semaphore, and it returns raw ids with no
        /// pruning.
        /// </summary>
        public async Task<BaseResponse<List<int>>> GetCustomerWatchListMovieIds(int customerId)
        {
            return await InvokeMethodAsync<List<int>>(ServiceMethod.GET, $"GetCustomerWatchListMovieIds/{customerId}", null, false);
        }

        public Task<BaseResponse<bool>> AddFavoriteAsync(int customerId, int theaterId)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.POST, $"AddFavorite/{customerId}/{theaterId}", null, true);
        }

        public Task<BaseResponse<bool>> RemoveFavoriteAsync(int customerId, int theaterId)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.POST, $"RemoveFavorite/{customerId}/{theaterId}", null, true);
        }

        public Task<BaseResponse<List<GiftCard>>> GiftCardsAsync(int customerId)
        {
            return InvokeMethodAsync<List<GiftCard>>(ServiceMethod.GET, $"GiftCards/{customerId}", null, true);
        }

        public Task<BaseResponse<UpsellSiatPanel>> AddUpsellSiatPanelAsync(int customerId)
        {
            return InvokeMethodAsync<UpsellSiatPanel>(ServiceMethod.GET, $"UpsellSiatPanel/{customerId}", null, true);
        }

        /// <summary>
        /// The name and number become path segments rather than a body, for example
        /// "RegisterGiftCardv2/42/{name}/{number}".
        /// </summary>
        public Task<BaseResponse<GiftCard>> RegisterGiftCardV2Async(int customerId, string giftCardName, string giftCardNumber)
        {
            return InvokeMethodAsync<GiftCard>(ServiceMethod.POST, $"RegisterGiftCardv2/{customerId}/{giftCardName}/{giftCardNumber}", null, true);
        }

        public Task<BaseResponse<bool>> UpdateGiftCard(int customerId, string giftCardName, string giftCardNumber)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.PUT, $"UpdateGiftCard/{customerId}/{giftCardName}/{giftCardNumber}", null, true);
        }

        public Task<BaseResponse<bool>> ResetPasswordAsync(string email)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.POST, $"ResetPassword/{email}", null, true);
        }

        /// <summary>
        /// The long confirmation number is written into the path in its default decimal form after
        /// the email segment.
        /// </summary>
        public Task<BaseResponse<TicketConfirmation>> ConfirmationAsync(string email, long confirmation)
        {
            return InvokeMethodAsync<TicketConfirmation>(ServiceMethod.GET, $"Confirmation/{email}/{confirmation}", null, false);
        }

        /// <summary>
        /// The six arguments are bundled into one TicketPricesRequest and sent as a POST body
        /// instead of path segments.
        /// </summary>
        public Task<BaseResponse<TicketPriceInfo>> TicketPricesv3Async(int theaterId, int movieId, int showtimeId, DateTime showdate, string printTypeName, int customerId)
        {
            var requestInfo = new TicketPricesRequest
            {
                TheaterId = theaterId,
                MovieId = movieId,
                ShowtimeId = showtimeId,
                Showdate = showdate,
                PrintTypeName = printTypeName,
                CustomerId = customerId

            };
            return InvokeMethodAsync<TicketPriceInfo>(ServiceMethod.POST, $"TicketPricesv3/", requestInfo, true);
        }

        public Task<BaseResponse<Customer>> DetailsAsync(int customerId)
        {
            return InvokeMethodAsync<Customer>(ServiceMethod.GET, $"Details/{customerId}", null, false);
        }

        /// <summary>
        /// The enum is cast to its underlying int, so the path carries a number, not the member
        /// name.
        /// </summary>
        public Task<BaseResponse<Address>> AddressAsync(int customerId, AddressType addressType)
        {
            return InvokeMethodAsync<Address>(ServiceMethod.GET, $"Address/{customerId}/{(int)addressType}", null, true);
        }

        public Task<BaseResponse<bool>> UpdateAddress(Address address)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.POST, $"UpdateAddress/", address, true);
        }

        /// <summary>
        /// Uses its own static semaphore, separate from the watch list one. Account summary calls
        /// queue behind each other but never behind watch list calls.
        /// </summary>
        public async Task<BaseResponse<AccountSummary>> AccountSummary(int customerId, Platform platform)
        {
            Console.WriteLine("***AccountSummary Invoked***");

            try
            {
                await _accountSummarySemaphoreSlim?.WaitAsync();
                // The await sits inside the try, so the semaphore is held until the response
                // arrives or the call fails. The finally block then releases it.
                return await InvokeMethodAsync<AccountSummary>(ServiceMethod.GET, $"AccountSummary/{customerId}/{(int)platform}", null, true);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _accountSummarySemaphoreSlim?.Release();
            }
        }

        public Task<BaseResponse<StoreCreditSummary>> GetRefundableStoreCredits(int customerId)
        {
            return InvokeMethodAsync<StoreCreditSummary>(ServiceMethod.GET, $"GetCustomerStoreCredit/{customerId}", null, true);
        }

        /// <summary>
        /// The nullable bool lets Data be null as well as true or false, so callers must handle
        /// three outcomes.
        /// </summary>
        public Task<BaseResponse<bool?>> IsEmailSubscriber(int customerId)
        {
            return InvokeMethodAsync<bool?>(ServiceMethod.GET, $"IsEmailSubscriber/{customerId}", null, true);
        }

        public Task<BaseResponse<bool?>> UpdateEmailSubscription(int customerId, bool isEmailSubscriber)
        {
            // A bool interpolated into a string uses bool.ToString. Passing true produces
            // "UpdateEmailSubscription/42/True".
            return InvokeMethodAsync<bool?>(ServiceMethod.PUT, $"UpdateEmailSubscription/{customerId}/{isEmailSubscriber}", null, true);
        }

        public Task<BaseResponse<List<VerifiedDevice>>> GetVerifiedDevices(int customerId)
        {
            return InvokeMethodAsync<List<VerifiedDevice>>(ServiceMethod.GET, $"GetVerifiedDevices/{customerId}", null, false);
        }

        /// <summary>
        /// MFA enrollment and unenrollment differ only in the endpoint name. Both are PUTs carrying
        /// only the customer id in the path.
        /// </summary>
        public Task<BaseResponse<bool>> EnrollMFA(int customerId)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.PUT, $"EnrollMFA/{customerId}", null, true);
        }

        public Task<BaseResponse<bool>> UnEnrollMFA(int customerId)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.PUT, $"UnEnrollMFA/{customerId}", null, true);
        }

        public Task<BaseResponse<bool>> SendCode(int customerId)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.GET, $"SendCode/{customerId}", null, true);
        }

        /// <summary>
        /// The provider is passed through as a plain int segment. No mapping or check happens here.
        /// </summary>
        public Task<BaseResponse<bool>> SendCodeV2(int customerId, int provider)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.GET, $"SendCodeV2/{customerId}/{provider}", null, true);
        }

        /// <summary>
        /// The email, confirmation number and phone number all go into the path of a GET request,
        /// in that order.
        /// </summary>
        public Task<BaseResponse<bool>> SendTickets(string email, long confirmation, string phoneNumber)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.GET, $"SendTickets/{email}/{confirmation}/{phoneNumber}", null, true);
        }

        public Task<BaseResponse<bool>> RemoveVerifiedDevice(int customerId, string deviceId)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.DELETE, $"RemoveVerifiedDevice/{customerId}/{deviceId}", null, true);
        }

        /// <summary>
        /// The request object is the POST body, and the typed verification response is returned
        /// without inspection.
        /// </summary>
        public Task<BaseResponse<DeviceVerificationResponse>> VerifyCode(DeviceVerificationRequest verifyCode)
        {
            return InvokeMethodAsync<DeviceVerificationResponse>(ServiceMethod.POST, $"VerifyCode/", verifyCode, true);
        }

        public Task<BaseResponse<MovieMetaData>> AddMovieToWatchList(int customerId, int movieId)
        {
            return InvokeMethodAsync<MovieMetaData>(ServiceMethod.POST, $"AddMovieToWatchList/{customerId}/{movieId}", null, true);
        }

        public Task<BaseResponse<bool>> RemoveMovieFromWatchList(int customerId, int movieId)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.DELETE, $"RemoveMovieFromWatchList/{customerId}/{movieId}", null, true);
        }

        public Task<BaseResponse<ConcessionConfirmation>> ConcessionConfirmationAsync(string email, long confirmation)
        {
            return InvokeMethodAsync<ConcessionConfirmation>(ServiceMethod.GET, $"ConcessionConfirmation/{email}/{confirmation}", null, true);
        }

        /// <summary>
        /// The long form is used only when all three optional values are supplied. If any one is
        /// null, the others are ignored. For example, startTime and endTime with includeRefunds
        /// null request just "TodayConfirmations/42". Timestamps go through the shared
        /// FormatTimestamp helper, and the bool renders as "True" or "False".
        /// </summary>
        public Task<BaseResponse<TodayConfirmations>> TodayConfirmationsAsync(int customerId, DateTime? startTime = null, DateTime? endTime = null, bool? includeRefunds = null)
        {
            var path = (startTime != null && endTime != null && includeRefunds != null) ?
                $"TodayConfirmations/{customerId}/{FormatTimestamp(startTime.Value)}/{FormatTimestamp(endTime.Value)}/{includeRefunds.Value}" :
                $"TodayConfirmations/{customerId}";
            return InvokeMethodAsync<TodayConfirmations>(ServiceMethod.GET, path, null, false);
        }

        /// <summary>
        /// Same rule as TodayConfirmationsAsync: the extended path is built only when startTime,
        /// endTime and includeRefunds are all non-null. It targets the v2 endpoint and returns a
        /// ConfirmationMinis result.
        /// </summary>
        public Task<BaseResponse<ConfirmationMinis>> TodayConfirmationsV2Async(int customerId, DateTime? startTime = null, DateTime? endTime = null, bool? includeRefunds = null)
        {
            var path = (startTime != null && endTime != null && includeRefunds != null) ?
                $"TodayConfirmationsv2/{customerId}/{FormatTimestamp(startTime.Value)}/{FormatTimestamp(endTime.Value)}/{includeRefunds.Value}" :
                $"TodayConfirmationsv2/{customerId}";
            return InvokeMethodAsync<ConfirmationMinis>(ServiceMethod.GET, path, null, false);
        }

        public Task<BaseResponse<ConfirmationMinis>> UpcomingTicketsAsync(int customerId)
        {
            return InvokeMethodAsync<ConfirmationMinis>(ServiceMethod.GET, $"UpcomingTickets/{customerId}", null, false);
        }

        public async Task<BaseResponse<WatchListModel>> GetCustomerWatchListByGroup(int customerId,float latitude, float longitude)
        {
            // The coordinates are formatted with the invariant culture, so 12.5f always becomes
            // "12.5". Under a culture that uses a decimal comma it would otherwise become "12,5"
            // and change the path. The path ends with a trailing slash.
            var response = await InvokeMethodAsync<WatchListModel>(ServiceMethod.GET, $"GetCustomerWatchListByGroup/{customerId}/{latitude.ToString(CultureInfo.InvariantCulture)}/{longitude.ToString(CultureInfo.InvariantCulture)}/", null, false);
            
            //Remove blank watchitems
            if (response?.Data?.WatchListGroups != null)
            {
                // Each group is pruned in place. Null groups are skipped, and so are groups whose
                // item list is null, because the helper tolerates a null list.
                foreach (var watchlistGroup in response.Data.WatchListGroups)
                {
                    if (watchlistGroup != null)
                    {
                        this.RemoveEmptyWatchListItems(watchlistGroup.WatchListItems);
                    }
                }
            }
            return response;
        }

        private void RemoveEmptyWatchListItems(List<MovieMetaData> watachListItems)
        {
            // An entry is removed when it is null, or when its Title is null, empty or whitespace,
            // because a null item yields a null Title through the conditional access. A null list
            // is left alone. The list passed in is modified rather than copied.
            watachListItems?.RemoveAll(watchListItem => string.IsNullOrWhiteSpace(watchListItem?.Title));
        }

        public Task<BaseResponse<bool>> InitiateAccountDeletion(int customerId)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.GET, $"InitiateAccountDeletion/{customerId}", null, true);
        }

        /// <summary>
        /// Same skip/take path paging as PurchaseHistory, but it targets the mini endpoint and
        /// returns a PurchaseHistoryMini.
        /// </summary>
        public Task<BaseResponse<PurchaseHistoryMini>> PurchaseHistoryMini(int customerId, int skipCount, int takeCount)
        {
            return InvokeMethodAsync<PurchaseHistoryMini>(ServiceMethod.GET, $"PurchaseHistoryMini/{customerId}/{skipCount}/{takeCount}", null, false);
        }

        public Task<BaseResponse<List<MovieMetaData>>> CustomerMovieScroller(int customerId)
        {
            return InvokeMethodAsync<List<MovieMetaData>>(ServiceMethod.GET, $"CustomerMovieScroller/{customerId}", null, true);
        }

        public Task<BaseResponse<CustomerSpecialEventInfo>> CustomerSpecialEventInfo(int customerId){
            return InvokeMethodAsync<CustomerSpecialEventInfo>(ServiceMethod.GET, $"GetCustomerSpecialEventInfo/{customerId}", null, true);
        }

        /// <summary>
        /// Follows the same email-plus-confirmation path shape as ConfirmationAsync and
        /// ConcessionConfirmationAsync, against the special event endpoint.
        /// </summary>
        public Task<BaseResponse<SpecialEventConfirmation>> SpecialEventConfirmation(string email, long confirmation)
        {
            return InvokeMethodAsync<SpecialEventConfirmation>(ServiceMethod.GET, $"SpecialEventConfirmation/{email}/{confirmation}", null, true);
        }
    }
}
