using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Lanrovo.Mobile.Extensions
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Adds the items in order, each with its own change notification.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
