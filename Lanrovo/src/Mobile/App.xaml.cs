/*
 * This MAUI application object sets the process culture to en-US and records the screen size in
 * device-independent units. On start it resolves services from the container, initializes shared
 * singletons, applies the saved theme and picks the first page. The navigation service field is
 * only assigned inside InitializeServices, so SetMainPage, ShowAgreementIfNeeded and
 * NavigationService depend on OnStart having run first. Lifecycle events are broadcast through
 * WeakReferenceMessenger. Incoming app links are either navigated to at once or parked on
 * MainViewModel until the main page is in place.
 */
using System.Threading.Tasks;
using Lanrovo.Mobile.Common.Interfaces;
using Lanrovo.Mobile.ViewModels;
using Plugin.Fingerprint;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Lanrovo.Mobile.Views;
using Lanrovo.Mobile.Messages;
using System;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Theming;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Services.Iterable;
using Microsoft.Maui.Controls;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.Extensions;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter;

namespace Lanrovo.Mobile
{
	public partial class App : Application
	{
		/// <summary>
		/// Stays null until InitializeServices runs during OnStart.
		/// </summary>
		private ITalvabexNavigationService _navService;
		public ITalvabexNavigationService NavigationService => _navService;
		public Theming.NamedResources NamedResources { get; private set; }
		/// <summary>
		/// Hides Application.Current with a typed reference, assigned in the constructor.
		/// </summary>
		public static App Current { get; protected set; }
		public AppTheme SelectedTheme => Application.Current.RequestedTheme;
		public double ScreenHeight { get; protected set; }
		public double ScreenWidth { get; protected set; }
        /// <summary>
        /// Static, so platform code can set it before OnStart runs; when true, SetMainPage opens
        /// notifications instead of the startup flow.
        /// </summary>
        public static bool LaunchedFromNotificationReceived { get; set; }
        public event EventHandler<AppTheme> SelectedThemeChanged;

		public string SelectedThemeCaption
		{
			get
			{
				// Shows "System Default" only when the user has no saved setting and the OS
				// supports theming; for example, a null DarkThemeOn on iOS 14 in dark mode gives
				// "System Default (Dark)".
				return Settings.DarkThemeOn.HasValue ? SelectedTheme.ToString() : OSThemingSupported ? "System Default (" + SelectedTheme.ToString() + ")" : SelectedTheme.ToString();
			}
		}

		public App()
		{
			System.Console.WriteLine("***App Constructor Invoked***");
            InitializeComponent();
            SetCultureToUSEnglish();
            Current = this;
			NamedResources = new Theming.NamedResources(this.Resources);
			var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
			// Divides pixels by density to get device-independent units, so 2400 px at density 3
			// gives 800.
			ScreenHeight = mainDisplayInfo.Height / mainDisplayInfo.Density;
			ScreenWidth = mainDisplayInfo.Width / mainDisplayInfo.Density;
			// This is the initial page; SetMainPage can later replace it through the navigation
			// service.
			MainPage = new MainPage();
		}

		protected override async void OnStart()
		{
			System.Console.WriteLine("***App OnStart Invoked***");
			base.OnStart();
			// Awaited before ApplyTheme and SetMainPage because SetMainPage uses the navigation
			// service resolved here.
			await InitializeServices();
            ApplyTheme();
            SetMainPage();

			AppCenter.Start("ios={APPCENTER_IOS_SECRET};android={APPCENTER_ANDROID_SECRET}", typeof(Analytics), typeof(Crashes));
		}

		protected override void OnSleep()
		{
			// Subscribers get the sleep event through the weak-reference messenger without App
			// holding references to them.
			WeakReferenceMessenger.Default.Send(new AppLifeCycleEventMessage(AppLifeCycleEvent.OnSleep));
			MobileApp.Instance.LeaveBreadcrumb(BreadcrumbLevel.Level1, "App.OnSleep");
		}
		protected override async void OnResume()
		{
			System.Console.WriteLine("***App OnResume Invoked***");
			try
			{
				MobileApp.Instance.LeaveBreadcrumb(BreadcrumbLevel.Level1, "App.OnResume");
				// The agreement check runs before the resume message is sent. A failure in either
				// step is logged here instead of escaping the async void handler.
				await ShowAgreementIfNeeded();
				WeakReferenceMessenger.Default.Send(new AppLifeCycleEventMessage(AppLifeCycleEvent.OnResume));
			}
			catch(Exception ex) 
			{
				MobileApp.Instance.LogException(ex);
			}
		}
		
		protected override async void OnAppLinkRequestReceived(Uri uri)
		{
			try
			{
				var attemptedUrl = uri?.ToString() ?? string.Empty;

				// A null uri becomes an empty string, so only the base handling runs.
				if (string.IsNullOrWhiteSpace(attemptedUrl))
				{
					base.OnAppLinkRequestReceived(uri);
					return;
				}

				// The NavigationPage's root page shows how far the app has got toward its main UI.
				var currentPage = (Current.MainPage as NavigationPage)?.RootPage;

				switch (currentPage)
				{
					// On the test environment page, or before any navigation page exists, the URL
					// is stored on MainViewModel for later; other root pages match no case and are
					// not navigated.
					case TestEnvironmentPage:
					case null:
						MainViewModel.HasPendingNavigation = true;
						MainViewModel.PendingNavigationUrl = uri.ToString();
						break;
					case Views.MainPage:
						await App.Current.NavigationService.Navigate(attemptedUrl);
						break;
				}

				base.OnAppLinkRequestReceived(uri);
			}
			catch (Exception ex) 
			{
				MobileApp.Instance.LogException(ex);
			}
		}

		public void SetMainPage()
		{
			System.Console.WriteLine("***App SetMainPage Invoked***");
			if (LaunchedFromNotificationReceived)
			{
				_navService.SetMainPage<NotificationsViewModel>(true);
				return;
			}

			// Builds the startup page only when no main navigation exists yet, and in that case
			// also sets the environment to ProductionRelease.
			if (!_navService.MainNavigationExists)
			{
				MobileApp.Instance.AppEnvironment = AppEnvironments.ProductionRelease;
				_navService.SetMainPage<StartupViewModel, StartupViewModel.Parameter>(new() { Restarting = false }, false);
			}
		}

		private async Task InitializeServices()
		{
			System.Console.WriteLine("***App InitializeServices Invoked***");
			IFileHandler fileHandler = ServiceHelper.GetService<IFileHandler>();
			ITalvabexTracer tracer = ServiceHelper.GetService<ITalvabexTracer>();
			ITalvabexAppInfo appInfo = ServiceHelper.GetService<ITalvabexAppInfo>();
			IPushNotificationHelper notificationHelper = ServiceHelper.GetService<IPushNotificationHelper>();
			IIterable iterable = ServiceHelper.GetService<IIterable>();
			IFirebasePerformance firebasePerformance = ServiceHelper.GetService<IFirebasePerformance>();
			// This assignment is what makes NavigationService and SetMainPage usable.
			_navService = ServiceHelper.GetService<ITalvabexNavigationService>();
			var mobileAnalytics = ServiceHelper.GetService<IMobileAnalytics>();
			// Analytics is initialized before it is handed to MobileApp.Initialize and Account.
			mobileAnalytics.InitializeAnalytics();

			MobileApp.Initialize(fileHandler, tracer, appInfo, mobileAnalytics, iterable, notificationHelper, firebasePerformance);

			var fingerprint = CrossFingerprint.Current;
			// Account setup receives the fingerprint plugin along with the shared services.
			await Account.InitializeAsync(fileHandler, fingerprint, iterable, mobileAnalytics, firebasePerformance);
            ServiceClientCache.Initialize(fileHandler);
			NotificationsMgr.Instance.Init();
        }

        private async Task ShowAgreementIfNeeded()
		{
            var mainVM = _navService.FindViewModel<MainViewModel>();
            var signInVM = _navService.FindViewModel<SignInViewModel>();
            var agreementVM = _navService.FindViewModel<AgreementViewModel>();

            // Checks only when the main view model is live and neither a sign-in nor an agreement
            // view model is already open, so no second prompt stacks up.
            if (mainVM != null && signInVM == null && agreementVM == null)
            {
                await mainVM.IsAgreementRequired(true, null);
            }
        }

		private void SetCultureToUSEnglish()
		{
			try
			{
                var culture = new System.Globalization.CultureInfo("en-US");
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
                System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;
            }
			catch(Exception ex)
			{
				MobileApp.Instance.LogException(ex);
				MobileApp.Instance.TraceWarn(nameof(App), ex.ToString());
			}
        }

        public bool ApplyTheme()
		{
			System.Console.WriteLine("***App ApplyTheme Invoked***");
            try
            {
                AppTheme theme;
                if (Settings.DarkThemeOn.HasValue)
                {
                    // A saved true maps to Dark and a saved false to Light.
                    theme = Settings.DarkThemeOn.Value ? AppTheme.Dark : AppTheme.Light;
                }
                else
                {
                    // Unspecified lets MAUI follow the OS theme.
                    theme = AppTheme.Unspecified;
                }

                Application.Current.UserAppTheme = theme;
                // Listeners are told the new value with a null sender.
                SelectedThemeChanged?.Invoke(null, theme);
                return true;
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
                return false;
            }
        }

        public bool OSThemingSupported
		{
			get
			{
				// Compares platform names as strings, so any other platform falls through to
				// false.
				switch (DeviceInfo.Current.Platform.ToString())
				{
					case "iOS":
						// iOS counts as supporting a system theme from version 13.
						if (DeviceInfo.Version >= (new System.Version(13, 0, 0)))
						{
							return true;
						}
						break;
					case "Android":
						// Android counts as supporting a system theme from version 10.
						if (DeviceInfo.Version >= (new System.Version(10, 0)))
						{
							return true;
						}
                        break;
				}
				return false;
			}
		}
	}
}
