/*
 * Builds request paths for the mobile app's endpoints, including search, configuration, device
 * registration, FAQs, home page content, bulletins, generic messages and gift card content. Each
 * path goes to the inherited InvokeMethodAsync with an HTTP verb, under the ServiceUrl set in the
 * constructor. No method keeps state of its own, so the calls can be made in any order, and route
 * values are interpolated straight into path segments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using System.Threading.Tasks;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Framework.Enums;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients
{
    public class MobileClient : HttpServiceClient, IMobileClient
	{
		public MobileClient()
		{
			ServiceUrl = "Base/Mobile/";
		}

        public Task<BaseResponse<OmniSearchResultsModel>> OmniSearchResultsAsync(string searchTerms)
        {
            // Trim(' ') removes only leading and trailing spaces, so "  star wars " becomes "star
            // wars". Tabs and inner spaces stay, and a null searchTerms throws before any request
            // is made.
            return InvokeMethodAsync<OmniSearchResultsModel>(ServiceMethod.GET, $"OmniSearchResults/{searchTerms.Trim(' ')}");
        }

        public Task<BaseResponse<ConfigSettings>> ConfigurationAsync(int platformId)
        {
            // This is the only call in this client that passes two extra arguments, null and
            // false. The platform id goes into the path as a plain integer.
            return InvokeMethodAsync<ConfigSettings>(ServiceMethod.GET, $"Configuration/{platformId}", null, false);
        }

        public Task<BaseResponse<MobileRegistration>> RegisterMobileDeviceAsync(MobileRegistration mobileRegistration)
        {
            // The registration object is passed as the third argument, while the other POSTs here
            // carry everything in the path.
            return InvokeMethodAsync<MobileRegistration>(ServiceMethod.POST, "RegisterMobileDevice/", mobileRegistration);
        }

        public Task<BaseResponse<MobileRegistration>> UpdateMobileRegistrationUserAsync(string deviceId, int? customerId)
        {
            // A null customerId interpolates as an empty string, so device "abc" with no customer
            // gives "UpdateMobileRegistrationUser/abc/".
            return InvokeMethodAsync<MobileRegistration>(ServiceMethod.POST, $"UpdateMobileRegistrationUser/{deviceId}/{customerId}");
        }

        public Task<BaseResponse<MobileRegistration>> UpdateMobileRegistrationLocationAsync(string deviceId, 
            float? latitude, float? longitude)
        {
            // Coordinates use the invariant culture, so 12.5 is written as "12.5" even where the
            // current culture uses a comma. A null coordinate leaves its segment empty, giving
            // "abc///" when both are null.
            return InvokeMethodAsync<MobileRegistration>(ServiceMethod.POST, $"UpdateMobileRegistrationLocation/{deviceId}/{latitude?.ToString(CultureInfo.InvariantCulture)}/{longitude?.ToString(CultureInfo.InvariantCulture)}/");
        }

        public Task<BaseResponse<MobileRegistration>> UpdateMobileRegistrationDeviceSettingsAsync(string deviceId, int platformId, 
            bool enablePushNotifications, string appVersionNumber)
        {
            // The bool is written as "True" or "False" and the version goes in as given, e.g.
            // "dev1/2/True/3.4.1".
            return InvokeMethodAsync<MobileRegistration>(ServiceMethod.POST, $"UpdateMobileRegistrationDeviceSettings/{deviceId}/{platformId}/{enablePushNotifications}/{appVersionNumber}");
        }            
        public Task<BaseResponse<List<Faq>>> GetFaqsv2(string category)
        {
            return InvokeMethodAsync<List<Faq>>(ServiceMethod.POST, $"Faqsv2/{category}");
        }

        public Task<BaseResponse<List<PromoAd>>> GetMobileHomePromosAsync()
        {
            return InvokeMethodAsync<List<PromoAd>>(ServiceMethod.GET, $"MobileHomePromos");
        } 

        public Task<BaseResponse<FeaturedMoviesModel>> FeaturedMoviesAsync()
        {
            return InvokeMethodAsync<FeaturedMoviesModel>(ServiceMethod.GET, $"MobileHomeFeaturedMovies");
        }

        public Task<BaseResponse<Bulletin>> GetBulletinAsync()
        {
            return InvokeMethodAsync<Bulletin>(ServiceMethod.GET, $"MobileBulletin");
        }

        public Task<BaseResponse<bool>> IsDynamicHomeOrder(DateTime currentDateTime)
        {
            return InvokeMethodAsync<bool>(ServiceMethod.GET, $"IsDynamicHomeOrder/{FormatTimestamp(currentDateTime)}");
        }

        public Task<BaseResponse<Dictionary<MobileGenericMessageKey, Message>>> GetGenericMessages()
        {
            // The result is keyed by the MobileGenericMessageKey enum, with one Message per key.
            return InvokeMethodAsync<Dictionary<MobileGenericMessageKey, Message>>(ServiceMethod.GET, $"GetGenericMessages");
        }

        public Task<BaseResponse<GiftCardContent>> GetGiftCardPageContentAsync()
        {
            return InvokeMethodAsync<GiftCardContent>(ServiceMethod.GET, $"GetGiftCardPageContent");
        }

    }
}
