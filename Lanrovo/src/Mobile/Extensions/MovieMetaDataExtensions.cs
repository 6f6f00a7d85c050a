/*
 * Narrows a movie list by the user's filter selections, one category per public method. "type"
 * matches format flags, while "rating" and "genre" match text fields. When a category is missing
 * or has no items, the input list comes back as is; otherwise a new list of matches is built, so
 * the filters can be chained in any order. Within one category a single match keeps the movie, so
 * selected items combine as OR.
 */
using Lanrovo.Mobile.Models;
using System;
using System.Linq;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Collections.Generic;

namespace Lanrovo.Mobile.Extensions
{
    public static class MovieMetaDataExtensions
    {
        public static List<MovieMetaData> FilterByMovieFormatTypes(this List<MovieMetaData> movies, List<FilterCategory> categories)
        {
            var selectedMovieFormatItemTypes = GetFilterItemsByCategory(categories, "type");

            // No selection means no narrowing: the same list instance is returned, and it may be
            // null.
            if (selectedMovieFormatItemTypes == null || selectedMovieFormatItemTypes.Count == 0)
            {
                return movies;
            }

            var filteredMovies = new List<MovieMetaData>();

            // A null movie list combined with a selection yields an empty list rather than null.
            movies?.ForEach(movie =>
            {
                if (MapMovieFormatTypesByFilterItems(movie, selectedMovieFormatItemTypes))
                {
                    filteredMovies.Add(movie);
                }
            });

            return filteredMovies;
        }

        private static bool MapMovieFormatTypesByFilterItems(MovieMetaData movieMetaData, List<Item> filterItems)
        { 
            var isMovieExists = false;

			// Flags are checked in a fixed order, and each later check runs only while nothing has
			// matched. For example, a movie with XdFlag and ImaxFlag, with only IMAX selected,
			// fails at XD and then matches at IMAX.
			if (movieMetaData.FlagVirtualReality)
            {
                isMovieExists = MovieExistsByFormatType(movieMetaData, filterItems, "Virtual Reality");
            }

            if (movieMetaData.XdFlag && !isMovieExists)
            {
                isMovieExists = MovieExistsByFormatType(movieMetaData, filterItems, "Lanrovo XD");
            }

            if (movieMetaData.ThreeDFlag && !isMovieExists)
            {
                isMovieExists = MovieExistsByFormatType(movieMetaData, filterItems, "RealD 3D");
            }

            if (movieMetaData.ImaxFlag && !isMovieExists)
            {
                isMovieExists = MovieExistsByFormatType(movieMetaData, filterItems, "IMAX");
            }

            if (movieMetaData.GlobalFilmFlag && !isMovieExists)
            {
                isMovieExists = MovieExistsByFormatType(movieMetaData, filterItems, "Global Film");
            }

            if (movieMetaData.OpenCaptionFlag && !isMovieExists)
            {
                isMovieExists = MovieExistsByFormatType(movieMetaData, filterItems, "Open Caption");
            }

            if (movieMetaData.ClosedCaptionFlag && !isMovieExists)
            {
                isMovieExists = MovieExistsByFormatType(movieMetaData, filterItems, "Closed Caption");
            }

            if (movieMetaData.DBoxFlag && !isMovieExists)
            {
                isMovieExists = MovieExistsByFormatType(movieMetaData, filterItems, "D-BOX");
            }

            return isMovieExists;
        }

        private static bool MovieExistsByFormatType(MovieMetaData movieMetaData, List<Item> filterItemTypes,string displayName)
        {
            // Matches the item's DisplayName against the fixed label with ordinal, case-sensitive
            // equality.
            return filterItemTypes.Find(x => string.Equals(x.DisplayName, displayName)) != null;
        }

        public static List<MovieMetaData> FilterByMovieRatings(this List<MovieMetaData> movies, List<FilterCategory> categories)
        {
            var selectedRatings = GetFilterItemsByCategory(categories, "rating");

            if (selectedRatings == null || selectedRatings.Count == 0)
            {
                return movies;
            }

            var filteredMovies = new List<MovieMetaData>();

           movies?.ForEach(movie =>
            {
                    movie.Ratings.ForEach(r =>
                    {
                        // The Contains check adds a movie only once, even when several of its
                        // ratings match.
                        if (!filteredMovies.Contains(movie) && FilterExists(selectedRatings,r))
                        {
                            filteredMovies.Add(movie);
                        }
                    });
            });

            return filteredMovies;
        }

        public static List<MovieMetaData> FilterByMovieGenres(this List<MovieMetaData> movies, List<FilterCategory> categories)
        {
            var selectedGenres = GetFilterItemsByCategory(categories, "genre");

            if (selectedGenres == null || selectedGenres.Count == 0)
            {
                return movies;
            }

            var filteredMovies = new List<MovieMetaData>();

            movies?.ForEach(movie =>
            {
                movie.Genres.ForEach(g =>
                {
                    if (!filteredMovies.Contains(movie) && FilterExists(selectedGenres,g))
                    {
                        filteredMovies.Add(movie);
                    }
                });
            });

            return filteredMovies;
        }

        private static bool FilterExists(List<Item> filterItemTypes, string value)
        {
            // An empty value or an empty selection never matches.
            if (string.IsNullOrWhiteSpace(value) || filterItemTypes == null || filterItemTypes.Count == 0)
            {
                return false;
            }

            var items = new List<string>();

            // A comma-separated field is split and trimmed so that each part can match. For
            // example, "Action, Comedy" matches a selected item whose Value is "comedy".
            if (value.Contains(","))
            {
                var types = value.Split(",", StringSplitOptions.None);

                foreach (var type in types)
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        items.Add(type.Trim());
                    }
                }
            }
            else
            {
                items.Add(value);
            }

            // Compares against the item's Value rather than its DisplayName, ignoring case.
            return filterItemTypes.Any(x => items.Any(i => string.Equals(x.Value, i, StringComparison.OrdinalIgnoreCase)));
        }

        private static List<Item> GetFilterItemsByCategory(List<FilterCategory> categories, string categoryName)
        {
            if (categories == null) return null;

            // Category names compare case-insensitively, and the first match wins. A missing
            // category or null Items returns null, which callers treat like an empty selection.
            var category = categories.FirstOrDefault(c => string.Equals(c.Category, categoryName, StringComparison.OrdinalIgnoreCase)); 

            if (category == null) return null;

            var selectedItems = category.Items;

            return selectedItems?.ToList();
        }
    }
}
