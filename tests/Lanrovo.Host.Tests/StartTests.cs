/*
 * Each test drives the app on the phone shared by the "Phone" collection through its driver,
 * reading the rendered screen as text. The tests check the Home tab's content and tab order, the
 * tab icons and the scroll-to-top on a repeated tab tap, opening an app link, and the device id
 * being regenerated and saved when emptied.
 */
using Lanrovo.Mobile;
using Lanrovo.Mobile.Common.Interfaces;
using Lanrovo.Mobile.Utilities;
using Microsoft.Maui.Controls;

namespace Lanrovo.Host.Tests;

/// <summary>
/// The start: the app comes up on its main tabs with the home tab's data from the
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

        Assert.Matches(@"tabs: \*0 Home \(\S+\) \| 1 Movies \(\S+\) \| 2 Theatre", home);
        Assert.Matches(@"\| 3 Rewards \(\S+\) \| 4 More", home);
        Assert.Contains("Featured Movies", home);
        Assert.Contains("Iron Meridian", home);
    }

    [Fact]
    public async Task TheShownTabCarriesItsActiveIconAndATapOnItAgainScrollsItsPageToTheTop()
    {
        await _app.Home();
        var scrollView = await _app.Ui.Invoke(() => _phone.Phone.CurrentPage.FindByName<ScrollView>("ScrollView"));
        int scrolls = 0;
        // Only requests to scroll to the very top (ScrollY 0) are counted; other scrolls leave the
        // count unchanged.
        EventHandler<ScrollToRequestedEventArgs> count = (_, e) => scrolls += e.ScrollY == 0 ? 1 : 0;
        scrollView.ScrollToRequested += count;
        try
        {
            Assert.Matches(@"tabs: 0 Home \(home_32_inactive_\d\.png\) \| \*1 Movies \(movies_32_active_\d\.png\)", await _app.Tab(1));
            Assert.Matches(@"\*0 Home \(home_active_32_\d\.png\) \| 1 Movies \(movies_32_inactive_\d\.png\)", await _app.Tab(0));
            // Moving to Movies and back to Home asks for no scroll to the top, so the count stays
            // at 0.
            Assert.Equal(0, scrolls);

            // Tapping Home while it is already shown asks for one scroll to the top, taking the
            // count from 0 to 1.
            await _app.Tab(0);
            Assert.Equal(1, scrolls);
        }
        finally
        {
            // The handler is removed even when an assertion fails, so the shared page keeps no
            // counter for later tests.
            scrollView.ScrollToRequested -= count;
        }
    }

    [Fact]
    public async Task AnAppLinkOpensItsPage()
    {
        await _app.Home();

        var page = await _app.OpenLink($"{_phone.Server.Address}/movies/iron-meridian");

        Assert.Contains("(MovieDetailPage)", await _app.WaitFor("(MovieDetailPage)"));
        await _app.Home();
    }

    [Fact]
    public async Task AnEmptyDeviceIdFileGetsANewIdThatIsSaved()
    {
        string old = await _app.Ui.Invoke(() => MobileApp.Instance.DeviceId);
        try
        {
            // Emptying the id makes the next read produce a fresh 32-character lowercase hex id,
            // which must also be written to data/deviceid.txt.
            await _app.Ui.Invoke(() => MobileApp.Instance.DeviceId = "");

            string id = await _app.Ui.Invoke(() => MobileApp.Instance.DeviceId);

            Assert.Matches("^[0-9a-f]{32}$", id);
            Assert.Equal(id, ServiceHelper.GetService<IFileHandler>().ReadAllText("data", "deviceid.txt"));
        }
        finally
        {
            // The old id is put back so later tests on the shared phone see the id they started
            // with.
            await _app.Ui.Invoke(() => MobileApp.Instance.DeviceId = old);
        }
    }
}
