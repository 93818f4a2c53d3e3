/*
 * Wraps a CustomAlertRequestData and exposes its fields read-only. It can also run one background
 * wait that calls a callback once Expires is reached. WatchExpiry starts that wait and Stop
 * cancels it through the shared _cts. If Stop comes first, the callback is skipped and a warning
 * is logged.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;
using System;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Analytics.AlertManager;

internal sealed class CustomAlertRequest : ICustomAlertRequest
{
    private readonly IDtpLog _log;
    private readonly CustomAlertRequestData _requestData;
    private Task? _expirationTask;

    public ClientAppId ClientAppId => _requestData.ClientAppId;
    public DatatypeId DatatypeId => _requestData.DatatypeId;
    public ItemId ItemId => _requestData.ItemId;
    public CustomAlertRequestId RequestId => _requestData.RequestId;
    public DateTimeOffset Received => _requestData.Received;
    public DateTimeOffset Expires => _requestData.Expires;
    public TimeSpan Duration => _requestData.Duration;
    public IAlertParameters Parameters => _requestData.Parameters;

    public AlertParameterType AlertParameterType => _requestData.AlertParameterType;

    private readonly CancellationTokenSource _cts = new();

    public CustomAlertRequest(CustomAlertRequestData customAlertRequest, IDtpLog log)
    {
        _log = log;
        _requestData = customAlertRequest;
    }

    public void WatchExpiry(Func<CustomAlertRequest, Task> onExpiry)
    {
        ArgumentNullException.ThrowIfNull(onExpiry);
        // A zero or negative duration, Timeout.InfiniteTimeSpan or TimeSpan.MaxValue means the
        // request never expires: no task starts and onExpiry is never called.
        if(Duration > TimeSpan.Zero && Duration != Timeout.InfiniteTimeSpan && Duration != TimeSpan.MaxValue)
        {
            _expirationTask = WatchExpiryAsync();
        }

        async Task WatchExpiryAsync()
        {
            try
            {
                // The wait is measured from Expires, not Duration, so time already spent counts.
                // Expires 10:05 and now 10:02 gives a 3-minute delay; if Expires has passed, the
                // negative result becomes a zero delay and the callback runs at once.
                var remaining = Expires - DateTimeOffset.UtcNow;

                await Task.Delay(remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero, _cts.Token);
                await onExpiry(this);
            }
            catch(OperationCanceledException ex)
            {
                // Stop lands here through the cancelled delay, as does an
                // OperationCanceledException thrown by onExpiry itself.
                _log.Warning($"The expiration watch was cancelled before the collection request could be cancelled: {ex}");
            }
            catch(Exception ex)
            {
                // Any other error from the callback is logged and not rethrown out of the
                // background task.
                _log.Error($"An unkown exception occurred while notifying an expired collection request: {ex}");
            }
        }
    }

    public void Stop()
    {
        // This only signals the token; a later WatchExpiry would see the delay cancel at once.
        _cts.Cancel();
    }
}
