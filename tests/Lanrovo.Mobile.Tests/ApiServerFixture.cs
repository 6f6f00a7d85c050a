using System.Diagnostics;
using System.Text.RegularExpressions;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;

namespace Lanrovo.Mobile.Tests;

/// <summary>
/// Starts the API server stand-in (stubs/ApiServer) on a free loopback port with its sample data
/// and points the app's clients at it.
/// </summary>
public sealed class ApiServerFixture : IDisposable
{
    private readonly Process _process;
    public string Address { get; }

    public ApiServerFixture() : this(0)
    {
    }

    /// <summary>
    /// Starts the server on the given port, with the sample data or the given data file.
    /// </summary>
    public static ApiServerFixture StartOn(int port, string data = null) => new(port, data);

    private ApiServerFixture(int port, string data = null)
    {
        // The test output sits in tests/Lanrovo.Mobile.Tests/bin/<configuration>/net10.0/.
        var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
        string configuration = output.Parent.Name;
        string root = output.Parent.Parent.Parent.Parent.Parent.FullName;
        string server = Path.Combine(root, "stubs", "ApiServer", "bin", configuration, "net10.0", "Lanrovo.ApiServer.dll");

        _process = Process.Start(new ProcessStartInfo("dotnet", $"\"{server}\" --port {port}" + (data == null ? "" : $" --data \"{data}\""))
        {
            RedirectStandardOutput = true,
            UseShellExecute = false
        });
        var listening = new Regex(@"listening on (http://127\.0\.0\.1:\d+)");
        for (string line; (line = _process.StandardOutput.ReadLine()) != null;)
        {
            var match = listening.Match(line);
            if (match.Success)
            {
                Address = match.Groups[1].Value;
                break;
            }
        }
        Assert.NotNull(Address);
        _ = _process.StandardOutput.ReadToEndAsync();
    }

    /// <summary>
    /// Points the clients at the server with no signed-in customer.
    /// </summary>
    public void Use()
    {
        HttpServiceClient.GlobalServiceAddress = Address;
        HttpServiceClient.OverrideServiceAddress = null;
        AuthenticatedServiceClient.Token = null;
        AuthenticatedServiceClient.RenewAuthToken = null;
    }

    public void Dispose()
    {
        _process.Kill(true);
        _process.WaitForExit();
    }
}
