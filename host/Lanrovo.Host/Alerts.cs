using System.Reflection;
using Microsoft.Maui.Controls.Internals;

namespace Lanrovo.Host;

/// <summary>
/// The phone's alert dialogs: an alert, action sheet or prompt the app raises waits here until the
/// person answers it. MAUI's platform-neutral build has no dialogs of its own, so the host is the
/// window's alert manager.
/// </summary>
public class Alerts : DispatchProxy
{
    public object Pending { get; private set; }

    public static Alerts Attach(Window window)
    {
        var property = typeof(Window).GetProperty("AlertManager", BindingFlags.Instance | BindingFlags.NonPublic);
        var proxy = (Alerts)typeof(DispatchProxy).GetMethod(nameof(Create), 2, Type.EmptyTypes)
            .MakeGenericMethod(property.PropertyType, typeof(Alerts)).Invoke(null, null);
        property.SetValue(window, proxy);
        return proxy;
    }

    protected override object Invoke(MethodInfo method, object[] args)
    {
        if (method.Name is "RequestAlert" or "RequestActionSheet" or "RequestPrompt")
            Pending = args[1];
        return null;
    }

    public string Describe() => Pending switch
    {
        AlertArguments a => $"!! alert: {a.Title} - {a.Message} [ok: {a.Accept ?? a.Cancel}{(a.Accept != null ? $" | cancel: {a.Cancel}" : "")}]",
        ActionSheetArguments s => $"!! choose: {s.Title} [{string.Join(" | ", s.Buttons.Prepend(s.Destruction).Append(s.Cancel).Where(b => b != null))}]",
        PromptArguments p => $"!! prompt: {p.Title} - {p.Message} [answer TEXT | cancel]",
        _ => null
    };

    /// <summary>
    /// Answers the open dialog: ok or cancel for an alert, a button's text for an action sheet,
    /// the typed text (or null to cancel) for a prompt.
    /// </summary>
    public void Answer(string answer)
    {
        var pending = Pending;
        Pending = null;
        switch (pending)
        {
            case AlertArguments a:
                a.SetResult(answer == "ok" && a.Accept != null);
                break;
            case ActionSheetArguments s:
                s.SetResult(answer);
                break;
            case PromptArguments p:
                p.SetResult(answer);
                break;
        }
    }
}
