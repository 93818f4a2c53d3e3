/*
 * Exposes three analysis runs to clients as async streams: a custom time range, a single day and a
 * month. Each run logs, waits for the notification support to signal start, checks that the client
 * is registered, asks the analysis manager for its whole result set, then passes that set through
 * ResultFilter and yields the items one by one. Because these are async iterators, none of these
 * steps runs until the caller starts enumerating, and a token given through WithCancellation
 * reaches ct through EnumeratorCancellation.
 */
using System.Runtime.CompilerServices;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.DataManager.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Microsoft.Extensions.Logging;

namespace Torritix.TechHub.Analytics;
public partial class ClientRequestHandler
    : BaseClientRequestHandler<IDataManager>,
        IClientRequestHandler,
        IStreamingSupport
{
    #region Interface Method Implementations

    /// <inheritdoc/>
    public async IAsyncEnumerable<IAnalysisDatatypeItem> RunCustomAnalysisAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        [EnumeratorCancellation] CancellationToken ct = default
    )
    {
        _logger.LogDebug("{function} started", nameof(RunCustomAnalysisAsync));

        // Waiting for start comes first, so registration is only checked once start has been
        // signalled.
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        // Only the custom run takes a free range, so only it validates a pair of times.
        ValidateTimeParameters(fromTime, toTime);

        // The manager's full result is awaited before anything is yielded, so the caller gets its
        // first item only after the whole analysis has finished.
        var results = await _analysisManager
            .RunCustomAnalysisAsync(clientAppId, datatypeId, itemId, fromTime, toTime, ct);

        foreach (var result in ResultFilter(results))
        {
            yield return result;
        }
    }

    /// <inheritdoc/>
    public async IAsyncEnumerable<IAnalysisDatatypeItem> RunDailyAnalysisAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset date,
        [EnumeratorCancellation] CancellationToken ct = default
    )
    {
        _logger.LogDebug("{function} started", nameof(RunDailyAnalysisAsync));

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        // The DateTimeOffset is turned into a DateOnly before it is handed to the manager.
        var results = await _analysisManager
            .RunDailyAnalysisAsync(clientAppId, datatypeId, itemId, date.ToDateOnly(), ct);

        foreach (var result in ResultFilter(results))
        {
            yield return result;
        }
    }

    /// <inheritdoc/>
    public async IAsyncEnumerable<IAnalysisDatatypeItem> RunMonthlyAnalysisAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset monthAndYear,
        [EnumeratorCancellation] CancellationToken ct = default
    )
    {
        _logger.LogDebug("{function} started", nameof(RunMonthlyAnalysisAsync));

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        // monthAndYear goes through the same DateOnly conversion as the daily date.
        var results = await _analysisManager
            .RunMonthlyAnalysisAsync(clientAppId, datatypeId, itemId, monthAndYear.ToDateOnly(), ct);

        foreach (var result in ResultFilter(results))
        {
            yield return result;
        }
    }
    #endregion //Interface Method Implementations
}
