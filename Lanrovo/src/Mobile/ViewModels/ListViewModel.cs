/*
 * Holds one bindable list of mixed row objects; the constructor starts it empty, so callers such
 * as AddLoadingIndicatorToListData can add rows without a null check.
 */
using Lanrovo.Mobile.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;


namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// ListViewModel.
    /// </summary>
    public partial class ListViewModel: ObservableObject
    {
        /// <summary>
        /// The toolkit generates the public ListItems property from this field; assign through that
        /// property so bindings get notified.
        /// </summary>
        [ObservableProperty]
        ObservableRangeCollection<object> listItems;
     
        public ListViewModel()
        {
            ListItems = new ObservableRangeCollection<object>();
        }

    }
}
