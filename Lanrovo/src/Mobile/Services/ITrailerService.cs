/*
 * Plays a YouTube video from its URL.
 */
namespace Lanrovo.Mobile.Services
{
    public interface ITrailerService
    {
        void PlayYouTubeVideo(string youTubeVideoUrl);
    }
}
