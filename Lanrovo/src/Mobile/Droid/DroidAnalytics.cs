/*
 * Maps the app's analytics calls onto App Center: screen views, events and purchases become
 * TrackEvent calls with string-to-string property maps, exceptions go to Crashes.TrackError, and
 * the user id is set on App Center itself. No state is kept between calls; each call builds its
 * own property map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanrovo.Mobile.Services;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// Android analytics: screens, events and purchases go to App Center Analytics, exceptions to
    /// App Center Crashes. App starts App Center before this is initialized.
    /// </summary>
    public class DroidAnalytics : IMobileAnalytics
    {
        public void InitializeAnalytics()
        {
        }

        public void MeasureScreen(string screenName)
        {
            Analytics.TrackEvent("screen_view", new Dictionary<string, string> { { "screen_name", screenName } });
        }

        public void MeasureEvent(string category, string action, string label = null, long value = 0, Dictionary<string, string> eventParams = null)
        {
            // Copies the caller's dictionary, so the keys added below never change it. "action",
            // "label" and "value" overwrite any same-named entries in eventParams.
            var properties = eventParams == null ? new Dictionary<string, string>() : new Dictionary<string, string>(eventParams);
            properties["action"] = action;
            properties["label"] = label;
            properties["value"] = value.ToString();
            Analytics.TrackEvent(category, properties);
        }

        public void MeasureEvent(string eventId, Dictionary<string, string> eventParams = null, bool keepValueSpaces = false)
        {
            // Unless asked to keep them, spaces in values are sent as underscores.
            var properties = eventParams?.ToDictionary(p => p.Key, p => keepValueSpaces ? p.Value : p.Value?.Replace(' ', '_'));
            Analytics.TrackEvent(eventId, properties);
        }

        public void MeasureECommerce(ECommerceTransaction transaction)
        {
            // "items" is the total quantity across all lines, not the number of lines: quantities
            // 2 and 1 give "3", and a null Items list gives "0".
            Analytics.TrackEvent("purchase", new Dictionary<string, string>
            {
                { "transaction_id", transaction.Id },
                { "affiliation", transaction.Affiliation },
                { "value", transaction.Revenue.ToString() },
                { "tax", transaction.Tax.ToString() },
                { "shipping", transaction.Shipping.ToString() },
                { "coupon", transaction.Coupon },
                { "item_category", transaction.Category },
                { "items", (transaction.Items?.Sum(i => i.Quantity) ?? 0).ToString() },
                { "member_status", transaction.MemberStatus },
            });
        }

        public void ReportException(Exception exeption, Dictionary<string, string> additionalInfo = null)
        {
            Crashes.TrackError(exeption);
        }

        public void SetUserId(string userId)
        {
            AppCenter.SetUserId(userId);
        }
    }
}
