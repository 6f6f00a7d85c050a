/*
 * Serves HTTP on loopback from a background loop started in the constructor, handling one request
 * at a time in arrival order. Each request is recorded before it is answered, so a test can read
 * Requests once its client call returns.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Lanrovo.Mobile.Tests;

/// <summary>
/// A listener on a free loopback port that records each request and answers with the next
/// queued status and body (200 with an empty envelope when none is queued).
/// </summary>
public sealed class LoopbackServer : IDisposable
{
    public record Request(string Method, string Path, string Body, Dictionary<string, string> Headers);

    private readonly HttpListener _listener = new();
    private readonly Queue<(int Status, string Body)> _answers = new();
    public List<Request> Requests { get; } = new();
    public string Address { get; }

    public LoopbackServer()
    {
        Address = $"http://127.0.0.1:{FreePort()}";
        _listener.Prefixes.Add(Address + "/");
        _listener.Start();
        _ = Task.Run(Serve);
    }

    public static int FreePort()
    {
        // Port 0 lets the system choose an unused port, which is read back from the endpoint
        // before the socket is closed.
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        int port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        return port;
    }

    public void Answer(int status, string body) => _answers.Enqueue((status, body));

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            // GetContextAsync throws once the listener is closed, which ends the loop.
            try { context = await _listener.GetContextAsync(); }
            catch { return; }

            using var reader = new StreamReader(context.Request.InputStream);
            Requests.Add(new Request(context.Request.HttpMethod, context.Request.Url.AbsolutePath, await reader.ReadToEndAsync(),
                context.Request.Headers.AllKeys.ToDictionary(k => k, k => context.Request.Headers[k])));

            // An empty queue gives 200 with an envelope whose Data is null.
            var (status, body) = _answers.Count > 0 ? _answers.Dequeue() : (200, "{\"Messages\":[],\"Data\":null}");
            context.Response.StatusCode = status;
            var bytes = Encoding.UTF8.GetBytes(body);
            await context.Response.OutputStream.WriteAsync(bytes);
            // Closing the response sends it and ends that request.
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}
