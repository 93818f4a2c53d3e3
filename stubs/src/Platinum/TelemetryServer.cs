// Stands in for the external telemetry service that the update telemetry (200) sends its consented
// events to through the message client library (its stand-in: stubs/PlatinumMessageClient). It listens
// on loopback at the address that the setting TORRITIX_PLATINUM_URL names (or the one passed in; else
// a free port of localhost), takes the events posted to /events and keeps them.
using System.Collections.Concurrent;
using System.Net;
using System.Text;

namespace Torritix.Stubs.Platinum;

public sealed class TelemetryServer : LoopbackServer
{
    public const string AddressSetting = "TORRITIX_PLATINUM_URL";

    private readonly ConcurrentQueue<string> _events = new();

    public TelemetryServer(string address = null) : base(AddressSetting, address)
    {
    }

    /// <summary>
    /// The JSON bodies of the events taken, in order.
    /// </summary>
    public IReadOnlyList<string> Events => _events.ToList();

    protected override async Task AnswerAsync(HttpListenerContext context)
    {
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
