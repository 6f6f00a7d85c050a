/*
 * Holds two string parameters as a pair, with no validation.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class AvailabiltyParameters
    {
        public string Parameter1 { get; set; }
        public string Parameter2 { get; set; }
    }
}
