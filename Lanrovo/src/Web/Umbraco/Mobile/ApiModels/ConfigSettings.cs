/*
 * Holds a list of name-value settings, which the constructor starts empty.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ConfigSettings
    {
        public List<ConfigSetting> Settings { get; set; }

        public ConfigSettings()
        {
            Settings = new List<ConfigSetting>();
        }
    }
}
