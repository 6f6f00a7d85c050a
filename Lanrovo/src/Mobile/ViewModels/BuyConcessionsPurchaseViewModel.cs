/*
 * Builds the address a web view loads for ordering food and drink, and hands off to the
 * confirmation screen when checkout finishes. Prepare copies the navigation parameters into fields
 * and then computes PurchaseUrl, so the fields must hold their values before GetPurchaseUrl runs.
 * A theater and showtime select a showtime-specific concessions page; without them the general
 * food-and-drink page is used, and a signed-in customer also gets a customer id and token
 * appended. ShowConfirmation reads the email and confirmation number from the redirect URL's
 * query, opens the confirmation screen and then closes this one.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Lanrovo.Framework.Enums.Mobile;
using Platform = Lanrovo.Framework.Enums.Mobile.Platform;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class BuyConcessionsPurchaseViewModel : TalvabexWebViewModel<BuyConcessionsPurchaseViewModel.Parameters>
	{
        /// <summary>
        /// Navigation input. A TheaterId or ShowtimeId of -1 counts as not supplied, while
        /// PennyTransactionId is passed into the URL as given, even when it is -1.
        /// </summary>
        public class Parameters
        {
            public int TheaterId { get; set; } = -1;
            public int ShowtimeId { get; set; } = -1;
            public int PennyTransactionId { get; set; } = -1;
        }

        /// <summary>
        /// These defaults are replaced in the constructor by the configured paths, which a readonly
        /// field allows only there.
        /// </summary>
        private readonly string CONCESSIONS_URL = "concessions/onlineconcessions/mobile";
		private readonly string FOOD_AND_DRINK_URL = "food-and-drink/mobile";

		private int _theaterId = -1;
        private int _showtimeId = -1;
        private int _pennyTransactionId = -1;

        public string PurchaseUrl { get; protected set; }

        [AllowNull]
        public override string WebViewUrl
        {
            get
            {
                return PurchaseUrl;
            }

            set
            {
                PurchaseUrl = value;
                // Headers are notified together with the URL so a bound web view sees both for the
                // new address.
                RaisePropertyChanged(nameof(WebViewUrl));
                RaisePropertyChanged(nameof(WebViewHttpHeaders));
            }
        }

        public BuyConcessionsPurchaseViewModel()
        {
            AutoTrackTealiumPageView = true;
            CONCESSIONS_URL = MobileApp.Instance.Settings.ConcessionsOrderPath;
            FOOD_AND_DRINK_URL = MobileApp.Instance.Settings.FoodAndDrinkPath;
        }

        public override void Prepare(Parameters parameter)
        {
            // With a null parameter the ids stay -1, so the general food-and-drink URL is built.
            if (parameter != null)
            {
                _theaterId = parameter.TheaterId;
                _showtimeId = parameter.ShowtimeId;
                _pennyTransactionId = parameter.PennyTransactionId;
            }

            // The URL is computed once here. A later sign-in or sign-out does not rebuild it
            // unless WebViewUrl is set again.
            PurchaseUrl = GetPurchaseUrl();
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            Analytics.MeasureScreen(AnalyticsScreenNames.BuySIATCheckout);
        }

        [RelayCommand]
        public async Task ShowConfirmation(string confirmationRedirectUrl)
        {
            // The redirect URL must carry "email" and "cnum" query values, and cnum must be
            // numeric text, because long.Parse throws on anything else.
            var queryParams = GetUrlQueryParams(confirmationRedirectUrl);
            await Navigate<BuyConcessionsConfirmationViewModel, BuyConcessionsConfirmationViewModel.Parameters>(new BuyConcessionsConfirmationViewModel.Parameters
            {
                EmailId = queryParams["email"],
                ConfirmationId = long.Parse(queryParams["cnum"]),
                PurchaseCompletion = true
            }, true);

            // Close runs only after navigation to the confirmation screen has completed.
            await Close();
        }

        [RelayCommand]
        public async Task BrowseMovies()
        {
            SetActiveTab(MainPageTab.Movies, null);
            await Close();
        }

        public void TrackAnalytics(string action)
        {
            var analyticsParam = new Dictionary<string, string>();
            if (Account.Instance.IsLoggedIn)
            {
                analyticsParam.Add("CustomerId", Account.Instance.Customer.Id.ToString());
            }
            else
            {
                analyticsParam.Add("CustomerId", "Guest");
            }

            // Ids that were never supplied are reported as "-1".
            analyticsParam.Add("TheaterId", _theaterId.ToString() ?? "None");
            analyticsParam.Add("ShowtimeId", _showtimeId.ToString() ?? "None");            
            Analytics.MeasureEvent(AnalyticsCategory.PurchaseSIAT, analyticsParam, false);
        }

        public string GetPurchaseUrl()
        {
            string url = string.Empty;
            if (Account.Instance.IsLoggedIn)
            {
                // A signed-in customer gets the same URL as a guest, plus credentials.
                return GetWebConcessionsUrlForLoggedInUser(Account.Instance.Customer.Id, MobileApp.Instance.Platform);
            }

            return GetCommonWebConcessionsUrl(MobileApp.Instance.Platform);
        }

        private string GetWebConcessionsUrlForLoggedInUser(int customerId, Platform platform)
        {
            string url = GetCommonWebConcessionsUrl(platform);

            // Credentials are added only when the customer id is positive and a non-empty token
            // exists. Otherwise the URL matches the guest URL. The leading "&" works because both
            // base URLs already contain a "?".
            if(customerId > 0)
            {
                if (!string.IsNullOrEmpty(AuthenticatedServiceClient.Token?.Token))
                {
                    url += String.Format("&CustomerId={0}&Token={1}", customerId, AuthenticatedServiceClient.Token.Token.EscapeData());
                }
            }

            return url;
        }

        private string GetCommonWebConcessionsUrl(Platform platform)
        {
            string url = string.Empty;
            // Both ids must be set. For example, TheaterId 12 and ShowtimeId 34 give
            // "{address}/{concessions
            // path}?TheaterId=12&ShowtimeId=34&PennyTransactionId=-1&PlatformId=…&Theme=…". Theme
            // is 1 for the light theme and 2 otherwise, including when App.Current is null.
            if (_theaterId != -1 && _showtimeId != -1)
            {
                url = string.Format(@"{0}/{1}?TheaterId={2}&ShowtimeId={3}&PennyTransactionId={4}&PlatformId={5}&Theme={6}",
                    GetAddress(), CONCESSIONS_URL, _theaterId, _showtimeId, _pennyTransactionId, (int)platform, App.Current?.SelectedTheme == AppTheme.Light ? 1 : 2);
            }
            else
            {
                url = string.Format(@"{0}/{1}?PlatformId={2}&Theme={3}",
                        GetAddress(), FOOD_AND_DRINK_URL, (int)platform, App.Current?.SelectedTheme == AppTheme.Light ? 1 : 2);
            }
            return url;
        }

	}
}
