/*
 * Shows the refund flow for one confirmation number in a web view. Prepare builds the refund URL
 * from the configured base address, adding the customer id and escaped token when logged in, and
 * keeps the showtime id. When the web flow confirms, ShowConfirmation sends a
 * TicketUpdatedMessage, removes any calendar event tracked for that showtime, and closes the view.
 */
using CommunityToolkit.Mvvm.Input;
using ZXing.Net.Maui;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Maui.CalendarStore;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Extensions;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class RefundTicketsViewModel : TalvabexWebViewModel<RefundTicketsViewModel.Parameters>
    {
        public class Parameters
        {
            public string WebViewUrl { get; set; }
            public long ConfirmationNumber { get; internal set; }
            public string ShowtimeId { get; set; }
        }

        public long ConfirmationNumber { get; private set; }
        public string RefundUrl { get; protected set; }

        private string _showtimeId;
        /// <summary>
        /// The calendar store is injected and used only to find and delete the showtime's event.
        /// </summary>
        private readonly ICalendarStore calendarStore;

        public RefundTicketsViewModel(ICalendarStore calendarStore)
        {
            this.calendarStore = calendarStore;
        }

        [RelayCommand()]
        async Task CancelConfirmation(string arg)
        {
            await Close();
        }

        public override void Prepare(Parameters parameter)
        {
            if (parameter != null)
            {
                ConfirmationNumber = parameter.ConfirmationNumber;
                // GetRefundTicketUrl reads ConfirmationNumber, so that number must be assigned
                // first.
                WebViewUrl = GetRefundTicketUrl();
                this._showtimeId = parameter.ShowtimeId;
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }

        [RelayCommand()]
        public async Task ShowConfirmation(string confirmationRedirectUrl)
        {

            // The message is sent before the calendar cleanup, which logs and swallows its own
            // exceptions, so listeners are notified and the view still closes.
            WeakReferenceMessenger.Default.Send(new TicketUpdatedMessage(ConfirmationNumber));

            await DeleteCalendarEvent();

            await Close();
        }

        private async Task DeleteCalendarEvent()
        {
            try
            {
                // The event is found in three steps: the tracking record for the showtime, the
                // writable calendar whose id equals that record's ExternalId, and the first event
                // in its time window with the same title. Any missing step ends the cleanup
                // without deleting anything.
                if (!string.IsNullOrWhiteSpace(_showtimeId))
                {
                    CalendarEventTracking eventTracked = MobileApp.Instance.GetCalendarEventTracking(this._showtimeId);

                    if (eventTracked != null)
                    {
                        Plugin.Maui.CalendarStore.Calendar calendar = (await calendarStore.GetCalendars()).FirstOrDefault(c => c.Id == eventTracked.ExternalId && !c.IsReadOnly);
                        if (calendar != null)
                        {
                            CalendarEvent calendarEvent =
                                 (await calendarStore.GetEvents(
                                 calendar.Id,
                                 eventTracked.StartTime,
                                 eventTracked.EndTime))
                                 .FirstOrDefault(x => x.Title == eventTracked.Title);

                            if (calendarEvent != null)
                            {
                                await calendarStore.DeleteEvent(calendarEvent);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }

        public string GetRefundTicketUrl()
        {
            // RefundUrl is reset from settings on each call, so repeated calls do not append the
            // query string twice.
            RefundUrl = MobileApp.Instance.Settings.RefundTicketsWithConfirmationNumberURL;

            if (!Account.Instance.IsLoggedIn)
            {
                return GetRefundTicketUrlForNonLoggedInUser();
            }

            return GetRefundTicketUrlForLoggedInUser();
        }

        private string GetRefundTicketUrlForNonLoggedInUser()
        {
            RefundUrl = RefundUrl.AppendConfirmationQueryString(ConfirmationNumber: ConfirmationNumber);
            return RefundUrl;
        }

        private string GetRefundTicketUrlForLoggedInUser()
        {
            // The token is escaped here before it is handed to AppendConfirmationQueryString.
            RefundUrl = RefundUrl.AppendConfirmationQueryString(
                customerId: Account.Instance.Customer.Id,
                token: AuthenticatedServiceClient.Token.Token.EscapeData(),
                ConfirmationNumber: ConfirmationNumber
            );

            return RefundUrl;
        }
    }
}
