/*
 * Connects the mobile app to a remote messaging and event-tracking service. Each public method
 * reads a settings flag, checks its input, builds a request object and sends it through a new
 * IterableServiceClient. A call counts as successful only when the response code equals "Success".
 * Inside the try blocks, a RestServiceResponseException is wrapped with request details and
 * logged, and any other exception is logged as it is, so the caller gets false (or a default
 * response) instead of an exception. The page-view helpers build string data fields and pass them
 * through TrackEventAsync, which turns them into a JSON object. UpdateUserAsync first asks the
 * privacy manager whether tracking is allowed and sends the opposite as an opt-out flag.
 */
using Lanrovo.Framework.Enums.Mobile;
using Lanrovo.Mobile.Services.Iterable.Requests;
using Lanrovo.Mobile.Services.Iterable.Responses;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lanrovo.Mobile.Extensions;
using Device = Lanrovo.Mobile.Services.Iterable.Requests.Device;
using Message = Lanrovo.Mobile.Services.Iterable.Responses.Message;
using Platform = Lanrovo.Framework.Enums.Mobile.Platform;

namespace Lanrovo.Mobile.Services.Iterable
{
    public class Iterable : IIterable
    {
        /// <summary>
        /// Some tracking calls can run without a customer; these two values are used in place of
        /// the customer's id and email when no customer is given.
        /// </summary>
        const string AnonymousUserId            = "-999";
        const string AnonymousEmail             = "anonymous@placeholder.email";
        /// <summary>
        /// Each method compares the response Code with this value; any other code, including null,
        /// counts as failure.
        /// </summary>
        const string SuccessCode                = "Success";
        /// <summary>
        /// Used only as the key in the request parameters that UpdateUserAsync logs when a REST
        /// failure occurs.
        /// </summary>
        const string AppActivityOptOutName      = "appActivityOptOut";

        /// <summary>
        /// Event name and data-field keys for the movie page view; the three keys are distinct,
        /// which Dictionary.Add requires.
        /// </summary>
        const string IterableTrackMoviePageViewedEvent              = "moviePageViewed";
        const string IterableTrackMoviePageMovieIdAttribute         = "movieId";
        const string IterableTrackMoviePageMovieTitleAttribute      = "movieTitle";
        const string IterableTrackMoviePageViewedDateAndTimeAttribute = "moviePageViewedDateTime";

        const string IterableTrackMovieRewardsPageViewedEvent              = "rewardsPageViewed";
        const string IterableTrackMovieRewardsPageViewedDateAndTimeAttribute = "rewardsPageViewedDateTime";

        const string IterableTrackTheaterPageViewedEvent = "theaterPageViewed";
        const string IterableTrackTheaterPageTheaterIdAttribute = "theaterId";
        const string IterableTrackTheaterPageTheaterNameAttribute = "theaterName";
        const string IterableTrackTheaterPageViewedDateAndTimeAttribute = "theaterPageViewedDateTime";

        private IDataPrivacyMgr _dataPrivacyMgr;

        /// <summary>
        /// Read from app settings on every call, so a change to the setting applies on the next
        /// call. The three page-view helpers do not check it themselves and rely on the check
        /// inside TrackEventAsync.
        /// </summary>
        private bool IsEnabled
        {
            get
            {
                return MobileApp.Instance.Settings.EnableIterableAPI;
            }
        }

        /// <summary>
        /// Always false, so non-Android devices register with "APNS" and never with "APNS_SANDBOX".
        /// </summary>
        private bool UsePushNotificationSandbox
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The privacy manager is used only by IsTrackingAllowed, which UpdateUserAsync calls.
        /// </summary>
        public Iterable(IDataPrivacyMgr dataPrivacyMgr)
        {
            _dataPrivacyMgr = dataPrivacyMgr;
        }

        /// <summary>
        /// Returns false without any network call when the feature is disabled, the push token is
        /// null or empty, or the customer is null.
        /// </summary>
        public async Task<bool> RegisterDeviceAsync(BasicCustomer customer, string pushToken)
        {
            if (!IsEnabled)
                return false;

            if (string.IsNullOrEmpty(pushToken))
                return false;

            if (customer == null)
                return false;

            bool isSuccess = false;
            var customerId = customer.Id.ToString();
            var customerEmail = customer.Email;
            // Android maps to "GCM"; every other platform value maps to "APNS" because the sandbox
            // flag is false. The application name is chosen by the same Android test.
            var platform = MobileApp.Instance.Platform == Platform.Android ? "GCM" : (UsePushNotificationSandbox ? "APNS_SANDBOX" : "APNS");
            var applicationName = MobileApp.Instance.Platform == Platform.Android ? "com.lanrovo.mobile" : "com.lanrovo.lanrovoapp";

            try
            {
                // Both the user id and the email are sent, with PreferUserId set so that the id is
                // given priority.
                var registerDeviceRequest = new RegisterDeviceRequest()
                {
                    UserId = customerId,
                    PreferUserId = true,
                    Email = customerEmail,
                    Device = new Device()
                    {
                        Token = pushToken,
                        Platform = platform,
                        ApplicationName = applicationName
                    }
                };

                // A new client is created for each call, so no client state is shared between
                // calls.
                var iterableServiceClient = new IterableServiceClient();
                var response = await iterableServiceClient.RegisterDeviceAsync(registerDeviceRequest);
                isSuccess = (response.Code == SuccessCode);
            }
            catch (RestServiceResponseException rsre)
            {
                // The logged parameters describe the device only: token, platform and application
                // name. The customer id and email are left out.
                var requestParameters = new Dictionary<string, string>
                {
                    {"Token", pushToken },
                    {"Platform", platform },
                    {"ApplicationName", applicationName }
                };

                var talvabexTpsre = new TalvabexThirdPartyServiceResponseException(rsre.RequestServer, rsre.RequestUrl, rsre.RequestMethod, rsre.StatusCode, "Error calling Iterable API - Register Device", rsre, requestParameters);
                MobileApp.Instance.LogException(talvabexTpsre);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// Customer and data fields are optional. Unlike the other calls, this request carries only
        /// an email and no user id. A null customer, or an email that is null or whitespace, falls
        /// back to AnonymousEmail.
        /// </summary>
        public async Task<bool> TrackEventAsync(string eventName, BasicCustomer customer = null, IDictionary<string, string> dataFields = null)
        {
            if (!IsEnabled)
                return false;

            bool isSuccessful = false;
            try
            {
                var request = new TrackEventRequest()
                {
                    EventName = eventName,
                    Email = string.IsNullOrWhiteSpace(customer?.Email) ? AnonymousEmail : customer.Email
                };

                // When dataFields is null, DataFields stays unset; an empty dictionary produces
                // the empty object "{}".
                if (dataFields != null)
                {
                    // The fields go through a JSON string and are then parsed into a JObject. Each
                    // value arrives as a JSON string, so a movie id of 42 is sent as
                    // {"movieId":"42"} and not as a number.
                    string dataFieldsJsonString = await GetDataFieldsJsonStringAsync(dataFields);
                    request.DataFields = JObject.Parse(dataFieldsJsonString);
                }

                var iterableServiceClient = new IterableServiceClient();
                TrackEventResponse response = await iterableServiceClient.TrackEventAsync(request);
                isSuccessful = response.Code == SuccessCode;
            }
            catch (Exception ex)
            {
                // This method has a single catch, so REST failures here are logged without the
                // wrapped request details.
                MobileApp.Instance.LogException(ex);
            }
            return isSuccessful;
        }

        /// <summary>
        /// The notification must have a nonzero CampaignId and a non-empty SourceMessageId.
        /// TemplateId is passed on without any check.
        /// </summary>
        public async Task<bool> TrackPushOpenAsync(BasicCustomer customer, LanrovoRemoteNotification notification)
        {
            if (!IsEnabled)
                return false;

            if (notification == null || notification.CampaignId == 0 || string.IsNullOrEmpty(notification.SourceMessageId))
                return false;

            bool isSuccess = false;
            try
            {
                // The "??" operator tests only for null. A null customer gives "-999" and the
                // anonymous email, and a null email also falls back, but an empty email string is
                // sent as empty. TrackEventAsync behaves differently because it also treats
                // whitespace as missing.
                var request = new TrackPushOpenRequest()
                {
                    UserId = customer?.Id.ToString() ?? AnonymousUserId,
                    Email = customer?.Email ?? AnonymousEmail,
                    CampaignId = notification.CampaignId,
                    TemplateId = notification.TemplateId,
                    MessageId = notification.SourceMessageId
                };

                var iterableServiceClient = new IterableServiceClient();
                TrackPushOpenResponse response = await iterableServiceClient.TrackPushOpenAsync(request);
                isSuccess = (response.Code == SuccessCode);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// Sends the customer's id and email together with a single custom field, the activity
        /// opt-out flag.
        /// </summary>
        public async Task<bool> UpdateUserAsync(BasicCustomer customer)
        {
            if (!IsEnabled)
                return false;

            if (customer == null)
                return false;

            bool isSuccess = false;
            var customerId = customer.Id.ToString();
            var customerEmail = customer.Email;
            // The privacy check runs before the try block, so an exception from it reaches the
            // caller instead of being logged here. For example, if tracking is allowed (true),
            // AppActivityOptOut is sent as false.
            bool isTrackingAllowed = await IsTrackingAllowed();
            bool activityOptOut = !isTrackingAllowed;

            try
            {
                var request = new UpdateUserRequest()
                {
                    UserId = customerId,
                    PreferUserId = true,
                    Email = customerEmail,
                    CustomFields = new UserCustomFields()
                    {
                        AppActivityOptOut = activityOptOut
                    }
                };

                var iterableServiceClient = new IterableServiceClient();
                var response = await iterableServiceClient.UpdateUserAsync(request);
                isSuccess = (response.Code == SuccessCode);
            }
            catch (RestServiceResponseException rsre)
            {
                // bool.ToString gives "True" or "False", so the logged pair looks like
                // appActivityOptOut=True.
                var requestParameters = new Dictionary<string, string>()
                {
                    { AppActivityOptOutName, activityOptOut.ToString() }
                };

                var talvabexTpsre = new TalvabexThirdPartyServiceResponseException(rsre.RequestServer, rsre.RequestUrl, rsre.RequestMethod, rsre.StatusCode, "Error calling Iterable API - Update User", rsre, requestParameters);
                MobileApp.Instance.LogException(talvabexTpsre);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// The user is identified by id alone. An id of zero or below, or a null or empty email,
        /// returns false before any request is made.
        /// </summary>
        public async Task<bool> UpdateEmailAsync(int customerId, string newEmail)
        {
            if (!IsEnabled)
                return false;

            if (customerId <= 0 || string.IsNullOrEmpty(newEmail))
                return false;

            bool isSuccess = false;
            try
            {
                var request = new UpdateEmailRequest()
                {
                    CurrentUserId = customerId.ToString(),
                    NewEmail = newEmail
                };
                var iterableServiceClient = new IterableServiceClient();
                var response = await iterableServiceClient.UpdateEmailAsync(request);
                isSuccess = (response.Code == SuccessCode);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// The email is optional and is set only when it is non-empty; otherwise the request
        /// carries just the token.
        /// </summary>
        public async Task<bool> DisableDeviceAsync(string pushToken, string email = null)
        {
            if (!IsEnabled)
                return false;

            if (string.IsNullOrEmpty(pushToken))
                return false;

            bool isSuccess = false;
            try
            {
                var request = new DisableDeviceRequest()
                {                    
                    Token = pushToken
                };

                // An empty string is treated like null here, so it never reaches the request.
                if(!string.IsNullOrEmpty(email))
                {
                    request.Email = email;
                }

                var iterableServiceClient = new IterableServiceClient();

                var response = await iterableServiceClient.DisableDeviceAsync(request);
                isSuccess = (response.Code == SuccessCode);
            }
            catch (RestServiceResponseException rsre)
            {
                // Only the token is logged with a REST failure, even when an email was supplied.
                var requestParameters = new Dictionary<string, string>
                {
                    {"Token", pushToken }
                };

                var talvabexTpsre = new TalvabexThirdPartyServiceResponseException(rsre.RequestServer, rsre.RequestUrl, rsre.RequestMethod, rsre.StatusCode, "Error calling Iterable API - Disable Device", rsre, requestParameters);
                MobileApp.Instance.LogException(talvabexTpsre);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// Sends a movie page-view event with the movie id, title and the current UTC time in ISO
        /// 8601 form. The customer comes from the current account and may be null, in which case
        /// TrackEventAsync uses the anonymous email.
        /// </summary>
        public async Task<bool> TrackMovieViewedEventAsync(BasicMovie movie)
        {
            if (movie == null) return false;

            try
            {
                Dictionary<string, string> dataFields = new Dictionary<string, string>();
                dataFields.Add(IterableTrackMoviePageMovieIdAttribute, movie.LanrovoId.ToString());
                dataFields.Add(IterableTrackMoviePageMovieTitleAttribute, movie.Title);
                dataFields.Add(IterableTrackMoviePageViewedDateAndTimeAttribute, DateTime.UtcNow.FormatIso8601Utc());

                // The enable flag is checked inside TrackEventAsync, so when the feature is off
                // the dictionary is still built but nothing is sent.
                await TrackEventAsync(IterableTrackMoviePageViewedEvent, Account.Instance?.Customer, dataFields);
            }
            catch (Exception ex)
            {
                // The null-conditional on MobileApp.Instance means logging is skipped when no app
                // instance exists; most other methods call it directly.
                MobileApp.Instance?.LogException(ex);
            }

            return false;
        }

        /// <summary>
        /// Same shape as the movie helper, with theater id, name and timestamp. A null theater name
        /// is written as JSON null instead of a string.
        /// </summary>
        public async Task<bool> TrackTheaterPageViewedEventAsync(BasicTheater theater)
        {
            if (theater == null)
                return false;

            try
            {
                Dictionary<string, string> dataFields = new();
                dataFields.Add(IterableTrackTheaterPageTheaterIdAttribute, theater.Id.ToString());
                dataFields.Add(IterableTrackTheaterPageTheaterNameAttribute, theater.Name);
                dataFields.Add(IterableTrackTheaterPageViewedDateAndTimeAttribute, DateTime.UtcNow.FormatIso8601Utc());

                await TrackEventAsync(IterableTrackTheaterPageViewedEvent, Account.Instance?.Customer, dataFields);
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }

            return false;
        }

        /// <summary>
        /// The only field sent is the view timestamp, so this event carries no movie or theater
        /// identity.
        /// </summary>
        public async Task<bool> TrackMovieRewardsViewedEventAsync()
        {
            try
            {
                Dictionary<string, string> dataFields = new Dictionary<string, string>();
                dataFields.Add(IterableTrackMovieRewardsPageViewedDateAndTimeAttribute, System.DateTime.UtcNow.FormatIso8601Utc());

                await TrackEventAsync(IterableTrackMovieRewardsPageViewedEvent, Account.Instance?.Customer, dataFields);
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }

            return false;
        }

        /// <summary>
        /// Returns null when the feature is disabled or the customer is null. After that point,
        /// failures return the empty GetMessagesResponse created below, so callers must handle both
        /// null and an empty response. The count is passed through without any check.
        /// </summary>
        public async Task<GetMessagesResponse> GetMessages(BasicCustomer customer, int count)
        {
            if (!IsEnabled)
                return null;

            if (customer == null)
                return null;

            var customerId = customer.Id.ToString();
            var customerEmail = customer.Email;
            // Created before the call so that the catch paths have a non-null object to return.
            GetMessagesResponse response = new GetMessagesResponse();
            try
            {
                var request = new GetMessagesRequest()
                {
                    UserId = customerId,
                    Email = customerEmail,
                    Count = count
                    
                };
                var iterableServiceClient = new IterableServiceClient();
                response = await iterableServiceClient.GetMessagesAsync(request);
                
            }
            catch (RestServiceResponseException rsre)
            {
                var talvabexTpsre = new TalvabexThirdPartyServiceResponseException(rsre.RequestServer, rsre.RequestUrl, rsre.RequestMethod, rsre.StatusCode, "Error calling Iterable API - Get Messages", rsre, null);
                MobileApp.Instance.LogException(talvabexTpsre);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            return response;
        }

        /// <summary>
        /// A message with a non-empty MessageId is required; the customer may be null and then
        /// falls back to the anonymous id and email.
        /// </summary>
        public async Task<bool> TrackInAppMessageOpenAsync(BasicCustomer customer, Message msg)
        {
            if (!IsEnabled)
            {
                return false;
            }

            if (msg == null || string.IsNullOrEmpty(msg.MessageId))
            {
                return false; 
            }

            bool response = false;
            try
            {
                var request = new TrackInAppMessageOpenRequest()
                {
                    UserId = customer?.Id.ToString() ?? AnonymousUserId,
                    Email = customer?.Email ?? AnonymousEmail,
                    MessageId = msg.MessageId
                };

                // The client method name here has no Async suffix, but its result is still awaited
                // before the code is compared.
                var iterableServiceClient = new IterableServiceClient();
                var theResp = await iterableServiceClient.TrackInAppMessageOpen(request);
                response = (theResp.Code == SuccessCode);
            }
            catch (RestServiceResponseException rsre)
            {
                var talvabexTpsre = new TalvabexThirdPartyServiceResponseException(rsre.RequestServer, rsre.RequestUrl, rsre.RequestMethod, rsre.StatusCode, "Error calling Iterable API - TrackInAppMessageOpenAsync", rsre, null);
                MobileApp.Instance.LogException(talvabexTpsre);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            return response;
        }

        /// <summary>
        /// Same checks and fallbacks as the open call; the clicked URL is passed as given and may
        /// be null.
        /// </summary>
        public async Task<bool> TrackInAppMessageCLickAsync(BasicCustomer customer, Message msg, string url)
        {
            if (!IsEnabled)
            {
                return false;
            }

            if (msg == null || string.IsNullOrEmpty(msg.MessageId))
            {
                return false;
            }

            bool response = false;
            try
            {
                var request = new TrackInAppMessageClickRequest()
                {
                    UserId = customer?.Id.ToString() ?? AnonymousUserId,
                    Email = customer?.Email ?? AnonymousEmail,
                    MessageId = msg.MessageId,
                    ClickedUrl = url
                };

                var iterableServiceClient = new IterableServiceClient();
                var theResp = await iterableServiceClient.TrackInAppMessageClick(request);
                response = (theResp.Code == SuccessCode);
            }
            catch (RestServiceResponseException rsre)
            {
                var talvabexTpsre = new TalvabexThirdPartyServiceResponseException(rsre.RequestServer, rsre.RequestUrl, rsre.RequestMethod, rsre.StatusCode, "Error calling Iterable API - TrackInAppMessageCLickAsync", rsre, null);
                MobileApp.Instance.LogException(talvabexTpsre);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            return response;
        }

        /// <summary>
        /// The close action string is forwarded unchanged; this method does not check its value.
        /// </summary>
        public async Task<bool> TrackInAppMessageCloseAsync(BasicCustomer customer, Message msg, string closeAction)
        {
            if (!IsEnabled)
            {
                return false;
            }

            if (msg == null || string.IsNullOrEmpty(msg.MessageId))
            {
                return false;
            }

            bool response = false;
            try
            {
                var request = new TrackInAppMessageCloseRequest()
                {
                    UserId = customer?.Id.ToString() ?? AnonymousUserId,
                    Email = customer?.Email ?? AnonymousEmail,
                    MessageId = msg.MessageId,
                    CloseAction = closeAction
                };

                var iterableServiceClient = new IterableServiceClient();
                var theResp = await iterableServiceClient.TrackInAppMessageClose(request);
                response = (theResp.Code == SuccessCode);
            }
            catch (RestServiceResponseException rsre)
            {
                var talvabexTpsre = new TalvabexThirdPartyServiceResponseException(rsre.RequestServer, rsre.RequestUrl, rsre.RequestMethod, rsre.StatusCode, "Error calling Iterable API - TrackInAppMessageCloseAsync", rsre, null);
                MobileApp.Instance.LogException(talvabexTpsre);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            return response;
        }

        /// <summary>
        /// Records that the message was consumed, forwarding the given delete action unchanged.
        /// Identity fallbacks work as in the other in-app calls.
        /// </summary>
        public async Task<bool> InAppMessageConsumeAsync(BasicCustomer customer, Message msg, string deleteAction)
        {
            if (!IsEnabled)
            {
                return false;
            }

            if (msg == null || string.IsNullOrEmpty(msg.MessageId))
            {
                return false;
            }

            bool response = false;
            try
            {
                var request = new InAppConsumeRequest()
                {
                    UserId = customer?.Id.ToString() ?? AnonymousUserId,
                    Email = customer?.Email ?? AnonymousEmail,
                    MessageId = msg.MessageId,
                    DeleteAction = deleteAction
                };

                var iterableServiceClient = new IterableServiceClient();
                var theResp = await iterableServiceClient.InAppMessageConsume(request);
                response = (theResp.Code == SuccessCode);
            }
            catch (RestServiceResponseException rsre)
            {
                var talvabexTpsre = new TalvabexThirdPartyServiceResponseException(rsre.RequestServer, rsre.RequestUrl, rsre.RequestMethod, rsre.StatusCode, "Error calling Iterable API - InAppMessageConsumeAsync", rsre, null);
                MobileApp.Instance.LogException(talvabexTpsre);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            return response;
        }

        /// <summary>
        /// If the privacy manager is null, the null-conditional yields a null Task, and awaiting it
        /// throws NullReferenceException. In UpdateUserAsync that exception comes from outside the
        /// try block.
        /// </summary>
        private async Task<bool> IsTrackingAllowed()
        {
            return await _dataPrivacyMgr?.IsTrackingAllowed(false, true);
        }

        /// <summary>
        /// Writes a flat JSON object with one string property per entry, in the dictionary's
        /// enumeration order. The writer handles escaping, so a title containing quotes stays valid
        /// JSON. Example: theaterId "7" and theaterName "Main" produce
        /// {"theaterId":"7","theaterName":"Main"}.
        /// </summary>
        private async Task<string> GetDataFieldsJsonStringAsync(IDictionary<string, string> dataFields)
        {
            var sb = new StringBuilder();
            var sw = new StringWriter(sb);
            // The builder is read only after the using block has disposed the writer, so all
            // pending output, including the closing brace, has been flushed into the builder by
            // then.
            using (var jsonWriter = new JsonTextWriter(sw))
            {
                await jsonWriter.WriteStartObjectAsync();
                foreach (var item in dataFields)
                {
                    await jsonWriter.WritePropertyNameAsync(item.Key);
                    // Every value is written as a string, or as null when the value is null; no
                    // numbers or booleans are produced.
                    await jsonWriter.WriteValueAsync(item.Value);
                }
                await jsonWriter.WriteEndObjectAsync();
            }
            return sb.ToString();
        }
    }
}
