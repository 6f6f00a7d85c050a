/*
 * Reports whether any list item begins with the prefix, using culture-sensitive StartsWith.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lanrovo.Mobile.Extensions
{
    public static class ListExtensions
    {
        public static bool AnyStartsWith(this IList<string> list, string startsWith)
        {
            return list.Any(listItem => listItem.StartsWith(startsWith));
        }
    }
}
