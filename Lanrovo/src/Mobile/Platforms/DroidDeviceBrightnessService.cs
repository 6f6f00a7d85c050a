using Android.Content;
using Android.OS;
using Android.App;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Lanrovo.Mobile.Services;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Platforms;

/// <summary>
/// Captures the current activity once, at construction; if there is none or it is not a
/// MauiAppCompatActivity, setters do nothing and GetBrightness returns 0.
/// </summary>
public class DroidDeviceBrightnessService : IDeviceBrightnessService
{
#if ANDROID
    MauiAppCompatActivity _activity;
#else
    AppCompatActivity _activity;
#endif
    float _savedBrightness;
    public DroidDeviceBrightnessService()
    {
#if ANDROID
        _activity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity as MauiAppCompatActivity;
#else
        _activity = MainActivity.Instance;
#endif
    }

    public float GetBrightness()
    {
        if (_activity is not null && _activity.Window != null) 
        {
            using (var attributes = new WindowManagerLayoutParams())
            {
                // Reads from a copy so the live window attributes are left untouched.
                attributes.CopyFrom(_activity.Window.Attributes);
                return attributes.ScreenBrightness;
            }
        }

        return 0;
    }

    public void CacheBrightness()
    {
        _savedBrightness = GetBrightness();
    }

    public void SetBrightness(float brightness)
    {
        if (_activity is not null && _activity.Window != null) 
        {
            using (var attributes = new WindowManagerLayoutParams())
            {
                // The change takes effect only when the attributes are assigned back to the
                // window.
                attributes.CopyFrom(_activity.Window.Attributes);
                attributes.ScreenBrightness = brightness;
                _activity.Window.Attributes = attributes;
            }
        }
    }

    public void SetMaxBrightness()
    {
        SetBrightness(1.0f);
    }

    public void RestoreBrightness()
    {
        // Call CacheBrightness first; otherwise this sets 0 or the value last cached.
        SetBrightness(_savedBrightness);
    }
}
