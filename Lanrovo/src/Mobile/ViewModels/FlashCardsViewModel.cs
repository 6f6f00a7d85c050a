/*
 * Runs the flash card sequence shown on first launch. Prepare receives the cards, and either the
 * Got It or the Skip command ends the sequence the same way. Each command disables its own button,
 * clears the first-launch setting and tells the rating manager the app launched. It then records a
 * completed or skipped event plus one viewed event per card, and replaces the main page with
 * MainViewModel.
 */
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.Views;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class FlashCardsViewModel : TalvabexViewModel<FlashCardsViewModel.Parameter>
    {
        private IRatingMgr _ratingMgr;
        private Version _currentAppVersion;

        public FlashCardsViewModel() : base()
        {
            _ratingMgr = ServiceHelper.GetService<IRatingMgr>();
            // new Version throws unless the rating manager's AppVersion parses as a version string
            // such as 1.2.3, so construction fails on any other text.
            _currentAppVersion = new Version(_ratingMgr.AppVersion);
        }

        [ObservableProperty]
        private bool continueButtonVisible;

        [ObservableProperty]
        private bool continueButtonEnabled;

        [ObservableProperty]
        private bool skipButtonVisible = true;

        [ObservableProperty]
        private bool skipButtonEnabled = true;

        public List<FlashCardViewModel> FlashCards { get; set; }

        [RelayCommand]
        private async Task ContinueButtonTapped()
        {
            // The button is turned off before the awaited page switch, and nothing here turns it
            // back on.
            ContinueButtonEnabled = false;
            Settings.FirstLaunch = false;
            _ratingMgr?.AppLaunched();

            Analytics.MeasureEvent(AnalyticsEventIds.FlashCardsCompleted);
            MeasureFlashCardsViewedEvent();

            await SetMainPage<MainViewModel>(true);
        }

        [RelayCommand]
        private async Task SkipButtonTapped()
        {
            SkipButtonEnabled = false;
            Settings.FirstLaunch = false;
            _ratingMgr?.AppLaunched();

            Analytics.MeasureEvent(AnalyticsEventIds.FlashCardsSkipped);
            MeasureFlashCardsViewedEvent();

            await SetMainPage<MainViewModel>(true);
        }

        public string ContinueButtonText { get; } = "Got It";
        public string SkipButtonText { get; } = "Skip";

        public override void Prepare(Parameter parameter)
        {
            FlashCards = parameter.FlashCardsToShow;
        }


        /// <summary>
        /// FlashCards must have been set by Prepare. A null list throws inside the try and is only
        /// traced and reported. An exception on any card stops the loop, so later cards send no
        /// event.
        /// </summary>
        private void MeasureFlashCardsViewedEvent()
        {
            try
            {
                foreach (var fc in FlashCards)
                {
                    var flashCardParams = new Dictionary<string, string>
                                            {
                                                {AnalyticsFlashCardsParams.CardTitle, fc.FlashCardTitle},
                                                {AnalyticsFlashCardsParams.CardViewed, fc.CardViewed.ToString()},
                                                {AnalyticsFlashCardsParams.AppVersion, _currentAppVersion.ToString()},
                                            };

                    // A card still being viewed when the sequence ends is closed at the current
                    // time, so its duration is included.
                    if (fc.ViewedStartTime != null && fc.ViewedEndTime == null)
                    {
                        fc.ViewedEndTime = DateTime.Now;
                    }

                    // Cards that were never started have no duration, so their events omit the
                    // time parameter.
                    if (fc.TimeSpentViewingInMs != null)
                    {
                        flashCardParams.Add(AnalyticsFlashCardsParams.TimeSpentInMs, fc.TimeSpentViewingInMs.HasValue ? fc.TimeSpentViewingInMs.Value.ToString() : null);
                    }

                    Analytics.MeasureEvent(AnalyticsEventIds.FlashCardViewed, flashCardParams);

                }
            }
            catch (Exception e)
            {
                var errorMessage = $"Error capturing Card Page Analytics: {Environment.NewLine}{e}";
                MobileApp.Instance.TraceWarn(nameof(FlashCardsViewModel), errorMessage);
                Analytics.ReportException(e);
            }
        }

        public class Parameter
        {
            public List<FlashCardViewModel> FlashCardsToShow { get; set; } = null;
        }
    }

}
