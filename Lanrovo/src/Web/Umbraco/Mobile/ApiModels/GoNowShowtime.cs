/*
 * Bundles a movie's id, poster URL, title and short title with one BasicShowtime and the
 * BasicMovie it belongs to.
 */
using System.Linq;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class GoNowShowtime
    {
        public int LanrovoId { get; set; }
        public string HiResMoviePosterUrl { get; set; }
        public string Title { get; set; }
        public string ShortTitle { get; set; }

        /// <summary>
        /// the showtime from the BasicShowtime object
        /// </summary>
        public BasicShowtime Showtime { get; set; }
        public BasicMovie Movie { get; set; }
    }
}
