// Stand-in for FFImageLoading.Maui (not served by NuGet here): the members this app uses, written from
// its callers. CachedImage is an Image that shows its Source; the caching and loading settings and the
// transformations are held as set.
using FFImageLoading.Work;

namespace FFImageLoading.Maui
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty LoadingPlaceholderProperty =
            BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public ImageSource LoadingPlaceholder
        {
            get => (ImageSource)GetValue(LoadingPlaceholderProperty);
            set => SetValue(LoadingPlaceholderProperty, value);
        }

        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        public List<ITransformation> Transformations { get; } = new();

        public bool BitmapOptimizations { get; set; }

        public bool DownsampleToViewSize { get; set; }

        public double DownsampleWidth { get; set; }

        public bool FadeAnimationEnabled { get; set; }

        public TimeSpan? CacheDuration { get; set; }

        public int RetryCount { get; set; }

        public int RetryDelay { get; set; }

        public int LoadingDelay { get; set; }
    }

    public class SvgCachedImage : CachedImage
    {
    }
}

namespace FFImageLoading.Work
{
    /// <summary>A change applied to a loaded image.</summary>
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public double BorderSize { get; set; }

        public string BorderHexColor { get; set; }
    }

    public enum CornerTransformType
    {
        AllRounded,
        AllCut,
    }

    public class CornersTransformation : ITransformation
    {
        public double TopLeftCornerSize { get; set; }

        public double TopRightCornerSize { get; set; }

        public double BottomLeftCornerSize { get; set; }

        public double BottomRightCornerSize { get; set; }

        public double CropWidthRatio { get; set; }

        public double CropHeightRatio { get; set; }

        public CornerTransformType CornersTransformType { get; set; }
    }
}

// The app names this namespace with `using` but takes no type from it; the marker lets the line resolve.
namespace FFImageLoading
{
    static class Marker
    {
    }
}
