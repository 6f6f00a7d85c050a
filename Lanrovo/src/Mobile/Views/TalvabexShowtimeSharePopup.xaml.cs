/*
 * Lets the user pick sellable start times for a movie and share them as text through the platform
 * share sheet. When a ShowtimesShareViewModel becomes the binding context, the popup keeps it and
 * handles its property changes until the popup disappears. The share button builds a message from
 * the checked start times, records an analytics event and then opens the share sheet. The close
 * button pops the popup off the Mopups stack.
 */
using System;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Mopups.Services;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.Views
{
	public partial class TalvabexShowtimeSharePopup
	{
		/// <summary>
		/// Set only while the binding context is a ShowtimesShareViewModel; when it is null,
		/// sharing does nothing.
		/// </summary>
		private ShowtimesShareViewModel _showtimesShareViewModel;

		public TalvabexShowtimeSharePopup()
		{
			InitializeComponent();
		}
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			if (BindingContext is ShowtimesShareViewModel showtimesShareViewModel)
			{
				_showtimesShareViewModel = showtimesShareViewModel;
				_showtimesShareViewModel.PropertyChanged += OnShowtimesShareViewModlePropertyChanged;
			}
			else
            {
				_showtimesShareViewModel = null;
			}
		}

		protected override void OnDisappearing()
		{
			// Detaches the handler so the view model stops calling into a popup that is gone.
			base.OnDisappearing();

			if (_showtimesShareViewModel is not null)
            {
				_showtimesShareViewModel.PropertyChanged -= OnShowtimesShareViewModlePropertyChanged;
			}
		}

		private void OnShowtimesShareViewModlePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The check box becomes Material only when IsAllChecked changes and every start time
			// is checked; this handler never switches it back.
			if (e.PropertyName == nameof(ShowtimesShareViewModel.IsAllChecked) && _showtimesShareViewModel
				.SellableStartTimes.All(startTime => startTime.IsChecked))
			{
				AllCheckBox.Type = InputKit.Shared.Controls.CheckBox.CheckType.Material;
			}
		}

		private async void OnCloseButtonTapped(object sender, EventArgs e)
		{
			await MopupService.Instance.PopAsync();
		}
		private void OnStartTimeCheckBoxChanged(object sender, EventArgs e)
		{
		}

		private async void OnShareButtonClicked(object sender, EventArgs e)
		{
			if (_showtimesShareViewModel is null)
            {
				return;
            }

			// Built once so the message and the analytics event both use the same selection in the
			// same order.
			var selectedStartTimes = _showtimesShareViewModel.SellableStartTimes.Where(startTime => startTime.IsChecked).ToList();
			// Nothing is shared when no start time is checked or the movie is missing.
			if (selectedStartTimes.Count <= 0 || _showtimesShareViewModel?.Movie is null)
            {
				return;
            }

			var content = new StringBuilder();
			content.AppendLine($"Let's go see {_showtimesShareViewModel.Movie.Title}!");
			content.AppendLine();
			content.AppendLine(_showtimesShareViewModel.ShowDate);
			content.AppendLine(_showtimesShareViewModel.Theater.Name);

			content.AppendLine();
			content.AppendLine("Buy tickets:");

			foreach (var showTime in selectedStartTimes)
            {
				content.AppendLine();
				// Each selected time takes two lines: in an English culture, a 19:30 start prints
				// as "7:30 PM", followed by its ticket URL.
				content.AppendLine($"{showTime.StartTime:h:mm tt}");
				string url = showTime.GenerateWebUrl();
				content.AppendLine(url);
			}

			ShareTextRequest request = new ShareTextRequest()
			{
				Title = _showtimesShareViewModel.Movie.Title,
				Subject = "Lanrovo Theatres",
				Text = content.ToString()
			};

            // The event is recorded before the share sheet opens, so it is counted whether or not
            // the user completes the share.
            CaptureSharedShowtimesAnalytics(selectedStartTimes);
            await Share.RequestAsync(request);
		}

        private void CaptureSharedShowtimesAnalytics(List<ShowtimeShareItemViewModel> selectedStartTimes)
        {
            // Failures are logged and traced rather than thrown, so the share sheet still opens.
            try
            {
                var pageName = _showtimesShareViewModel.GetCurrentPageName();
                Dictionary<string, string> shareData = new Dictionary<string, string>()
                {
                    {"PageName", pageName },
                    {"TheaterIdAndName", $"{_showtimesShareViewModel.Theater.Id} - {_showtimesShareViewModel.Theater.Name}" },
                    {"MovieIdAndName", $"{_showtimesShareViewModel.Movie.LanrovoId} - {_showtimesShareViewModel.Movie.Title}" },
                    {"ShowDate", $"{MobileApp.Instance.SelectedDate:d}" },
                };

                var showtimeBuilder = new StringBuilder();
                // The separator goes only between items: 13:00, 16:15 and 19:30 become "1:00 PM,
                // 4:15 PM, 7:30 PM".
                for (var i = 0; i < selectedStartTimes.Count; i++)
                {
                    var selectedStartTime = selectedStartTimes[i];
                    showtimeBuilder.Append(selectedStartTime.StartTime.ToString("h:mm tt"));
                    if (i < selectedStartTimes.Count - 1)
                    {
                        showtimeBuilder.Append(", ");
                    }
                }
                shareData.Add("ShowTimes", showtimeBuilder.ToString());


                // The action name serves as both key and value to tag the event.
                shareData.Add(AnalyticsActions.ShowTimeShared, AnalyticsActions.ShowTimeShared);
                MobileApp.Instance.MobileAnalytics.MeasureEvent(AnalyticsCategory.Share, shareData, false);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
                MobileApp.Instance.TraceWarn("ShareShowtimeItemViewModel", ex.ToString());
            }
        }
    }
}
