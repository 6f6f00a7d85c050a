/*
 * Reports the Android platform and the OS and app version details by reading the MAUI DeviceInfo
 * and AppInfo singletons on each property access. Nothing is cached, and the constructor does no
 * work.
 */
using Lanrovo.Framework.Enums.Mobile;
using Lanrovo.Mobile.Common.Interfaces;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Platform = Lanrovo.Framework.Enums.Mobile.Platform;

namespace Lanrovo.Mobile.Platforms
{
    public class DroidAppInfo : ITalvabexAppInfo
    {
        public DroidAppInfo()
        {
        }

        public Platform Platform => Platform.Android;

        public string OsVersion => DeviceInfo.Current.VersionString;

        public string AppVersion => AppInfo.Current.VersionString;

        public string AppVersionDisplay => AppVersion;

        public int Major => AppInfo.Current.Version.Major;

        public int Minor => AppInfo.Current.Version.Minor;

        public int Revision => AppInfo.Current.Version.Revision;

        /// <summary>
        /// Fixed at 1 and not read from the app's version.
        /// </summary>
        public int Build => 1;
    }
}
