using FFImageLoading.Maui;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Extensions
{
    public static class CachedImageExtensions
    {
        /// <summary>
        /// Method to resize image keeping aspect ratio.
        /// </summary>
        /// <param name="cachedImage">Maui Image to resize</param>
        /// <param name="requestedWidth">Requested width to resize.</param>
        /// <param name="aspectRatio">Aspect ratio from original image.</param>
        public static void ResizeKeepingAspectRatio(this Image cachedImage, double requestedWidth, double aspectRatio)
        {
            cachedImage.WidthRequest = requestedWidth;
            cachedImage.HeightRequest = requestedWidth / aspectRatio;
        }

        /// <summary>
        /// Method to resize image keeping aspect ratio.
        /// </summary>
        /// <param name="cachedImage">Maui Image to resize</param>
        /// <param name="requestedWidth">Requested width to resize.</param>
        /// <param name="aspectRatio">Aspect ratio from original image.</param>
        public static void ResizeKeepingAspectRatio(this CachedImage cachedImage, double requestedWidth, double aspectRatio)
        {
            cachedImage.WidthRequest = requestedWidth;
            cachedImage.HeightRequest = requestedWidth / aspectRatio;
        }
    }
}
