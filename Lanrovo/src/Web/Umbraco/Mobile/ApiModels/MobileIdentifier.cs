/*
 * Identifies a mobile client by device id, with an optional customer id.
 */
using Lanrovo.Framework.Enums;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class MobileIdentifier
    {
        public int? CustomerId { get; set; }

        public string DeviceId { get; set; }
    }
}
