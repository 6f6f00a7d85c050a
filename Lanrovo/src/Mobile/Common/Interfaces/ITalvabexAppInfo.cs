/*
 * Exposes the running app's platform, OS version and app version, both as strings and as four
 * numeric parts.
 */
namespace Lanrovo.Mobile.Common.Interfaces
{
    public interface ITalvabexAppInfo
    {
        Framework.Enums.Mobile.Platform Platform { get; }
        string OsVersion { get; }
        string AppVersion { get; }
        string AppVersionDisplay { get; }
        int Major { get; }
        int Minor { get; }
        int Revision { get; }
        int Build { get; }
    }
}
