/*
 * Wraps the default Tealium instance: fills and clears the shared data layer with membership,
 * theater and customer values, and sends page views and events. InitializeDataLayer first clears
 * every key it manages through ResetDataLayer. It then adds the values, fills the page lookup and
 * sets TealiumDataLayerInitialized. Page views resolve a view-model type or a page name to an
 * entry from TealiumPageConfiguration, copy its attributes, add the page type, page name and any
 * extra data, and queue the result through TrackViewEvent. The data-layer methods and the queued
 * sends catch exceptions and log them through MobileApp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lanrovo.Mobile.Models.Teal;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.ApplicationModel;
using Tealium;

namespace Lanrovo.Mobile.Services.Teal
{
    public static class TealiumService
    {
        /// <summary>
        /// Cached copy of TealiumPageConfiguration.GetPagesToTrack(). It is filled lazily, both
        /// here and by the lookup methods, and is never cleared. Events returned from it are shared
        /// objects, so their Attributes dictionaries are copied before per-call values are added.
        /// </summary>
        private static List<TealiumPageEvent> _tealiumKeyValuePairLookup;
        /// <summary>
        /// True only after a run of InitializeDataLayer has pushed its values and filled the page
        /// lookup. Each run sets it false first, so it stays false when the SDK setting is off or
        /// the run throws. When no default Tealium instance exists, the method returns before
        /// touching the flag, which keeps its previous value.
        /// </summary>
        public static bool TealiumDataLayerInitialized = false;

        public static async Task InitializeDataLayer(Expiry expiry)
        {
            try
            {
                if (TealiumConfiguration.DefaultInstance == null) return;

                TealiumDataLayerInitialized = false;

                if (MobileApp.Instance.Settings.EnableTealiumSDK)
                {
                    // Clearing first means a signed-out customer leaves no customer or
                    // AppActivityOptOut keys behind, because the new dictionary adds those only
                    // for a logged-in account.
                    ResetDataLayer();

                    var dataLayer = new Dictionary<string, object>();

                    // A missing account and a null analytics type both yield "Guest".
                    dataLayer.SafeAdd("member_type", Account.Instance?.CustomerAnalyticsType is null ? "Guest" : Account.Instance?.CustomerAnalyticsType);
                    // SetTheater pushes the theater keys at once, with its default UNTIL_RESTART
                    // expiry rather than the expiry passed here.
                    SetTheater(false);

                    if (Account.Instance != null && Account.Instance.IsLoggedIn)
                    {
                        dataLayer.SafeAdd("customer_id", Account.Instance?.Customer?.Id);
                        dataLayer.SafeAdd("customer_first_name", Account.Instance?.Customer?.FirstName);
                        dataLayer.SafeAdd("customer_last_name", Account.Instance?.Customer?.LastName);
                        dataLayer.SafeAdd("customer_email", Account.Instance?.Customer?.Email);
                        dataLayer.SafeAdd("customer_country", "United States");
                        dataLayer.SafeAdd("customer_postal_code", Account.Instance?.Customer?.PostalCode);

                        var dataPrivacyMgr = ServiceHelper.GetService<IDataPrivacyMgr>();

                        if (dataPrivacyMgr != null)
                        {
                            // The flag is the inverse of IsTrackingAllowed, so true means the user
                            // opted out. It is added only for a logged-in account, and only when a
                            // privacy manager is available.
                            var isAppActivityOptOut = !(await dataPrivacyMgr.IsTrackingAllowed(true));
                            dataLayer.SafeAdd("AppActivityOptOut", isAppActivityOptOut);
                        }
                    }

                    TealiumConfiguration.DefaultInstance?.AddToDataLayer(dataLayer, expiry);

                    if (_tealiumKeyValuePairLookup == null) _tealiumKeyValuePairLookup = TealiumPageConfiguration.GetPagesToTrack();
                    
                    TealiumDataLayerInitialized = true;
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        /// <summary>
        /// Does nothing unless a theater is selected. With removeTheaterKeys true, the old
        /// theatre_id and theatre_name are removed first, so switching to a theater with a blank
        /// name leaves no stale name behind. InitializeDataLayer passes false because
        /// ResetDataLayer has just cleared both keys.
        /// </summary>
        public static void SetTheater(bool removeTheaterKeys, Expiry expiry = Expiry.UNTIL_RESTART)
        {
            try
            {
                if (MobileApp.Instance?.SelectedTheater != null)
                {
                    if (removeTheaterKeys)
                    {
                        var removeKeys = new List<string>() { "theatre_id", "theatre_name" };

                        RemoveFromDataLayer(removeKeys);
                    }

                    var dataLayer = new Dictionary<string, object>();

                    dataLayer.SafeAdd("theatre_id", MobileApp.Instance.SelectedTheater.Id);

                    if (!string.IsNullOrWhiteSpace(MobileApp.Instance?.SelectedTheater?.Name))
                    {
                        dataLayer.SafeAdd("theatre_name", MobileApp.Instance.SelectedTheater.Name);
                    }

                    if (dataLayer.Count > 0)
                    {
                        TealiumConfiguration.DefaultInstance?.AddToDataLayer(dataLayer, expiry);
                    }
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        public static void ResetDataLayer()
        {
            try
            {
                // The key list covers every key that InitializeDataLayer and SetTheater add.
                if (!MobileApp.Instance.Settings.EnableTealiumSDK) return;

                var removeKeys = new List<string>()
                {
                    "customer_id", "customer_first_name", "customer_last_name", "customer_email",
                    "customer_country", "customer_postal_code", "customer_email","member_type",
                    "theatre_id", "theatre_name", "AppActivityOptOut"
                };

                RemoveFromDataLayer(removeKeys);
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        /// <summary>
        /// Unlike RemoveFromDataLayer, this does not check EnableTealiumSDK, so values are added
        /// whenever a default instance exists.
        /// </summary>
        public static void AddToDataLayer(Dictionary<string, object> dataLayer, Expiry expiry)
        {
            try
            {
                TealiumConfiguration.DefaultInstance?.AddToDataLayer(dataLayer, expiry);
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        public static void RemoveFromDataLayer(List<string> keys)
        {
            try
            {
                if (!MobileApp.Instance.Settings.EnableTealiumSDK) return;

                TealiumConfiguration.DefaultInstance?.RemoveFromDataLayer(keys);
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        /// <summary>
        /// Returns without sending for a blank name or a name with no entry. Attributes are built
        /// in this order: the cached attributes, then page_type and page_name, then each extraData
        /// pair. SafeAdd decides what happens to a key that is already present.
        /// </summary>
        public static void TrackViewEventByPageName(string pageName, Dictionary<string, object>? extraData = null)
        {
            if (!MobileApp.Instance.Settings.EnableTealiumSDK) return;

            if (string.IsNullOrWhiteSpace(pageName)) return;

            TealiumPageEvent? pageEvent = GetPageViewEventByPageName(pageName);

            if (pageEvent != null)
            {
                // The attributes are written into a copy of the cached event's attributes, so
                // extra data from one call does not carry over to a later call.
                var attributes = pageEvent.Attributes != null ? new Dictionary<string, object>(pageEvent.Attributes) : new Dictionary<string, object>();

                attributes.SafeAdd("page_type", pageEvent.PageType);
                attributes.SafeAdd("page_name", pageEvent.PageName);

                if (extraData != null && extraData.Count > 0)
                {
                    foreach (var attribute in extraData)
                    {
                        attributes.SafeAdd(attribute.Key, attribute.Value);
                    }
                }

                TrackViewEvent(pageEvent.EventToTrackName, attributes);
            }
        }

        /// <summary>
        /// Type.Name has no namespace. For MovieDetailViewModel, for example, it finds the "mdp"
        /// entry and queues TrackViewEvent("mdp_view") with page_type and page_name both "mdp". The
        /// SDK setting is checked only later, in TrackViewEvent.
        /// </summary>
        public static void TrackViewEventByType(Type type, Dictionary<string, object>? extraData = null)
        {
            var viewModelName = type?.Name?.ToString();

            if (viewModelName == null) return;

            var pageEvent = GetPageViewEventByViewModel(viewModelName);

            if (pageEvent is not null)
            {
                var attributes = pageEvent.Attributes != null ? new Dictionary<string, object>(pageEvent.Attributes) : new Dictionary<string, object>();

                attributes.SafeAdd("page_type", pageEvent.PageType);
                attributes.SafeAdd("page_name", pageEvent.PageName);

                if (extraData != null && extraData.Count > 0)
                {
                    foreach (var attribute in extraData)
                    {
                        attributes.SafeAdd(attribute.Key, attribute.Value);
                    }
                }

                TrackViewEvent(pageEvent.EventToTrackName, attributes);
            }
        }

        /// <summary>
        /// Returns at once, and the send runs later on the main thread. The EnableTealiumSDK check
        /// happens there, so the setting's value at run time applies. Exceptions there are logged
        /// and never reach the caller.
        /// </summary>
        public static void TrackViewEvent(string eventName, Dictionary<string, object> data)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (!MobileApp.Instance.Settings.EnableTealiumSDK) return;
                    
                    TealiumConfiguration.DefaultInstance?.Track(new TealiumView(eventName, data));
                }
                catch (Exception ex)
                {
                    MobileApp.Instance?.LogException(ex);
                }
            });
        }

        /// <summary>
        /// Queues, checks and logs the same way as TrackViewEvent, but sends a TealiumEvent instead
        /// of a TealiumView.
        /// </summary>
        public static void TrackEvent(string eventName, Dictionary<string, object> data)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (!MobileApp.Instance.Settings.EnableTealiumSDK) return;

                    TealiumConfiguration.DefaultInstance?.Track(new TealiumEvent(eventName, data));
                }
                catch (Exception ex)
                {
                    MobileApp.Instance?.LogException(ex);
                }
            });
        }

        public static void TrackShowtimeClick(int movieID, string movieTitle, DateTime showtime)
        {
            var data = new Dictionary<string, object>();
            data.SafeAdd("product_id", movieID);
            data.SafeAdd("product_name", movieTitle);
            // The "g" pattern gives the short date plus the short time in the current culture, so
            // the text varies with the device locale.
            data.SafeAdd("showtime", showtime.ToString("g"));
            data.SafeAdd("link_action", "click");

            TrackEvent("select_showtime", data);
        }

        public static TealiumPageEvent? GetPageViewEventByViewModel(string viewModelName)
        {
            // Refills the cache when it is missing or empty, so lookups work even if
            // InitializeDataLayer never ran. FirstOrDefault returns the earliest match, or null
            // when nothing matches.
            if (_tealiumKeyValuePairLookup == null || _tealiumKeyValuePairLookup.Count == 0) _tealiumKeyValuePairLookup = TealiumPageConfiguration.GetPagesToTrack();

            return _tealiumKeyValuePairLookup?.FirstOrDefault(pageEvent => pageEvent?.ViewModelName?.ToLower()?.Trim() == viewModelName?.ToLower()?.Trim());
        }

        public static TealiumPageEvent? GetPageViewEventByPageName(string pageName)
        {
            // Matches page names the same way, so for a duplicated name the first configured entry
            // is returned.
            if (_tealiumKeyValuePairLookup == null || _tealiumKeyValuePairLookup.Count == 0) _tealiumKeyValuePairLookup = TealiumPageConfiguration.GetPagesToTrack();

            return _tealiumKeyValuePairLookup?.FirstOrDefault(pageEvent => pageEvent?.PageName?.ToLower()?.Trim() == pageName?.ToLower()?.Trim());
        }
    }
}
