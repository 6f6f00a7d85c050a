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
}
