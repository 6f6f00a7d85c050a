using System.Net;
using System.Net.Sockets;
using Lanrovo.Mobile.Tests;

namespace Lanrovo.Host.Tests;

/// <summary>
/// Launches of the app (issue 7) that need a fresh start: with the server down and then back, with
/// a theme already chosen, and from a tapped notification.
/// </summary>
public class LaunchTests : IClassFixture<ApiServerFixture>
{
    private readonly ApiServerFixture _server;

    public LaunchTests(ApiServerFixture server) => _server = server;

    private static string NewAppData(string preferences = null)
    {
        string data = Directory.CreateTempSubdirectory("lanrovo-launch-").FullName;
        File.WriteAllText(Path.Combine(data, "preferences.json"), preferences ?? "{\"/FirstLaunch\":\"False\"}");
        return data;
    }

    [Fact]
    public async Task OfflineWhileTheServerIsDownThenTryAgainOnceItIsUp()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        using var host = new HostProcess($"http://127.0.0.1:{port}", NewAppData());

        if (!(await host.WaitFor("] Skip")).Contains("Unable to Connect"))
            host.Tap("Skip");
        await host.WaitFor("Unable to Connect");
        using var server = ApiServerFixture.StartOn(port);
        int from = host.Output.Length;
        host.Tap("button: Try Again");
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
    public async Task ALaunchFromANotificationOpensTheNotifications()
    {
        using var host = new HostProcess(_server.Address, NewAppData(), "--notification", "Now showing|Iron Meridian opens Friday");

        var shown = await host.WaitFor("== Notifications (NotificationsPage)");

        Assert.DoesNotContain("StartupPage", shown);
    }
}
