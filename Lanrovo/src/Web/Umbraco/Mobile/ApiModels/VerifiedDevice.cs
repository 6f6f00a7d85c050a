/*
 * Records a device's id, its name and the time of its last login.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class VerifiedDevice
    {
        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
        public DateTime LastLogin { get; set; }
    }
}
