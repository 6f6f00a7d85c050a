/*
 * Holds only a movie's id, high-resolution poster URL and title.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class MovieMini
    {
        public int LanrovoId { get; set; }

        public string HiResMoviePosterUrl { get; set; }

        public string Title { get; set; }
    }
}
