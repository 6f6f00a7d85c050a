/*
 * Records a device's mobile registration: optional customer, Azure push id and expiry, PNS token,
 * optional location, platform, app version, push opt-in and audit dates.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class MobileRegistration
    {
        public int MobileRegistrationId { get; set; }

        public string DeviceId { get; set; }

        public int? CustomerId { get; set; }

        public string AzurePushId { get; set; }

        public DateTime? AzureExpirationDate { get; set; }

        public string PnsToken { get; set; }

        /// <summary>
        /// Latitude and Longitude are nullable floats, so a registration may carry no location.
        /// </summary>
        public float? Latitude { get; set; }

        public float? Longitude { get; set; }
        
        public int PlatformId { get; set; }

        public string AppVersionNumber { get; set; }

        public bool EnablePushNotifications { get; set; }

        public DateTime AuditDateCreated { get; set; }

        public DateTime? AuditDateUpdated { get; set; }
    }
}
