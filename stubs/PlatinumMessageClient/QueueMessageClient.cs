// Stands in for the external telemetry service's message client library (Torritix.Pla.P1.MessageClient.dll),
// which the update telemetry wrappers (163) load by its file name. It sends each event at once, as JSON,
// to the telemetry service stand-in at the address that the setting TORRITIX_PLATINUM_URL names; unset,
// there is no service, and events stay queued.
using System.Collections.Concurrent;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Torritix.Pla.P1.MessageClient.Exceptions;

namespace Torritix.Pla.P1.MessageClient;

public sealed class QueueMessageClient : IDisposable
{
    public const string AddressSetting = "TORRITIX_PLATINUM_URL";

    public delegate void ExceptionEventHandler(object sender, ExceptionReachedEventArgs e);

    public event ExceptionEventHandler ExceptionEvent;

    private readonly MessageClientConfiguration _configuration;
    private readonly string _secretKey;
    private readonly HttpClient _http;
    private readonly ConcurrentQueue<(string EUID, string Body)> _queue = new();
    private Timer _flushTimer;

    private QueueMessageClient(MessageClientConfiguration configuration, Func<string, string> decryptionCallback)
    {
        _configuration = configuration;
        _secretKey = decryptionCallback(configuration.SecretKey);
        var handler = new HttpClientHandler();
        if (configuration.UserProxy?.Proxy != null)
        {
            handler.Proxy = configuration.UserProxy.Proxy;
            handler.UseProxy = true;
        }
        _http = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(configuration.Timeout > 0 ? configuration.Timeout : 60) };
    }

    public static QueueMessageClient GetInstance(MessageClientConfiguration configuration, Func<string, string> decryptionCallback)
    {
        if (!configuration.IsValidConfiguration)
        {
            throw new ArgumentException("The message client needs an endpoint, an API key and a secret key.", nameof(configuration));
        }
        return new QueueMessageClient(configuration, decryptionCallback);
    }

    /// <summary>
    /// Flushes the queue every minute until ScheduleStop.
    /// </summary>
    public void ScheduleStart()
    {
        _flushTimer ??= new Timer(_ => FlushAsync().GetAwaiter().GetResult(), null, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1));
    }

    public void ScheduleStop()
    {
        _flushTimer?.Dispose();
        _flushTimer = null;
    }

    public Task<LogEventResponse> LogEventAsync(string eventTag, List<KeyValuePair<string, string>> message)
    {
        var euid = Guid.NewGuid().ToString();
        var body = JsonConvert.SerializeObject(new
        {
            euid,
            eventTag,
            applicationVersion = _configuration.ApplicationVersion,
            data = message.ToDictionary(m => m.Key, m => m.Value),
        });
        return SendAsync(euid, body);
    }

    public Task<LogEventResponse> HeartbeatAsync() => LogEventAsync("Heartbeat", new List<KeyValuePair<string, string>>());

    public Task<LogEventResponse> OneTimePingAsync() => LogEventAsync("OneTimePing", new List<KeyValuePair<string, string>>());

    /// <summary>
    /// Drops the events still queued.
    /// </summary>
    public void Clear() => _queue.Clear();

    public void Dispose()
    {
        ScheduleStop();
        _http.Dispose();
    }

    private async Task<LogEventResponse> SendAsync(string euid, string body)
    {
        if (await PostAsync(body).ConfigureAwait(false))
        {
            return new LogEventResponse { EUID = euid, Success = true, SentType = SentType.Sent };
        }
        _queue.Enqueue((euid, body));
        return new LogEventResponse { EUID = euid, Success = false, SentType = SentType.Queued };
    }

    private async Task FlushAsync()
    {
        var count = _queue.Count;
        for (var i = 0; i < count && _queue.TryDequeue(out var queued); i++)
        {
            if (!await PostAsync(queued.Body).ConfigureAwait(false))
            {
                _queue.Enqueue(queued);
                return;
            }
        }
    }

    private async Task<bool> PostAsync(string body)
    {
        try
        {
            var address = Environment.GetEnvironmentVariable(AddressSetting);
            if (string.IsNullOrEmpty(address))
            {
                throw new HttpRequestException("No telemetry service is reachable from this machine (" + AddressSetting + " is unset).");
            }
            using var request = new HttpRequestMessage(HttpMethod.Post, address.TrimEnd('/') + "/events")
            {
                Content = new StringContent(body, Encoding.UTF8, "application/json"),
            };
            request.Headers.Add("X-Api-Key", _configuration.ApiKey);
            request.Headers.Add("X-Secret-Key", _secretKey);
            using var response = await _http.SendAsync(request).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return true;
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
        {
            ExceptionEvent?.Invoke(this, new ExceptionReachedEventArgs(ex));
            return false;
        }
    }
}
