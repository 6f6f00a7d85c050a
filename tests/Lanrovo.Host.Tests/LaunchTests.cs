/*
 * Each test launches the app as a separate host process against a stub API server, drives it with
 * text commands, and checks the screen text the process prints. NewAppData gives every launch its
 * own temporary data folder seeded with a preferences file, so a saved theme or the first-launch
 * flag can be set in advance. Reusing one folder for a second process acts as a restart. Most
 * tests share the class fixture's server; others start their own on a chosen port or with edited
 * data. Passing an offset into Output limits a wait to text printed after a given action.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Lanrovo.Mobile.Tests;

namespace Lanrovo.Host.Tests;

/// <summary>
/// Launches of the app that need a fresh start: with the server down and then
/// back, with a theme already chosen, from a tapped notification, with terms changed since a
/// member agreed, after a restart with a member signed in, and with the phone's position.
/// </summary>
public class LaunchTests : IClassFixture<ApiServerFixture>
{
    private readonly ApiServerFixture _server;

    public LaunchTests(ApiServerFixture server) => _server = server;

    /// <summary>
    /// The default preferences mark the first launch as done. A passed string replaces the whole
    /// file, so it must repeat FirstLaunch itself, as the theme test does.
    /// </summary>
    private static string NewAppData(string preferences = null)
    {
        string data = Directory.CreateTempSubdirectory("lanrovo-launch-").FullName;
        File.WriteAllText(Path.Combine(data, "preferences.json"), preferences ?? "{\"/FirstLaunch\":\"False\"}");
        return data;
    }

    [Fact]
    public async Task OfflineWhileTheServerIsDownThenTryAgainOnceItIsUp()
    {
        // Binding to port 0 lets the OS pick a free port. Stopping the listener releases it, so
        // the app first points at an address with nothing listening, and the server is later
        // started on that same port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        using var host = new HostProcess($"http://127.0.0.1:{port}", NewAppData());

        // Whichever of Skip and the connection error prints first, Skip is tapped only if the
        // error isn't shown yet.
        if (!(await host.WaitFor("] Skip")).Contains("Unable to Connect"))
            host.Tap("Skip");
        await host.WaitFor("Unable to Connect");
        using var server = ApiServerFixture.StartOn(port);
        int from = host.Output.Length;
        host.Tap("button: Try Again");
        // After Try Again, if Featured Movies follows the first page header printed, the app went
        // straight home. Otherwise the start page came back and its Skip is tapped.
        if (!(await host.WaitFor("== ", from) is var restarted && restarted.IndexOf("Featured Movies", from) >= 0))
        {
            await host.WaitFor("] Skip", from);
            host.Tap("Skip");
        }

        await host.WaitFor("Featured Movies", from);
    }

    [Fact]
    public async Task TheChosenThemeIsAppliedAtStart()
    {
        using var host = new HostProcess(_server.Address, NewAppData("{\"/FirstLaunch\":\"False\",\"/DarkThemeOn\":\"True\"}"));

        await host.WaitFor("theme: Dark");
    }

    [Fact]
    public async Task ALaunchFromANotificationOpensTheNotificationsAndOneOfThem()
    {
        string data = NewAppData();
        // The first run receives a push, and disposing it ends that run. The second launch reuses
        // the same data folder and gets the notification's arguments.
        using (var running = new HostProcess(_server.Address, data))
        {
            await running.WaitFor("] Skip");
            running.Tap("Skip");
            await running.WaitFor("toolbar: Notifications");
            running.Send("push Snack Deal|Free refill");
            running.Tap("toolbar: Notifications");
            await running.WaitFor("Free refill");
        }
        using var host = new HostProcess(_server.Address, data, "--notification", "Snack Deal|Free refill");

        var shown = await host.WaitFor("Free refill");
        Assert.Contains("== Notifications (NotificationsPage)", shown);
        Assert.DoesNotContain("StartupPage", shown);
        host.Tap("tappable VerticalStackLayout");
        await host.WaitFor("(NotificationDetailPage)");
    }

    [Fact]
    public async Task TermsChangedSinceAMembersAgreementAreAskedForAtStartWithoutACloseAlsoAfterViewingThem()
    {
        // This folder only holds the server's data file. The sample terms date becomes today, so
        // the terms count as changed since the member agreed.
        string data = Path.Combine(NewAppData(), "data.json");
        File.WriteAllText(data, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/ApiServer/sample-data.json"))
            .Replace("\"AppTermsConditionsLastModified\", \"Value\": \"2025-01-01\"", $"\"AppTermsConditionsLastModified\", \"Value\": \"{DateTime.Today:yyyy-MM-dd}\""));
        // A separate server on port 0 keeps the edited data away from the shared fixture.
        using var server = ApiServerFixture.StartOn(0, data);
        using var host = new HostProcess(server.Address, NewAppData());
        await host.WaitFor("] Skip");
        host.Tap("Skip");
        await host.WaitFor("Featured Movies");

        // A member who agreed a month ago signs in, then the app starts over (a new environment).
        await SignIn(host, "sam@movieclub.example");
        host.Send("testenv");
        int from = host.Output.Length;
        var environments = await host.WaitFor("QA 1", from);
        // Taps the number printed in brackets before the QA 1 row, looking only at output printed
        // after testenv.
        host.Send("tap " + Regex.Match(environments[from..], @"\[(\d+)\] row\s+QA 1").Groups[1].Value);

        var agreement = await host.WaitFor("button: I Agree", from);
        Assert.Contains("== AgreementPage", agreement[from..]);
        Assert.DoesNotContain("Close", agreement[from..]);
        // Its terms open over it, and Back returns to it still without a Close.
        host.Tap("View Lanrovo Terms and Conditions");
        await host.WaitFor("(AboutDetailPage)", from);
        // Moving from past the terms page means the Close check covers only the agreement page
        // shown after Back.
        from = host.Output.Length;
        host.Send("back");
        Assert.DoesNotContain("Close", (await host.WaitFor("button: I Agree", from))[from..]);
        host.Tap("button: I Agree");
        await host.WaitFor("Featured Movies", host.Output.Length);
    }

    [Fact]
    public async Task AMemberSignedInBeforeARestartIsStillSignedInAfterIt()
    {
        string data = NewAppData();
        using (var first = new HostProcess(_server.Address, data))
        {
            await first.WaitFor("] Skip");
            first.Tap("Skip");
            await first.WaitFor("Featured Movies");
            await SignIn(first, "dana@movieclub.example");
        }
        using var host = new HostProcess(_server.Address, data);
        await host.WaitFor("Featured Movies");

        host.Send("tab 4");
        // Only the last 400 characters, the account tab just drawn, are checked, so older renders
        // with a Sign In button don't count.
        Assert.DoesNotContain("#SignIn button", (await host.WaitFor("#SignOut button"))[^400..]);
    }

    [Fact]
    public async Task UseMyLocationListsTheTheatresNearThePhone()
    {
        using var host = new HostProcess(_server.Address, NewAppData());
        await host.WaitFor("] Skip");
        host.Tap("Skip");
        await host.WaitFor("Featured Movies");
        int tab = host.Output.Length;
        host.Send("tab 2");
        await host.WaitFor("(TheatersPage)", tab);
        await host.WaitFor("#NearbyUseMyLocation", host.Output.LastIndexOf("(TheatersPage)"));

        int from = host.Output.Length;
        host.Tap("#NearbyUseMyLocation");

        var list = (await host.WaitFor("button: Lanrovo Evanston 12\n", from))[from..];
        // Keeps the last nearby list only. The range check requires Lakeshore to appear before
        // Evanston.
        list = list[list.LastIndexOf("Theatres Near You\n")..];
        Assert.InRange(list.IndexOf("button: Lanrovo Lakeshore 14\n"), 0, list.IndexOf("button: Lanrovo Evanston 12\n"));
        Assert.DoesNotContain("Lanrovo Dallas North 16", list);
    }

    private static async Task SignIn(HostProcess host, string email)
    {
        host.Send("tab 4");
        // Waiting from the current length ignores any Sign In button printed earlier.
        await host.WaitFor("#SignIn button", host.Output.Length);
        host.Tap("#SignIn button");
        await host.WaitFor("#passwordEntry");
        host.Type("#emailAddressEntry", email);
        host.Type("#passwordEntry", "secret123");
        host.Tap("button: Sign In");
        await host.WaitFor("#SignOut");
    }
}
