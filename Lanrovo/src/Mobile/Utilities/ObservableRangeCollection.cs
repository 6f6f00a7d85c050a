/*
 * Bulk-change version of ObservableCollection. Its methods write to the protected Items list
 * directly, which raises no per-item events. Each change then ends with one Count notice, one
 * "Item[]" notice and a single CollectionChanged. CheckReentrancy runs before any change.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Lanrovo.Mobile.Utilities
{
    /// <summary>
    /// ObservableCollection that adds many items with a single change notification.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Add reports the new items at their index; Reset tells bindings to reload the whole list.
        /// </summary>
        public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Add)
        {
            // Other modes throw here, before the list is touched.
            if (notificationMode != NotifyCollectionChangedAction.Add && notificationMode != NotifyCollectionChangedAction.Reset)
            {
                throw new ArgumentException("Mode must be Add or Reset.", nameof(notificationMode));
            }

            CheckReentrancy();
            // Taken before adding: with 3 items present, adding 2 reports them at index 3.
            int startIndex = Count;
            // Copying enumerates the source once, so the event lists exactly the items added.
            var added = new List<T>(collection);
            // Empty input raises no notification at all.
            if (added.Count == 0)
            {
                return;
            }

            foreach (var item in added)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            // "Item[]" is the indexer's name, which bindings watch for content changes.
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(notificationMode == NotifyCollectionChangedAction.Reset
                ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)
                : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, startIndex));
        }

        /// <summary>
        /// Swaps the whole content for the given items with one Reset notification.
        /// </summary>
        public void ReplaceRange(IEnumerable<T> collection)
        {
            CheckReentrancy();
            // Unlike AddRange, empty input still raises Reset and leaves the list empty.
            Items.Clear();
            foreach (var item in collection)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
