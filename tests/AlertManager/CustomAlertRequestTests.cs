using Torritix.TechHub.Analytics.AlertManager;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.AlertManager;

/// <summary>
/// 020: a client's custom alert request, which the Alert Manager removes when its duration has passed.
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
}
