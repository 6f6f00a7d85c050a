// Stand-in for SkiaSharp.Extended.UI.Maui (not served by NuGet here): the members this app uses,
// written from its callers. SKLottieView is a renderer: it holds its source and settings and plays
// nothing, so its animation events are never raised.
using System.ComponentModel;
using System.Globalization;
using SkiaSharp.Extended.UI;
using SkiaSharp.Extended.UI.Controls;

namespace SkiaSharp.Extended.UI.Controls
{
    /// <summary>Where a Lottie animation comes from; a XAML string names a file.</summary>
    [TypeConverter(typeof(SKLottieImageSourceConverter))]
    public abstract class SKLottieImageSource
    {
    }

    public class SKFileLottieImageSource : SKLottieImageSource
    {
        public string File { get; set; }

        public override string ToString() => File;
    }

    public enum SKLottieRepeatMode
    {
        Restart,
    }

    public class SKLottieView : ContentView
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(SKLottieImageSource), typeof(SKLottieView));

        public static readonly BindableProperty RepeatModeProperty =
            BindableProperty.Create(nameof(RepeatMode), typeof(SKLottieRepeatMode), typeof(SKLottieView), SKLottieRepeatMode.Restart);

        public static readonly BindableProperty RepeatCountProperty =
            BindableProperty.Create(nameof(RepeatCount), typeof(int), typeof(SKLottieView), 0);

        public static readonly BindableProperty IsAnimationEnabledProperty =
            BindableProperty.Create(nameof(IsAnimationEnabled), typeof(bool), typeof(SKLottieView), true);

        public SKLottieImageSource Source
        {
            get => (SKLottieImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public SKLottieRepeatMode RepeatMode
        {
            get => (SKLottieRepeatMode)GetValue(RepeatModeProperty);
            set => SetValue(RepeatModeProperty, value);
        }

        public int RepeatCount
        {
            get => (int)GetValue(RepeatCountProperty);
            set => SetValue(RepeatCountProperty, value);
        }

        public bool IsAnimationEnabled
        {
            get => (bool)GetValue(IsAnimationEnabledProperty);
            set => SetValue(IsAnimationEnabledProperty, value);
        }

        public event EventHandler AnimationLoaded { add { } remove { } }

        public event EventHandler AnimationFailed { add { } remove { } }

        public event EventHandler AnimationCompleted { add { } remove { } }
    }
}

namespace SkiaSharp.Extended.UI
{
    /// <summary>Turns a file name written in XAML into a file source.</summary>
    public class SKLottieImageSourceConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            value is string file ? new SKFileLottieImageSource { File = file } : base.ConvertFrom(context, culture, value);
    }
}

// The app names this namespace with `using` but takes no type from it; the marker lets the line resolve.
namespace SkiaSharp.Views.Maui
{
    static class Marker
    {
    }
}
