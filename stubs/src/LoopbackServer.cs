// The HTTP listener that the stand-ins for outside services (Intake/, Platinum/) share: it listens on
// loopback at the address that a setting names (or the one passed in; else a free port of localhost)
// and hands each request to the stand-in until it is disposed.
using System.Net;
using System.Net.Sockets;

namespace Torritix.Stubs;

public abstract class LoopbackServer : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly Task _loop;

    protected LoopbackServer(string addressSetting, string address)
    {
        address ??= Environment.GetEnvironmentVariable(addressSetting) ?? $"http://localhost:{FreeLoopbackPort()}/";
        BaseAddress = address.EndsWith('/') ? address : address + "/";
        _listener.Prefixes.Add(BaseAddress);
        _listener.Start();
        _loop = Task.Run(ServeAsync);
    }

    public string BaseAddress { get; }

    protected abstract Task AnswerAsync(HttpListenerContext context);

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

            await AnswerAsync(context).ConfigureAwait(false);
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
