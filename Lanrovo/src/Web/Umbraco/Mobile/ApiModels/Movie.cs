/*
 * Extends BasicMovie with the full details of one movie: Umbraco node id, low-res poster, open
 * date, cast, genres, directors, distributors, links, trailers, stills, rating notes, cast members
 * and VR texts.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Movie : BasicMovie
    {
        public int UmbracoNodeId { get; set; }

        public string LoResMoviePosterUrl { get; set; }

        /// <summary>
        /// Nullable, so a movie may have no known open date.
        /// </summary>
        public DateTime? OpenDate { get; set; }

        public List<string> Cast { get; set; }

        public List<string> Genres { get; set; }

        public List<string> Directors { get; set; }

        public List<string> Distributors { get; set; }

        public string OfficialWebsiteUrl { get; set; }

        public string LanrovoUrl { get; set; }

        public List<Trailer> Trailers { get; set; }

        public List<string> MovieStills { get; set; }

        public string MpaaRatingNotes { get; set; }

        public string VrSummary { get; set; }
        
        public List<CastMember> CastMembers { get; set; }

        public string VrHowDoesItWork { get; set; }
        
        /// <summary>
        /// Creates all seven lists empty, so a new Movie exposes no null collection until one is
        /// assigned.
        /// </summary>
        public Movie()
        {
            Cast = new List<string>();
            Genres = new List<string>();
            Directors = new List<string>();
            Distributors = new List<string>();
            Trailers = new List<Trailer>();
            MovieStills = new List<string>();
            CastMembers = new List<CastMember>();
        }
    }
}
