/*
 * Tests loyalty rewards in the app on the shared phone fixture, and sets up each member directly
 * on the server: NewMember creates a customer through the signed API, BuyTickets posts the web
 * checkout form to earn points, and JoinMovieClub posts the subscription form. Api signs each call
 * with a time header and an HMAC-SHA256 signature, adds the member's token when one is given, and
 * returns the response's Data element; Points and History read that server state back to check
 * what a redemption spent. The app is driven through Driver and a rendered Screen whose lines
 * begin with bracketed element numbers, which ActAt searches by text before it taps or types.
 * WebPage and GuestPage fetch what a web view would load, with the same URL and headers, so the
 * page's HTML can be asserted. Each test signs in first and calls SignOut in finally, which does
 * nothing when nobody is signed in.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Host.Tests;

/// <summary>
/// Loyalty rewards: points and progress, rewards by category, each kind of redemption
/// and its confirmation, history, store credit, the no-rewards page, the member card, the
/// passes web page and the badges and tier progress web pages. Each test signs in a member of its
/// own, who earned points by buying tickets on the server's web checkout, and signs out at the end.
/// </summary>
[Collection("Phone")]
public class RewardsTests
{
    /// <summary>
    /// One client shared by all tests; its default handler follows redirects, which BuyTickets
    /// needs because it reads the order number from the final request URI after the checkout
    /// redirects.
    /// </summary>
    private static readonly HttpClient Http = new();
    /// <summary>
    /// Kept whole rather than just the driver: the tests need its server address and its phone,
    /// whose current page and services the web-page helpers read.
    /// </summary>
    private readonly PhoneFixture _phone;
    private readonly Driver _app;

    public RewardsTests(PhoneFixture phone)
    {
        _phone = phone;
        _app = phone.App;
    }

    /// <summary>
    /// Token goes out as the CMSTAG header and in web form query strings; it may be null for a
    /// member who is only signed in, because SignIn reads just the email.
    /// </summary>
    private record Member(string Email, int Id, string Token);

    [Fact]
    public async Task ShowsPointsProgressAndRewardsByCategory()
    {
        // A member with no tickets has exactly the 100-point welcome bonus that the history test
        // shows.
        await SignIn(await NewMember(0));
        try
        {
            var tab = await _app.Home(3);
            Assert.Contains("Your Points: 100", tab);
            Assert.Contains("Movie Rewards Member", tab);
            // The three point marks must appear at the ends of lines in this order; [\s\S]* lets
            // the match cross lines between them.
            Assert.Matches(@"\s50\n[\s\S]*\s100\n[\s\S]*\s500\n", tab);

            var all = await _app.Tap("View All");
            Assert.Contains("All Rewards (LoyaltyRewardsPage)", all);
            Assert.Contains("Free Craft Beer", all);
            // Choosing the Merchandise category filters the list, so the ticket reward must
            // disappear.
            var merchandise = await TapAt("Merchandise");
            Assert.Contains("Lanrovo Tote Bag", merchandise);
            Assert.DoesNotContain("Free Movie Ticket", merchandise);

            var tote = await TapAt("Lanrovo Tote Bag");
            Assert.Contains("(LoyaltyRedeemPage)", tote);
            Assert.Contains("400 Points", tote);
            Assert.Contains("button: REDEEM", tote);
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task RedeemsATicketRewardAndGoesToTheMovies()
    {
        // Six tickets earn enough points for the ticket reward, while the 100 points of a new
        // member do not, as ARewardNeedingMorePointsIsNotRedeemed shows.
        await SignIn(await NewMember(6));
        try
        {
            await _app.Home(3);
            await TapAt("Free Movie Ticket");
            var confirm = await Redeem("LoyaltyTicketConfirmPage");
            // The redemption date is compared with today's date in the same long format the page
            // uses.
            Assert.Contains("Redeemed " + DateTime.Now.ToString("MMMM d, yyyy"), confirm);
            Assert.Contains("Expires 60 days after redemption.", confirm);

            var movies = await _app.Tap("button: OPEN");
            Assert.Contains("*1 Movies", movies);
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task RedeemsAnOnlineCodeRewardAndFindsItUnderYourRewards()
    {
        var member = await NewMember(0);
        await SignIn(member);
        try
        {
            await _app.Home(3);
            await TapAt("Free Small Popcorn");
            var code = await Redeem("LoyaltyOnlineCodePage");
            // Value is empty when no POP code with eight digits is on the page, which NotEmpty
            // then rejects.
            string onlineCode = Regex.Match(code, @"POP\d{8}").Value;
            Assert.NotEmpty(onlineCode);
            // The popcorn spends the whole welcome balance: 100 points minus its cost leaves 0.
            Assert.Equal(0, await Points(member));

            await _app.Home(3);
            var yours = await _app.Tap("QuickLinkYourRewards");
            Assert.Contains("Your Rewards (LoyaltyRewardsPage)", yours);
            // Reopened from Your Rewards, the reward must show the same code it was given at
            // redemption.
            Assert.Contains(onlineCode, await TapAt("Free Small Popcorn"));
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task RedeemsALinkReward()
    {
        await SignIn(await NewMember(0));
        try
        {
            await _app.Home(3);
            await _app.Tap("View All");
            await TapAt("Stream a Movie at Home");
            var link = await Redeem("LoyaltyLinkPage");
            Assert.Contains("75 Points", link);
            Assert.Contains("button: OPEN", link);
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task RedeemsAHostedRewardOpensItsPageAndReopensItsConfirmation()
    {
        var member = await NewMember(0);
        await SignIn(member);
        try
        {
            await _app.Home(3);
            await _app.Tap("View All");
            await TapAt("Movie Bingo");
            await Redeem("LoyaltyHostedRewardConfirmationPage");
            // The balance falls from 100 to 75, so the game costs 25 points.
            Assert.Equal(75, await Points(member));
            // Exactly one history entry may name the game, so a redemption recorded twice fails
            // the test.
            Assert.Single(await History(member), x => x.Contains("Movie Bingo"));
            Assert.Contains("web: https://play.lanrovo.example/bingo", await _app.Tap("button: OPEN"));

            await _app.Home(3);
            await _app.Tap("QuickLinkYourRewards");
            Assert.Contains("(LoyaltyHostedRewardConfirmationPage)", await TapAt("Movie Bingo"));
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task RedeemsAShippableRewardWithItsAddressAndReview()
    {
        var member = await NewMember(4);
        await SignIn(member);
        try
        {
            // The balance is read before redeeming because the points earned depend on what the
            // four tickets cost; the tote then costs the 400 shown on its page.
            int points = await Points(member);
            await _app.Home(3);
            await TapAt("Lanrovo Tote Bag");
            var form = await _app.Tap("button: REDEEM");
            Assert.Contains("Shipping Address (LoyaltyShippingAddressPage)", form);
            Assert.Contains("Allow 2-3 weeks.", form);

            await TypeAt("Address Line 1", "12 Main St");
            await TypeAt("City", "Kansas City");
            await TypeAt("State", "MO");
            await TypeAt("ZIP Code", "64105");
            var review = await _app.Tap("button: Continue");
            Assert.Contains("(LoyaltyShippingReviewPage)", review);
            // The review joins city, state and ZIP with two spaces before the ZIP, as the
            // confirmation does.
            Assert.Contains("12 Main St\nKansas City, MO  64105", review);

            var done = await _app.Tap("button: Submit");
            Assert.Contains("(LoyaltyShippableConfirmationPage)", done);
            Assert.Contains("Kansas City, MO  64105", done);
            // Both the server balance and the Rewards tab must show the 400-point drop.
            Assert.Equal(points - 400, await Points(member));
            await _app.Home(3);
            await _app.WaitFor($"Your Points: {points - 400}");
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task TheShippingAddressFormChecksEachField()
    {
        await SignIn(await NewMember(4));
        try
        {
            await _app.Home(3);
            await TapAt("Lanrovo Tote Bag");
            await _app.Tap("button: REDEEM");
            // An empty form lists errors for address, city and ZIP together; no state error is
            // expected.
            var empty = await _app.Tap("button: Continue");
            Assert.Contains("Please enter a valid address", empty);
            Assert.Contains("Please enter a valid city", empty);
            Assert.Contains("Please enter a valid 5-digit ZIP code.", empty);

            await TypeAt("Address Line 1", "12 Main St");
            await TypeAt("City", "Kansas City");
            // Four digits are one short of the five the ZIP check wants, so only the ZIP error
            // remains.
            await TypeAt("ZIP Code", "6410");
            var shortZip = await _app.Tap("button: Continue");
            Assert.Contains("(LoyaltyShippingAddressPage)", shortZip);
            Assert.DoesNotContain("Please enter a valid city", shortZip);
            Assert.Contains("Please enter a valid 5-digit ZIP code.", shortZip);

            await TypeAt("ZIP Code", "64105");
            var noState = await _app.Tap("button: Continue");
            // State was never typed, yet no error shows: the form accepts an empty state.
            Assert.Contains("(LoyaltyShippingAddressPage)", noState);
            Assert.DoesNotContain("Please enter a valid", noState);
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task EntersASweepstakesAfterTheFormChecksThePhone()
    {
        var member = await NewMember(0);
        await SignIn(member);
        try
        {
            await _app.Home(3);
            await TapAt("Premiere Night Sweepstakes");
            var form = await _app.Tap("button: REDEEM");
            Assert.Contains("Enter for 50 Points", form);

            // Nine digits are refused; the ten-digit number below passes and is shown formatted on
            // the review.
            await TypeAt("Phone Number", "816555012");
            Assert.Contains("Please enter a valid 10-digit phone number", await _app.Tap("button: Continue"));
            await TypeAt("Phone Number", "8165550123");
            var review = await _app.Tap("button: Continue");
            Assert.Contains("(LoyaltySweepstakesReviewPage)", review);
            Assert.Contains("(816) 555-0123", review);

            var done = await _app.Tap("button: Submit");
            Assert.Contains("(LoyaltySweepstakesConfirmPage)", done);
            Assert.Contains(member.Email, done);
            // The entry costs 50 of the 100 welcome points, leaving 50.
            Assert.Equal(50, await Points(member));
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task AnAgeRestrictedRewardWaitsForTheAgeConfirmation()
    {
        // Two tickets add enough points to the welcome 100 for the 150-point beer reward.
        var member = await NewMember(2);
        await SignIn(member);
        try
        {
            int points = await Points(member);
            await _app.Home(3);
            await _app.Tap("View All");
            await TapAt("Free Craft Beer");
            var age = await _app.Tap("button: REDEEM");
            Assert.Contains("(LoyaltyAgeVerificationPage)", age);
            Assert.Contains("I'm 21 years of age or older.", age);
            Assert.DoesNotContain("button: Continue", age);
            // Reaching the age page spends nothing; points go only once the age is confirmed and
            // Continue is tapped.
            Assert.Equal(points, await Points(member));

            // Continue appears only after the age check box is ticked.
            Assert.Contains("button: Continue", await _app.Tap("CheckBox"));
            var code = await _app.Tap("button: Continue");
            Assert.Contains("(LoyaltyOnlineCodePage)", code);
            Assert.Matches(@"BEER\d{8}", code);
            Assert.Equal(points - 150, await Points(member));
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task ARewardNeedingMorePointsIsNotRedeemed()
    {
        var member = await NewMember(0);
        await SignIn(member);
        try
        {
            await _app.Home(3);
            await TapAt("Free Movie Ticket");
            var page = await _app.Tap("button: REDEEM");
            Assert.Contains("Free Movie Ticket (LoyaltyRedeemPage)", page);
            // The tap leaves the redeem page open, the balance at 100 and the history without this
            // reward.
            Assert.Equal(100, await Points(member));
            Assert.DoesNotContain(await History(member), x => x.Contains("Free Movie Ticket"));
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task ShowsPointsAndCreditHistoryAndStoreCredit()
    {
        await SignIn(await NewMember(1));
        try
        {
            await _app.Home(3);
            var history = await _app.Tap("QuickLinkRewardsHistory");
            Assert.Contains("(MovieRewardsHistoryPage)", history);
            Assert.Contains("Welcome bonus\n", history);
            Assert.Contains("+100 Points", history);
            Assert.Contains("Tickets for ", history);
            // The line starting with You have leads to the page with the earning rules.
            var rules = await TapAt("You have ");
            Assert.Contains("Earn 10 points for every dollar spent on tickets and food.", rules);
            Assert.Contains("You haven’t earned any credits yet.", await TapAt("Credits"));

            await _app.Home(4);
            await _app.Tap("YourAccount");
            var cash = await TapAt("Lanrovo Cash");
            Assert.Contains("(ViewStoreCreditPage)", cash);
            Assert.Contains("Your balance is $0.00", cash);
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task AMemberWithoutRewardsSeesTheNoRewardsPage()
    {
        await SignIn(await NewMember(0));
        try
        {
            await _app.Home(3);
            var none = await _app.Tap("QuickLinkYourRewards");
            Assert.Contains("(NoRewardsPage)", none);
            Assert.Contains("You don't have any rewards yet.", none);
            var browse = await _app.Tap("BrowseRewards");
            Assert.Contains("All Rewards (LoyaltyRewardsPage)", browse);
            Assert.Contains("Premiere Night Sweepstakes", browse);
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task TheMemberCardShowsTheMemberIdToScanForPoints()
    {
        var member = await NewMember(0);
        await SignIn(member);
        try
        {
            await _app.Home(3);
            var card = await TapAt("Member ID");
            Assert.Contains(member.Id.ToString(), card);
            Assert.Contains("Scan at the box office or concession stand to earn points.", card);
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task ALinkToARewardOpensIt()
    {
        await SignIn(await NewMember(0));
        try
        {
            await _app.Home(3);
            // A deep link with reward id 305 opens that reward's redeem page directly.
            var reward = await _app.OpenLink($"{_phone.Server.Address}/movie-rewards/loyalty-reward/305");
            Assert.Contains("Premiere Night Sweepstakes (LoyaltyRedeemPage)", reward);
            Assert.Contains("50 Points", reward);
        }
        finally { await SignOut(); }
    }

    [Fact]
    public async Task ThePassesWebPageEndsOnTheOrdersConfirmation()
    {
        var member = await NewMember(0);
        // Tickets are bought before signing in, so the order exists on the server when the passes
        // page looks it up.
        long cnum = await BuyTickets(member, 2);
        await SignIn(member);
        try
        {
            await _app.Home(3);
            var passes = await _app.OpenLink($"{_phone.Server.Address}/specialevent");
            Assert.Contains($"/specialevent/mobile?ContentId=", passes);
            Assert.Contains($"CustomerId={member.Id}", passes);

            string landing = $"{_phone.Server.Address}/mobileappconfirmation.aspx?email={Uri.EscapeDataString(member.Email)}&cnum=";
            // A cnum that is not a number opens no confirmation, and the passes page stays on
            // screen.
            var bad = await _app.Browse("web:", landing + "none");
            Assert.Contains("(DFBOscarWeekPassesWebPage)", bad);

            var confirmation = await _app.Browse("web:", landing + cnum);
            Assert.Contains("(BuyTicketsConfirmationPage)", confirmation);
            Assert.Contains(cnum.ToString(), confirmation);
        }
        finally { await SignOut(); }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task TheBadgesLinkShowsTheMembersBadgesAndAGuestIsAskedToSignIn(bool member)
    {
        // One ticket is enough to earn the First Show badge, dated today.
        await SignIn(await NewMember(1));
        try
        {
            await _app.Home(3);
            var web = await _app.Tap("QuickLinkLoyaltyBadges");
            Assert.Contains("Badges (LoyaltyBadgesPage)", web);
            Assert.Contains("/loyalty-badges/mobile?theme=", web);
            if (member)
            {
                var page = await WebPage();
                Assert.Contains("Movie Rewards Member: 1 of 5 badges earned", page);
                Assert.Contains($"<b>First Show</b>: earned {DateTime.Today:MMM d, yyyy}", page);
                Assert.Contains("<b>First Reward</b>: not earned yet", page);
            }
            else
            {
                await SignOut();
                // Badges need no preparation, so the view model is used as resolved.
                var page = await GuestPage<LoyaltyBadgesViewModel>(_ => { });
                Assert.Contains("Sign in to the app to see your badges.", page);
                Assert.DoesNotContain("First Show", page);
            }
        }
        finally { await SignOut(); }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task TierProgressShowsTheMembersTicketsAndVisitsAndAGuestIsAskedToSignIn(bool member)
    {
        // Both tickets are bought in one order, so the member counts 2 tickets but 1 visit toward
        // Platinum.
        var m = await NewMember(2);
        await JoinMovieClub(m);
        await SignIn(m);
        try
        {
            await _app.Home(3);
            var web = await _app.Tap("QuickLinkTierProgress");
            Assert.Contains("Tier Progress (MovieRewardsTierProgressWebPage)", web);
            // Captures the web view's address with tab=1 and a one-digit theme, so the second tab
            // can be loaded by changing only the tab.
            string url = Regex.Match(web, @"web: (\S+tier-progress/mobile\?tab=1&theme=\d)").Groups[1].Value;
            Assert.NotEmpty(url);
            if (member)
            {
                var tickets = await WebPage();
                Assert.Contains("Your tier: Movie Club", tickets);
                Assert.Contains("2 of 30 tickets this year", tickets);
                await _app.Browse("web:", url.Replace("tab=1", "tab=2"));
                Assert.Contains("1 of 20 visits this year", await WebPage());
            }
            else
            {
                // The guest case signs out here; the SignOut in finally then finds nobody signed
                // in and does nothing.
                await SignOut();
                // Prepare picks the visits tab before the URL and headers are read.
                var page = await GuestPage<MovieRewardsTierProgressWebViewModel>(vm => vm.Prepare(new() { SelectedTab = 2 }));
                Assert.Contains("Sign in to the app to see your tier progress.", page);
                Assert.DoesNotContain("Your tier", page);
            }
        }
        finally { await SignOut(); }
    }

    /// <summary>
    /// A Movie Club member's Home and Rewards tab show the progress of the year toward Movie Club
    /// Platinum from the tickets bought, and the tab's Learn More opens the stand-in's page on the
    /// plans and Platinum.
    /// </summary>
    [Fact]
    public async Task HomeAndTheRewardsTabShowTheTierProgressOfTheYear()
    {
        var m = await NewMember(2);
        await JoinMovieClub(m);
        await SignIn(m);
        try
        {
            // Home's Platinum panel, from the account status.
            await _app.Home();
            // From 2 tickets and 1 visit: 30 minus 2 leaves 28 tickets, 20 minus 1 leaves 19
            // visits.
            await _app.WaitFor("28 more tickets or 19 more visits this year to reach Movie Club Platinum.");

            await _app.Home(3);
            var tab = await _app.WaitFor("Your progress to Movie Club Platinum this year");
            Assert.Contains("2 of 30 tickets", tab);
            Assert.Contains("more tickets to reach Movie Club Platinum", tab);

            await _app.Tap("Learn More about Movie Club Platinum");
            Assert.Contains($"web: {_phone.Server.Address}/movie-club\n", await _app.WaitFor("(BasicWebPage)"));
            var page = await WebPage();
            Assert.Contains("Movie Club Annual $99.00/year", page);
            Assert.Contains("buys 30 tickets or makes 20 visits in a year", page);
        }
        finally { await SignOut(); }
    }

    /// <summary>
    /// The sample member whose pause began on the billing date five days ago sees the paused panel
    /// with the date it resumes, and the Movie Club Pause FAQ; Manage Your Membership bills the
    /// plan's price on that date.
    /// </summary>
    [Fact]
    public async Task ARunningPauseShowsThePausedPanelThePauseFaqAndTheNextBilling()
    {
        // The sample account signs in with its own password; Id and Token are unused because
        // SignIn reads only the email.
        await SignIn(new Member("max@movieclub.example", 0, null), "secret123");
        try
        {
            // The pause began five days ago on the billing date and resumes one month after that
            // day, formatted as the page shows it.
            string resumes = DateTime.Today.AddDays(-5).AddMonths(1).ToString("MMMM d, yyyy");
            await _app.Home(3);
            var tab = await _app.WaitFor("Your membership resumes");
            Assert.Contains(resumes, tab);
            await _app.Tap("Movie Club Pause FAQ");
            Assert.Contains("How long does a pause last?", await _app.WaitFor("How long does a pause last?"));

            await _app.Home(4);
            await _app.Tap("YourAccount");
            await _app.WaitFor("Member Management");
            await TapAt("Member Management");
            // WaitFor returns when either amount appears, and the match then requires the plan
            // price followed by the resume date.
            Assert.Matches(@"Next Billing Date\s+\$9\.99\s+" + resumes, await _app.WaitFor("$9.99", "$0.00"));
        }
        finally { await SignOut(); }
    }

    // The page the web view on screen shows, fetched as the web view asks for it (its URL and headers).
    private async Task<string> WebPage()
    {
        // The web view is read on the UI thread; Single throws unless exactly one web view is on
        // the current page.
        var (url, headers) = await _app.Ui.Invoke(() =>
        {
            var web = _phone.Phone.CurrentPage.GetVisualTreeDescendants().OfType<TalvabexWebView>().Single();
            // Url is null when the source is not a URL source.
            return ((web.Source as UrlWebViewSource)?.Url, web.Headers);
        });
        return await Fetch(url, headers);
    }

    // The page as the app's own web view model asks for it while nobody is signed in.
    private async Task<string> GuestPage<T>(Action<T> prepare) where T : TalvabexWebViewModel
    {
        var (url, headers) = await _app.Ui.Invoke(() =>
        {
            // Resolves T from the phone's service container, and prepare runs before the URL and
            // headers are read, since it may change them.
            var vm = (T)_phone.Phone.Services.GetService(typeof(T));
            prepare(vm);
            return (vm.WebViewUrl, vm.WebViewHttpHeaders);
        });
        // With nobody signed in no token header is sent, so the server answers as it would a
        // guest.
        Assert.False(headers.ContainsKey("CMSTAG"));
        return await Fetch(url, headers);
    }

    private static async Task<string> Fetch(string url, IDictionary<string, string> headers)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, url);
        // Null headers count as none; TryAddWithoutValidation copies each value without the
        // client's format checks.
        foreach (var h in headers ?? new Dictionary<string, string>())
            request.Headers.TryAddWithoutValidation(h.Key, h.Value);
        // The body is returned whatever the status, so an error page reaches the assertions as
        // text.
        return await (await Http.SendAsync(request)).Content.ReadAsStringAsync();
    }

    // A member registered on the server, who bought `tickets` adult tickets there (points for each).
    private async Task<Member> NewMember(int tickets)
    {
        // The prefix plus 32 hex digits is cut to 20 characters, keeping 13 hex digits so that
        // each test's email is unique.
        string email = $"rewards{Guid.NewGuid():N}"[..20] + "@example.com";
        var session = await Api("POST", "Base/Customer/Createv2", JsonSerializer.Serialize(new
        {
            FirstName = "Rita", LastName = "Reward", Email = email, Password = "Passw0rd1", PostalCode = "64101"
        }));
        // The create call returns the new customer's id and a session token inside Data.
        var member = new Member(email, session.GetProperty("Customer").GetProperty("Id").GetInt32(), session.GetProperty("Token").GetString());
        // Zero tickets skips the purchase, leaving only the welcome points.
        if (tickets > 0)
            await BuyTickets(member, tickets);
        return member;
    }

    // Joins the monthly Movie Club on the sign-up web form.
    private async Task JoinMovieClub(Member m)
    {
        var join = new FormUrlEncodedContent(new Dictionary<string, string> { ["plan"] = "1", ["card"] = "4111111111111111" });
        // The response is not checked; the tests that join then assert on the pages that show the
        // membership.
        await Http.PostAsync($"{_phone.Server.Address}/subscriptions/mobile?CustomerId={m.Id}&Token={m.Token}", join);
    }

    // Buys tickets for tomorrow's first show on the web checkout form; returns the order number.
    private async Task<long> BuyTickets(Member m, int count)
    {
        var day = DateTime.Today.AddDays(1);
        // The date goes into the path as month-day-year without zero padding: month 4, day 3 gives
        // 4-3 followed by the year.
        var shows = await Api("GET", $"Base/Theater/TheaterShowTimes/1/{day.Month}-{day.Day}-{day.Year}");
        // Takes the first showtime of the first print type of the first movie that theater 1 lists
        // for tomorrow.
        int show = shows.GetProperty("ShowtimesByMovieIds")[0].GetProperty("ShowtimesByPrintType")[0].GetProperty("Showtimes")[0].GetProperty("Id").GetInt32();
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["email"] = m.Email, ["q111"] = count.ToString(), ["card"] = "4111111111111111" });
        // Customer id and token in the query tie the order to this member so that it earns points.
        var done = await Http.PostAsync($"{_phone.Server.Address}/TicketSeatMap/Mobile?CustomerId={m.Id}&Token={m.Token}&ShowtimeId={show}", form);
        // After the redirect the final URI's query holds cnum; if it is absent the empty string
        // makes long.Parse throw.
        return long.Parse(Regex.Match(done.RequestMessage.RequestUri.Query, @"cnum=(\d+)").Groups[1].Value);
    }

    /// <summary>
    /// Reads the live balance, so tests check what a redemption spent on the server and not only on
    /// screen.
    /// </summary>
    private async Task<int> Points(Member m) =>
        (await Api("GET", $"Base/Loyalty/GetPointSummary/{m.Id}", token: m.Token)).GetProperty("PointBalance").GetInt32();

    /// <summary>
    /// Returns only each redemption's name, which the tests search by substring.
    /// </summary>
    private async Task<List<string>> History(Member m) =>
        (await Api("GET", $"Base/Loyalty/RedemptionHistory/{m.Id}/0/50/true", token: m.Token)).GetProperty("RedemptionHistory")
            .EnumerateArray().Select(r => r.GetProperty("Name").GetString()).ToList();

    // A call to the API stand-in, signed as the app's clients sign theirs.
    private async Task<JsonElement> Api(string method, string resource, string body = "", string token = null)
    {
        // Unix seconds, sent as CMSTIME and also part of the signed text.
        string time = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        using var hmac = new HMACSHA256(Array.Empty<byte>());
        var request = new HttpRequestMessage(new HttpMethod(method), $"{_phone.Server.Address}/{resource}");
        request.Headers.Add("CMSTIME", time);
        // Signs method, the literal json, resource, time and body joined by newlines; for a GET
        // the body is empty, so the text ends with a newline after the time.
        request.Headers.Add("CMSSIG", Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(string.Join("\n", method, "json", resource, time, body)))));
        if (token != null)
            request.Headers.Add("CMSTAG", token);
        // Only POST carries a body; a GET still signs the empty body string.
        if (method == "POST")
            request.Content = new StringContent(body, Encoding.UTF8, "application/json");
        var response = await Http.SendAsync(request);
        // Returns the Data element; GetProperty throws if the response has none.
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("Data");
    }

    private async Task SignIn(Member m, string password = "Passw0rd1")
    {
        // A session left open by another test is closed first, so the sign-in form is reachable.
        if ((await _app.Home(4)).Contains("#SignOut"))
            await _app.Tap("SignOut");
        await _app.Tap("SignIn");
        await _app.Type("emailAddressEntry", m.Email);
        await _app.Type("passwordEntry", password);
        await _app.Tap("button: Sign In");
        // The sign-out button on the More tab shows that the sign-in succeeded.
        await _app.WaitFor("#SignOut");
    }

    private async Task SignOut()
    {
        // Checks for the sign-out button so it can run in finally even after a test has already
        // signed out.
        if ((await _app.Home(4)).Contains("#SignOut"))
            await _app.Tap("SignOut");
    }

    // Redeems the open reward and waits for the page the redemption leads to.
    private async Task<string> Redeem(string next)
    {
        await _app.Tap("button: REDEEM");
        // The page's type name shows in parentheses on the rendered screen, which is what is
        // awaited.
        return await _app.WaitFor($"({next})");
    }

    // Taps the numbered element on the line holding the text, or the nearest one above it (list
    // rows show their number above their labels).
    private Task<string> TapAt(string text) => ActAt(text, 0, (screen, n) => screen.Tap(n));

    // Types into the first numbered element below the label.
    private Task<string> TypeAt(string label, string text) => ActAt(label, 1, (screen, n) => screen.Type(n, text));

    private async Task<string> ActAt(string text, int step, Action<Screen, int> act)
    {
        await _app.WaitFor(text); // lists may load after the page has settled
        // A fresh Screen renders whatever page is current at this moment.
        var screen = new Screen(_phone.Phone);
        await _app.Ui.Invoke(() =>
        {
            var lines = screen.Render().Split('\n');
            int i = Array.FindIndex(lines, l => l.Contains(text));
            // The failure message includes the whole rendered screen, so a missing text can be
            // diagnosed from the test output.
            Assert.True(i >= 0, $"no '{text}' on the page:\n{string.Join('\n', lines)}");
            i += step;
            Match number;
            // If no numbered line lies in that direction, the index runs past the array's end and
            // the lookup throws.
            while (!(number = Regex.Match(lines[i], @"^\s*\[(\d+)\]")).Success)
                i += step == 0 ? -1 : step;
            act(screen, int.Parse(number.Groups[1].Value));
            return true;
        });
        // Returns the screen after the action, so callers can assert on the page it led to.
        return await _app.Show();
    }
}
