/*
 * Holds the image URL, an optional trailer and the movie metadata for one media item, and derives
 * from the trailer whether a play overlay and its accessibility text apply. The Video command
 * looks up the video service when it runs and hands it the trailer URL together with the metadata.
 * It returns early when there is no URL or no service, and it logs any exception instead of
 * letting it escape.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
namespace Lanrovo.Mobile.ViewModels
{
    public partial class MovieImagesWithTrailersViewModel : TalvabexViewModel
    {
        [ObservableProperty]
        public string imageUrl;
        [ObservableProperty]
        public Trailer trailer;
        [ObservableProperty]
        public MovieMetaData movieMetaData;
        /// <summary>
        /// Treats a null trailer the same as a missing URL, like the Video command.
        /// </summary>
        public bool ShowTrailerOverlay => !string.IsNullOrEmpty(Trailer?.Url);
        /// <summary>
        /// Built on ShowTrailerOverlay, so the spoken text uses the same missing-trailer check as
        /// the overlay.
        /// </summary>
        public string AccessibilityText => ShowTrailerOverlay is true? "Movie Trailer. Double tap to activate" : "Movie Image";

        public MovieImagesWithTrailersViewModel(string imageUrl, Trailer trailer, MovieMetaData movieMetaData)
        {
            ImageUrl = imageUrl;
            Trailer = trailer;
            MovieMetaData = movieMetaData;
           
        }

        [RelayCommand]
        async Task Video()
        {
            try
            {
                // This is the same test as ShowTrailerOverlay, so a tap on a plain image does
                // nothing.
                if (string.IsNullOrEmpty(Trailer?.Url))
                {
                    return;
                }
                ITalvabexVideoService service = ServiceHelper.GetService<ITalvabexVideoService>();
                // When no service is registered, the tap is ignored without any error.
                if (service != null)
                {
                    await service.PlayTrailer(Trailer.Url, MovieMetaData);
                }
               
            }
            catch (Exception exception)
            {
                // Exceptions are only logged, and only when the app instance exists.
                MobileApp.Instance?.LogException(exception);
            }
        }
    }
}
