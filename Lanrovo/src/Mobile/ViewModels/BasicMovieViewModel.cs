/*
 * Wraps a BasicMovie for display, exposing its fields as read-only pass-through properties and
 * offering three commands. A long press opens an info popup for the selected theater. A single tap
 * navigates to movie details for the selected theater and date, then reports recommended or
 * trending click-throughs. The trailer command hands the primary trailer to the video service.
 * Each command logs and swallows its own exceptions, so a failure does not propagate to the
 * caller.
 */
using Lanrovo.Framework.Enums.Mobile;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.Views;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Mopups.Pages;
using Mopups.Services;

namespace Lanrovo.Mobile.ViewModels;
public partial class BasicMovieViewModel : TalvabexViewModel
{
	[ObservableProperty]
	BasicMovie _movie;

	public int LanrovoId => Movie.LanrovoId;

	public string HiResMoviePosterUrl => Movie.HiResMoviePosterUrl;

	public string Title => Movie.Title;

	public string ShortTitle => Movie.ShortTitle;

	public bool FlagNowShowing => Movie.FlagNowShowing;

	public bool FlagComingSoon => Movie.FlagComingSoon;

	public bool FlagVirtualReality => Movie.FlagVirtualReality;

	public bool FlagAdvancedTickets => Movie.FlagAdvancedTickets;

	public int RunTime => Movie.RunTime;

	public string MpaaRating => Movie.MpaaRating;

	public bool Saleable => Movie.Saleable;

	public DateTime? PublicOnSaleDate => Movie.PublicOnSaleDate;

	public virtual DateTime? AvailableToViewPubliclyDate => Movie.AvailableToViewPubliclyDate;

	public Trailer? PrimaryTrailer => Movie.PrimaryTrailer;

	public string PrimaryMovieStill => Movie.PrimaryMovieStill;

	public string VrAgePolicy => Movie.VrAgePolicy;

	public string VrHeightPolicy => Movie.VrHeightPolicy;

	public string PrintAttributeName => Movie.PrintAttributeName;

	public string SpecialInstructions => Movie.SpecialInstructions;

	public string PromoImage => Movie.PromoImage;

	public string PromoText => Movie.PromoText;

	public string CTAButtonText => Movie.CTAButtonText;

	public bool FlagRecommended => Movie.FlagRecommended;

	public bool FlagPreSale => Movie.FlagPreSale;

	public string PreSaleMessage => Movie.PreSaleMessage;

	public string PreSaleLinkText => Movie.PreSaleLinkText;

	public string PreSaleLinkUrl => Movie.PreSaleLinkUrl;

	public string Synopsis => Movie.Synopsis;

	/// <summary>
	/// Settable and stored on the view model rather than read from Movie; the trending check in
	/// SingleTap reads Movie.FlagTrending, not this value.
	/// </summary>
	public bool FlagTrending { get; set; }

	/// <summary>
	/// True only when a primary trailer exists with a non-blank URL; PlayTrailer checks this before
	/// anything else.
	/// </summary>
	public bool ShowTrailerOverlay => !string.IsNullOrWhiteSpace(PrimaryTrailer?.Url);

	/// <summary>
	/// May be null; both click-thru methods use null-conditional calls, so a missing engine simply
	/// skips reporting.
	/// </summary>
	private IRecommendationEngine _recommendationEngine;

	public BasicMovieViewModel(BasicMovie movie, IRecommendationEngine recommendationEngine)
	{
		Movie = movie;
		_recommendationEngine = recommendationEngine;
	}

	[RelayCommand]
	async Task LongPressed()
	{
		if (Movie != null)
		{
			try
			{
				HapticFeedback.Perform(HapticFeedbackType.LongPress);

				// The detail mode is fixed to Theater here, while SingleTap passes the selected
				// date and no mode.
				var parameters = new MovieDetailViewModel.Parameters { LanrovoId = Movie.LanrovoId, Theater = MobileApp.Instance.SelectedTheater, MovieDetailMode = MovieDetailMode.Theater };

				var vm = new MovieInfoPopupViewModel(Movie.ToMovieMetaData(), parameters);

				var popup = new MovieInfoPopUpPage { BindingContext = vm };

				await MopupService.Instance.PushAsync(popup);
			}
			catch (Exception ex)
			{
				MobileApp.Instance.LogException(ex);
			}
		}
	}

	[RelayCommand]
	async Task SingleTap()
	{
		if (Movie != null)
		{
			try
			{
				// Navigation is awaited before reporting, so if it throws, the catch below logs
				// the error and no click-through is sent.
				await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>
				(new MovieDetailViewModel.Parameters
				{
					LanrovoId = Movie.LanrovoId,
					Theater = MobileApp.Instance.SelectedTheater,
					SelectedDate = MobileApp.Instance.SelectedDate
				});

				if (Movie.FlagRecommended) { SendRecommendedMovieClickThru(); }

				if (Movie.FlagTrending) { SendTrendingdMovieClickThru(); }
			}
			catch (Exception ex)
			{
				MobileApp.Instance.LogException(ex);
			}

		}
	}

	[RelayCommand]
	async Task PlayTrailer()
	{
		try
		{
			if (!ShowTrailerOverlay) return;

			var movie = Movie?.ToMovieMetaData();
			// The overlay check above reads the view model's trailer, while this one checks the
			// converted metadata, which is what the service receives.
			if (movie == null || string.IsNullOrWhiteSpace(movie?.PrimaryTrailer?.Url)) return;

			var service = ServiceHelper.GetService<ITalvabexVideoService>();
			// Returns silently when no video service is registered.
			if (service == null) return;

			await service.PlayTrailer(movie.PrimaryTrailer.Url, movie);
		}
		catch (Exception ex)
		{
			MobileApp.Instance?.LogException(ex);
		}
	}

	public void SendRecommendedMovieClickThru()
	{
		_recommendationEngine?.SendRecommendedMovieClickThru();
	}

	public void SendTrendingdMovieClickThru()
	{
		_recommendationEngine?.SendTrendingMovieClickThru();
	}
}
