using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels.Interfaces
{
    /// <summary>
    /// Movies lists what is scheduled at one theater, while Movie takes only a movie id, so its
    /// details do not depend on a theater.
    /// </summary>
    public interface IMovie
    {
        /// <summary>
        /// Return list of movies scheduled to play at the given theater.
        /// </summary>
        /// <param name="theaterId">The unique CDA theater identifier of the theater.</param>
        /// <returns>BaseResponse<List<BasicMovie>> containing basic movie list information for the movies scheduled to play at the given theater.</returns>
        BaseResponse<List<BasicMovie>> Movies(int theaterId);

        /// <summary>
        /// Return additional information for the given movie.
        /// </summary>
        /// <param name="movieId">The unique CDA movie identifier of the movie.</param>
        /// <returns>BaseResponse<Movie> object containing additional movie information for the movie associated with the movie id provided.</returns>
        BaseResponse<Movie> Movie(int movieId);
    } // interface
}
