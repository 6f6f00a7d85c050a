/*
 * Bindable filter option whose value, display name and selection flag raise change notifications
 * through toolkit-generated properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Lanrovo.Mobile.Models
{
    public partial class Item : ObservableObject
    {
       
        [ObservableProperty]        
        string _value;

        [ObservableProperty]        
        string _displayName;

        [ObservableProperty]
        bool _isSelected;
    }
}
