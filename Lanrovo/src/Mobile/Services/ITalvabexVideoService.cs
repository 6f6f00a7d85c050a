/*
 * Tells whether a URL is a video, and plays a trailer along with its movie metadata.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.Services
{
    public interface ITalvabexVideoService
    {
        bool IsVideo(string url);

        Task PlayTrailer(string videoUrl, MovieMetaData movieMetaData);
    }
}
