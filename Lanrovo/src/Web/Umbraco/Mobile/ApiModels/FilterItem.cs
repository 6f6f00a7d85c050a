/*
 * Pairs a filter's underlying value with the name displayed for it.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class FilterItem
    {
        public string Value { get; set; }

        public string DisplayName { get; set; }
    }
}
