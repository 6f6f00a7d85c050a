/*
 * Drives the running app through its hidden test screens using the Driver and Phone shared by the
 * PhoneFixture, and asserts on the screen text that each Tap, WaitFor, Answer or Show returns.
 * Every test reaches its screen through OpenTestEnvironment, OpenTesting or OpenRatingManager,
 * each of which starts from Home. Every test also ends by going Home, so the next one starts from
 * a known screen. Tests that change app state (environment, sign-in, stored files, rating
 * counters) put it back afterwards, several of them in finally blocks. Screen text is parsed with
 * plain string searches and regular expressions, and a few checks read control state on the UI
 * thread through Ui.Invoke.
 */
using System.IO.IsolatedStorage;
using System.Text.RegularExpressions;
using Lanrovo.Mobile;
using Lanrovo.Mobile.Common.Interfaces;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Plugin.Maui.AppRating;
using SkiaSharp.Extended.UI.Controls;

namespace Lanrovo.Host.Tests;

/// <summary>
/// The in-app test screens. Nothing in the app opens them from a normal start (the test
/// environment page comes up before start-up only in its makers' builds), so each test opens it as
/// the host's testenv command does and goes on from there as its makers would.
/// </summary>
[Collection("Phone")]
public class TestScreensTests
{
    /// <summary>
    /// Expected dates are formatted with a fixed culture, so the strings compared with the rating
    /// page do not depend on the test machine's culture settings.
    /// </summary>
    private static readonly System.Globalization.CultureInfo UsEnglish = new("en-US");
    /// <summary>
    /// The driver taps, waits and runs code on the UI thread. The Phone gives direct access to the
    /// current page, for looking up controls by name.
    /// </summary>
    private readonly Driver _app;
    private readonly Phone _phone;

    /// <summary>
    /// xUnit passes the one shared PhoneFixture of the Phone collection, so all tests here drive
    /// the same app instance and run one at a time.
    /// </summary>
    public TestScreensTests(PhoneFixture phone)
    {
        _app = phone.App;
        _phone = phone.Phone;
    }

    [Fact]
    public async Task ChoosingAnEnvironmentRestartsTheAppAgainstIt()
    {
        await OpenTestEnvironment();
        try
        {
            // The environment is read on the UI thread right after picking and again once the
            // restarted app reaches home, so both the switch and its survival through start-up are
            // checked.
            await PickEnvironment("QA 1");
            Assert.Equal("QA 1", await _app.Ui.Invoke(() => MobileApp.Instance.AppEnvironment.Name));

            // After the restart the flash cards page may come up before home. WaitFor returns
            // whichever of the two appears first, and Skip moves past the cards.
            if ((await _app.WaitFor("(HomePage)", "(FlashCardsPage)")).Contains("(FlashCardsPage)"))
                await _app.Tap("Skip");
            Assert.Contains("Featured Movies", await _app.WaitFor("Featured Movies"));
            Assert.Equal("QA 1", await _app.Ui.Invoke(() => MobileApp.Instance.AppEnvironment.Name));

            // A test environment offers the file browser and trace files on the About page.
            await _app.Tab(4);
            // Tap returns the About screen's text. The trace-file option is checked in it only
            // after Isolated Files is seen on screen.
            var about = await _app.Tap("About");
            Assert.Contains("Isolated Files", await _app.WaitFor("Isolated Files"));
            Assert.Contains("Enable Trace Files", about);
        }
        finally
        {
            // As App.SetMainPage does at every start.
            await _app.Ui.Invoke(() => MobileApp.Instance.AppEnvironment = AppEnvironments.ProductionRelease);
            await _app.Home();
        }
    }

    [Fact]
    public async Task CustomUrlsAreNotImplemented()
    {
        // The environment page is where the Custom Urls entry lives.
        await OpenTestEnvironment();

        var page = await _app.Tap("Custom Urls");

        Assert.Contains("!! alert: Not implemented - This feature has not been implemented yet.", page);
        // Answering ok dismisses the not-implemented alert, and the returned screen must be the
        // environment page again.
        Assert.Contains("(TestEnvironmentPage)", await _app.Answer("ok"));
        await _app.Home();
    }

    [Fact]
    public async Task FilesAreListedOpenedAndDeleted()
    {
        // The files are made through the app's own IFileHandler, so they are stored where the file
        // manager lists them.
        var files = ServiceHelper.GetService<IFileHandler>();
        files.CreateDirectory("p14/inner");
        files.WriteAllText("p14/inner", "note.txt", "hello from the test screens");
        try
        {
            await OpenTestEnvironment();
            await _app.Tap("Isolated Files");
            // The wait is for the new folder's name. The assert checks that the app's existing
            // data folder is listed beside it.
            Assert.Contains("data", await _app.WaitFor("p14"));

            // A folder inside a folder lists its own files.
            await TapRow("p14");
            await TapRow("inner");
            // Opening a file shows the text viewer, with the directory path and the file's
            // contents.
            var viewer = await TapRow("note.txt");
            Assert.Contains("== note.txt (TestTextFileViewerPage)", viewer);
            Assert.Contains("Directory: p14/inner", viewer);
            Assert.Contains("hello from the test screens", viewer);

            await _app.Back();
                // Swiping Delete asks for confirmation first. Answer(null) declines it, so the row
                // stays in the list and the file stays on disk.
                Assert.Contains("!! alert: Delete - Delete file note.txt? [ok: Ok | cancel: Cancel]", await TapRow("note.txt", "swipe: Delete"));
            Assert.Contains("note.txt", await _app.Answer(null));
            Assert.True(files.FileExists("p14/inner", "note.txt"));

            // This time the confirmation is answered ok, so the row disappears and the file is
            // removed from storage.
            await TapRow("note.txt", "swipe: Delete");
            Assert.DoesNotContain("note.txt", await _app.Answer("ok"));
            Assert.False(files.FileExists("p14/inner", "note.txt"));
        }
        finally
        {
            await _app.Home();
            // Cleanup goes straight to isolated storage. It deletes the file if it is still there,
            // then the inner folder before its parent, because DeleteDirectory throws on a
            // directory that is not empty.
            using var store = IsolatedStorageFile.GetUserStoreForApplication();
            if (store.FileExists("p14/inner/note.txt"))
                store.DeleteFile("p14/inner/note.txt");
            store.DeleteDirectory("p14/inner");
            store.DeleteDirectory("p14");
        }
    }

    [Fact]
    public async Task AFolderIsNotDeleted()
    {
        await OpenTestEnvironment();
        await _app.Tap("Isolated Files");
        await _app.WaitFor("data");

        // Swiping Delete on a folder raises no confirmation and removes nothing: the row stays and
        // the directory still exists.
        var page = await TapRow("data", "swipe: Delete");

        Assert.DoesNotContain("!! alert", page);
        Assert.Contains("data", page);
        Assert.True(ServiceHelper.GetService<IFileHandler>().DirectoryExists("data"));
        await _app.Home();
    }

    [Fact]
    public async Task TheRatingManagerAsksOnceAfterEnoughLaunchesAndRedemptions()
    {
        await OpenRatingManager();
        // Reset Data zeroes the counters. The date check shows that no stored date is printed as
        // DateTime's default value.
        var page = await _app.Tap("Reset Data");
        Assert.Equal("0", Value(page, "Launches"));
        Assert.DoesNotContain("1/1/0001", page);

        // Two launches and one redemption are enough for the prompt. Waiting for the NoThanks
        // button confirms that it appeared.
        await _app.Tap("Trigger App Launched");
        await _app.Tap("Trigger App Launched");
        await _app.Tap("Trigger Redemption Complete");
        await _app.WaitFor("#NoThanks");
        page = await _app.Tap("NoThanks");

        Assert.Contains("(TestRatingMgrPage)", page);
        Assert.Equal("1", Value(page, "Redemptions"));
        // Declining still records today as the last rating date and sets the next one 90 days
        // later.
        Assert.Equal(DateTime.Today.ToString("d", UsEnglish), Value(page, "Last Rating Date"));
        Assert.Equal(DateTime.Today.AddDays(90).ToString("d", UsEnglish), Value(page, "Next Rating Date"));

        // Within 90 days of the last prompt nobody is asked again.
        page = await TriggerAndWait("Trigger Redemption Complete");
        // Even after waiting out the prompt delay, no popup host appears in the screen text, while
        // the redemption is still counted.
        Assert.DoesNotContain("(PopupHost", page);
        Assert.Equal("2", Value(page, "Redemptions"));

        // Reset again so later rating tests start from zero counters.
        await _app.Tap("Reset Data");
        await _app.Home();
    }

    /// <summary>
    /// Each row gives the trigger, the number of launches, the total number of times the trigger
    /// fires, and whether the prompt is expected. Redemptions ask at two launches and one
    /// redemption; purchases ask at two launches and two purchases.
    /// </summary>
    [Theory]
    [InlineData("Trigger Redemption Complete", 1, 1, false)]
    [InlineData("Trigger Redemption Complete", 2, 1, true)]
    [InlineData("Trigger Purchase Complete", 2, 1, false)]
    [InlineData("Trigger Purchase Complete", 1, 2, false)]
    [InlineData("Trigger Purchase Complete", 2, 2, true)]
    public async Task TheRatingManagerAsksOnlyWhenTheCountsAreReached(string trigger, int launches, int times, bool asks)
    {
        await OpenRatingManager();
        await _app.Tap("Reset Data");
        for (int i = 0; i < launches; i++)
            await _app.Tap("Trigger App Launched");
        // The loop starts at 1, so the trigger fires times-1 times here and the last time in
        // TriggerAndWait. For example, times = 2 gives one tap here and one more there.
        for (int i = 1; i < times; i++)
            await _app.Tap(trigger);

        var page = await TriggerAndWait(trigger);

        Assert.Equal(asks, page.Contains("Enjoying the Lanrovo app?"));
        if (asks)
        {
            // Rating now sends the person to the store page of this app.
            int before = AppRating.Default.Requests.Count;
            page = await _app.Tap("RateNow");
            Assert.Equal(before + 1, AppRating.Default.Requests.Count);
            Assert.Equal(DateTime.Today.ToString("d", UsEnglish), Value(page, "Last Rating Date"));
        }
        await _app.Tap("Reset Data");
        await _app.Home();
    }

    /// <summary>
    /// A null typed value means there is no text to enter. A null answer means there is nothing to
    /// answer, as for the plain alert.
    /// </summary>
    [Theory]
    [InlineData("Test Alert", null, null, "!! alert: Alert - This is a test alert.")]
    [InlineData("Test Secure input", "hunter22", "OK", "!! alert: Secure Input - You entered 8 characters.")]
    [InlineData("Test Secure input", "hunter22", "Cancel", "!! alert: Secure Input - Secure input was cancelled.")]
    [InlineData("Test Confirm", null, "ok", "!! alert: Confirm - You answered Yes.")]
    [InlineData("Test Confirm", null, "cancel", "!! alert: Confirm - You answered No.")]
    public async Task TheUserInteractionServiceReportsTheAnswer(string button, string typed, string answer, string shown)
    {
        await OpenTesting("Test UserInteraction Service Page");

        await _app.Tap(button);
        if (typed != null)
        {
            // The secure input screen has a field named Secret. Tapping OK or Cancel after typing
            // decides which result alert follows.
            await _app.Type("Secret", typed);
            await _app.Tap(answer);
        }
        else if (answer != null)
        {
            await _app.WaitFor("!! alert: Confirm - Do you want to continue? [ok: Yes | cancel: No]");
            // Answer takes ok for the ok button and null for the other one, so the cancel row is
            // mapped to null.
            await _app.Answer(answer == "ok" ? "ok" : null);
        }

        Assert.Contains(shown, await _app.WaitFor(shown));
        // The result alert is dismissed before going home.
        await _app.Answer("ok");
        await _app.Home();
    }

    [Theory]
    [InlineData("URL Segment = now-playing", "(MoviesPage)")]
    [InlineData("URL Segment = lanrovo-xd", "(MoviesPage)")]
    [InlineData("Go to Email Subscriptions", "(SignInPage)")]
    public async Task AUnifiedUrlGoesToItsPage(string row, string page)
    {
        await OpenTesting("Test TalvabexUnifiedUrlNavFacade");
        // Waiting for one listed row makes sure the list is drawn before any row is tapped.
        await _app.WaitFor("URL Segment = coming-soon");

        // URL segment entries are list rows and go through TapRow. The email subscriptions entry
        // is a button, tapped by its text.
        if (row.StartsWith("URL"))
            await TapRow(row);
        else
            await _app.Tap(row);

        var shown = await _app.WaitFor(page);
        if (page == "(MoviesPage)")
            Assert.Matches(@"tabs: 0 Home \(\S+\) \| \*1 Movies", shown);
        await _app.Home();
    }

    [Fact]
    public async Task ABadPageNameLeavesTheTestingPageUp()
    {
        // The test home view model has no page registered, as the button's name says.
        await OpenTesting("Test Bad Page Name");
        // The page is meant to stay put, so there is nothing to wait for. The test sleeps a
        // second, then checks that neither navigation nor an alert happened.
        await Task.Delay(1000);

        var page = await _app.Show();
        Assert.Contains("(TestingPage)", page);
        Assert.DoesNotContain("!! alert", page);
        await _app.Home();
    }

    /// <summary>
    /// Each row names a button on the testing page and a piece of text its page shows once it is
    /// open.
    /// </summary>
    [Theory]
    [InlineData("Test Talvabex WebView", "web: http://localhost:5271")]
    [InlineData("Test Map View", "Toggle Map Layout")]
    [InlineData("Test Aldevik SDK View", "Display Aldevik Ad View")]
    [InlineData("Test Movie Detail View", "carousel: item 1 of 3")]
    [InlineData("Test MC Sign Up Confirmation Page", "Welcome to Movie Club!")]
    [InlineData("Test Buy Tickets Confirmation", "Iron Meridian")]
    [InlineData("Test Top Toast Popup", "how the word wrapping is working")]
    [InlineData("Test LongPress Page", "Long Press Box Below to test")]
    [InlineData("Test Movies Page", "Iron Meridian")]
    public async Task EachTestPageOpens(string button, string shown)
    {
        await OpenTesting(button);

        Assert.Contains(shown, await _app.WaitFor(shown));
        await _app.Home();
    }

    [Fact]
    public async Task TheSignUpConfirmationPageShowsTheTestersMovieClubOrder()
    {
        // The confirmation page shows the signed-in tester's email. The finally block logs out on
        // the UI thread so later tests start signed out.
        await _app.SignIn("tester@mail.example");
        try
        {
            await OpenTesting("Test MC Sign Up Confirmation Page");
            await _app.WaitFor("A confirmation has been sent to tester@mail.example.");
            // The label and the price may be separated by spaces or a line break in the screen
            // text, hence the \s+.
            Assert.Matches(@"Total\s+\$9\.99", await _app.Show());
        }
        finally
        {
            await _app.Ui.Invoke(() => { Account.Instance.Logout(true); return true; });
            await _app.Home();
        }
    }

    [Fact]
    public async Task TheLottiePageSwitchesBanners()
    {
        await OpenTesting("Test Lottie Page");
        // Banner reads the animation file set on the Lottie view, not the screen text.
        Assert.Equal("Banners/black_lanrovo.json", await Banner());

        await _app.Tap("MovieFanBanner");

        Assert.Equal("Banners/movie_fan.json", await Banner());
        await _app.Home();
    }

    [Fact]
    public async Task TheMapPageDrawsItsMapWhenShown()
    {
        await OpenTesting("Test Map View");

        await _app.Tap("Toggle Map Layout");

        // The map is checked through the control tree: the Map children of MapsLayout and their
        // pin labels, read on the UI thread.
        var pins = await _app.Ui.Invoke(() => _phone.CurrentPage.FindByName<VerticalStackLayout>("MapsLayout").Children
            .OfType<Microsoft.Maui.Controls.Maps.Map>().SelectMany(m => m.Pins).Select(p => p.Label).ToList());
        Assert.Contains("Lanrovo HQ", pins);
        await _app.Home();
    }

    [Fact]
    public async Task TheTheaterPageSellsShowtimesUntilTheCutoff()
    {
        // The theatres tab shows the chosen theatre's page once one is chosen.
        if ((await _app.Home(2)).Contains("#NearbyZipCode"))
        {
            // When the theatres tab still shows the zip search, a theatre is chosen by searching a
            // zip code and tapping the result.
            await _app.Type("NearbyZipCode", "60601");
            await _app.Tap("NearbySearchByZipCode");
            await _app.WaitFor("Lanrovo Lakeshore 14");
            await _app.Tap("button: Lanrovo Lakeshore 14");
        }

        await OpenTesting("Test Theater Page");
        var page = await _app.WaitFor("Theater Name = Lanrovo");

        // The page prints its cutoff minutes and one sellable flag per sample entry.
        int cutoff = int.Parse(Regex.Match(page, @"Cut Off Mins = (\d+)").Groups[1].Value);
        var sellable = Regex.Matches(page, @"Is movie sellable = (\w+)").Select(m => bool.Parse(m.Groups[1].Value));
        // Each value v in the list must be sellable exactly when v + cutoff + 1 > 0. For example,
        // a cutoff of 15 gives false for -60 and -30, and true for the rest.
        Assert.Equal(new[] { -60, -30, -10, 0, 30, 60 }.Select(offset => offset + cutoff + 1 > 0), sellable);
        await _app.Home();
    }

    [Fact]
    public async Task TheFileManagersHeaderNamesTheFolderAndTogglesTheSort()
    {
        await OpenTestEnvironment();
        await _app.Tap("Isolated Files");
        var page = await _app.WaitFor("(TestFileManagerPage)");
        // The header row shows Root for the top folder.
        Assert.Matches(@"\] tappable HorizontalStackLayout\s+Root\n", page);
        var names = Names(page);

        // Tapping the header flips the sort, so the second listing must be the first one reversed.
        names.Reverse();
        Assert.Equal(names, Names(await _app.Tap("tappable HorizontalStackLayout")));
        await _app.Home();

        // Collects the name after each tappable row, in screen order.
        static List<string> Names(string page) => Regex.Matches(page, @"tappable VerticalStackLayout\s+(\S+)").Select(m => m.Groups[1].Value).ToList();
    }

    /// <summary>
    /// Starts from Home and opens the test environment page on the UI thread, then returns the page
    /// text once it appears.
    /// </summary>
    private async Task<string> OpenTestEnvironment()
    {
        await _app.Home();
        await _app.Ui.Invoke(_phone.OpenTestEnvironment);
        return await _app.WaitFor("(TestEnvironmentPage)");
    }

    /// <summary>
    /// Every testing-page button is reached through the environment page's Testing entry. Waiting
    /// for whatever the button opens is left to the caller.
    /// </summary>
    private async Task OpenTesting(string button)
    {
        await OpenTestEnvironment();
        await _app.Tap("Testing");
        await _app.WaitFor("(TestingPage)");
        await _app.Tap(button);
    }

    private async Task OpenRatingManager()
    {
        await OpenTesting("Test Rating Manager Page");
        await _app.WaitFor("(TestRatingMgrPage)");
    }

    // The rating prompt comes two seconds after the event that earns it.
    private async Task<string> TriggerAndWait(string trigger)
    {
        await _app.Tap(trigger);
        // Three seconds is one more than the prompt delay, so a prompt that is missing is not just
        // a late one.
        await Task.Delay(3000);
        return await _app.Show();
    }

    /// <summary>
    /// Returns the line after the one whose trimmed text equals the label. That suits pages that
    /// print a label and its value on consecutive lines.
    /// </summary>
    private static string Value(string page, string label)
    {
        var lines = page.Split('\n').Select(l => l.Trim()).ToList();
        return lines[lines.IndexOf(label) + 1];
    }

    /// <summary>
    /// Reads the file name from the Lottie view's source, which the test expects to be a file
    /// source.
    /// </summary>
    private Task<string> Banner() => _app.Ui.Invoke(() =>
        ((SKFileLottieImageSource)_phone.CurrentPage.FindByName<SKLottieView>("LottieView").Source).File);

    /// <summary>
    /// Picks an environment from the list. The host numbers list rows only when they hold a
    /// tappable view (reported), so the row is tapped here as the host taps rows.
    /// </summary>
    private Task PickEnvironment(string name) => _app.Ui.Invoke(() =>
    {
        var list = _phone.CurrentPage.FindByName<ListView>("EnvironmentsListView");
        var items = list.ItemsSource.Cast<AppEnvironment>().ToList();
        // The index is looked up by environment name in ItemsSource, which follows row order.
        // NotifyRowTapped then raises the same tap a user's touch would.
        list.NotifyRowTapped(items.FindIndex(e => e.Name == name), null);
        return true;
    });

    /// <summary>
    /// Taps the row showing text, or one of its swipe actions: the last numbered target of that
    /// kind above the text.
    /// </summary>
    private async Task<string> TapRow(string text, string target = "tappable")
    {
        // Screen renders the current page as numbered text. Rendering and tapping happen in one
        // UI-thread call, so the numbers are still valid when the tap is made.
        var screen = new Screen(_phone);
        await _app.Ui.Invoke(() =>
        {
            var lines = screen.Render().Split('\n');
            // The row is the first line whose trimmed text equals text exactly.
            int at = Array.FindIndex(lines, l => l.Trim() == text);
            // The target is the last line before that row containing "] " plus the target kind.
            // For example, "[7] tappable ..." gives 7.
            var line = lines.Take(at).Last(l => l.Contains("] " + target));
            screen.Tap(int.Parse(Regex.Match(line, @"\[(\d+)\]").Groups[1].Value));
            return true;
        });
        // Returns the screen after the tap for the caller to check.
        return await _app.Show();
    }
}
