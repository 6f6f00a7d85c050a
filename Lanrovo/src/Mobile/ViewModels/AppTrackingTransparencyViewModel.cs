/*
 * Runs a two-step screen that explains tracking benefits and then shows the system App Tracking
 * Transparency prompt through the injected privacy manager. The constructor starts with only the
 * Next button visible, and running the prompt command swaps it for Done. Prepare stores who asked
 * for the screen and an optional completion callback. Done uses these to choose what happens next:
 * a supplied callback runs and the screen closes, otherwise navigation follows RequestedBy.
 */
using Lanrovo.Mobile.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels;

public partial class AppTrackingTransparencyViewModel : TalvabexViewModel<AppTrackingTransparencyViewModel.Parameter>
{
    public string HeaderText { get => "We want to make this app better for you—by showing you:"; }
    public string Benefit1Text { get => "<strong>Movie trailers</strong> you’re excited about."; }
    public string Benefit2Text { get => "<strong>Stars & movie news</strong> you’re interested in."; }
    public string DetailsText { get => "Select \"Allow\" on the next screen to let us use your activity in the Lanrovo app (on this device) to personalize your experience. If not, you’ll continue getting ads, but they may not be as relevant to you.\r\n\r\nLanrovo cares about your privacy. View our "; }
    public string ShowATTPromptCTAText { get => "Next"; }
    public string DoneCTAText { get => "Done"; }
    private Func<Task> _completionHandler;
    private IDataPrivacyMgr _dataPrivacyMgr;

    [ObservableProperty]
    bool _showATTPromptCTA;

    [ObservableProperty]
    bool _showDoneCTA;

    public AppTrackingTransparencyViewModel(IDataPrivacyMgr dataPrivacyMgr)
    {
		_dataPrivacyMgr = dataPrivacyMgr;
        // These two flags are kept opposite so that only one call-to-action shows at a time.
        ShowATTPromptCTA = true;
        ShowDoneCTA = false;
        AutoTrackTealiumPageView = true;
    }

    public override void Prepare(Parameter parameter)
    {
        RequestedBy = parameter.RequestedBy;
        // Prepare must run before Done, because Done reads both values set here.
        _completionHandler = parameter.CompletionHandler;
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics.MeasureScreen(AnalyticsScreenNames.AppTrackingTransparency);
    }

    [RelayCommand]
    async Task ShowATTPrompt()
    {
        await _dataPrivacyMgr.ShowAppTrackingTransparencyPrompt();
        // The buttons swap only after the prompt task completes, so if it throws, Next stays
        // visible.
        ShowATTPromptCTA = false;
        ShowDoneCTA = true;
    }

    [RelayCommand]
    async Task Done()
    {
        // A callback takes precedence, and when it is set RequestedBy plays no part in navigation.
        if (_completionHandler != null)
        {
            await _completionHandler.Invoke();
            await Close();
        }
        else
        {
            switch (RequestedBy)
            {
                // Ignore is also what RequestedBy holds when the caller leaves it unset, so the
                // main page is set before this screen closes.
                case MustBeLoggedInPages.Ignore:
                    await SetMainPage<MainViewModel>(false);
                    await Close();
                    break;
                    default:
                    await CloseThenGoToRequestedBy();
                    break;
            }
        }
    }

    [RelayCommand]
    Task PrivacyPolicy()
    {
        // Whatever NavigateModal returns is wrapped in an already completed task and is not
        // awaited here.
        return Task.FromResult(NavigateModal<AboutDetailViewModel, AboutDetailViewModel.Parameters>(new AboutDetailViewModel.Parameters
        {
            AboutUrl = MobileApp.Instance.Settings.PrivacyPolicyUrl,
            AboutTitle = "Privacy Policy",
            ShouldSetTrackingPermission = false
        }, true));
    }

    public class Parameter
    {
        public MustBeLoggedInPages RequestedBy { get; set; } = MustBeLoggedInPages.Ignore;
        /// <summary>
        /// If this is left null, Done falls back to navigation based on RequestedBy.
        /// </summary>
        public Func<Task> CompletionHandler { get; set; }
    }
}
