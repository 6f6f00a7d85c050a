using System.Text.RegularExpressions;
using Lanrovo.Host;
using Lanrovo.Mobile.Tests;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanrovo.Host.Tests;

/// <summary>
/// One launch of the app for the whole run: the API server stand-in, then the phone host pointed
/// at it, past the first-launch cards.
/// </summary>
public sealed class PhoneFixture : IAsyncLifetime
{
    public ApiServerFixture Server { get; } = new();
    public Phone Phone { get; private set; }
    public Driver App { get; private set; }

    public async Task InitializeAsync()
    {
        Environment.SetEnvironmentVariable("LANROVO_SERVICE_URL", Server.Address);
        Phone = await Lanrovo.Host.Phone.Start(Directory.CreateTempSubdirectory("lanrovo-tests-").FullName);
        App = new Driver(Phone);
        if ((await App.WaitFor("FlashCardsPage", "tabs: *0 Home")).Contains("FlashCardsPage"))
            await App.Tap("Skip");
        await App.WaitFor("tabs: *0 Home");
    }

    public Task DisposeAsync()
    {
        Server.Dispose();
        return Task.CompletedTask;
    }
}

[CollectionDefinition("Phone")]
public class PhoneCollection : ICollectionFixture<PhoneFixture> { }

/// <summary>
/// Drives the app through the host's screen: finds a numbered element by its AutomationId or
/// text, acts on it, and waits until the page settles.
/// </summary>
public sealed class Driver
{
    private static readonly Regex Target = new(@"\[(\d+)\](?: #(\S+))? (.*)");
    private readonly Phone _phone;
    private readonly Screen _screen;

    public Driver(Phone phone)
    {
        _phone = phone;
        _screen = new Screen(phone);
    }

    public HostDispatcher Ui => _phone.Dispatcher;

    /// <summary>
    /// The AutomationId of the date tab for the day so many days from today. Before 6 AM the app
    /// counts the day before as today and lists it first.
    /// </summary>
    public static string DateTab(int days) => (DateTime.Now.Hour < 6 ? days + 1 : days).ToString();

    /// <summary>
    /// The page as text once it stops changing.
    /// </summary>
    public async Task<string> Show()
    {
        string now = await Ui.Invoke(_screen.Render), last = null;
        for (int i = 0; i < 40 && now != last; i++)
        {
            last = now;
            await Task.Delay(200);
            now = await Ui.Invoke(_screen.Render);
        }
        return now;
    }

    /// <summary>
    /// Waits (up to 15 s) until the page shows one of the texts, and returns the page.
    /// </summary>
    public async Task<string> WaitFor(params string[] texts)
    {
        string page = "";
        for (int i = 0; i < 75 && !texts.Any(page.Contains); i++)
        {
            await Task.Delay(200);
            page = await Ui.Invoke(_screen.Render);
        }
        Assert.True(texts.Any(page.Contains), $"none of {string.Join(", ", texts)} on the page:\n{page}");
        return page;
    }

    private async Task<int> Find(string key)
    {
        var page = await Show();
        var match = Target.Matches(page).FirstOrDefault(m => m.Groups[2].Value == key)
            ?? Target.Matches(page).FirstOrDefault(m => m.Groups[3].Value.Contains(key));
        Assert.True(match != null, $"no '{key}' on the page:\n{page}");
        return int.Parse(match.Groups[1].Value);
    }

    public async Task<string> Tap(string key)
    {
        int n = await Find(key);
        await Ui.Invoke(() => { _screen.Tap(n); return true; });
        return await Show();
    }

    public async Task<string> Hold(string key)
    {
        int n = await Find(key);
        await Ui.Invoke(() => _screen.Hold(n));
        return await Show();
    }

    /// <summary>
    /// Taps the numbered element nearest a text the element itself does not show: the first one
    /// after the line, or the last one before it (the text looked for after the last 'from').
    /// </summary>
    public async Task<string> TapNear(string text, bool after, string from = null)
    {
        await Show();
        string shown = null;
        await Ui.Invoke(() =>
        {
            shown = _screen.Render();
            int at = shown.IndexOf(text, from == null ? 0 : Math.Max(0, shown.LastIndexOf(from))), line = at < 0 ? -1 : shown.LastIndexOf('\n', at);
            var targets = Regex.Matches(shown, @"\[(\d+)\]").Where(m => after ? m.Index > at : m.Index < line).ToList();
            if (at >= 0 && targets.Count > 0)
                _screen.Tap(int.Parse((after ? targets.First() : targets.Last()).Groups[1].Value));
            return true;
        });
        Assert.True(shown.Contains(text), $"no '{text}' on the page:\n{shown}");
        return await Show();
    }

    public async Task Type(string key, string text)
    {
        int n = await Find(key);
        await Ui.Invoke(() => { _screen.Type(n, text); return true; });
    }

    /// <summary>
    /// Takes a web view on the page to a URL, as a link or form inside it would.
    /// </summary>
    public async Task<string> Browse(string key, string url)
    {
        int n = await Find(key);
        await Ui.Invoke(() => { _screen.Browse(n, url); return true; });
        return await Show();
    }

    public async Task<string> Tab(int n)
    {
        await Ui.Invoke(() => { _phone.SelectTab(n); return true; });
        return await Show();
    }

    public async Task<string> Back()
    {
        await Ui.Invoke(_phone.GoBack);
        return await Show();
    }

    public async Task<string> Answer(string answer)
    {
        await Ui.Invoke(() => { _phone.Alerts.Answer(answer); return true; });
        return await Show();
    }

    public async Task<string> OpenLink(string url)
    {
        await Ui.Invoke(() => { _phone.OpenLink(url); return true; });
        return await Show();
    }

    /// <summary>
    /// Closes what is open over the main tabs and shows tab n, as a person going back would.
    /// </summary>
    public async Task<string> Home(int tab = 0)
    {
        for (int i = 0; i < 10 && await Ui.Invoke(() => _phone.Window.Page.Navigation.ModalStack.Count > 0 || _phone.CurrentPage.Navigation.NavigationStack.Count > 1); i++)
            await Back();
        if (_phone.Alerts.Pending != null)
            await Answer(null);
        return await Tab(tab);
    }

    /// <summary>
    /// Signs a member in on the More tab's sign-in page.
    /// </summary>
    public async Task SignIn(string email, string password = "secret123")
    {
        await Home(4);
        await Tap("SignIn");
        await Type("emailAddressEntry", email);
        await Type("passwordEntry", password);
        await Tap("button: Sign In");
        await WaitFor("#SignOut");
    }

    /// <summary>
    /// Signs the member out as the app does on Sign Out, and goes Home.
    /// </summary>
    public async Task SignOut()
    {
        await Ui.Invoke(() => { Lanrovo.Mobile.Account.Instance.Logout(true); return true; });
        await Home();
    }
}
