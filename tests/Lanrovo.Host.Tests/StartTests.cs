namespace Lanrovo.Host.Tests;

/// <summary>
/// The start (issue 7): the app comes up on its main tabs with the home tab's data from the
/// server, and an app link opens its page.
/// </summary>
[Collection("Phone")]
public class StartTests
{
    private readonly Driver _app;

    private readonly PhoneFixture _phone;

    public StartTests(PhoneFixture phone)
    {
        _phone = phone;
        _app = phone.App;
    }

    [Fact]
    public async Task StartsOnTheMainTabsWithTheHomeTabsData()
    {
        var home = await _app.Home();

        Assert.Contains("tabs: *0 Home | 1 Movies | 2 Theatre", home);
        Assert.Contains("| 3 Rewards | 4 More", home);
        Assert.Contains("Featured Movies", home);
        Assert.Contains("Iron Meridian", home);
    }

    [Fact]
    public async Task AnAppLinkOpensItsPage()
    {
        await _app.Home();

        var page = await _app.OpenLink($"{_phone.Server.Address}/movies/iron-meridian");

        Assert.Contains("(MovieDetailPage)", await _app.WaitFor("(MovieDetailPage)"));
        await _app.Home();
    }
}
