using System.Threading.Channels;
using Torritix.TechHub.Analytics.AlertManager;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.AlertManager;

/// <summary>
/// 020: a client's custom alert request, which the Alert Manager removes when its duration has passed, and a client's
/// request to enable a real-time alert datatype for a while.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class CustomAlertRequestTests
{
    [Fact]
    public async Task ExpiresAfterItsDurationUnlessStoppedOrUnbounded()
    {
        using var process = new ProcessAgent();
        var log = DtpLog.Create("AlertTests");
        var datatypeId = new SystemModelChangeAlert().Metadata.DatatypeId;
        CustomAlertRequest Request(TimeSpan duration) =>
            new(new CustomAlertRequestData(ClientAppId.New(), datatypeId, ItemId.All, new SystemModelChangeAlertParameters(), duration), log);

        var expired = new TaskCompletionSource<CustomAlertRequest>();
        var shortLived = Request(TimeSpan.FromMilliseconds(100));
        shortLived.WatchExpiry(r => { expired.TrySetResult(r); return Task.CompletedTask; });
        Assert.Same(shortLived, await expired.Task.WaitAsync(TimeSpan.FromSeconds(10)));

        var calls = 0;
        var stopped = Request(TimeSpan.FromMilliseconds(200));
        stopped.WatchExpiry(_ => { Interlocked.Increment(ref calls); return Task.CompletedTask; });
        stopped.Stop();
        Request(Timeout.InfiniteTimeSpan).WatchExpiry(_ => { Interlocked.Increment(ref calls); return Task.CompletedTask; });
        await Task.Delay(500);
        Assert.Equal(0, calls);
    }

    private sealed class States : IDatatypeStateManagement
    {
        private DatatypeState _state = DatatypeState.Dormant;
        private int _reads;

        public TaskCompletionSource Released { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public Channel<DatatypeState> Changes { get; } = Channel.CreateUnbounded<DatatypeState>();

        public event EventHandler<DatatypeStateChangedEventArgs> DatatypeStateChanged;

        public async Task<DatatypeState> GetDatatypeStateAsync(DatatypeId datatypeId, CancellationToken ct)
        {
            // The read that EnableAsync makes before it returns goes through; the later ones wait for the test.
            if (Interlocked.Increment(ref _reads) > 1)
            {
                await Released.Task;
            }

            ct.ThrowIfCancellationRequested();
            return _state;
        }

        public Task SetDatatypeStateAsync(DatatypeId datatypeId, DatatypeState state, UserRole role, CancellationToken ct)
        {
            _state = state;
            Changes.Writer.TryWrite(state);
            return Task.CompletedTask;
        }
    }

    [Fact]
    public async Task ARealtimeAlertDatatypeIsEnabledUntilTheRequestEndsThoughTheCallersTokenIsCancelled()
    {
        using var process = new ProcessAgent();
        var states = new States();
        using var manager = new RealtimeAlertDatatypeStateManager(DtpLog.Create("AlertTests"), states);
        var client = ClientAppId.New();
        using var cts = new CancellationTokenSource();
        var requestId = await manager.EnableAsync(client, new FreefallEventAlert().Metadata.DatatypeId, TimeSpan.FromMinutes(1), cts.Token);
        cts.Cancel();
        states.Released.SetResult();
        Assert.Equal(DatatypeState.Enabled, await states.Changes.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(10)));

        await manager.CancelAsync(client, requestId, default);
        Assert.Equal(DatatypeState.Dormant, await states.Changes.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(10)));
    }
}
