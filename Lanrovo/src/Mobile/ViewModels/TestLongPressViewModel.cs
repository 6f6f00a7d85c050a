/*
 * Exposes a generated LongPressedCommand that answers a detected long press with an alert.
 */
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels;

public partial class TestLongPressViewModel : TalvabexViewModel
{
    public TestLongPressViewModel()
    {
    }

    [RelayCommand]
    void LongPressed() => ShowAlert("Long Press", "A Long Press was detected", "OK");

}
