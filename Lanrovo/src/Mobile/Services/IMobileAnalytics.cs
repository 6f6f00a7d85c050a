/*
 * Sends analytics: screen views, events, e-commerce transactions, exceptions with extra info, and
 * the user ID, with a separate initialization call.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Mobile.Services
{
    public interface IMobileAnalytics
    {
        void InitializeAnalytics();

        void MeasureScreen(string screenName);

        /// <summary>
        /// A call with two string arguments binds to this obsolete overload and warns, because a
        /// string cannot fill the dictionary parameter of the newer one; a call with one string
        /// goes to the eventId overload.
        /// </summary>
        [Obsolete("Method deprecated, please use MeasureEvent with eventId instead.")]
        void MeasureEvent(string category,
                          string action,
                          string label = null,
                          long value = 0,
                          Dictionary<string, string> eventParams = null);

        void MeasureEvent(string eventId, Dictionary<string, string> eventParams = null, bool keepValueSpaces = false);

        void MeasureECommerce(ECommerceTransaction transaction);

        void ReportException(Exception exeption, Dictionary<string, string> additionalInfo = null);

        void SetUserId(string userId);
    }
}
