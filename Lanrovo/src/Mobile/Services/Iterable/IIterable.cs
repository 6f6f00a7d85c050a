/*
 * Talks to the Iterable service on behalf of a customer. It registers and disables push devices,
 * updates user records and email, tracks push opens, custom events and views of movies, rewards
 * and theaters, and fetches in-app messages and tracks what happens to them. Every call is
 * asynchronous, and all but GetMessages complete with a success flag. The Message alias pins the
 * name to the Iterable response type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lanrovo.Mobile.Services.Iterable.Responses;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Message = Lanrovo.Mobile.Services.Iterable.Responses.Message;

namespace Lanrovo.Mobile.Services.Iterable
{
    public interface IIterable
    {
        Task<bool> RegisterDeviceAsync(BasicCustomer customer, string pushToken);

        Task<bool> TrackPushOpenAsync(BasicCustomer customer, LanrovoRemoteNotification notification);

        /// <summary>
        /// The customer and the data fields are optional, so an event can be tracked with its name
        /// alone.
        /// </summary>
        Task<bool> TrackEventAsync(string eventName, BasicCustomer customer = null, IDictionary<string, string> dataFields = null);

        Task<bool> UpdateUserAsync(BasicCustomer customer);

        /// <summary>
        /// Email updates are keyed by customer ID rather than by a customer object.
        /// </summary>
        Task<bool> UpdateEmailAsync(int customerId, string newEmail);

        Task<bool> DisableDeviceAsync(string pushToken, string email);

        Task<bool> TrackMovieViewedEventAsync(BasicMovie movie);

        Task<bool> TrackMovieRewardsViewedEventAsync();

        Task<bool> TrackTheaterPageViewedEventAsync(BasicTheater theater);

        /// <summary>
        /// count sets how many messages are requested for the customer.
        /// </summary>
        Task<GetMessagesResponse> GetMessages(BasicCustomer customer, int count);

        Task<bool> TrackInAppMessageOpenAsync(BasicCustomer customer, Message msg);

        Task<bool> TrackInAppMessageCLickAsync(BasicCustomer customer, Message msg, string url);

        Task<bool> TrackInAppMessageCloseAsync(BasicCustomer customer, Message msg, string closeAction);

        Task<bool> InAppMessageConsumeAsync(BasicCustomer customer, Message msg, string deleteAction);
  }
}
