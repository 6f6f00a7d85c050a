using System.Text.RegularExpressions;
using Lanrovo.Mobile;
using Microsoft.Maui.Controls;

namespace Lanrovo.Host.Tests;

/// <summary>
/// What screens ask the API server stand-in for: the signed-out Rewards tab's web page
/// and its join links, a guest's featured rewards on Home, the FAQs keyed by the category the app
/// sends, the cast on a movie's detail, and a plan change that waits for the next billing date
/// until Cancel Change drops it (the sample member kim@movieclub.example has one pending); and
/// the Gifts page's web page, a guest's gift card balance check, About's public address.
/// </summary>
[Collection("Phone")]
public class ServerPagesTests
{
    private static readonly HttpClient Web = new();
    private readonly PhoneFixture _phone;
    private readonly Driver _app;

    public ServerPagesTests(PhoneFixture phone)
    {
        _phone = phone;
        _app = phone.App;
    }

    [Fact]
    public async Task TheSignedOutRewardsTabShowsTheRewardsPageWhoseJoinLinkOpensRegistration()
    {
        await _app.Home(3);
        string url = Regex.Match(await _app.WaitFor("(MovieRewardsInfoPage)"), @"web: (\S+)").Groups[1].Value;
        string page = await Web.GetStringAsync(url);
        Assert.Contains("href=\"/subscriptions/mobile?mode=SignUp&amp;scancc=1\"", page);

        string join = Regex.Match(page, "href=\"(/membership/signin[^\"]*)\"").Groups[1].Value;
        await _app.Browse("web:", _phone.Server.Address + join);
        await _app.WaitFor("(RegisterPage)");
        await _app.Home();
    }

    [Fact]
    public async Task AGuestSeesTheFeaturedRewardsOnHome()
    {
        await _app.Home();
        string home = await _app.WaitFor("Free Movie Ticket");
        Assert.Matches(@"Featured Rewards\n[^\n]*carousel[^\n]*\n[^\n]*\n\s*Free Movie Ticket\n[^\n]*\n\s*Free Small Popcorn", home);
    }

    [Fact]
    public async Task TheRewardsTabsFaqListsItsQuestions()
    {
        await _app.SignIn("kim@movieclub.example");
        try
        {
            await _app.Tab(3);
            await _app.WaitFor("] Movie Rewards FAQ");
            await _app.Tap("Movie Rewards FAQ");
            Assert.Contains("When do points expire?", await _app.WaitFor("How do I earn points?"));
        }
        finally { await _app.SignOut(); }
    }

    [Fact]
    public async Task AMoviesDetailShowsItsCast()
    {
        await _app.Home(1);
        await _app.Tap("button: The Long Harbor");
        await _app.WaitFor("A lighthouse keeper");
        // The arrow below the synopsis opens the cast, release date and genre.
        await _app.TapNear("A lighthouse keeper", after: true);
        Assert.Contains("Ada Quill", await _app.WaitFor("Cast\n"));
        await _app.Home();
    }

    [Fact]
    public async Task CancelChangeDropsAPendingPlanChange()
    {
        await _app.SignIn("kim@movieclub.example");
        try
        {
            await _app.Tap("YourAccount");
            await _app.WaitFor("Member Management");
            await _app.TapNear("Member Management", after: false);
            await _app.WaitFor("Your plan changes to Movie Club Annual");
            await _app.Tap("SwitchMembership");
            await _app.WaitFor("button: Cancel Change");
            await _app.Tap("button: Cancel Change");
            Assert.Contains("You stay on Movie Club", await _app.WaitFor("Plan change cancelled"));

            await _app.Tap("Done");
            Assert.DoesNotContain("Your plan changes", await _app.WaitFor("/month"));
        }
        finally { await _app.SignOut(); }
    }

    [Fact]
    public async Task TheGiftsPageShowsTheGiftCardPageInItsWebView()
    {
        await _app.OpenLink(_phone.Server.Address + "/gifts");
        await _app.WaitFor("(BuyGiftCardsPage)");
        string url = Regex.Match(await _app.WaitFor("web: "), @"web: (\S+)").Groups[1].Value;
        Assert.Contains("Give the gift of movies", await Web.GetStringAsync(url));
        await _app.Home();
    }

    [Fact]
    public async Task AGuestsBalanceCheckOpensAPageThatLooksTheCardUp()
    {
        await _app.Home(4);
        await _app.Tap("GiftCards");
        _phone.Phone.Device.Opened.Clear();
        await _app.Tap("Check a Gift Card Balance");
        string url = Assert.Single(_phone.Phone.Device.Opened)["browser: ".Length..];

        var answer = await Web.PostAsync(url, new FormUrlEncodedContent(new Dictionary<string, string> { ["number"] = "6006490000000003" }));
        Assert.Contains("$100.00", await answer.Content.ReadAsStringAsync());
        await _app.Home();
    }

    [Fact]
    public async Task AboutShowsTheAddressTheServerSeesTheAppCallFrom()
    {
        await _app.Home(4);
        await _app.Tap("About");
        string host = new Uri(_phone.Server.Address).Host;
        Assert.Matches($@"Public IP Address\s+{Regex.Escape(host)}\n", await _app.WaitFor("Unavailable", host + "\n"));
        await _app.Home();
    }
}
