using System;

namespace Lanrovo.Mobile.Services;

public static class StringExtensions
{
    /// <summary>
    /// Build and revision are ignored, so "2.3.9" against "2.3.1" gives 0. A non-blank string that
    /// is not a valid Version makes the constructor throw.
    /// </summary>
    public static int? CompareAsVersion(this string version1, string version2)
    {
        // return -1 if version1 < version2, 0 if they are equal, 1 if version1 > version2.
        // null if either is empty

        if (string.IsNullOrWhiteSpace(version1) || string.IsNullOrWhiteSpace(version2))
        {
            return null;
        }

        var v1 = new Version(version1);
        var v2 = new Version(version2);

        if (v1.Major == v2.Major)
        {
            if (v1.Minor == v2.Minor)
            {
                return 0;
            }
            else if (v1.Minor > v2.Minor)
            {
                return 1;
            }
            return -1;
        }
        else if (v1.Major > v2.Major)
        {
            return 1;
        }
        return -1;
    }

    /// <summary>
    /// Contains with the given comparison; a null string contains nothing.
    /// </summary>
    public static bool CaseInsensitiveContains(this string source, string value, StringComparison comparison)
    {
        return source != null && source.Contains(value, comparison);
    }

    /// <summary>
    /// A URI segment as the app compares it: "Loyalty-Reward/" gives "loyalty-reward".
    /// </summary>
    public static string FormatUriSegmentName(this string segment)
    {
        return segment?.Replace("/", string.Empty).ToLowerInvariant();
    }

    /// <summary>
    /// A cache key made of a prefix and an id: ("123", "HM-") gives "HM-123".
    /// </summary>
    public static string CreateCompositeKey(string id, string prefix)
    {
        return prefix + id;
    }
}
