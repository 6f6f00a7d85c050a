/*
 * Declares the app-level mobile operations: omni search, per-platform configuration, device
 * registration and its later updates by deviceId, FAQs, home promos, featured movies, bulletins,
 * generic messages and gift-card page content. Every call returns a Task of BaseResponse<T>. Two
 * read-write flags sit beside the calls.
 */
using Lanrovo.Framework.Enums;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces
{
    public interface IMobileClient
    {
        Task<BaseResponse<OmniSearchResultsModel>> OmniSearchResultsAsync(string searchTerms);
        Task<BaseResponse<ConfigSettings>> ConfigurationAsync(int platformId);
        Task<BaseResponse<MobileRegistration>> RegisterMobileDeviceAsync(MobileRegistration mobileRegistration);
        /// <summary>
        /// customerId is nullable, so a registration can be updated with no customer attached.
        /// </summary>
        Task<BaseResponse<MobileRegistration>> UpdateMobileRegistrationUserAsync(string deviceId, int? customerId);
        /// <summary>
        /// Both coordinates are nullable, so either one can be sent as null.
        /// </summary>
        Task<BaseResponse<MobileRegistration>> UpdateMobileRegistrationLocationAsync(string deviceId, float? latitude, float? longitude);
        Task<BaseResponse<MobileRegistration>> UpdateMobileRegistrationDeviceSettingsAsync(string deviceId, int platformId, bool enablePushNotifications, string appVersionNumber);
        Task<BaseResponse<List<Faq>>> GetFaqsv2(string category);
        Task<BaseResponse<List<PromoAd>>> GetMobileHomePromosAsync();
        Task<BaseResponse<FeaturedMoviesModel>> FeaturedMoviesAsync();
        Task<BaseResponse<Bulletin>> GetBulletinAsync();
        Task<BaseResponse<bool>> IsDynamicHomeOrder(DateTime currentDateTime);
        /// <summary>
        /// Messages come back keyed by the MobileGenericMessageKey enum.
        /// </summary>
        Task<BaseResponse<Dictionary<MobileGenericMessageKey, Message>>> GetGenericMessages();
        Task<BaseResponse<GiftCardContent>> GetGiftCardPageContentAsync();

        /// <summary>
        /// Both flags are settable by any holder of the interface.
        /// </summary>
        bool CheckAppVersion { get; set; }
        bool UseOverrideAddress { get; set; }
    }
}
