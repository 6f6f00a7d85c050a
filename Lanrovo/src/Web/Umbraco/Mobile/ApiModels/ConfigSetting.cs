/*
 * Holds one configuration entry as a name and a string value.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ConfigSetting
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
