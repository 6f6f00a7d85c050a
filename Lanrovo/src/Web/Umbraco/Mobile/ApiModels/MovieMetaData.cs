/*
 * Describes a movie for listings: id, poster, title, cast, genres, languages, rating, boolean
 * format flags, run time, watchlist text and state, synopsis, primary trailer and still, release
 * date, ratings, recommendation text and target page.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class MovieMetaData
    {
        public int LanrovoId { get; set; }

        public string HiResMoviePosterUrl { get; set; }

        public string Title { get; set; }

        public List<string> Cast { get; set; }

        public List<string> Genres { get; set; }

        public List<string> Languages { get; set; }

        public string MpaaRating { get; set; }

        public bool FlagVirtualReality { get; set; }

        public bool FlagAdvancedTickets { get; set; }

        public bool XdFlag { get; set; }

        public bool ThreeDFlag { get; set; }

        public bool ImaxFlag { get; set; }

        public bool GlobalFilmFlag { get; set; }

        public bool OpenCaptionFlag { get; set; }

        public bool ClosedCaptionFlag { get; set; }

        public bool CineArtsFlag { get; set; }

        public bool DBoxFlag { get; set; }

        /// <summary>
        /// RunTime is a plain int; this class fixes no unit or range for it.
        /// </summary>
        public int RunTime { get; set; }

        public String CTATextForWatchList { get; set; }

        public string ShowTimeInfo { get; set; }
        public string Synopsis { get; set; }

        public Trailer PrimaryTrailer { get; set; }

        public string PrimaryMovieStill { get; set; }

        /// <summary>
        /// Non-nullable, unlike Movie.OpenDate, so an unset release date reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime ReleaseDate { get; set; }

        public List<string> Ratings { get; set; }

        public string RecommendationText { get; set; }

        public TargetPage TargetPage { get; set; }

        public bool IsInWatchlist { get; set; }


        /// <summary>
        /// Only the four string lists are created; PrimaryTrailer, TargetPage and the strings stay
        /// at their defaults.
        /// </summary>
        public MovieMetaData()
        {
            Languages = new List<string>();
            Cast = new List<string>();
            Genres = new List<string>();
            Ratings = new List<string>();
        }
    }
}
