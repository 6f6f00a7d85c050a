/*
 * Bindable calendar entry whose selection flag, name and external id raise change notifications
 * through toolkit-generated properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Lanrovo.Mobile.Models;

public partial class CalendarApp : ObservableObject
{
    [ObservableProperty]
    bool _isSelected;

    [ObservableProperty]
    string _name;

    [ObservableProperty]
    string _externalId;
}
