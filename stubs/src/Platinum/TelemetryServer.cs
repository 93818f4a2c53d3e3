// Stands in for the external telemetry service that the update telemetry (200) sends its consented
// events to through the message client library (its stand-in: stubs/PlatinumMessageClient). It listens
// on loopback at the address that the setting TORRITIX_PLATINUM_URL names (or the one passed in; else
// a free port of localhost), takes the events posted to /events and keeps them.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Torritix.Stubs.Platinum;

public sealed class TelemetryServer : IDisposable
{
    public const string AddressSetting = "TORRITIX_PLATINUM_URL";

    private readonly HttpListener _listener = new();
    private readonly ConcurrentQueue<string> _events = new();
    private readonly Task _loop;

    public TelemetryServer(string address = null)
    {
        address ??= Environment.GetEnvironmentVariable(AddressSetting) ?? $"http://localhost:{FreeLoopbackPort()}/";
        BaseAddress = address.EndsWith('/') ? address : address + "/";
        _listener.Prefixes.Add(BaseAddress);
        _listener.Start();
        _loop = Task.Run(ServeAsync);
    }

    public string BaseAddress { get; }

    /// <summary>
    /// The JSON bodies of the events taken, in order.
    /// </summary>
    public IReadOnlyList<string> Events => _events.ToList();

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync().ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is HttpListenerException or ObjectDisposedException or InvalidOperationException)
            {
                return;
            }

            using var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
            var body = await reader.ReadToEndAsync().ConfigureAwait(false);
            var isEvent = context.Request.HttpMethod == "POST" && context.Request.Url!.AbsolutePath.TrimEnd('/').EndsWith("/events", StringComparison.OrdinalIgnoreCase);
            if (isEvent && !string.IsNullOrEmpty(context.Request.Headers["X-Api-Key"]))
            {
                _events.Enqueue(body);
                context.Response.StatusCode = 202;
            }
            else
            {
                context.Response.StatusCode = isEvent ? 401 : 404;
            }
            context.Response.Close();
        }
    }

    private static int FreeLoopbackPort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public void Dispose()
    {
        _listener.Close();
        try
        {
            _loop.Wait(TimeSpan.FromSeconds(5));
        }
        catch (AggregateException)
        {
        }
    }
}
