// Stands in for the Bradaza intake services that the transmitter SDK (003, 004) uploads to: the
// transmission configuration service, the Data Uploader service that names a route's intake, the
// event intake and the blob intake. It listens on loopback at the address that the setting
// TORRITIX_INTAKE_URL names (or the one passed in; else a free port of localhost), and keeps every
// request it takes.
using System.Collections.Concurrent;
using System.Net;
using System.Text;

namespace Torritix.Stubs.Intake;

/// <summary>
/// One request the stand-in took.
/// </summary>
public sealed record IntakeRequest(string Path, IReadOnlyDictionary<string, string> Headers, byte[] Body)
{
    public string BodyText => Encoding.UTF8.GetString(Body);
}

public sealed class IntakeServer : LoopbackServer
{
    public const string AddressSetting = "TORRITIX_INTAKE_URL";
    public const string ConfigurationPath = "transmission/api/v1/configuration";
    public const string EndpointPath = "datauploader/api/V2/endpoint/info";
    public const string EventsPath = "intake/events";
    public const string BlobsPath = "intake/blobs";

    private readonly ConcurrentQueue<IntakeRequest> _received = new();
    private readonly ConcurrentDictionary<string, ConcurrentQueue<(int Status, string Body)>> _failures = new();
    /// <summary>
    /// Its base address is the one the SDK is pointed at (its server URL).
    /// </summary>
    public IntakeServer(string address = null) : base(AddressSetting, address)
    {
    }

    /// <summary>
    /// The transmission configuration the configuration service answers with (its JSON).
    /// </summary>
    public string TransmissionConfiguration { get; set; } =
        "{\"cnfgrpkey\":\"stand-in\",\"enab\":true," +
        "\"sercnf\":{\"ctm\":60,\"rulekey\":\"ser\",\"enab\":true,\"schms\":\"{\\\"sertype\\\":0}\"}," +
        "\"orccnf\":{\"ctm\":60,\"rulekey\":\"orc\",\"enab\":true}," +
        "\"roucnf\":{\"ctm\":60,\"rulekey\":\"rou\",\"enab\":true}}";

    public IReadOnlyList<IntakeRequest> Received => _received.ToList();

    public IEnumerable<IntakeRequest> ReceivedAt(string path) => Received.Where(r => r.Path.StartsWith(path, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The next request to a path that starts with the given one is answered with this status and
    /// body instead, and is not kept.
    /// </summary>
    public void FailNext(string path, int status, string body = "")
    {
        _failures.GetOrAdd(path, _ => new ConcurrentQueue<(int, string)>()).Enqueue((status, body));
    }

    protected override async Task AnswerAsync(HttpListenerContext context)
    {
        var path = context.Request.Url!.AbsolutePath.TrimStart('/');
        using var body = new MemoryStream();
        await context.Request.InputStream.CopyToAsync(body).ConfigureAwait(false);

        var (status, answer) = Answer(path, context.Request, body.ToArray());
        var bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.ContentLength64 = bytes.Length;
        await context.Response.OutputStream.WriteAsync(bytes).ConfigureAwait(false);
        context.Response.Close();
    }

    private (int Status, string Body) Answer(string path, HttpListenerRequest request, byte[] body)
    {
        foreach (var (prefix, queue) in _failures)
        {
            if (path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && queue.TryDequeue(out var failure))
            {
                return failure;
            }
        }

        if (request.HttpMethod != "POST")
        {
            return (405, "");
        }
        var headers = request.Headers.AllKeys.Where(k => k != null).ToDictionary(k => k!, k => request.Headers[k]!, StringComparer.OrdinalIgnoreCase);
        _received.Enqueue(new IntakeRequest(path, headers, body));

        if (path.Equals(ConfigurationPath, StringComparison.OrdinalIgnoreCase))
        {
            return (200, TransmissionConfiguration);
        }
        if (path.Equals(EndpointPath, StringComparison.OrdinalIgnoreCase))
        {
            // Every route goes to this stand-in's own intakes.
            return (200, $"{{\"upt\":1,\"rot\":1,\"deip\":{{\"url\":\"{BaseAddress}{EventsPath}\"}},\"dbip\":{{\"url\":\"{BaseAddress}{BlobsPath}\"}},\"spb\":1048576,\"tcs\":3600}}");
        }
        if (path.StartsWith(EventsPath, StringComparison.OrdinalIgnoreCase))
        {
            return (200, "{}");
        }
        if (path.StartsWith(BlobsPath, StringComparison.OrdinalIgnoreCase))
        {
            return (200, $"{{\"bip\":\"{path}\"}}");
        }
        return (404, "");
    }
}
