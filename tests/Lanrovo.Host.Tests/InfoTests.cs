/*
 * Tests of the notification list, the More menu's information and settings screens, and the
 * prompts, mostly driving the one phone host that the "Phone" collection shares through its
 * Driver. Most tests start from Home and end with Home, so each leaves the shared app on its main
 * tabs for the next. Tests that sign a member in or change served settings, theme or rating data
 * undo that in a finally block or a last step. The process tests start a separate host with its
 * own app data, and one of them also starts its own API server with one setting changed. The
 * helpers at the end push messages, read the unread count, tap elements by position in the
 * rendered page, and make members and purchases.
 */
using System.Diagnostics;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Lanrovo.Host;
using Lanrovo.Mobile;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lanrovo.Host.Tests;

/// <summary>
/// Notifications, the More menu's information and settings screens, and the prompts:
/// pushes listed, opened, read and deleted; About, contact, theme, FAQs, benefits, flash cards;
/// the agreement, the tracking prompt, a plain web page, the rating prompt and the new-version page.
/// </summary>
[Collection("Phone")]
public class InfoTests
{
    /// <summary>
    /// The shared fixture. Its Phone is read directly for the device's record of opened links, the
    /// window and the current page, and its Server supplies the address that pushes, links and
    /// purchases point to.
    /// </summary>
    private readonly PhoneFixture _phone;
    private readonly Driver _app;

    public InfoTests(PhoneFixture phone)
    {
        _phone = phone;
        _app = phone.App;
    }

    [Fact]
    public async Task APushIsListedAndOpensToItsDetailWhoseButtonFollowsTheLink()
    {
        await _app.Home();
        // Earlier tests push into the same app, so a random suffix keeps TapBefore from landing on
        // an older row with the same title.
        string title = Unique("Now playing");
        await Push(("alert_title", title), ("message", "See what is on this week."), ("navigation_url", _phone.Server.Address + "/movies/now-playing"));

        Assert.Contains(title, await _app.Tap("Notifications"));
        // The row's tappable stack is rendered above its title, so the last one before the title
        // is this notification's row.
        var detail = await TapBefore(title, "tappable VerticalStackLayout");
        Assert.Contains("(NotificationDetailPage)", detail);
        Assert.Contains("See what is on this week.", detail);

        // Learn More follows the pushed navigation_url, the server's now-playing address, so the
        // movies page must open.
        await _app.Tap("button: Learn More");
        await _app.WaitFor("(MoviesPage)");
        await _app.Home();
    }

    [Fact]
    public async Task TheBellShowsUnreadNotificationsUntilReadAndADeleteRemovesTheRow()
    {
        await _app.Home();
        // Earlier tests may have left unread notifications, so the count and the bell are measured
        // first and compared with that.
        int before = await Unread();
        await BellShows(before > 0);
        string title = Unique("Free popcorn");

        await Push(("alert_title", title), ("message", "Large popcorn free today."));
        Assert.Equal(before + 1, await Unread());
        await BellShows(true);

        await _app.Tap("Notifications");
        await TapBefore(title, "tappable VerticalStackLayout");
        // Opening the detail marks the notification read, which brings the count back to where it
        // started.
        Assert.Equal(before, await Unread());
        await _app.Back();
        // Back on the list, the Delete swipe action above the title removes the row, so the
        // returned page no longer holds the title.
        Assert.DoesNotContain(title, await TapBefore(title, "swipe: Delete"));
        await _app.Home();
        await BellShows(before > 0);
    }

    [Theory]
    [InlineData(null, null, null, null, "Close")]
    [InlineData("/movies/now-playing", null, "BookNow", null, "Book Now")]
    [InlineData("/movies/now-playing", "/content/about", "Info", null, "Learn More", "Learn More")]
    [InlineData("/movies/now-playing", "/movies/now-playing", "TicketsOnSale", "See It First", "See It First")]
    [InlineData(null, "/content/about", "RedeemNow", null, "Redeem Now")]
    public async Task TheDetailsButtonsFollowItsLinksCategoryAndDefaultText(string link, string info, string category, string text, params string[] buttons)
    {
        await _app.Home();
        string title = Unique("Detail");
        // Url and Push both pass nulls through, so a null column leaves its key out of the push
        // entirely.
        await Push(("alert_title", title), ("message", "Body"), ("navigation_url", Url(link)), ("info_url", Url(info)), ("category", category), ("default_cta_text", text));
        await _app.Tap("Notifications");

        var detail = await TapBefore(title, "tappable VerticalStackLayout");

        // Every "button:" line on the detail page is compared, trimmed and in order, so an extra
        // or reordered button fails the row.
        Assert.Equal(buttons, Regex.Matches(detail, @"button: (.+)").Select(m => m.Groups[1].Value.Trim()));
        // Close is only expected when there is nothing to follow, and it returns to the list.
        if (link == null && info == null)
            Assert.Contains("(NotificationsPage)", await _app.Tap("button: Close"));
        await _app.Home();
    }

    [Theory]
    [InlineData("alert_title", "message", true)]
    [InlineData("gcm.notification.title", "gcm.notification.body", true)]
    [InlineData(null, "message", false)]
    [InlineData("alert_title", null, false)]
    public async Task APushIsKeptOnlyWithBothATitleAndAMessage(string titleKey, string messageKey, bool kept)
    {
        await _app.Home();
        string title = Unique("Half"), message = Unique("Message");
        int before = await Unread();

        // A missing key still sends its value under an unrelated key, so the push carries data but
        // lacks that field.
        await Push((titleKey ?? "other", title), (messageKey ?? "other2", message));

        Assert.Equal(before + (kept ? 1 : 0), await Unread());
        // The message, not the title, is looked for, so a push dropped for lacking a title is also
        // checked.
        Assert.Equal(kept, (await _app.Tap("Notifications")).Contains(message));
        await _app.Home();
    }

    [Fact]
    public async Task AboutShowsTheAppsVersionAndBuild()
    {
        await _app.Home(4);

        var about = await _app.Tap("About");

        Assert.Contains("(AboutAppPage)", about);
        // The page shows the version and build as "version (build)".
        Assert.Contains($"{AppInfo.Current.VersionString} ({AppInfo.Current.BuildString})", about);
        await _app.Tap("button: Clear Service Cache");
        // The shared host renders an open alert with a "!! alert:" line; answering it closes the
        // alert before going Home.
        await _app.WaitFor("!! alert: About App - The service cache has been cleared.");
        await _app.Answer("ok");
        await _app.Home();
    }

    [Fact]
    public async Task ContactUsOffersTheWebsiteAndTheGuestServicesNumber()
    {
        await _app.Home(4);

        var contact = await _app.Tap("ContactUs");

        Assert.Contains("Lanrovo Guest Services", contact);
        Assert.Contains("button: Visit Our Website", contact);
        Assert.Contains("button: " + MobileApp.Instance.Settings.CSPhoneNumberVanity, contact);
        // The website and the number are handed to the phone's browser and dialer.
        await _app.Tap("button: Visit Our Website");
        await _app.Tap("button: " + MobileApp.Instance.Settings.CSPhoneNumberVanity);
        // The device records each opened link in order, so the last two are the two taps just
        // made. The website is the server's root, and the dialer gets the plain number, not the
        // vanity text on the button.
        var opened = _phone.Phone.Device.Opened.TakeLast(2).ToList();
        Assert.Equal(new[] { $"browser: {_phone.Server.Address}/", $"dialer: {MobileApp.Instance.Settings.CSPhoneNumber}" }, opened);
        await _app.Home();
    }

    [Fact]
    public async Task TheDarkThemeIsAppliedToThePages()
    {
        await _app.Home(4);
        // The More page's background before any choice, compared after the theme changes and after
        // it is put back.
        var light = await Background();
        await _app.Tap("Theme");

        // The first radio button is Dark (index 0); index 2 is the system default, which puts the
        // first background back.
        var page = await TapNth("tappable RadioButton", 0);

        Assert.Contains("theme: Dark", page);
        await _app.Back();
        Assert.NotEqual(light, await Background());
        await TapNth("tappable RadioButton", 2, "Theme");
        Assert.Equal(light, await Background());
        await _app.Home();
    }

    [Theory]
    [InlineData(0, "theme: Dark", "DarkOnRadioButton", true)]
    [InlineData(1, "theme: Light", "DarkOffRadioButton", false)]
    [InlineData(2, null, "UseSystemDefaultRadioButton", null)]
    public async Task AChosenThemeIsKeptAndShownCheckedWhenThePageOpensAgain(int radio, string line, string checkedName, bool? darkOn)
    {
        await _app.Home(4);
        await _app.Tap("Theme");

        var page = await TapNth("tappable RadioButton", radio);
        await _app.Back();
        await _app.Tap("Theme");

        // For the system default no "theme:" line may show at all; for Dark or Light exactly that
        // line must.
        Assert.Equal(line != null, page.Contains(line ?? "theme:"));
        // The stored setting is true, false or, for the system default, null.
        Assert.Equal(darkOn, Lanrovo.Mobile.Settings.DarkThemeOn);
        // The page opened again must show the chosen radio checked, read by name from the live
        // page.
        Assert.True(await _app.Ui.Invoke(() => ((Page)_phone.Phone.CurrentPage).FindByName<RadioButton>(checkedName).IsChecked));
        // Choosing the system default again leaves later tests on the starting theme.
        await TapNth("tappable RadioButton", 2);
        await _app.Home();
    }

    [Fact]
    public async Task TheRewardsFaqOpensFromTheRewardsTab()
    {
        // A member of their own for this test; the finally block signs them out even if an
        // assertion fails.
        await SignUp();
        try
        {
            await _app.Tab(3);
            // The "] " prefix requires the FAQ link to be a numbered, tappable element, not only
            // text on the page.
            await _app.WaitFor("] Movie Rewards FAQ");

            var faq = await _app.Tap("Movie Rewards FAQ");

            Assert.Contains("(FAQListPage)", faq);
            Assert.Contains("Movie Rewards FAQ", await _app.WaitFor("Movie Rewards FAQ"));
        }
        finally
        {
            await SignOut();
        }
    }

    [Theory]
    [InlineData(FAQListViewModel.FaqCategory.Subscriptions, "Movie Club FAQ", "What is Movie Club?", "A monthly membership with a ticket credit each month.")]
    [InlineData(FAQListViewModel.FaqCategory.General, "General FAQ", "How do I find showtimes?", "Pick a theater or a movie, then a date.")]
    public async Task AnFaqListsItsCategorysQuestionsAndATapShowsTheAnswer(FAQListViewModel.FaqCategory category, string heading, string question, string answer)
    {
        await _app.Home();
        // The FAQ list is opened straight through the navigation service, on the UI thread, with
        // the category to show.
        await _app.Ui.Invoke(() => App.Current.NavigationService.Navigate<FAQListViewModel, FAQListViewModel.Parameters>(new() { Category = category }));

        var faq = await _app.WaitFor(question);
        Assert.Contains(heading, faq);
        Assert.DoesNotContain(answer, faq);
        Assert.Contains(answer, await TapBefore(question, "tappable VerticalStackLayout"));
        // A second tap on the same question hides its answer again.
        Assert.DoesNotContain(answer, await TapBefore(question, "tappable VerticalStackLayout"));
        await _app.Home();
    }

    [Fact]
    public async Task AMembersBenefitsSummaryOffersTheUpgrade()
    {
        await SignUp();
        try
        {
            await _app.Tab(4);
            await _app.Tap("YourAccount");
            await _app.WaitFor("Benefits Summary");

            // The benefits row is a menu row rendered above its label.
            var benefits = await TapBefore("Benefits Summary", "tappable MenuItemRow");

            Assert.Contains("(BenefitsPage)", benefits);
            Assert.Contains("button: Upgrade Today", await _app.WaitFor("Upgrade Today"));
        }
        finally
        {
            await SignOut();
        }
    }

    [Fact]
    public async Task ChangedTermsAreAskedForOnResumeUntilAgreedAndSignOutLeavesThem()
    {
        await SignUp();
        var mobile = ServiceHelper.GetService<IMobileClient>();
        // The settings as served now, kept so that the finally block can restore them after the
        // terms date is changed.
        var served = (await _app.Ui.Invoke(() => mobile.ConfigurationAsync(2))).Data;
        try
        {
            // Moving the terms' last-modified time to now makes them newer than the member's
            // acceptance, so a resume must ask again.
            await TermsChangedNow(served);
            await Resume();
            var agreement = await _app.WaitFor("(AgreementPage)");
            Assert.Contains("Updated Terms & Conditions", agreement);

            var terms = await _app.Tap("View Lanrovo Terms and Conditions");
            Assert.Contains($"web: {_phone.Server.Address}/content/terms", terms);
            // The terms link opens the server's terms page in a web view, and the server really
            // serves that page.
            Assert.Contains("subject to these terms", await new HttpClient().GetStringAsync(_phone.Server.Address + "/content/terms"));
            await _app.Back();
            await _app.Tap("button: I Agree");
            await _app.WaitFor("tabs: *0 Home");
            await Resume();
            // A resume that asks nothing changes no page, so the test waits a fixed time before
            // checking that no agreement page appeared.
            await Task.Delay(1500);
            Assert.DoesNotContain("(AgreementPage)", await _app.Show());

            await TermsChangedNow(served);
            await Resume();
            await _app.WaitFor("(AgreementPage)");
            // Sign Out on the agreement page signs the member out, so the More tab offers Sign In
            // again.
            await _app.Tap("button: Sign Out");
            Assert.Contains("#SignIn button", await _app.Tab(4));
        }
        finally
        {
            // The served settings go back before signing out, so later tests see the original
            // terms date.
            await _app.Ui.Invoke(() => { MobileApp.Instance.Settings.Update(served); return true; });
            await SignOut();
        }
    }

    [Fact]
    public async Task TheTrackingPromptShowsTheSystemPromptThenDoneFinishes()
    {
        await _app.Home();
        bool finished = false;
        // The completion handler only sets a flag, which shows that Done ran it.
        await _app.Ui.Invoke(() => App.Current.NavigationService.NavigateModal<AppTrackingTransparencyViewModel, AppTrackingTransparencyViewModel.Parameter>(
            new() { CompletionHandler = () => { finished = true; return Task.CompletedTask; } }, false));

        var prompt = await _app.WaitFor("(AppTrackingTransparencyPage)");
        Assert.DoesNotContain("button: Done", prompt);
        // Done is hidden until Next shows the system prompt step.
        Assert.Contains("button: Done", await _app.Tap("button: Next"));
        Assert.DoesNotContain("(AppTrackingTransparencyPage)", await _app.Tap("button: Done"));
        Assert.True(finished);
        // After Done the privacy manager no longer wants to show the prompt.
        Assert.False(ServiceHelper.GetService<IDataPrivacyMgr>().ShouldShowAppTrackingTransparencyPrompt());
        await _app.Home();
    }

    [Fact]
    public async Task TheTrackingPromptsPrivacyPolicyLinkOpensThePolicy()
    {
        await _app.Home();
        // No completion handler here; only the privacy policy link is followed.
        await _app.Ui.Invoke(() => App.Current.NavigationService.NavigateModal<AppTrackingTransparencyViewModel, AppTrackingTransparencyViewModel.Parameter>(new(), false));
        await _app.WaitFor("(AppTrackingTransparencyPage)");

        await _app.Tap("link: Lanrovo Privacy Policy");

        var policy = await _app.WaitFor("(AboutDetailPage)");
        Assert.Contains("web: " + MobileApp.Instance.Settings.PrivacyPolicyUrl, policy);
        await _app.Home();
    }

    [Fact]
    public async Task TheLanrovoCashFaqOpensFromItsLinkOnTheStoreCreditPage()
    {
        await SignUp();
        try
        {
            // The refund puts store credit on the account, which adds the store credit row that is
            // tapped below.
            await RefundedAsStoreCredit();
            await _app.Home(4);
            await _app.Tap("YourAccount");
            await TapBefore("Lanrovo Cash", "tappable");
            await _app.WaitFor("(ViewStoreCreditPage)");

            await _app.Tap("link: Lanrovo Cash FAQ");

            await _app.WaitFor("(FAQListPage)");
        }
        finally
        {
            await SignOut();
        }
    }

    [Fact]
    public async Task ABasicWebPageShowsItsAddressAndBackClosesIt()
    {
        await _app.Home();
        string url = MobileApp.Instance.Settings.McpMoreInfoURL;
        await _app.Ui.Invoke(() => App.Current.NavigationService.NavigateModal<BasicWebViewModel, BasicWebViewModel.Parameters>(new() { WebUrl = url }));

        var page = await _app.WaitFor("(BasicWebPage)");
        Assert.Contains("web: " + url, page);
        // Browse moves the web view to the FAQ address, as a link inside it would, and the page
        // reports the new address.
        Assert.Contains("web: " + _phone.Server.Address + "/content/faq", await _app.Browse("web:", _phone.Server.Address + "/content/faq"));
        // Back closes the modal straight to the Home tab.
        Assert.Contains("tabs: *0 Home", await _app.Back());
    }

    [Theory]
    [InlineData("No Thanks")]
    [InlineData(null)]
    public async Task TheSecondPurchaseAsksForARatingAndDecliningOpensNoStore(string answer)
    {
        await _app.Home();
        // The rating data is reset with two launches of this version; the first purchase must not
        // prompt and the second must.
        var rating = await Rating(launches: 2);
        // The plugin's request count before, to show that declining asks for no store review.
        int requests = Plugin.Maui.AppRating.AppRating.Default.Requests.Count;
        try
        {
            await Purchase(rating);
            Assert.DoesNotContain("Enjoying the Lanrovo app?", await _app.Show());
            await Purchase(rating);
            await _app.WaitFor("Enjoying the Lanrovo app?");

            Assert.DoesNotContain("Enjoying the Lanrovo app?", answer == null ? await _app.Back() : await _app.Tap(answer));
            Assert.Equal(requests, Plugin.Maui.AppRating.AppRating.Default.Requests.Count);
            // The prompt records today's date as its last showing, even when declined.
            Assert.Equal((DateTime?)DateTime.Now.Date, rating.LastRatingPrompt);
        }
        finally
        {
            // Resetting with no launches keeps later purchases in other tests from prompting.
            await Rating(launches: 0);
        }
    }

    [Fact]
    public async Task AnAppOlderThanTheServersMinimumOpensOnTheNewVersionPage()
    {
        // A server of its own with the minimum Android version set to 1.0.1, so the shared
        // server's data stays unchanged.
        using var server = new Server("MinimumDroidAppVersion", "1.0.1");
        // Default app data marks the first launch as done, so no flash cards stand before the
        // update page.
        using var host = new HostProcess(server.Address, AppData());

        var shown = await host.WaitFor("Update Required");

        Assert.Contains("(NewVersionPage)", shown);
        Assert.Contains("button: Update Now", shown);
        Assert.DoesNotContain("tabs:", shown);
        // The phone is handed the app's store listing.
        host.Tap("button: Update Now");
        await host.WaitFor("[device] open: market://details?id=com.lanrovo.mobile");
    }

    [Fact]
    public async Task AFreshInstallShowsTheFlashCardsOnceAndSkipGoesHome()
    {
        // No preferences file, as on a fresh install; the first host writes its preferences into
        // this folder.
        string data = AppData(null);
        using (var first = new HostProcess(_phone.Server.Address, data))
        {
            var cards = await first.WaitFor("] Skip");
            Assert.Contains("Quick Access at the Theatre", cards);
            first.Tap("Skip");
            // Searching from the end of the card output means only output printed after Skip
            // counts.
            await first.WaitFor("tabs: *0 Home", cards.Length);
        }
        // The second launch reuses the same data, so the saved first-launch flag must keep the
        // cards away.
        using var second = new HostProcess(_phone.Server.Address, data);
        Assert.DoesNotContain("FlashCardsPage", await second.WaitFor("tabs: *0 Home"));
    }

    [Fact]
    public async Task SwipingToTheLastFlashCardShowsGotItWhichGoesHome()
    {
        using var host = new HostProcess(_phone.Server.Address, AppData(null));
        await host.WaitFor("carousel: item 1 of 4");
        // Three swipes take the carousel from card 1 to card 4, each waited for before the next
        // swipe.
        for (int card = 2; card <= 4; card++)
        {
            host.Tap("carousel:", "swipe");
            await host.WaitFor($"carousel: item {card} of 4");
        }

        host.Tap("button: Got It");
        await host.WaitFor("tabs: *0 Home");
    }

    // Helpers

    private static string Unique(string text) => $"{text} {Guid.NewGuid().ToString()[..6]}";

    /// <summary>
    /// Null stays null so that Push leaves the key out.
    /// </summary>
    private string Url(string path) => path == null ? null : _phone.Server.Address + path;

    /// <summary>
    /// Delivers a push to the app's messaging service, as Firebase does; null values are left out.
    /// </summary>
    private Task Push(params (string Key, string Value)[] data) => _app.Ui.Invoke(() =>
    {
        // Values are added under their keys, then the app's messaging service receives the built
        // message directly on the UI thread.
        var message = new Firebase.Messaging.RemoteMessage.Builder("test");
        foreach (var (key, value) in data.Where(d => d.Value != null))
            message.AddData(key, value);
        new Lanrovo.Mobile.Platforms.TalvabexFirebaseMessagingService().OnMessageReceived(message.Build());
        return true;
    });

    /// <summary>
    /// The unread count the notifications manager tells a listener.
    /// </summary>
    private Task<int> Unread() => _app.Ui.Invoke(() =>
    {
        // -1 unless the manager calls the listener while it is attached; the handler is removed on
        // the next line, so only a call made during the subscription itself can set the count.
        int count = -1;
        EventHandler<NotificationCounts> listen = (_, c) => count = c.UnviewedNotifications;
        NotificationsMgr.Instance.NotificationCountsChanged += listen;
        NotificationsMgr.Instance.NotificationCountsChanged -= listen;
        return count;
    });

    /// <summary>
    /// Waits until the Home page's notification icon shows the unread (or read) envelope.
    /// </summary>
    private async Task BellShows(bool unread)
    {
        string icon = null;
        // Polls up to 20 times every 100 ms, about 2 s, until the toolbar icon's file name starts
        // with the expected prefix.
        for (int i = 0; i < 20 && icon?.StartsWith(unread ? "email_unread" : "email_1") != true; i++)
        {
            await Task.Delay(100);
            // Null when the icon is not a file image, which fails the final check.
            icon = await _app.Ui.Invoke(() => (_phone.Phone.CurrentPage.ToolbarItems.First(t => t.AutomationId == "Notifications").IconImageSource as FileImageSource)?.File);
        }
        Assert.StartsWith(unread ? "email_unread" : "email_1", icon);
    }

    private Task<Color> Background() => _app.Ui.Invoke(() => _phone.Phone.CurrentPage.BackgroundColor);

    /// <summary>
    /// Taps the nth numbered element whose line holds the key (after tapping another first).
    /// </summary>
    private async Task<string> TapNth(string key, int nth, string first = null)
    {
        if (first != null)
            await _app.Tap(first);
        await _app.Show();
        // Rendering and tapping go through the same Screen inside one dispatcher call, so the page
        // cannot change between reading a number and tapping it.
        await _app.Ui.Invoke(() =>
        {
            var screen = new Screen(_phone.Phone);
            // Matches are in page order; ElementAt throws when fewer than nth + 1 lines hold the
            // key.
            var target = Regex.Matches(screen.Render(), @"\[(\d+)\]([^\n]*)").Where(m => m.Groups[2].Value.Contains(key)).ElementAt(nth);
            screen.Tap(int.Parse(target.Groups[1].Value));
            return true;
        });
        return await _app.Show();
    }

    /// <summary>
    /// Taps the last element of the given kind shown above the text (a list row, its swipe action).
    /// </summary>
    private async Task<string> TapBefore(string text, string kind)
    {
        await _app.Show();
        await _app.Ui.Invoke(() =>
        {
            var screen = new Screen(_phone.Phone);
            string page = screen.Render();
            // The page is cut at the first occurrence of the text, and the last match above it is
            // the nearest element of that kind. If a line "[12] tappable VerticalStackLayout" sits
            // just above the title, element 12 is tapped.
            var target = Regex.Matches(page[..page.IndexOf(text)], @"\[(\d+)\][^\n]*" + Regex.Escape(kind)).Last();
            screen.Tap(int.Parse(target.Groups[1].Value));
            return true;
        });
        return await _app.Show();
    }

    /// <summary>
    /// A new member (made through the customer API) signs in on the Sign In page.
    /// </summary>
    private async Task SignUp()
    {
        string email = Unique("member").Replace(" ", "") + "@example.com";
        await _app.Ui.Invoke(() => ServiceHelper.GetService<ICustomerClient>().CreateAsync("Pat", "Nine", email, "secret123", null, "60601"));
        // Any member still signed in is signed out, so the More tab shows Sign In.
        await SignOut();
        await _app.Home(4);
        await _app.WaitFor("#SignIn button");
        await _app.Tap("SignIn");
        await _app.WaitFor("#emailAddressEntry");
        await _app.Type("emailAddressEntry", email);
        await _app.Type("passwordEntry", "secret123");
        // Sign In is tapped only if the sign-in page is still shown after typing.
        if ((await _app.Show()).Contains("(SignInPage)"))
            await _app.Tap("button: Sign In");
        await _app.WaitFor("#YourAccount button");
        await _app.Home();
    }

    private async Task SignOut()
    {
        // Home first, so the logout happens with no pages open over the tabs.
        await _app.Home();
        await _app.Ui.Invoke(() => { Account.Instance.Logout(true); return true; });
    }

    /// <summary>
    /// The signed-in member buys a ticket for tomorrow's first show and has it refunded as store
    /// credit, on the web checkout and refund pages.
    /// </summary>
    private async Task RefundedAsStoreCredit()
    {
        var token = Lanrovo.Web.Umbraco.Mobile.ApiClients.AuthenticatedServiceClient.Token;
        // Tomorrow's showtimes at theater 1; the first showtime of the first movie and print type
        // is bought.
        var shows = (await _app.Ui.Invoke(() => ServiceHelper.GetService<ITheaterClient>().TheaterShowTimes(1, DateTime.Today.AddDays(1)))).Data;
        int show = shows.ShowtimesByMovieIds[0].ShowtimesByPrintType[0].Showtimes[0].Id;
        string who = $"CustomerId={token.Customer.Id}&Token={Uri.EscapeDataString(token.Token)}";
        // Redirects are not followed, so the purchase's Location header, which holds the
        // confirmation number, can be read.
        using var web = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var bought = await web.PostAsync($"{_phone.Server.Address}/TicketSeatMap/Mobile?ShowtimeId={show}&{who}",
            new FormUrlEncodedContent(new Dictionary<string, string> { ["email"] = token.Customer.Email, ["q111"] = "1", ["card"] = "4111111111111111" }));
        string cnum = Regex.Match(bought.Headers.Location.ToString(), @"cnum=(\d+)").Groups[1].Value;
        // The refund is asked for as store credit rather than back to the card.
        await web.PostAsync($"{_phone.Server.Address}/Refund?ConfirmationNumber={cnum}&{who}", new FormUrlEncodedContent(new Dictionary<string, string> { ["to"] = "credit" }));
    }

    /// <summary>
    /// The served settings, with the terms now changed after the member accepted them.
    /// </summary>
    private Task TermsChangedNow(ConfigSettings served) => _app.Ui.Invoke(() =>
    {
        // New setting objects, so changing the date leaves the served copy unchanged for the
        // finally block to restore.
        var changed = new ConfigSettings { Settings = served.Settings.Select(s => new ConfigSetting { Name = s.Name, Value = s.Value }).ToList() };
        // "o" writes the round-trip ISO 8601 form of the current UTC time.
        changed.Settings.First(s => s.Name == "AppTermsConditionsLastModified").Value = DateTime.UtcNow.ToString("o");
        MobileApp.Instance.Settings.Update(changed);
        return true;
    });

    /// <summary>
    /// The app goes to the background and comes back, as the phone's lifecycle raises it.
    /// </summary>
    private Task Resume() => _app.Ui.Invoke(() =>
    {
        // The window receives the lifecycle calls in the order the phone raises them: away,
        // stopped, then back and active.
        var window = (IWindow)_phone.Phone.Window;
        window.Deactivated();
        window.Stopped();
        window.Resumed();
        window.Activated();
        return true;
    });

    /// <summary>
    /// The rating manager with fresh counts and the given number of launches of this version.
    /// </summary>
    private Task<IRatingMgr> Rating(int launches) => _app.Ui.Invoke(() =>
    {
        var rating = ServiceHelper.GetService<IRatingMgr>();
        // Counts are cleared first, so the launches below are the only ones recorded.
        rating.ResetData();
        for (int i = 0; i < launches; i++)
            rating.AppLaunched();
        return rating;
    });

    /// <summary>
    /// A completed purchase, as the confirmation page reports it (the prompt, if any, stays open).
    /// </summary>
    private async Task Purchase(IRatingMgr rating)
    {
        // Not awaited: the task is left running while the prompt stays open, and the fixed 2.5 s
        // delay gives the prompt time to appear before the page is checked.
        await _app.Ui.Invoke(() => { _ = rating.PurchaseComplete(); return true; });
        await Task.Delay(2500);
    }

    /// <summary>
    /// By default the first launch is marked done; null writes no file, as on a fresh install.
    /// </summary>
    private static string AppData(string preferences = "{\"/FirstLaunch\":\"False\"}")
    {
        string data = Directory.CreateTempSubdirectory("lanrovo-info-").FullName;
        if (preferences != null)
            File.WriteAllText(Path.Combine(data, "preferences.json"), preferences);
        return data;
    }

    /// <summary>
    /// The API server stand-in with one setting of its sample data changed.
    /// </summary>
    private sealed class Server : IDisposable
    {
        private readonly Process _process;
        public string Address { get; }

        public Server(string setting, string value)
        {
            var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
            // Five folders up from the test output is the folder holding the stubs; the server is
            // taken from the same configuration folder as the tests.
            string bin = Path.Combine(output.Parent.Parent.Parent.Parent.Parent.FullName, "stubs", "ApiServer", "bin", output.Parent.Name, "net10.0");
            var sample = JsonNode.Parse(File.ReadAllText(Path.Combine(bin, "sample-data.json")));
            // The named setting must exist in the sample data; First throws otherwise.
            sample["Settings"].AsArray().First(s => (string)s["Name"] == setting)["Value"] = value;
            string file = Path.Combine(Directory.CreateTempSubdirectory("lanrovo-data-").FullName, "data.json");
            File.WriteAllText(file, sample.ToJsonString());
            // Port 0 lets the system choose a free port, which the server prints once it listens.
            _process = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(bin, "Lanrovo.ApiServer.dll")}\" --port 0 --data \"{file}\"")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            });
            // Output is read line by line until the listening address appears or the output ends,
            // which leaves Address null.
            for (string line; Address == null && (line = _process.StandardOutput.ReadLine()) != null;)
                Address = Regex.Match(line, @"listening on (http://127\.0\.0\.1:\d+)") is { Success: true } m ? m.Groups[1].Value : null;
            Assert.NotNull(Address);
            // The rest of the output is drained in the background, so the server is not held up by
            // an unread pipe.
            _ = _process.StandardOutput.ReadToEndAsync();
        }

        public void Dispose()
        {
            // Kills the server with any child processes and waits, so the port and files are
            // released before the next test.
            _process.Kill(true);
            _process.WaitForExit();
        }
    }
}
