/*
 * Builds the recommended-movie rail for one target page and records one impression analytics event
 * for each distinct recommendation type shown. GetRecommendedMovies is the entry point. It filters
 * the account's recommended movies, rebuilds the item collection, and shows or hides the panel. It
 * holds IsBusy for the whole run and only calls TrackRecMovieRailImpression when there are items
 * to show.
 */
using System.Diagnostics.CodeAnalysis;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class RecommendedMoviesViewModel : TalvabexViewModel
    {
        [ObservableProperty]
        bool _showRecommendedMoviePanel;

        [ObservableProperty]
        ObservableCollection<RecommendedMoviesItemViewModel> _recommendedMoviesItems = new ObservableCollection<RecommendedMoviesItemViewModel>();

        public RecommendedMoviesViewModel()
        {

        }

        public async Task TrackRecMovieRailImpression()
        {
            try
            {
                // Deduplicates by recommendation type across the whole rail, so items with types
                // A, A, B send two events, not three.
                HashSet<string> uniqueItems = new HashSet<string>();
                // The loop and the analytics calls run on a thread-pool thread rather than the
                // caller's thread.
                await Task.Run(() =>
                {
                    foreach (var item in RecommendedMoviesItems)
                    {
                        var itemName = GetRecType(item.RecommendedItemText);
                        if (item != null && !uniqueItems.Contains(itemName))
                        {
                            // Pass parameters.
                            var elementName = $"rec movie rail_{itemName}|impression";
                            var parameters = new Dictionary<string, string>
                            {
                                { AnalyticsRecommendedMovieParams.ElementName, elementName }
                            };

                            Analytics.MeasureEvent(AnalyticsEventIds.Impression, parameters, false);
                            uniqueItems.Add(itemName);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }
        public async Task GetRecommendedMovies(TargetPage targetPage)
        {
            try
            {
                IsBusy = true;
                // List.FindAll returns an empty list when nothing matches, never null. Entries
                // without a primary still are dropped, so they never reach the rail.
                var recommendedMovie = Account.Instance.RecommendedMovies.FindAll(x => x.TargetPage == targetPage && !string.IsNullOrEmpty(x.PrimaryMovieStill));
                if (recommendedMovie != null && recommendedMovie.Any())
                {
                    List<RecommendedMoviesItemViewModel> recommendedMoviesItemViewModels = recommendedMovie.Select(x => new RecommendedMoviesItemViewModel(x)).ToList();
                    // Swaps in a fresh collection instead of clearing the old one.
                    ReinitializeRecommendedMovies(recommendedMoviesItemViewModels);
                    this.RaisePropertyChanged("RecommendedMoviesItems");
                    ShowRecommendedMoviePanel = true;
                    // Waits 100 ms after the panel is made visible before impressions are
                    // recorded.
                    await Task.Delay(100);
                    await TrackRecMovieRailImpression();
                }
                else
                    ShowRecommendedMoviePanel = false;
            }
            catch (Exception ex)
            {
                // Any failure while building the rail hides the panel instead of leaving stale
                // items visible.
                ShowRecommendedMoviePanel = false;
                MobileApp.Instance.LogException(ex);
            }
            finally
            {
                // Runs on the success, empty and failure paths alike, so IsBusy cannot stay set.
                IsBusy = false;
            }
        }


        void ReinitializeRecommendedMovies(List<RecommendedMoviesItemViewModel>? recommendedMoviesItemViewModels = null)
        {
            // Replaces the collection every time, so any previous items are discarded. A null or
            // empty argument leaves the rail empty.
            RecommendedMoviesItems = new ObservableCollection<RecommendedMoviesItemViewModel>();
            if (recommendedMoviesItemViewModels != null && recommendedMoviesItemViewModels.Count > 0)
            {
                RecommendedMoviesItems.AddRange(recommendedMoviesItemViewModels);
            }

            // MakeThreadSafe is applied to each new instance, because the collection object
            // changes on every call.
            MakeThreadSafe(RecommendedMoviesItems);
        }
    }
}
