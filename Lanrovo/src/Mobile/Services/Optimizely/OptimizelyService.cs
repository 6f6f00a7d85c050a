using OptimizelySDK;
using OptimizelySDK.Config;
using OptimizelySDK.Entity;
using OptimizelySDK.ErrorHandler;
using OptimizelySDK.Event;
using OptimizelySDK.Event.Builder;
using OptimizelySDK.EventDispatch;
using OptimizelySDK.Exceptions;
using OptimizelySDK.Logger;
using OptimizelySDK.Notifications;
using System.Threading.Channels;
using Lanrovo.Mobile.Extensions;
using static System.Net.Mime.MediaTypeNames;
using Application = Microsoft.Maui.Controls.Application;
using Lanrovo.Mobile.Services.Teal;

namespace Lanrovo.Mobile.Services.Optimizely
{
    public static class OptimizelyService
    {
        static OptimizelyUserContext _user;
        static String _visitorId;

        static void SetupUser()
        {
            try
            {
                // Optimizely User Attributes: used to build custom audiences so we can target users online management base on the attirbutes in optimizely
                string device_platform = DeviceInfo.Current.Platform == DevicePlatform.iOS ? "iOS" : "Android";
                // Attribute values are strings, so logged_in is "True" or "False". Audiences in
                // Optimizely must match that casing.
                UserAttributes optimizelyUserAttributes = new UserAttributes
            {
                { "logged_in", Account.Instance.IsLoggedIn.ToString() },
                { "device_platform", device_platform },
            };

                // Get a reference to the TealiumConfiguration's visitor id to use for our Optimizely user Id for anynomous users
                // If Tealium fails use a default value
                if (TealiumConfiguration.DefaultInstance == null)
                {
                    TealiumConfiguration.Init();
                }
                // The visitor id falls back to a fixed marker when Tealium cannot start or returns
                // a blank id. All affected anonymous users then share one Optimizely user id and
                // get the same bucketing.
                var tmpVisitorId = TealiumConfiguration.DefaultInstance == null ? "NotLoggedIn-TealiumError" : TealiumConfiguration.DefaultInstance.GetVisitorId();
                _visitorId = string.IsNullOrWhiteSpace(tmpVisitorId) ? "NotLoggedIn-NoTealiumVisitorId" : tmpVisitorId;

                // Optimzely user Id will be either the customer id for a logged in user or the visitor id for a not logged in user
                var valueToSet = Account.Instance.IsLoggedIn ? Account.Instance.Customer.Id.ToString().FormatOptimzelyUserId() : _visitorId;

                // Create the user context for our user
                _user = OptimizelyConfiguration.Instance?.CreateUserContext(valueToSet, optimizelyUserAttributes);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        #region API Methods

        /// <summary>
        /// Every home section defaults to shown. The defaults survive a disabled flag or any
        /// exception, so a service failure never hides a section.
        /// </summary>
        public static Dictionary<string, bool> GetHomePageFeatureToggles()
        {
            Dictionary<string, bool> optimzelyDecision = new Dictionary<string, bool>()
            {
                { OptimizelyConstants.HFT_FAVORITE_THEATERS_KEY, true },
                { OptimizelyConstants.HFT_FEATURED_MOVIES_KEY, true },
                { OptimizelyConstants.HFT_FEATURED_REWARDS_KEY, true },
                { OptimizelyConstants.HFT_GO_NOW_SHOWTIME_KEY, true },
                { OptimizelyConstants.HFT_HOME_PROMO_ADS_KEY, true },
                { OptimizelyConstants.HFT_WATCH_LIST_KEY, true }
            };

            try
            {
                var decision = GetDecision(OptimizelyConstants.HOME_FEATURE_TOGGLE_KEY);
                if (decision.Enabled)
                {
                    // When the flag is enabled, each variable replaces its default. A failure part
                    // way through keeps the values already read and the defaults for the rest.
                    optimzelyDecision[OptimizelyConstants.HFT_FAVORITE_THEATERS_KEY] = decision.Variables.GetValue<bool>(OptimizelyConstants.HFT_FAVORITE_THEATERS_KEY);
                    optimzelyDecision[OptimizelyConstants.HFT_FEATURED_MOVIES_KEY] = decision.Variables.GetValue<bool>(OptimizelyConstants.HFT_FEATURED_MOVIES_KEY);
                    optimzelyDecision[OptimizelyConstants.HFT_FEATURED_REWARDS_KEY] = decision.Variables.GetValue<bool>(OptimizelyConstants.HFT_FEATURED_REWARDS_KEY);
                    optimzelyDecision[OptimizelyConstants.HFT_GO_NOW_SHOWTIME_KEY] = decision.Variables.GetValue<bool>(OptimizelyConstants.HFT_GO_NOW_SHOWTIME_KEY);
                    optimzelyDecision[OptimizelyConstants.HFT_HOME_PROMO_ADS_KEY] = decision.Variables.GetValue<bool>(OptimizelyConstants.HFT_HOME_PROMO_ADS_KEY);
                    optimzelyDecision[OptimizelyConstants.HFT_WATCH_LIST_KEY] = decision.Variables.GetValue<bool>(OptimizelyConstants.HFT_WATCH_LIST_KEY);
                }

                return optimzelyDecision;
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
                return optimzelyDecision;
            }
        }

        /// <summary>
        /// Returns an empty list when the flag is disabled, the key is missing or an error occurs.
        /// </summary>
        public static List<string> GetHomeSortOder()
        {
            List<string> optimzelySortOrder = new List<string>();

            try
            {
                var decision = GetDecision(OptimizelyConstants.HOME_SORT_ORDER_KEY);
                if (decision.Enabled)
                {
                    var decisionJson = decision.Variables.GetValue<Dictionary<string, List<string>>>(OptimizelyConstants.HOME_SORT_ORDER_JSON_KEY);
                    // The remote JSON variable must hold a dictionary of string lists. When the
                    // sorted-list key is absent the result stays empty, so the caller has to
                    // handle an empty order.
                    if (decisionJson.TryGetValue(OptimizelyConstants.HOME_SORTED_LIST_KEY, out List<String> sortedList))
                    {
                        // The order is copied before the decoded list is cleared, so the returned
                        // list is unaffected by that clear.
                        optimzelySortOrder = sortedList.ToList();
                        sortedList.Clear();
                        sortedList = null;
                    }

                    return optimzelySortOrder;
                }
                else
                {
                    return optimzelySortOrder;
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
                return optimzelySortOrder;
            }
        }

        public static void CheckUser()
        {
            // Check that we have an optimzely user context
            try
            {
                if (_user == null)
                {
                    SetupUser();
                }
                else if (!Account.Instance.IsLoggedIn)
                {
                    // The user is NOT logged in and the UserId is no the visitor id the create a new user context
                    if (_user.GetUserId() != _visitorId)
                    {
                        SetupUser();
                    }
                }
                else
                {
                    // The customer is logged in and the UserId is not the custroemr id them create a new user context
                    if (_user.GetUserId() != Account.Instance.Customer.Id.ToString())
                    {
                        SetupUser();
                    }

                    // Make sure to clear the not logged in visitor id
                    _visitorId = string.Empty;
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Every decision first runs CheckUser, so a login or logout between calls is reflected
        /// without the caller rebuilding the context.
        /// </summary>
        static OptimizelySDK.OptimizelyDecisions.OptimizelyDecision GetDecision(string key)
        {
            // Checks the user context is still valid - e.g. (if the UserId has not changed)
            CheckUser();

            // Make the call to decide - e.g. get the variable value for the user
            var decision = _user.Decide(key);

            // Log an exception if we are NOT enabled and have a reason
            if (!decision.Enabled && decision.Reasons.Count() > 0)
            {
                MobileApp.Instance.LogException(new Exception($"Error getting Optimizly rule key: {key} - Reason: {decision.Reasons[0]}"));
            }

            return decision;
        }

        #endregion
    }
}
