using System;
using CommunityToolkit.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using Plugin.Maui.AppRating;
using Plugin.Maui.CalendarStore;
using Lanrovo.Mobile.Common.Interfaces;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.Views;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;

namespace Lanrovo.Mobile
{
  public static class MauiProgram
  {
    /// <summary>
    /// Builds the app with its toolkit, pages, view models and services; the platform calls this
    /// once at launch.
    /// </summary>
    public static MauiApp CreateMauiApp()
    {
      var builder = MauiApp.CreateBuilder();
      builder
        .UseMauiApp<App>()
        .UseMauiCommunityToolkit();

      RegisterViewModelsAndPages(builder);
      RegisterPlatformServices(builder);
      RegisterServices(builder);
      AllowMultiLineTruncation();

      return builder.Build();
    }

    /// <summary>
    /// Each pair below registers a page together with its view model, and both get the same
    /// lifetime. Singleton pages and view models are built once and keep their state for the whole
    /// app session. Transient ones are rebuilt each time they are resolved, so they start with
    /// fresh state on every navigation.
    /// </summary>
    static void RegisterViewModelsAndPages(MauiAppBuilder builder)
    {
      // These main and tab pages are singletons, so returning to them shows the same instance and
      // the same data.
      builder.Services.AddSingleton<TheaterHomePage, TheaterHomeViewModel>();
      builder.Services.AddSingleton<TheatersPage, TheatersViewModel>();
      // View models registered without a page are resolved directly by whatever consumes them.
      // Their lifetime determines whether that state is shared between consumers.
      builder.Services.AddSingleton<NearbyTheatersViewModel>();
      builder.Services.AddSingleton<MainPage, MainViewModel>();
      builder.Services.AddSingleton<HomePage, HomeViewModel>();
      builder.Services.AddSingleton<MorePage, MoreViewModel>();
      builder.Services.AddSingleton<MoviesPage, MoviesViewModel>();
      builder.Services.AddSingleton<MovieRewardsPage, MovieRewardsViewModel>();
      builder.Services.AddSingleton<MovieRewardsInfoPage, MovieRewardsInfoViewModel>();
      builder.Services.AddSingleton<SubscriptionsMainViewModel>();
      builder.Services.AddSingleton<AccountDashboardViewModel>();
      builder.Services.AddSingleton<RewardProgressBarViewModel>();
      // The plugin's static default instance is registered as is. Every resolve returns that same
      // object, and the container does not construct it.
      builder.Services.AddSingleton<ICalendarStore>(CalendarStore.Default);
      // This view model is transient, so each resolve gets a fresh history view model even though
      // nearby account view models are singletons.
      builder.Services.AddTransient<LoyaltyHistoryViewModel>();
      builder.Services.AddSingleton<IAppRating>(AppRating.Default);

      builder.Services.AddTransient<TestEnvironmentPage, TestEnvironmentViewModel>();
      builder.Services.AddTransient<TestRatingMgrPage, TestRatingMgrViewModel>();
      builder.Services.AddTransient<TestFileManagerPage, TestFileManagerViewModel>();
      builder.Services.AddTransient<TestTextFileViewerPage, TestTextFileViewerViewModel>();
      builder.Services.AddTransient<TestingPage, TestingViewModel>();
      builder.Services.AddTransient<TestRewardsPage, TestRewardsViewModel>();
      builder.Services.AddTransient<TestingPage, TestingViewModel>();
      builder.Services.AddTransient<TestTalvabexWebPage, TestTalvabexWebViewModel>();
      builder.Services.AddTransient<TestMapPage, TestMapViewModel>();
      builder.Services.AddTransient<TestMovieDetailPage, TestMovieDetailViewModel>();
      builder.Services.AddTransient<TestAldevikSDKPage, TestAldevikSDKViewModel>();
      builder.Services.AddTransient<TestLottiePage, TestLottieViewModel>();
      builder.Services.AddTransient<TestSubscriptionConfirmationPage, TestSubscriptionConfirmationViewModel>();
      builder.Services.AddTransient<TestUIServicePage, TestUIServiceViewModel>();
      builder.Services.AddTransient<TestLongPressPage, TestLongPressViewModel>();
      builder.Services.AddTransient<TestTheatersPage, TestTheatersViewModel>();
      builder.Services.AddTransient<TestTalvabexUnifiedUrlNavFacadePage, TestTalvabexUnifiedUrlNavFacadeViewModel>();
      builder.Services.AddTransient<TestMoviesPage, TestMoviesViewModel>();
      // The popup and its view model are registered in the way the toolkit popup service expects,
      // and both are rebuilt for each display.
      builder.Services.AddTransientPopup<RatingPopupPage, RatingPopupViewModel>();
      builder.Services.AddTransient<StartupPage, StartupViewModel>();
      builder.Services.AddTransient<OfflinePage, OfflineViewModel>();    
      builder.Services.AddTransient<OfflineRewardsPage, OfflineRewardsViewModel>();    
      builder.Services.AddTransient<OfflineTroubleshootingPage, OfflineTroubleshootingViewModel>();    
      builder.Services.AddTransient<AboutAppPage, AboutAppViewModel>();
      builder.Services.AddTransient<ContactUsPage, ContactUsViewModel>();
      builder.Services.AddTransient<ThemeSettingPage, ThemeSettingViewModel>();
      builder.Services.AddTransient<SignInPage, SignInViewModel>();      
      builder.Services.AddTransient<AppTrackingTransparencyPage, AppTrackingTransparencyViewModel>();
      builder.Services.AddTransient<YourAccountPage, YourAccountViewModel>();
      builder.Services.AddTransient<PersonalInformationPage, PersonalInformationViewModel>();      
      builder.Services.AddTransient<UpdateEmailPage, UpdateEmailViewModel>();
      builder.Services.AddTransient<ChangePasswordPage, ChangePasswordViewModel>();
      builder.Services.AddTransient<MFAManageEnrollmentPage, MFAManageEnrollmentViewModel>();
      builder.Services.AddTransient<ChangeShippingAddressPage, ChangeShippingAddressViewModel>();
      builder.Services.AddTransient<EmailSubscriptionsPage, EmailSubscriptionsViewModel>();
      builder.Services.AddTransient<SavedPaymentsPage, SavedPaymentsViewModel>();
      builder.Services.AddTransient<AccountDeletePage, AccountDeleteViewModel>();
      builder.Services.AddTransient<UpdateProfilePage, UpdateProfileViewModel>();
      builder.Services.AddTransient<SortFilterMoviesPage, SortFilterMoviesViewModel>();
      builder.Services.AddTransient<YourGiftCardsPage, YourGiftCardsViewModel>();                  
      builder.Services.AddTransient<RegisterPage, RegisterViewModel>();      
      builder.Services.AddTransient<GiftCardDetailPage, GiftCardDetailViewModel>();      
      builder.Services.AddTransient<RenameGiftCardPage, RenameGiftCardViewModel>();      
      builder.Services.AddTransient<FlashCardsPage, FlashCardsViewModel>();      
      builder.Services.AddTransient<AboutDetailPage, AboutDetailViewModel>();      
      builder.Services.AddTransient<NotificationsPage, NotificationsViewModel>();      
      builder.Services.AddTransient<NotificationDetailPage, NotificationDetailViewModel>();      
      builder.Services.AddTransient<WatchListPage, WatchListViewModel>();      
      builder.Services.AddTransient<MembershipManagementPage, MembershipManagementViewModel>();      
      builder.Services.AddTransient<SubscriptionChangePlanConfirmationPage, SubscriptionChangePlanConfirmationViewModel>();      
      builder.Services.AddTransient<SubscriptionPauseConfirmationPage, SubscriptionPauseConfirmationViewModel>();      
      builder.Services.AddTransient<SubscriptionsEditPaymentPage, SubscriptionsEditPaymentViewModel>();      
      builder.Services.AddTransient<SubscriptionChangePlanPage, SubscriptionChangePlanViewModel>();      
      builder.Services.AddTransient<SubscriptionsCancelPage, SubscriptionsCancelViewModel>();      
      builder.Services.AddTransient<SubscriptionPausePage, SubscriptionPauseViewModel>();      
      builder.Services.AddTransient<DelayBillingPage, DelayBillingViewModel>();      
      builder.Services.AddTransient<ResumeMembershipConfirmationPage, ResumeMembershipConfirmationViewModel>();      
      builder.Services.AddTransient<ResumeMembershipWelcomeBackPage, ResumeMembershipWelcomeBackViewModel>();      
      builder.Services.AddTransient<SubscriptionsSignupPage, SubscriptionsSignupViewModel>();      
      builder.Services.AddTransient<MovieClubUpgradePage, MovieClubUpgradeViewModel>();      
      builder.Services.AddTransient<SubscriptionChangeConfirmationPage, SubscriptionChangeConfirmationViewModel>();      
      builder.Services.AddTransient<LoyaltyAgeVerificationPage, LoyaltyAgeVerificationViewModel>();      
      builder.Services.AddTransient<LoyaltyTicketConfirmPage, LoyaltyTicketConfirmViewModel>();      
      builder.Services.AddTransient<LoyaltyHostedRewardConfirmationPage, LoyaltyHostedRewardConfirmationViewModel>();      
      builder.Services.AddTransient<LoyaltyHostedRewardWebviewViewModel>();      
      builder.Services.AddTransient<LoyaltyLinkPage, LoyaltyLinkViewModel>();      
      builder.Services.AddTransient<LoyaltyOnlineCodePage, LoyaltyOnlineCodeViewModel>();      
      builder.Services.AddTransient<LoyaltyRedeemPage, LoyaltyRedeemViewModel>();      
      builder.Services.AddTransient<LoyaltyShippingAddressPage, LoyaltyShippingAddressViewModel>();      
      builder.Services.AddTransient<LoyaltyShippingReviewPage, LoyaltyShippingReviewViewModel>();      
      builder.Services.AddTransient<LoyaltySweepstakesPage, LoyaltySweepstakesViewModel>();      
      builder.Services.AddTransient<LoyaltySweepstakesConfirmPage, LoyaltySweepstakesConfirmViewModel>();      
      builder.Services.AddTransient<LoyaltySweepstakesReviewPage, LoyaltySweepstakesReviewViewModel>();      
      builder.Services.AddTransient<LoyaltyUnlockDirectionsPage, LoyaltyUnlockDirectionsViewModel>();      
      builder.Services.AddTransient<FAQListPage, FAQListViewModel>();      
      builder.Services.AddTransient<BenefitsPage, BenefitsViewModel>();      
      builder.Services.AddTransient<LoyaltyRewardsPage, LoyaltyRewardsViewModel>();            
      builder.Services.AddTransient<LoyaltyBadgesPage, LoyaltyBadgesViewModel>();      
      builder.Services.AddTransient<BuyTicketsConfirmationPage, BuyTicketsConfirmationViewModel>();      
      builder.Services.AddTransient<BuyConcessionsConfirmationPage, BuyConcessionsConfirmationViewModel>();      
      builder.Services.AddTransient<TicketConfirmationDetailPage, TicketConfirmationDetailViewModel>();      
      builder.Services.AddTransient<ConcessionsConfirmationDetailPage, ConcessionsConfirmationDetailViewModel>();      
      builder.Services.AddTransient<TransactionsPage, TransactionsViewModel>();      
      builder.Services.AddTransient<PlayYouTubeVideoPage, PlayYouTubeVideoViewModel>();      
      builder.Services.AddTransient<MovieDetailPage, MovieDetailViewModel>();      
      builder.Services.AddTransient<EditDefaultPaymentPage, EditDefaultPaymentViewModel>();      
      builder.Services.AddTransient<EditDefaultPaymentWebPage, EditDefaultPaymentWebViewModel>();      
      builder.Services.AddTransient<BuyTicketsPurchasePage, BuyTicketsPurchaseViewModel>();      
      builder.Services.AddTransient<AgreementPage, AgreementViewModel>();      
      builder.Services.AddTransient<MembershipManagementPage, MembershipManagementViewModel>();      
      builder.Services.AddTransient<MovieRewardsHistoryPage, MovieRewardsHistoryViewModel>();      
      builder.Services.AddTransient<NoRewardsPage, NoRewardsViewModel>();      
      builder.Services.AddTransient<ViewStoreCreditPage, ViewStoreCreditViewModel>();      
      builder.Services.AddTransient<MFAConfirmationPage, MFAConfirmationViewModel>();      
      builder.Services.AddTransient<MFADisabledConfirmationPage, MFADisabledConfirmationViewModel>();      
      builder.Services.AddTransient<MFAEnrollmentPage, MFAEnrollmentViewModel>();      
      builder.Services.AddTransient<MFAManageDevicesPage, MFAManageDevicesViewModel>();      
      builder.Services.AddTransient<MFAManageEnrollmentPage, MFAManageEnrollmentViewModel>();      
      builder.Services.AddTransient<MFASMSSetupPage, MFASMSSetupViewModel>();      
      builder.Services.AddTransient<MFAVerifyPage, MFAVerifyViewModel>();      
      builder.Services.AddTransient<BasicWebPage, BasicWebViewModel>();      
      builder.Services.AddTransient<SubscriptionsSignupPage, SubscriptionsSignupViewModel>();      
      builder.Services.AddTransient<MovieClubUpgradePage, MovieClubUpgradeViewModel>();      
      builder.Services.AddTransient<SubscriptionConfirmationPage, SubscriptionConfirmationViewModel>();      
      builder.Services.AddTransient<MovieRewardsTierProgressWebPage, MovieRewardsTierProgressWebViewModel>();      
      builder.Services.AddTransient<OmniSearchCityResultPage, OmniSearchCityResultViewModel>();      
      builder.Services.AddTransient<OmniSearchContentPageItemView, OmniSearchContentPageItemViewModel>();      
      builder.Services.AddTransient<OmniSearchContentResultPage, OmniSearchContentResultViewModel>();      
      builder.Services.AddTransient<OmniSearchMovieItemView, OmniSearchMovieItemViewModel>();      
      builder.Services.AddTransient<OmniSearchMovieResultPage, OmniSearchMovieResultViewModel>();      
      builder.Services.AddTransient<OmniSearchRewardItemView, OmniSearchRewardItemViewModel>();      
      builder.Services.AddTransient<OmniSearchRewardResultPage, OmniSearchRewardResultViewModel>();      
      builder.Services.AddTransient<OmniSearchTheaterResultPage, OmniSearchTheaterResultViewModel>();      
      builder.Services.AddTransient<OmniSearchPage, OmniSearchViewModel>();      
      builder.Services.AddTransient<OmniSearchResultsViewModel>();      
      builder.Services.AddTransient<LoyaltyRewardsPage, LoyaltyRewardsViewModel>();      
      builder.Services.AddTransient<BuyConcessionsPurchasePage, BuyConcessionsPurchaseViewModel>();      
      builder.Services.AddTransient<BuyConcessionsConfirmationPage, BuyConcessionsConfirmationViewModel>();      
      builder.Services.AddTransient<ChangeSeatsPage, ChangeSeatsViewModel>();      
      builder.Services.AddTransient<LoyaltyScanPage, LoyaltyScanViewModel>();      
      builder.Services.AddTransient<MFADuringRegistrationPage, MFADuringRegistrationViewModel>();      
      builder.Services.AddTransient<TicketBarcodeScanPage, TicketBarcodeScanViewModel>();      
      builder.Services.AddTransient<SelectCalendarPage, SelectCalendarViewModel>();      
      builder.Services.AddTransient<SavedCalendarPage, SavedCalendarViewModel>();      
      builder.Services.AddTransient<AccountDeleteVerificationPage, AccountDeleteVerificationViewModel>();      
      builder.Services.AddTransient<ForgotPasswordPage, ForgotPasswordViewModel>();      
      builder.Services.AddTransient<RefundTicketsPage, RefundTicketsViewModel>();     
      builder.Services.AddTransient<LoyaltyShippableConfirmationPage, LoyaltyShippableConfirmationViewModel>();     
      builder.Services.AddTransient<DFBOscarWeekPassesWebPage, DFBOscarWeekPassesWebViewModel>();
      builder.Services.AddTransient<BuyGiftCardsPage, BuyGiftCardsViewModel>();
      builder.Services.AddTransient<NewVersionPage, NewVersionViewModel>();
    }

    /// <summary>
    /// These services take the Android implementations behind shared interfaces. Singletons keep
    /// one instance and its state for the app's lifetime. Transients are created anew on each
    /// resolve.
    /// </summary>
    static void RegisterPlatformServices(MauiAppBuilder builder)
    {
      builder.Services.AddSingleton<IAldevikService, AldevikService>();
      builder.Services.AddSingleton<IMobileAnalytics, DroidAnalytics>();
      builder.Services.AddSingleton<IDataPrivacyMgr, Platforms.DroidDataPrivacyMgr>();
      builder.Services.AddTransient<ITalvabexAppInfo, Platforms.DroidAppInfo>();
      builder.Services.AddTransient<IPushNotificationHelper, Platforms.DroidPushNotificationsHelper>();
      builder.Services.AddSingleton<IFirebasePerformance, Platforms.DroidFirebasePerformance>();
      builder.Services.AddSingleton<IDeviceBrightnessService, Platforms.DroidDeviceBrightnessService>();
      builder.Services.AddTransient<ITalvabexKeyboardService, Platforms.DroidKeyboardService>();
      builder.Services.AddSingleton<IRatingMgr, DroidRatingMgr>();
      builder.Services.AddSingleton<IMainActivity, MainActivity>();
      builder.Services.AddSingleton<IProgressIndicator, ProgressIndicatorService>();
      builder.Services.AddSingleton<IAppStoreDirector, DroidAppStoreDirector>();
      builder.Services.AddSingleton<Services.GooglePay.IGooglePay, Services.GooglePay.DroidGooglePay>();

      // ElementMapper is shared by every element type, and the "Entry" key alone does not restrict
      // it to entries. The type check keeps the custom mapping away from all other controls.
      ElementHandler.ElementMapper.AppendToMapping(
        "Entry",
        (IElementHandler handler, IElement view) =>
        {
          if (view is Entry)
            Platforms.TalvabexEntryMapper.Map(handler, view);
        });

      // This is appended to the "Source" mapping, so it runs after the built-in source handling
      // each time the source is mapped.
      Microsoft.Maui.Handlers.WebViewHandler.Mapper.AppendToMapping(
        "Source",
        (IWebViewHandler handler, IWebView view) =>
        {
          // Only the custom inline web view gets the custom client. Plain WebView instances keep
          // the client set by the default handler.
          if (view is CustomElements.TalvabexInlineWebView)
          {
            // The pattern check above guarantees this cast succeeds, so webView is not null here.
            var webView = view as CustomElements.TalvabexInlineWebView;

            // PlatformView is the native Android WebView. Setting the client here replaces any
            // client set earlier, so it must run after the built-in mapping.
#if ANDROID
            handler.PlatformView.SetWebViewClient(new Utilities.TalvabexAndroidInlineWebViewClient(webView));
#endif
          }
        });
    }

    /// <summary>
    /// Shared data services and API clients are registered here. The singleton clients share one
    /// instance among all consumers, so any state they hold is shared as well. The transient
    /// clients are created per resolve.
    /// </summary>
    static void RegisterServices(MauiAppBuilder builder)
    {
      builder.Services.AddSingleton<ITalvabexTracer, TalvabexTracer>();
      builder.Services.AddSingleton<Services.Iterable.IIterable, Services.Iterable.Iterable>();
      builder.Services.AddSingleton<ITalvabexVideoService, TalvabexVideoService>();
      builder.Services.AddSingleton<Services.Facebook.IFacebook, Services.Facebook.Facebook>();
      builder.Services.AddSingleton<IQrCodeService, MockQrCodeService>();
      builder.Services.AddSingleton<IFileHandler, MobileFileHandler>();
      builder.Services.AddSingleton<IDataService, DataService>();
      // This uses the non-generic overload with a prebuilt instance, so the container hands out
      // the plugin's current implementation rather than constructing one.
      builder.Services.AddSingleton(typeof(Plugin.Fingerprint.Abstractions.IFingerprint), Plugin.Fingerprint.CrossFingerprint.Current);

      builder.Services.AddSingleton<ITalvabexNavigationService, TalvabexNavigationService>();
      builder.Services.AddSingleton<ITalvabexUnifiedUrlNavFacade, TalvabexUnifiedUrlNavFacade>();
      builder.Services.AddSingleton<ITalvabexViewCreator, TalvabexViewCreator>();
      builder.Services.AddSingleton<IRecommendationEngine, MockRecommendationEngine>();

      // This is a singleton, so all consumers share one crypto instance.
      builder.Services.AddSingleton<ILanrovoCrypto, LanrovoCrypto>();

      // This is transient, so each consumer gets its own user-interaction service.
      builder.Services.AddTransient<IUserInteraction, TalvabexUserInteractionService>();

      builder.Services.AddSingleton<IMovieClient, MovieClient>();
      builder.Services.AddSingleton<IMoviesClient, MoviesClient>();
      builder.Services.AddSingleton<ITheaterClient, TheaterClient>();
      // These clients are transient, while the movie and theater clients above are singletons.
      // Consumers should not assume that two resolves of these interfaces return the same object.
      builder.Services.AddTransient<IMobileClient, MobileClient>();
      builder.Services.AddTransient<ILoyaltyClient, LoyaltyClient>();
      builder.Services.AddTransient<ISubscriptionsClient, SubscriptionsClient>();
      builder.Services.AddTransient<ICustomerClient, CustomerClient>();
    }

    /// <summary>
    /// Label handlers on Android do not apply MaxLines when a label ends with an ellipsis, so long
    /// text is cut short in the wrong way. This method adds a step that restores the line limit for
    /// labels set to truncate at the end.
    /// </summary>
    static void AllowMultiLineTruncation()
    {
      // This step is shared by two mapper keys, so one delegate keeps both paths identical.
      Action<ILabelHandler, ILabel> truncateMultiLine = (ILabelHandler handler, ILabel label) =>
      {
#if ANDROID
        var textView = handler.PlatformView;
        var mauiLabel = label as Label;

        // The step runs only for a Label with TruncateAt.End and an explicit line count. MaxLines
        // of -1 means no limit, and passing it on would override the native default. A label with
        // LineBreakMode TailTruncation and MaxLines 3 gets SetMaxLines(3). With MaxLines -1 it is
        // left unchanged.
        if (mauiLabel != null && textView.Ellipsize == Android.Text.TextUtils.TruncateAt.End && mauiLabel.MaxLines != -1)
          textView.SetMaxLines(mauiLabel.MaxLines);
#endif
      };

      // AppendToMapping runs after the built-in LineBreakMode mapping, which sets Ellipsize and
      // may reset the line count. Reapplying the limit here keeps it from being lost when only
      // LineBreakMode changes.
      Microsoft.Maui.Handlers.LabelHandler.Mapper.AppendToMapping(
        "LineBreakMode", truncateMultiLine);

      // This is also hooked to MaxLines, because the property mapping order is not fixed and
      // either property can change on its own. Whichever one maps last still leaves the limit
      // applied.
      Microsoft.Maui.Handlers.LabelHandler.Mapper.AppendToMapping(
        "MaxLines", truncateMultiLine);
    }
  }
}
