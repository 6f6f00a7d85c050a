/*
 * Backs a theater details screen for one theater. The constructor copies the theater's images into
 * a bindable collection on the main thread and reads whether the theater is a favorite from the
 * shared account. Address, contact and distance text are derived on read from the current Theater.
 * Commands toggle the favorite and the expanded view, record analytics and Iterable page views,
 * and open the email composer or phone dialer. Each failure becomes an alert or a log entry.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.Constants;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Iterable;
using Microsoft.Maui.ApplicationModel.Communication;
using Lanrovo.Mobile.Messages;
using Microsoft.Maui.ApplicationModel;
using System.Diagnostics.CodeAnalysis;

namespace Lanrovo.Mobile.ViewModels
{
	public partial class TheaterInfoViewModel : TalvabexViewModel
	{
		readonly IIterable _iterable;

		[ObservableProperty]
		BasicTheater _theater;

		[ObservableProperty]
		bool _isFavorite;

		[ObservableProperty]
		ObservableCollection<TheaterImage> _theaterImages = new ObservableCollection<TheaterImage>();

		[ObservableProperty]
		bool _isExpanded;


		const string UnableToSendEmailTitle = "Can't send email";
		const string EmailNotSupported = "Could not find an email client or account on this device. Please add an email account to your device's default e-mail application.";

		const string UnableToDialPhoneTitle = "Can't Dial Phone";
		const string PhoneNumberInvalid = "Phone number is empty or invalid.";
		const string PhoneDialingNotSupported = "Automatic phone dialing is not supported on this device.";


		public TheaterInfoViewModel(BasicTheater theater, Services.Iterable.IIterable iterable)
		{
			IsBusy = true;
			_theater = theater;
			_iterable = iterable;

			// The image copy is posted to the main thread, so it can run after the constructor
			// returns. Until then, TheaterImages is the empty collection from its initializer and
			// HasImages reads false.
			MainThread.BeginInvokeOnMainThread(() =>
			{
				TheaterImages = null;
				TheaterImages = new ObservableCollection<TheaterImage>(_theater.TheaterImages);
				MakeThreadSafe(TheaterImages);
				// HasImages is computed from TheaterImages, so the generated setter does not
				// notify for it; it is raised here after the new collection is in place.
				RaisePropertyChanged(nameof(HasImages));
			});

			IsFavorite = Account.Instance.IsFavorite(Theater);
			IsInitialized = true;
			IsBusy = false;
		}

		#region Commands

		[RelayCommand]
		async Task ChangeTheater()
		{
			await NavigateModal<TheatersViewModel>();
		}

		#endregion

		#region Bindable Properties

		public bool IsSelected
		{
			get
			{
				// True only when a selected theater and this Theater both exist and share the same
				// Id.
				return (MobileApp.Instance.SelectedTheater != null) && (Theater != null) && (MobileApp.Instance.SelectedTheater.Id == Theater.Id);
			}
		}

		public string? TheaterName => Theater?.Name;

		public string FullAddress
		{
			get
			{
				if (Theater == null) return string.Empty;
				// For example, "12 Main St" in Springfield, IL 62701 gives "12 Main St,
				// Springfield, IL 62701".
				return $"{StreetAddress}, {CityStateZip}";
			}
		}

		public string StreetAddress
		{
			get
			{
				if (Theater == null) return string.Empty;
				// A second address line goes on its own line, so FullAddress then spans two lines.
				return string.IsNullOrEmpty(Theater.AddressLine2) ? Theater.AddressLine1 : $"{Theater.AddressLine1}{Environment.NewLine}{Theater.AddressLine2}";
			}
		}

		public string CityStateZip
		{
			get
			{
				if (Theater == null) return string.Empty;
				return $"{Theater.City}, {Theater.StateAbbreviation} {Theater.ZipCode}";
			}
		}

		public string DistanceCaption
		{
			// Assumes Theater is set; the null-forgiving operators skip any check.
			get { return MobileApp.Instance.DistanceString(Theater!.Latitude, Theater!.Longitude); }
		}

		/// <summary>
		/// Whitespace-only values count as missing, for email as well as for phone and description.
		/// </summary>
		public bool HasEmail => !string.IsNullOrWhiteSpace(Theater?.Email);

		public bool HasPhone => !string.IsNullOrWhiteSpace(Theater?.Phone);

		public bool HasTheaterDesc => !string.IsNullOrWhiteSpace(Theater?.Description);

		public bool HasImages => TheaterImages.Any();
		#endregion

		#region Local Commands

		[RelayCommand]
		void ToggleExpandedView ()
		{
			// The event is recorded before the flip, so both expanding and collapsing are counted.
			TrackTheaterInfoExpanded();
			IsExpanded = !IsExpanded;
		}

		[RelayCommand]
		async Task ToggleFavorite()
		{
			try 
			{
				await Account.Instance.ToggleFavoriteAsync(Theater);
				// The flag flips only after the account call completes. If the call throws, the
				// flag is left unchanged and an alert is shown.
				IsFavorite = !IsFavorite;
				RaisePropertyChanged(nameof(ToggleFavorite));
			}
			catch (Exception e)
			{
				HandleException(e, "Toggle favorite theatre", false, HandleExceptionType.ShowAlert);
			}
		}

		public void TrackTheaterInfoExpanded()
		{
			try
			{
				// Sends one parameter, keyed by the expand action, whose value is "Theater " plus
				// the Id. Any failure is swallowed so tracking never stops the toggle.
				var parameters = new System.Collections.Generic.Dictionary<string, string>() { { AnalyticsActions.TheaterInfoExpanded, $"Theater {Theater.Id}" } };
				Analytics.MeasureEvent(AnalyticsCategory.Theater, parameters);
			}
			catch
			{
                // Ignore
            }
		}

		[RelayCommand]
		async Task IterableTrackEvent()
		{
			try 
			{
				// With no Iterable service injected, no event is sent; errors are only logged, not
				// shown.
				if (_iterable != null)
				{
					await _iterable.TrackTheaterPageViewedEventAsync(Theater);
				}
			} 
			catch (Exception e) 
			{
				MobileApp.Instance.LogException (e);
			}
		}

		[RelayCommand]
		void SendEmail()
		{
			try
			{
				IsBusy = true;
				var message = new EmailMessage
				{
					To = { Theater.Email }
				};

				Microsoft.Maui.ApplicationModel.Communication.Email.ComposeAsync(message);
			}
			catch (FeatureNotSupportedException)
			{
				// A missing email client gets its own message; every other error goes through
				// HandleException.
				ShowAlert(UnableToSendEmailTitle, EmailNotSupported, ButtonLabels.OK);
			}
			catch (Exception e)
			{
				HandleException(e, UnableToSendEmailTitle, false, HandleExceptionType.ShowAlert);
			}
			finally
			{
				IsBusy = false;
			}
		}


		[RelayCommand]
		void DialPhone()
		{
			try
			{
				IsBusy = true;
				PhoneDialer.Open(Theater.Phone);
			}
			catch (ArgumentNullException)
			{
				ShowAlert(UnableToDialPhoneTitle, PhoneNumberInvalid, ButtonLabels.OK);
			}
			catch (FeatureNotSupportedException)
			{
				ShowAlert(UnableToDialPhoneTitle, PhoneDialingNotSupported, ButtonLabels.OK);
			}
			catch (Exception e)
			{
				HandleException(e, UnableToDialPhoneTitle, false, HandleExceptionType.ShowAlert);
			}
			finally
			{
				IsBusy = false;
			}
		}

		#endregion
	}
}
