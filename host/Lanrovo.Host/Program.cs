/*
 * Starts the app, then reads commands from standard input one line at a time until input ends or
 * quit. Each command runs on the UI thread through ui.Invoke and is awaited. Settle then
 * re-renders until the screen holds still and prints it only if it changed.
 */
using Lanrovo.Host;

// Stands in for the phone: launches the app and shows its current page as text. A person acts on
// the numbered elements with typed commands.
const string Help = "commands: tap N | hold N | swipe N next|back | type N TEXT | web N URL | tab N | back | link URL | testenv | push TITLE|MESSAGE | ok | cancel | choose TEXT | answer TEXT | show | help | quit";

// --notification "TITLE|MESSAGE": the app is launched by tapping a notification.
var launch = args.Length == 2 && args[0] == "--notification" ? args[1].Split('|', 2) : null;
// With no '|' in the argument, the message is null.
var phone = await Phone.Start(launchIntent: launch == null ? null : Phone.NotificationIntent(launch[0], launch.ElementAtOrDefault(1)));
var screen = new Screen(phone);
var ui = phone.Dispatcher;
string shown = await Settle(ui, screen, "");
Console.WriteLine(Help);

while (Console.ReadLine() is string line)
{
    // At most three parts, so the last keeps its spaces: "type 2 hello world" gives "type", "2",
    // "hello world".
    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;

    try
    {
        switch (words[0].ToLowerInvariant())
        {
            case "quit":
                return;
            case "help":
                Console.WriteLine(Help);
                // Continue skips Settle, so nothing is re-rendered.
                continue;
            case "show":
                // An empty shown forces the next Settle to print even an unchanged screen.
                shown = "";
                break;
            case "tap":
                await ui.Invoke(() => { screen.Tap(int.Parse(words[1])); return true; });
                break;
            case "hold":
                await ui.Invoke(() => screen.Hold(int.Parse(words[1])));
                break;
            case "swipe":
                // Any third word other than "back", or none, swipes to the next item.
                await ui.Invoke(() => { screen.Swipe(int.Parse(words[1]), words.ElementAtOrDefault(2) != "back"); return true; });
                break;
            case "type":
                await ui.Invoke(() => { screen.Type(int.Parse(words[1]), words.Length > 2 ? words[2] : ""); return true; });
                break;
            case "web":
                await ui.Invoke(() => { screen.Browse(int.Parse(words[1]), words[2]); return true; });
                break;
            case "push":
                // The rest of the line splits at its first '|': "push Hi|See you" gives title "Hi"
                // and message "See you".
                var push = line.Trim().Split(' ', 2)[1].Split('|', 2);
                await ui.Invoke(() => { phone.Push(push[0], push.ElementAtOrDefault(1)); return true; });
                break;
            case "tab":
                await ui.Invoke(() => { phone.SelectTab(int.Parse(words[1])); return true; });
                break;
            case "back":
                await ui.Invoke(phone.GoBack);
                break;
            case "link":
                await ui.Invoke(() => { phone.OpenLink(words[1]); return true; });
                break;
            case "testenv":
                await ui.Invoke(phone.OpenTestEnvironment);
                break;
            case "ok":
            case "cancel":
                // Cancel answers null.
                await ui.Invoke(() => { phone.Alerts.Answer(words[0].ToLowerInvariant() == "ok" ? "ok" : null); return true; });
                break;
            case "choose":
            case "answer":
                await ui.Invoke(() => { phone.Alerts.Answer(line.Trim().Split(' ', 2)[1]); return true; });
                break;
            default:
                Console.WriteLine(Help);
                continue;
        }
    }
    catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentOutOfRangeException or NullReferenceException or InvalidCastException)
    {
        // A number that isn't one, a missing word, or a target of the wrong kind land here. Other
        // exceptions end the program.
        Console.WriteLine($"cannot do that here: {e.Message}");
        continue;
    }

    shown = await Settle(ui, screen, shown);
}

// Waits until the page stops changing (the app's calls have answered), then shows it if it changed.
static async Task<string> Settle(HostDispatcher ui, Screen screen, string before)
{
    // Because last starts as null, at least one more render is done. The loop stops when two
    // renders 300 ms apart match, or after 40 tries (about 12 seconds).
    string now = await ui.Invoke(screen.Render), last = null;
    for (int i = 0; i < 40 && now != last; i++)
    {
        last = now;
        await Task.Delay(300);
        now = await ui.Invoke(screen.Render);
    }
    if (now != before)
        Console.Write(now);
    return now;
}
