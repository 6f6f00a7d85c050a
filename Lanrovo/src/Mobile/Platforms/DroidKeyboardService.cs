using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Lanrovo.Mobile.Services;
using Microsoft.Maui.ApplicationModel;

namespace Lanrovo.Mobile.Platforms;

public class DroidKeyboardService : ITalvabexKeyboardService
{
    /// <summary>
    /// The keyboard is hidden at once; the delay in milliseconds only postpones completion, and
    /// zero or less skips it.
    /// </summary>
    public async Task HideKeyboard(int postDelay = 0)
    {
        HideAndroidKeyboard();
        if (postDelay > 0)
        {
            await Task.Delay(postDelay);
        }
    }

    void HideAndroidKeyboard()
    {
#if ANDROID
        var inputMethodManager = Platform.AppContext.GetSystemService(Context.InputMethodService) as InputMethodManager;
        if (inputMethodManager is not null && Platform.CurrentActivity is not null)
        {
            // CurrentFocus may be null, giving a null token; focus is cleared from the decor view
            // regardless.
            var binder = Platform.CurrentActivity.CurrentFocus?.WindowToken;
            inputMethodManager.HideSoftInputFromWindow(binder, HideSoftInputFlags.None);
            Platform.CurrentActivity.Window?.DecorView?.ClearFocus();
        }
#endif
    }
}
