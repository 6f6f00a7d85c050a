/*
 * Drives a simulated phone running the mobile app through its browsing features and checks what
 * the rendered screen text, the app's singletons and the fake device report. Each test talks to
 * the app through the shared phone fixture's driver, which reads the screen as text, taps, types
 * and waits. Small helpers at the bottom build the common paths: SearchTheatres opens the ZIP
 * list, PickTheatre goes on from it to a theatre's home, SignUp registers a fresh member, and
 * Until and WaitAll poll for a state. The tests share one app instance, so state such as the
 * picked theatre, sort order, filters, sign-in and server address carries from one test to the
 * next. Many tests therefore put it back in a finally block.
 */
using System.Text.RegularExpressions;
using Lanrovo.Mobile;
using Microsoft.Extensions.DependencyInjection;
using Plugin.Maui.CalendarStore;

namespace Lanrovo.Host.Tests;

/// <summary>
/// Browsing: the home tab, theatres near a ZIP code, a theatre's home with its details,
/// amenities, bulletins and showtimes, movies and their sort and filter, a movie's detail, trailers,
/// the watch list, search, adding a showtime to the calendar and sharing showtimes.
/// </summary>
[Collection("Phone")]
public class BrowseTests
{
    private readonly PhoneFixture _phone;
    /// <summary>
    /// The driver every test uses to read the screen and act on it.
    /// </summary>
    private readonly Driver _app;
    /// <summary>
    /// Renders the phone's current page into tappable targets. SignUp and the arrow test read those
    /// targets directly.
    /// </summary>
    private readonly Screen _screen;

    /// <summary>
    /// xUnit passes in the shared fixture, so each test class instance wraps the same phone and
    /// app.
    /// </summary>
    public BrowseTests(PhoneFixture phone)
    {
        _phone = phone;
        _app = phone.App;
        _screen = new Screen(phone.Phone);
    }

    [Fact]
    public async Task HomeTabShowsItsPanels()
    {
        var home = await _app.Home();

        // The featured panel fills in after the tab appears, so the page is read again once its
        // heading is there.
        await _app.WaitFor("Featured Movies");
        home = await _app.Show();
        Assert.Contains("#HomeLocationEnterZipCode", home);
        Assert.Contains("Featured Rewards", home);
        // Which movies are featured follows the picked theatre.
        var featured = home[home.IndexOf("Featured Movies")..];
        // Passes if any one of the names occurs after the heading, so the test holds for whichever
        // theatre is picked.
        Assert.Contains(new[] { "Iron Meridian", "The Long Harbor", "Starfall Academy", "Rocket Raccoons", "Quiet Fields" }, featured.Contains);
    }

    [Theory]
    [InlineData("60201", new[] { "Lanrovo Evanston 12", "Lanrovo Lakeshore 14", "Lanrovo Oak Park 8" })]
    [InlineData("60601", new[] { "Lanrovo Lakeshore 14", "Lanrovo Oak Park 8", "Lanrovo Evanston 12" })]
    [InlineData("75201", new[] { "Lanrovo Dallas North 16" })]
    public async Task TheatresNearAZipCodeComeNearestFirst(string zip, string[] nearestFirst)
    {
        var page = await SearchTheatres(zip);

        // Only the text from the results heading on is searched, so theatre names shown elsewhere
        // on the page are not counted.
        var list = page[page.IndexOf($"Theatres Near {zip}")..];
        // The trailing newline stops a name from matching a longer name that begins with it. A
        // missing theatre gives -1, which the next assert rejects.
        var positions = nearestFirst.Select(name => list.IndexOf("button: " + name + "\n")).ToList();
        Assert.DoesNotContain(-1, positions);
        // The positions must already be ascending. For example [10, 40, 70] passes, while [40, 10,
        // 70] fails because the second theatre is listed first.
        Assert.Equal(positions.OrderBy(p => p), positions);
        // Each listed theatre carries one Favorite button, so this count rules out theatres beyond
        // the expected ones.
        Assert.Equal(nearestFirst.Length, Regex.Matches(list, @"button: Favorite ").Count);
    }

    [Fact]
    public async Task AnUnknownZipCodeSaysNoTheatresAndDropsTheLastList()
    {
        // A successful search runs first so the test can show that the failed one clears the
        // earlier results.
        await SearchTheatres("60201");
        var page = await SearchTheatres("99999");

        Assert.Contains("No theatres found near 99999", page);
        Assert.DoesNotContain("Lanrovo Evanston 12", page);
    }

    [Fact]
    public async Task PickingATheatreFromHomeOpensItsTheatreTab()
    {
        // Picks whichever theatre is not selected now, so the tap really changes the selection.
        var (zip, name) = OtherTheatre();
        await _app.Home();
        await _app.WaitFor("#NearbyZipCode");
        await _app.Type("NearbyZipCode", zip);
        await _app.Tap("NearbySearchByZipCode");
        await _app.WaitFor($"Theatres Near {zip}");
        await _app.Tap(name);

        // The tab bar marker, page name, theatre name and Change Theatre link must all be present
        // together within the polling window.
        var page = await WaitAll("| *2 Theatre (", "(TheaterHomePage)", name, "Change Theatre");
        Assert.Contains("Showtimes", page);
    }

    [Fact]
    public async Task APickedTheatreIsChangedOnceAndItsHomeLoadsOnce()
    {
        var (zip, name) = OtherTheatre();
        int changes = 0;
        // The handler counts every SelectedTheaterChanged event raised on the app singleton while
        // the pick runs.
        SelectedTheaterChangedHandler count = (s, e) => changes++;
        MobileApp.Instance.SelectedTheaterChanged += count;
        try
        {
            await PickTheatre(zip, name);
            // Waits a further three seconds so any repeated change event or reload has time to
            // arrive before the count is checked.
            await Task.Delay(3000);
        }
        finally
        {
            // Unsubscribes even on failure, so the counter does not stay attached to the singleton
            // for later tests.
            MobileApp.Instance.SelectedTheaterChanged -= count;
        }

        Assert.Equal(1, changes);
        Assert.Equal(name, MobileApp.Instance.SelectedTheater.Name);
    }

    [Fact]
    public async Task ATheatresHomeShowsItsDetailsAmenitiesAndBulletins()
    {
        // As on a fresh install: the Oak Park bulletin has not been seen.
        await _app.Ui.Invoke(() => { MobileApp.Instance.UpdateBulletinTracking(new BulletinTracking { Id = 3, LastPublishedDate = DateTime.MinValue }); return true; });
        // The bulletin appears because the tracking record was reset just before this call.
        var page = await PickTheatre("60302", "Lanrovo Oak Park 8");
        Assert.Contains("Classic neighborhood theater.", page);
        Assert.Contains("The Lake St garage is closed; use the Marion St lot.", await _app.WaitFor("Parking"));

        // Dismissing the bulletin must hide it now. Picking another theatre and coming back then
        // shows that the dismissal is remembered.
        await _app.Tap("✕");
        Assert.DoesNotContain("Marion St lot", await _app.Show());
        page = await PickTheatre("60201", "Lanrovo Evanston 12");
        await PickTheatre("60302", "Lanrovo Oak Park 8");
        Assert.DoesNotContain("Marion St lot", await _app.Show());

        page = await PickTheatre("60201", "Lanrovo Evanston 12");
        Assert.Contains("Amenities at Lanrovo Evanston 12", page);
        // Opens the amenity popup from the control beside its label, then closes it with Got It
        // before moving on.
        await _app.TapNear("D-BOX", after: false);
        Assert.Contains("Motion seats.", await _app.WaitFor("(TheaterAmenitiesPopupPage)"));
        await _app.Tap("Got It");
        // Tapping near the theatre's description expands its info block, which reveals the phone
        // number.
        await _app.TapNear("Downtown Evanston.", after: true);
        Assert.Contains("847-555-0102", await _app.WaitFor("847-555-0102"));
    }

    [Fact]
    public async Task ATheatresShowtimesFollowTheDateAndShowTheirPrintType()
    {
        var page = await PickTheatre("60601", "Lanrovo Lakeshore 14");
        // Only the list after the date tabs is checked, so a title shown in another panel cannot
        // make the test fail.
        Assert.DoesNotContain("Starfall Academy", page[page.IndexOf("#6 tappable")..]);

        // Switches to a later date tab, on which this movie is scheduled.
        await _app.Tap(Driver.DateTab(5));
        page = await _app.WaitFor("Starfall Academy");
        Assert.Contains("Lanrovo XD", page[page.IndexOf("Starfall Academy")..]);
        await _app.TapNear("Lanrovo XD", after: false, from: "Starfall Academy");
        Assert.Contains("Wall-to-wall screen.", await _app.WaitFor("(PrintTypePopupPage)"));
        await _app.Tap("Got It");

        // The sort order persists in the shared app. The finally block sets it back to by movie so
        // that later tests find the default.
        page = await _app.Tap("SortByTime");
        try
        {
            Assert.Contains("Sorted by time", page);
            Assert.Contains("7:30 PM", page[page.IndexOf("Starfall Academy")..]);
            // The time-sorted view must show no full numeric date followed by a time, such as a
            // day/month/year value and then an hour.
            Assert.DoesNotMatch(@"\d+/\d+/\d{4} \d", page);
        }
        finally
        {
            await _app.Tap("SortByMovie");
        }
    }

    [Fact]
    public async Task MoviesSortAlphabeticallyAndFilterByRating()
    {
        await _app.Home(1);
        await _app.WaitFor("Now Playing");
        // The control just after the locate marker opens the sort and filter page.
        await _app.TapNear("#LocateSearchNearMe", after: true);
        await _app.WaitFor("(SortFilterMoviesPage)");
        try
        {
            await _app.TapNear("Alphabetical", after: true);
            await _app.TapNear("PG-13", after: false);
            await _app.Tap("Apply");
            // Expected is the alphabetical order of just the two movies with that rating.
            var list = await Listed();
            Assert.Equal(new[] { "Quiet Fields", "The Long Harbor" }, list);

            // R and open caption together match no movie here.
            await _app.TapNear("#LocateSearchNearMe", after: true);
            // Tapping PG-13 again unticks it, leaving R and Open Caption as the only filters.
            await _app.TapNear("PG-13", after: false);
            // The newline stops this from matching another label that begins with R.
            await _app.TapNear("R\n", after: false);
            await _app.TapNear("Open Caption", after: false);
            Assert.Contains("for selected filters.", await _app.Tap("Apply"));
            Assert.Empty(await Listed());
        }
        finally
        {
            // If a failure left the sort page closed, it is reopened so that filters and sort can
            // be reset to Popular for the tests that follow.
            if (!(await _app.Show()).Contains("(SortFilterMoviesPage)"))
                await _app.TapNear("#LocateSearchNearMe", after: true);
            await _app.Tap("Clear Filters");
            await _app.TapNear("Popular", after: true);
            await _app.Tap("Apply");
        }
    }

    [Fact]
    public async Task AMoviesDetailShowsItsShowtimesNearbyAndFollowsAZipCode()
    {
        // Picking this theatre first sets the ZIP code the detail page starts from.
        await PickTheatre("60201", "Lanrovo Evanston 12");
        await _app.Home(1);
        await _app.Tap("button: The Long Harbor");
        var page = await WaitAll("(MovieDetailPage)", "Showtimes Near 60201", "Lanrovo Evanston 12");
        Assert.Contains("A lighthouse keeper finds a ship", page);

        // An unknown ZIP must show the no-theatres message before a known ZIP replaces the list.
        await _app.Type("LocateSearchZipCode", "99999");
        Assert.Contains("No theatres found near 99999", await _app.Tap("LocateSearchByZipCode"));
        await _app.Type("LocateSearchZipCode", "60601");
        await _app.Tap("LocateSearchByZipCode");
        page = await WaitAll("Showtimes Near 60601", "Lanrovo Lakeshore 14");

        // The theatre's "map" hands its place to the phone's maps.
        _phone.Phone.Device.Opened.Clear();
        await _app.TapNear("map", after: false, from: "Lanrovo Lakeshore 14");
        // The opened entry must hold the theatre's coordinates, with any number of extra decimals,
        // followed by its name.
        await Until(() => _phone.Phone.Device.Opened.Any(o => Regex.IsMatch(o, @"^map: 41\.884\d*,-87\.624\d* Lanrovo Lakeshore 14$")));
    }

    [Fact]
    public async Task ATrailerPlaysFromTheListAndFromTheDetailGallery()
    {
        var page = await _app.Home(1);
        page = await _app.WaitFor("Trailer The Long Harbor");
        // Only movies that have a trailer get a trailer button, and this movie has none.
        Assert.DoesNotContain("Trailer Quiet Fields", page);

        await _app.Tap("Trailer The Long Harbor");
        // The player page must show the movie's trailer address, both from the list and from the
        // detail gallery.
        Assert.Contains("https://video.lanrovo.example/101/trailer.mp4", await _app.WaitFor("(PlayYouTubeVideoPage)"));
        await _app.Home(1);
        await _app.Tap("button: The Long Harbor");
        await _app.WaitFor("A lighthouse keeper finds a ship");
        await _app.Tap("tappable CachedImage");
        Assert.Contains("https://video.lanrovo.example/101/trailer.mp4", await _app.WaitFor("(PlayYouTubeVideoPage)"));
    }

    [Fact]
    public async Task AMovieGoesOnAndOffTheWatchListAndAGuestsTapCountsOnceSignedIn()
    {
        await _app.Home(1);
        await _app.Tap("Watch List The Long Harbor");
        // A guest's watch list tap leads to sign-in instead of changing the list.
        await _app.WaitFor("(SignInPage)");

        // The guest's tap is carried out once the member has signed in.
        var email = await SignUp();
        try
        {
            // Polls until the pending tap has been applied to the account after registration.
            await Until(() => Lanrovo.Mobile.Account.Instance.IsMovieInWatchList(101));
            await _app.Home();
            Assert.Contains("Remove The Long Harbor", await _app.WaitFor("#SeeWatchList"));

            await _app.Tap("SeeWatchList");
            await _app.WaitFor("1 movie(s) you want to see");
            // The swipe action removes the only movie, and the count drops to zero.
            await _app.Tap("swipe: Remove");
            await _app.WaitFor("0 movie(s) you want to see");
            Assert.False(Lanrovo.Mobile.Account.Instance.IsMovieInWatchList(101));
            await _app.Home();
            // Polls for up to 25 × 200 ms, about five seconds, for the home panel to drop its
            // remove button.
            for (int i = 0; i < 25 && (await _app.Show()).Contains("Remove The Long Harbor"); i++)
                await Task.Delay(200);
            Assert.DoesNotContain("Remove The Long Harbor", await _app.Show());

            // Signing in again does not repeat that tap.
            await _app.SignOut();
            await _app.Home(4);
            await _app.Tap("SignIn");
            await _app.Type("emailAddressEntry", email);
            await _app.Type("passwordEntry", "secret123");
            await _app.Tap("button: Sign In");
            await Until(() => Lanrovo.Mobile.Account.Instance.IsLoggedIn);
            // Gives a replayed tap two seconds to happen, if it were going to, before the list is
            // checked.
            await Task.Delay(2000);
            Assert.False(Lanrovo.Mobile.Account.Instance.IsMovieInWatchList(101));
        }
        finally
        {
            // Signs out even on failure, so later tests start as a guest.
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task AMemberSetsAFavouriteTheatreAndAGuestCannot()
    {
        // A theatre picked first, so the list comes up again (Change Theatre) after it was closed.
        await PickTheatre("60601", "Lanrovo Lakeshore 14");
        await SearchTheatres("60201");
        // As a guest the favourite tap must not mark the theatre.
        await _app.Tap("Favorite Lanrovo Evanston 12");
        Assert.DoesNotContain("Favorite theatre", await _app.Show());

        await SignUp();
        try
        {
            await SearchTheatres("60201");
            var page = await _app.Tap("Favorite Lanrovo Evanston 12");
            Assert.Contains("Favorite theatre", await _app.WaitFor("Favorite theatre"));
            // The account's favourites must now hold the theatre with id 2, the one tapped.
            Assert.True(Lanrovo.Mobile.Account.Instance.Favorites.Any(f => f.Id == 2));

            await _app.TapNear("Favorites", after: false);
            await _app.WaitFor("button: Lanrovo Evanston 12");
            // Tapping the star again from the favourites list removes it.
            await _app.Tap("Favorite Lanrovo Evanston 12");
            Assert.False(Lanrovo.Mobile.Account.Instance.Favorites.Any(f => f.Id == 2));
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task SearchOpensAMovieATheatreAndACity()
    {
        // A two-letter term hits every result group, and each group heading and a sample entry
        // must appear.
        var page = await Search("ar");
        foreach (var part in new[] { "Movies", "The Long Harbor", "Theatres", "Lanrovo Oak Park 8", "Pages", "Gift Cards", "Cities", "Oak Park, IL" })
            Assert.Contains(part, page);

        await _app.TapNear("The Long Harbor", after: false);
        await WaitAll("(MovieDetailPage)", "A lighthouse keeper");
        await _app.Back();
        // The newline picks the city entry itself rather than some longer text that starts with
        // it.
        await _app.TapNear("Oak Park, IL\n", after: false);
        await WaitAll("(TheatersPage)", "Theatres Near 60302", "button: Lanrovo Oak Park 8");

        page = await Search("lanrovo");
        // View All opens the full theatre result list, from which a theatre is opened.
        await _app.Tap("View All");
        await _app.WaitFor("(OmniSearchTheaterResultPage)");
        await _app.TapNear("Lanrovo Dallas North 16", after: false);
        await WaitAll("(TheaterHomePage)", "Lanrovo Dallas North 16", "11819 Webb Chapel Rd");
    }

    [Fact]
    public async Task SearchNeedsTwoCharactersAndSaysWhenNothingMatches()
    {
        // A single character shows the length hint and no results section.
        var page = await Search("a");
        Assert.Contains("Enter at least 2 characters to search.", page);
        Assert.DoesNotContain("Search Results", page);

        // A term that matches nothing gives the no-results message, and the length hint is gone.
        page = await Search("zzzz");
        Assert.Contains("No results found, please enter a different search criteria.", page);
        Assert.DoesNotContain("Enter at least 2 characters", page);
    }

    [Fact]
    public async Task AShowtimeBoughtGoesIntoTheCalendarOnce()
    {
        await PickTheatre("60201", "Lanrovo Evanston 12");
        await _app.Tap(Driver.DateTab(1));
        await _app.WaitFor("9:30");
        // Tapping the showtime starts a purchase that the app hands to a web page, shown as a
        // "web: " line.
        await _app.TapNear("9:30", after: false);
        var page = await _app.WaitFor("web: ");
        // Takes the address after "web: " up to the first whitespace.
        string web = Regex.Match(page, @"web: (\S+)").Groups[1].Value;

        // Redirects are turned off so the response keeps its Location header, which holds the page
        // the purchase ends on.
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var done = await http.PostAsync(web, new FormUrlEncodedContent(new Dictionary<string, string> { ["email"] = "p8@example.com", ["q111"] = "1" }));
        // The Location may be relative, so it is resolved against the test server's address before
        // the in-app browser is sent there.
        await _app.Browse("web: ", new Uri(new Uri(_phone.Server.Address), done.Headers.Location).ToString());
        await _app.Tap("AddToCalendar");
        await _app.WaitFor("(SelectCalendarPage)");

        var store = _phone.Phone.Services.GetRequiredService<ICalendarStore>();
        // Tomorrow at 21:30, matching the 9:30 showtime tapped on the tab for tomorrow.
        var start = DateTime.Today.AddDays(1).AddHours(21).AddMinutes(30);
        // Counts events titled with the movie in calendar "1" within a minute either side of that
        // start, so only this showtime's event counts.
        async Task<int> Saved() => (await store.GetEvents("1", start.AddMinutes(-1), start.AddMinutes(1))).Count(e => e.Title == "The Long Harbor");
        // No calendar ticked: the page, inside the purchase flow, says so in an alert, stays, and
        // nothing is saved.
        await _app.Tap("Select Calendar");
        Assert.Contains("!! alert: Attention - You must select one calendar to continue.", await _app.WaitFor("!! alert"));
        page = await _app.Answer("ok");
        Assert.Contains("(SelectCalendarPage)", page);
        // The alert must leave the calendar empty for that showtime.
        Assert.Equal(0, await Saved());

        await _app.TapNear("Personal", after: false);
        await _app.Tap("Select Calendar");
        await _app.WaitFor("AddToCalendar");
        // Selecting the calendar saves the event once.
        Assert.Equal(1, await Saved());
        await _app.Tap("AddToCalendar");
        page = await _app.WaitFor("(SavedCalendarPage)");
        Assert.Contains("Personal", page);
        await _app.Tap("Cancel");
        // Cancelling on the saved page must not save it a second time.
        Assert.Equal(1, await Saved());
    }

    [Fact]
    public async Task AShowtimeShareListsTheTimesOfTheChosenDay()
    {
        await PickTheatre("60201", "Lanrovo Evanston 12");
        await _app.Tap(Driver.DateTab(1));
        await _app.WaitFor("9:30");
        await _app.Tap("ShareShowtimeItemTemplate");
        var page = await _app.WaitFor("Share Showtimes");
        // The share sheet lists the movie, the theatre, tomorrow's long date and each of that
        // day's times.
        foreach (var part in new[] { "The Long Harbor", "Lanrovo Evanston 12", DateTime.Today.AddDays(1).ToString("dddd, MMMM d"), "1:00", "6:30", "9:30" })
            Assert.Contains(part, page);

        // Nothing ticked: the share does nothing and the list stays open.
        Assert.Contains("Share Showtimes", await _app.Tap("button: Share"));
        page = await _app.TapNear("All Showtimes", after: false);
        // All Showtimes ticks every box, which gives four checked marks on the page.
        Assert.Equal(4, Regex.Matches(page, "☑").Count);
        // Unticking 9:30 leaves only the other times to share.
        await _app.TapNear("9:30", after: false, from: "All Showtimes");
        _phone.Phone.Device.Opened.Clear();
        await _app.Tap("button: Share");
        // Waits for the share entry with the movie's title and message. The assertions that follow
        // read the newest opened entry.
        await Until(() => _phone.Phone.Device.Opened.Any(o => o.StartsWith("share: The Long Harbor Let's go see The Long Harbor!")));
        string shared = _phone.Phone.Device.Opened.Last();
        Assert.Contains("Lanrovo Evanston 12", shared);
        Assert.Contains("1:00 PM", shared);
        Assert.DoesNotContain("9:30 PM", shared);
        // The shared link carries the theatre id, the movie id and tomorrow's 13:00, which is the
        // 1:00 PM showing.
        Assert.Matches($@"TheaterId=2&ShowtimeId=\d+&LanrovoMovieId=101&Showtime={DateTime.Today.AddDays(1):yyyy-MM-dd}T13:00:00", shared);
        // Leaves the app on the Theatres tab, away from the share sheet.
        await _app.Home(2);
    }

    [Fact]
    public async Task AfterAnOfflineStartAndTryAgainTheTabsStillFollowThePickedTheatre()
    {
        // The test environment page starts the app again over the same (singleton) tab view
        // models, here with the server out of reach and a theatre picked.
        await PickTheatre("60302", "Lanrovo Oak Park 8");
        await _app.Ui.Invoke(_phone.Phone.OpenTestEnvironment);
        await _app.WaitFor("(TestEnvironmentPage)");
        try
        {
            // The service address is switched before the environment is picked, so the restart
            // cannot reach the server.
            UseServer("http://127.0.0.1:9");
            await _app.Ui.Invoke(() =>
            {
                var list = _phone.Phone.CurrentPage.FindByName<ListView>("EnvironmentsListView");
                // Taps the row of the environment named QA 1, which starts the app again.
                list.NotifyRowTapped(list.ItemsSource.Cast<AppEnvironment>().ToList().FindIndex(e => e.Name == "QA 1"), null);
                return true;
            });
            // The restart may show flash cards first, and they are skipped until the offline
            // message appears.
            await SkipCardsUntil("Unable to Connect");
            await _app.Tap("RegisterLink");
            // Registering offline is refused with an alert, which is then dismissed.
            await _app.WaitFor("You must be online to register.");
            await _app.Answer("ok");
            await _app.Tab(2);
            // The real server is restored before Try Again, so the retry comes online.
            UseServer(_phone.Server.Address);
            await _app.Tap("button: Try Again");
            await SkipCardsUntil("Featured Movies");
            await _app.Tap("RegisterLink");
            await _app.WaitFor("(RegisterPage)");
            await _app.Home(2);
            await WaitAll("(TheaterHomePage)", "Lanrovo Oak Park 8", "#SortByTime");
            // After three seconds the theatre home must still show its sort button, proving a late
            // load did not replace it.
            await Task.Delay(3000);
            Assert.Contains("#SortByTime", await _app.Show());

            var (zip, name) = OtherTheatre();
            await PickTheatre(zip, name);
            // The tab must follow the newly picked theatre, and the sort is set back to by movie
            // right away.
            Assert.Contains("Sorted by time", await _app.Tap("SortByTime"));
            await _app.Tap("SortByMovie");
            await _app.Home();
            // The home panel's title button must now name the newly picked theatre.
            await WaitAll("#HomeLocationTitle button: " + name);
            await _app.Home(1);
            await _app.Type("LocateSearchZipCode", "60302");
            await _app.Tap("LocateSearchByZipCode");
            // The Movies tab still searches by ZIP after the restart.
            await WaitAll("Movies near 60302");
        }
        finally
        {
            // Puts back the real server and the production environment, which starts the app once
            // more.
            UseServer(_phone.Server.Address);
            await _app.Ui.Invoke(() => MobileApp.Instance.AppEnvironment = AppEnvironments.ProductionRelease);
            // A failure after the restart leaves the app starting, on the flash cards or offline.
            await SkipCardsUntil("| 4 More");
            // If the app still came up offline, Try Again brings it back before the test returns
            // to the Home tab.
            if ((await _app.Home(2)).Contains("button: Try Again"))
            {
                await _app.Tap("button: Try Again");
                await SkipCardsUntil("tabs: *0 Home");
            }
            await _app.Home();
        }
    }

    [Fact]
    public async Task ATheatresInfoExpandsAndItsArrowTurns()
    {
        await PickTheatre("60601", "Lanrovo Lakeshore 14");
        // Notes the dispatcher's error count so the test can check that expanding the info adds no
        // errors.
        int errors = _phone.Phone.Dispatcher.Errors.Count;

        await _app.TapNear("Fourteen screens by the lake.", after: true);

        await _app.WaitFor("312-555-0101");
        // Renders the screen on the UI thread so the arrow image is among the targets.
        await _app.Ui.Invoke(_screen.Render);
        // The expanded info turns its arrow image to 180 degrees.
        await Until(() => _screen.Targets.OfType<Image>().Any(arrow => arrow.Rotation == 180));
        Assert.Equal(errors, _phone.Phone.Dispatcher.Errors.Count);
        // Collapses the info again so the next test finds it closed.
        await _app.TapNear("Fourteen screens by the lake.", after: true);
    }

    [Fact]
    public async Task ATheatresExpandedInfoShowsItsMapWhosePinOpensTheTheatreInTheMaps()
    {
        await PickTheatre("60601", "Lanrovo Lakeshore 14");

        var info = await _app.TapNear("Fourteen screens by the lake.", after: true);

        // The expanded map must carry exactly one pin for the theatre.
        Assert.Single(Regex.Matches(info, "pin: Lanrovo Lakeshore 14, 100 E Randolph St"));
        _phone.Phone.Device.Opened.Clear();
        await _app.Tap("pin: Lanrovo Lakeshore 14");
        // Unlike the detail page's map link, the pin opens only the coordinates followed by a
        // trailing space, with no name.
        await Until(() => _phone.Phone.Device.Opened.Any(o => Regex.IsMatch(o, @"^map: 41\.884\d*,-87\.624\d* $")));
        await _app.TapNear("Fourteen screens by the lake.", after: true);
    }

    [Fact]
    public async Task ALongPressOnAFeaturedMovieOpensItsInfo()
    {
        await _app.Home();
        await _app.WaitFor("Featured Movies");

        // A long press on the first featured poster opens the movie's info popup instead of the
        // movie page.
        await _app.Hold("tappable CachedImage");

        var info = await _app.WaitFor("(MovieInfoPopUpPage)");
        Assert.Contains("#PopupLearnMore", info);
        await _app.Home();
    }

    // Theatres near a ZIP code, from the Theatres tab (or its Change Theatre list).
    private async Task<string> SearchTheatres(string zip)
    {
        // Tab 2 is the Theatres tab. Once a theatre is picked it shows that theatre's home, and
        // Change Theatre leads back to the list.
        var page = await _app.Home(2);
        if (page.Contains("Change Theatre"))
            await _app.Tap("Change Theatre");
        await _app.WaitFor("#NearbyZipCode");
        // The search button is shown only on the Nearby view, so that view is opened first when
        // the button is missing.
        if (!(await _app.Show()).Contains("#NearbySearchByZipCode"))
            await _app.TapNear("Nearby", after: false);
        await _app.Type("NearbyZipCode", zip);
        await _app.Tap("NearbySearchByZipCode");
        // The trailing newline makes the heading end right after the ZIP, so results for an
        // earlier search with a longer ZIP do not satisfy the wait.
        return await _app.WaitFor($"Theatres Near {zip}\n");
    }

    /// <summary>
    /// Sets the service address both on the client's global setting and in the environment
    /// variable, on the UI thread, and blocks until that is done.
    /// </summary>
    private void UseServer(string address) => _app.Ui.Invoke(() =>
    {
        Lanrovo.Web.Umbraco.Mobile.ApiClients.HttpServiceClient.GlobalServiceAddress = address;
        Environment.SetEnvironmentVariable("LANROVO_SERVICE_URL", address);
        return true;
    }).Wait();

    private async Task SkipCardsUntil(string text)
    {
        // Flash cards may come up before the awaited text, and if the page shows them they are
        // skipped.
        if ((await _app.WaitFor(text, "(FlashCardsPage)")).Contains("(FlashCardsPage)"))
            await _app.Tap("Skip");
        await _app.WaitFor(text);
    }

    private async Task<string> PickTheatre(string zip, string name)
    {
        await SearchTheatres(zip);
        await _app.Tap(name);
        // The theatre's home is complete once its name, its sort button and the date tabs are all
        // shown.
        return await WaitAll("(TheaterHomePage)", name, "#SortByTime", "#6 tappable");
    }

    // A theatre other than the one picked now, so that picking it changes the selection.
    private static (string, string) OtherTheatre() => MobileApp.Instance.SelectedTheater?.Id == 2
        ? ("60601", "Lanrovo Lakeshore 14") : ("60201", "Lanrovo Evanston 12");

    private async Task<string> Search(string terms)
    {
        await _app.Home();
        await _app.Tap("OmniSearch");
        await _app.Type("entry (Search)", terms);
        // Returns the page as it is after the search icon is tapped, before any result wait.
        return await _app.Tap("SearchImage");
    }

    // The movies the Movies tab lists (below its category tabs), in order.
    private async Task<List<string>> Listed()
    {
        var page = await _app.WaitFor("Advance Tickets");
        // Takes each button label after the "Advance Tickets" tab. The lookahead leaves out the
        // Trailer, Info and Watch List buttons, so only the movie titles remain, in screen order.
        return Regex.Matches(page[page.IndexOf("Advance Tickets")..], @"\] button: (?!Trailer|Info|Watch List)(.+)").Select(m => m.Groups[1].Value).ToList();
    }

    private async Task<string> SignUp()
    {
        await _app.Home();
        await _app.Tap("RegisterLink");
        await _app.WaitFor("(RegisterPage)");
        // A new GUID, written as 32 hex digits, makes each sign-up use an unused address.
        string email = $"p8-{Guid.NewGuid():N}@example.com";
        await _app.Ui.Invoke(() =>
        {
            // Finds the index of every entry on the rendered form, in screen order. The five
            // values go into the first five entries, so the field order on the form decides which
            // value lands where.
            var entries = Regex.Matches(_screen.Render(), @"\[(\d+)\][^\n]* entry \(").Select(m => int.Parse(m.Groups[1].Value)).ToList();
            var values = new[] { "Pat", "Reed", email, "secret123", "60601" };
            for (int i = 0; i < values.Length; i++)
                _screen.Type(entries[i], values[i]);
            return true;
        });
        await _app.Tap("RegisterButton");
        // Successful registration ends on the rewards screen, and the account must report signed
        // in.
        await _app.WaitFor("Explore Movie Rewards");
        Assert.True(Lanrovo.Mobile.Account.Instance.IsLoggedIn);
        await _app.Home();
        return email;
    }

    private static async Task Until(Func<bool> done)
    {
        // Polls up to 75 times at 200 ms, about 15 seconds, then asserts once more, so a condition
        // that never holds fails the test.
        for (int i = 0; i < 75 && !done(); i++)
            await Task.Delay(200);
        Assert.True(done());
    }

    private async Task<string> WaitAll(params string[] texts)
    {
        string page = "";
        // The page starts empty, so the loop reads the screen at least once. With no texts given
        // it returns the empty page at once.
        for (int i = 0; i < 75 && !texts.All(page.Contains); i++)
        {
            await Task.Delay(200);
            page = await _app.Show();
        }
        // On failure the message lists the texts and the whole page that was read last.
        Assert.True(texts.All(page.Contains), $"not all of {string.Join(", ", texts)} on the page:\n{page}");
        return page;
    }
}
