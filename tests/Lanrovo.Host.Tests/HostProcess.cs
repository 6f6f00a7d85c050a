using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace Lanrovo.Host.Tests;

/// <summary>
/// The host run as a person runs it, in a process of its own: a fresh launch with its own app data,
/// typed commands, and what it prints.
/// </summary>
public sealed class HostProcess : IDisposable
{
    private readonly Process _process;
    private readonly StringBuilder _output = new();

    public HostProcess(string serviceUrl, string appData, params string[] args)
    {
        var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
        string host = Path.Combine(output.Parent.Parent.Parent.Parent.Parent.FullName, "host", "Lanrovo.Host", "bin", output.Parent.Name, "net10.0", "Lanrovo.Host.dll");
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        start.ArgumentList.Add(host);
        foreach (var arg in args)
            start.ArgumentList.Add(arg);
        start.Environment["LANROVO_SERVICE_URL"] = serviceUrl;
        start.Environment["LANROVO_APP_DATA"] = appData;
        _process = Process.Start(start);
        _process.OutputDataReceived += (_, e) => { lock (_output) _output.AppendLine(e.Data); };
        _process.BeginOutputReadLine();
    }

    public string Output { get { lock (_output) return _output.ToString(); } }

    /// <summary>
    /// Waits (up to 30 s) for the text to be printed, asking the host to show the page again every
    /// second as a person looking at the screen would.
    /// </summary>
    public async Task<string> WaitFor(string text, int from = 0)
    {
        for (int i = 0; i < 150 && Output.IndexOf(text, from, StringComparison.Ordinal) < 0; i++)
        {
            await Task.Delay(200);
            if (i % 5 == 4)
                Send("show");
        }
        Assert.True(Output.IndexOf(text, from, StringComparison.Ordinal) >= 0, $"'{text}' not shown:\n{Output}");
        return Output;
    }

    /// <summary>
    /// Taps (or swipes, holds) the last shown element whose text holds the key.
    /// </summary>
    public void Tap(string key, string command = "tap") => Send($"{command} {Find(key)}");

    /// <summary>
    /// Types the text into the last shown element whose text holds the key.
    /// </summary>
    public void Type(string key, string text) => Send($"type {Find(key)} {text}");

    /// <summary>
    /// Types a command at the host's prompt.
    /// </summary>
    public void Send(string command) => _process.StandardInput.WriteLine(command);

    private string Find(string key) => Regex.Matches(Output, @"\[(\d+)\][^\n]*" + Regex.Escape(key)).Last().Groups[1].Value;

    public void Dispose()
    {
        _process.Kill(true);
        _process.WaitForExit();
    }
}
