using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using AndroidX.AppCompat.Widget;

using Microsoft.Maui;
#if ANDROID
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
#endif
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Platform;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

using AColor = Android.Graphics.Color;
using CColors = Microsoft.Maui.Graphics.Colors;

namespace Lanrovo.Mobile.Platforms;

public static class TalvabexEntryMapper
{
    static bool _isLanrovoRedColorSet;
    static AColor _lanrovoRedColor;

    public static void Map(IElementHandler handler, IElement view)
    {
        try
        {

            if (view is Microsoft.Maui.Controls.Entry)
            {
                if (handler is EntryHandler entryHandler)
                {
                    if (entryHandler.PlatformView is AppCompatEditText PlatformView)
                    {
                        if (!_isLanrovoRedColorSet)
                        {
#if ANDROID
                            _lanrovoRedColor = App.Current.NamedResources.lanrovoRedColor.ToAndroid();
#endif
                            _isLanrovoRedColorSet = true;
                        }

#if ANDROID
                        PlatformView.SetBackgroundColor(CColors.Transparent.ToPlatform());
#endif

                        if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
                        {
                            PlatformView.TextCursorDrawable.SetTint(_lanrovoRedColor);
                        }
                        else
                        {
                            var TextCursor = Android.Runtime.JNIEnv.GetFieldID(Android.Runtime.JNIEnv.FindClass(typeof(TextView)), "mCursorDrawableRes", "I");

                            Android.Runtime.JNIEnv.SetField(PlatformView.Handle, TextCursor, Resource.Drawable.cursor_pointer_entry);
                        }
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            MobileApp.Instance?.LogException(ex);
        }
    }
}
