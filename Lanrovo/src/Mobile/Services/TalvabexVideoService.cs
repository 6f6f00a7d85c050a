/*
 * Starts trailer playback. PlayTrailer optionally rewrites the URL to https and sends a
 * video_start tracking event, then navigates to the YouTube player screen with the URL and movie
 * data. IsVideo classifies a URL as playable by file extension, known host or YouTube match.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services.Teal;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.Services
{
	public class TalvabexVideoService : ITalvabexVideoService
	{
		private readonly ITalvabexNavigationService _navigationService;

		public TalvabexVideoService(ITalvabexNavigationService navigationService)
		{
			_navigationService = navigationService;
		}

		public async Task PlayTrailer(string videoUrl, MovieMetaData movieMetaData)
		{
			try
			{
				// The https rewrite and the tracking event both happen only when metadata is
				// given; with null metadata the URL is passed on unchanged.
				if (movieMetaData != null)
				{
					///In the event http is present, we still want the resource to be loaded.  
					///All URLs are expected to be TLS (https) by default
					videoUrl = videoUrl?.Replace("http://", "https://");

					var map = new Dictionary<string, object>();
					map.SafeAdd("video_name", movieMetaData.Title);
					map.SafeAdd("video_url", videoUrl);
					TealiumService.TrackEvent("video_start", map);
				}

				await PlayYouTubeVideo(videoUrl, movieMetaData);
			}
			catch (Exception ex)
			{
				// Errors from tracking or navigation are logged here and not rethrown to the
				// caller.
				MobileApp.Instance?.LogException(ex);
			}
		}

		private async Task PlayYouTubeVideo(string videoUrl, MovieMetaData movieMetaData)
		{
			// A null or empty URL ends the call without navigating.
			if (string.IsNullOrEmpty(videoUrl))
			{
				return;
			}

			var param = new PlayYouTubeVideoViewModel.Parameters
			{
				VideoUrl = videoUrl,
				MovieMetaData = movieMetaData
			};

			await _navigationService.Navigate<PlayYouTubeVideoViewModel, PlayYouTubeVideoViewModel.Parameters>(param, true);
		}

		public bool IsVideo(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return false;
			}

			// Any one match is enough: for example "clip.MP4" passes the extension check because
			// the comparison ignores case.
			return IsSupportedFormat(url) || IsKnownProvider(url) || IsYoutube(url);
		}

		private bool IsSupportedFormat(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return false;
			}

			return url.EndsWith(".mp4", StringComparison.OrdinalIgnoreCase) ||
				url.CaseInsensitiveContains("type=.mp4", StringComparison.OrdinalIgnoreCase);
		}

		private bool IsKnownProvider(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return false;
			}

			return url.CaseInsensitiveContains("totalclips.com", StringComparison.OrdinalIgnoreCase);
		}

		private bool IsYoutube(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return false;
			}

			return url.CaseInsensitiveContains("youtube", StringComparison.OrdinalIgnoreCase) ||
				url.CaseInsensitiveContains("youtu.be", StringComparison.OrdinalIgnoreCase);
		}
	}
}
