/*
 * Runs, retrieves and subscribes to alert and analysis plugin results by handing each request to
 * an IClientRequestHandler, adding error handling, logging and filtering around it. Each public
 * operation starts in ValidateStatusAsync, which needs the handler to report itself available and,
 * for a non-null caller id, needs that id in the registered set kept by RegisterAsync and
 * UnregisterAsync. Batch methods look up each datatype id in one of two static id-to-type maps,
 * which are filled once and shared by every instance. They then call the handler once per pair, in
 * sequence. A pair that fails or has no results is logged or skipped rather than failing the whole
 * batch.
 */
using Torritix.DTM.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.TechHub.Analytics;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.DTM.Orchestration;

using ExecutorStatus = IExecutor.ExecutorStatus;

/// <summary>
/// Analytics Executor for Alert and Analysis plugins.
/// </summary>
public class AnalyticsExecutor : IAnalyticsExecutor
{
    /// <summary>
    /// DatatypeId-Type map
    /// </summary>
    static readonly Dictionary<DatatypeId, Type> _alertDatatypeIdToTypeMap = new();

    /// <summary>
    /// DatatypeId-Type map
    /// </summary>
    static readonly Dictionary<DatatypeId, Type> _analyticDatatypeIdToTypeMap = new();

    /// <summary>
    /// The default orchestrator client application id.
    /// </summary>
    readonly ClientAppId _defaultOrchestratorClientAppId = ApplicationContracts.ApplicationGuid("DTMOrchestrator");

    /// <summary>
    /// The Set of registered application client app ids.
    /// </summary>
    HashSet<ClientAppId> RegisteredAppIds = new();

    /// <summary>
    /// Optional logger. Every use goes through ?., so passing null turns all logging off.
    /// </summary>
    readonly IDtpLog? _log;

    /// <summary>
    /// The only id that ValidateStatusAsync adds to the registered set by itself, so this caller
    /// works without calling RegisterAsync.
    /// </summary>
    readonly ClientAppId _antaresAppId = ApplicationContracts.ApplicationGuid("Antares");

    /// <summary>
    /// Public constructor
    /// </summary>
    public AnalyticsExecutor(IClientRequestHandler crh, IDtpLog? log)
    {
        // Only the request handler and logger are kept per instance. The datatype maps are static
        // and shared.
        _log = log;

        RequestHandler = crh;

        // Both maps are static, so only the first constructed instance fills them. Later
        // constructors see a non-empty map and return early.
        InitAllAnalysisDatatypeIdToTypeDictionary();
        InitAllAlertDatatypeIdToTypeDictionary();
    }

    /// <summary>
    /// All plugin work goes through this handler. The executor adds status checks, registration
    /// checks, filtering and logging on top.
    /// </summary>
    readonly IClientRequestHandler RequestHandler;

    /// <inheritdoc />
    static void InitAllAlertDatatypeIdToTypeDictionary()
    {
        // Locking the static map itself keeps two instances that are constructed at the same time
        // from filling it twice.
        lock (_alertDatatypeIdToTypeMap)
        {
            // A non-empty map means an earlier instance already filled it, so a second
            // construction does not rebuild it or report false duplicates.
            if (_alertDatatypeIdToTypeMap.Any())
            {
                return;
            }

            foreach (var alertType in DatatypeIdMapper.GetAlertDatatypes())
            {
                var datatypeId = DatatypeIdMapper.GetDatatypeId(alertType);
                // TryAdd fails when two alert types map to the same datatype id. Lookups would be
                // ambiguous in that case, so construction throws instead of keeping one of them.
                if (!_alertDatatypeIdToTypeMap.TryAdd(datatypeId, alertType))
                {
                    throw new DtpException($"Datatype id [{datatypeId}] of {alertType.Name} is duplicated");
                }
            }
        }
    }

    /// <inheritdoc />
    static bool GetAlertDatatypeByDatatypeId(DatatypeId datatypeId, out Type type)
    {
        lock (_alertDatatypeIdToTypeMap)
        {
            // On a miss, type is left null despite its non-nullable declaration. Callers read it
            // only when this returns true.
            return _alertDatatypeIdToTypeMap.TryGetValue(datatypeId, out type!);
        }
    }

    /// <inheritdoc />
    public async Task<IEnumerable<AlertDatatypeWithItem>> RunCustomAlertAsync(ClientAppId clientAppId,
        IEnumerable<(DatatypeId DatatypeId, ItemId ItemId)> datatypeIdWithItemId, DateTimeOffset fromTime,
        DateTimeOffset toTime, IAlertParameters? parameter, CancellationToken ct)
    {
        // Status and registration are checked before the empty-input shortcut. An unavailable
        // executor or unregistered caller therefore throws even when there is nothing to run.
        await ValidateStatusAsync(nameof(RunCustomAlertAsync), clientAppId).ConfigureAwait(false);

        if (!datatypeIdWithItemId.Any())
        {
            return Enumerable.Empty<AlertDatatypeWithItem>();
        }

        List<AlertDatatypeWithItem> result = new List<AlertDatatypeWithItem>();

        // This local function hides the outer method's name, so the calls below reach it and not
        // the public method. It turns any handler exception into a logged null, so one failing
        // datatype does not stop the batch.
        async Task<IEnumerable<IAlertDatatypeItem>?> RunCustomAlertAsync(DatatypeId datatypeId, ItemId itemId)
        {
            try
            {
                _log?.Debug($"{nameof(RunCustomAlertAsync)}: running {nameof(RunCustomAlertAsync)} {datatypeId}.");

                return await RequestHandler.RunCustomAlertAsync(clientAppId, datatypeId, itemId, fromTime,
                    toTime, parameter, ct).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log?.Error(ex,
                    $"{nameof(RunCustomAlertAsync)}: Exception during execution of the {datatypeId} alert.");
                return null;
            }
        }

        // Pairs run one after another, each awaited in turn. The results keep the input order,
        // with the items of each pair grouped together.
        foreach (var typeIdWithItemId in datatypeIdWithItemId)
        {
            // An id missing from the alert map is logged and skipped, and is never sent to the
            // handler. The looked-up type tags each result item.
            if (!GetAlertDatatypeByDatatypeId(typeIdWithItemId.DatatypeId, out var type))
            {
                _log?.Error($"{nameof(RunCustomAlertAsync)}: {typeIdWithItemId.DatatypeId} not found in the alert datatype.");
                continue;
            }

            var runResults = await RunCustomAlertAsync(typeIdWithItemId.DatatypeId, typeIdWithItemId.ItemId).ConfigureAwait(false);
            // Both a failed run (null) and a run with no items add nothing. Such pairs leave no
            // trace in the result apart from the log.
            if (runResults == null || !runResults.Any())
            {
                continue;
            }

            // Freshly run alerts have no output file, so each item gets an empty path. The
            // historical path fills this in.
            result.AddRange(runResults.Select(item => new AlertDatatypeWithItem(type, item, string.Empty)));
        }

        return result;
    }

    /// <inheritdoc />
    public async Task<IEnumerable<AlertDatatypeWithItem>> RunDefaultDailyAlertAsync(ClientAppId clientAppId,
        IEnumerable<(DatatypeId DatatypeId, ItemId ItemId)> datatypeIdWithItemId, DateOnly date, CancellationToken ct)
    {
        // The same validation as the custom run: it throws ExecutorNotInitializedException for an
        // unavailable executor or an unregistered caller.
        await ValidateStatusAsync(nameof(RunDefaultDailyAlertAsync), clientAppId).ConfigureAwait(false);

        if (!datatypeIdWithItemId.Any())
        {
            return Enumerable.Empty<AlertDatatypeWithItem>();
        }

        List<AlertDatatypeWithItem> result = new List<AlertDatatypeWithItem>();

        // The handler gets a DateTimeOffset, not the DateOnly, so the day is converted once before
        // the loop and shared by every pair.
        async Task<IEnumerable<IAlertDatatypeItem>?> RunDefaultDailyAlertAsyncInternal(DatatypeId datatypeId,
            ItemId itemId, DateTimeOffset dto)
        {
            try
            {
                _log?.Debug($"{nameof(RunDefaultDailyAlertAsync)}: running RunDefaultAlertAsync {datatypeId}.");

                return await RequestHandler.RunDefaultDailyAlertAsync(clientAppId, datatypeId, itemId, dto, ct)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log?.Error(ex,
                    $"{nameof(RunDefaultDailyAlertAsync)}: Exception during execution of the {datatypeId} daily alert at ({dto}).");

                return null;
            }
        }

        // The date is turned into midnight using the offset in effect now, as reported by
        // GetLocalUtcOffset. Every pair in this call is run against that same instant.
        DateTimeOffset localtime = date.ToLocalMidnight(DateTimeOffset.Now.GetLocalUtcOffset());

        foreach (var typeIdWithItemId in datatypeIdWithItemId)
        {
            // Unknown alert ids are skipped with an error, as in RunCustomAlertAsync.
            if (!GetAlertDatatypeByDatatypeId(typeIdWithItemId.DatatypeId, out var type))
            {
                _log?.Error(
                    $"{nameof(RunDefaultDailyAlertAsync)}: {typeIdWithItemId.DatatypeId} is not a known alert datatype.");
                continue;
            }

            var runResults = await RunDefaultDailyAlertAsyncInternal(typeIdWithItemId.DatatypeId, typeIdWithItemId.ItemId, localtime)
                .ConfigureAwait(false);
            if (runResults == null || !runResults.Any())
            {
                continue;
            }

            result.AddRange(runResults.Select(item => new AlertDatatypeWithItem(type, item, string.Empty)));
        }

        return result;
    }

    /// <inheritdoc />
    public async Task<IEnumerable<AlertDatatypeWithItem>> RetrieveHistoricalAlertDataAsync(ClientAppId clientAppId,
        IEnumerable<(DatatypeId DatatypeId, ItemId ItemId)> datatypeIdWithItemId,
        DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct)
    {
        // Retrieval needs the same available status and registration as running alerts.
        await ValidateStatusAsync(nameof(RetrieveHistoricalAlertDataAsync), clientAppId).ConfigureAwait(false);

        if (!datatypeIdWithItemId.Any())
        {
            return Enumerable.Empty<AlertDatatypeWithItem>();
        }

        List<AlertDatatypeWithItem> result = new List<AlertDatatypeWithItem>();

        foreach (var typeIdWithItemId in datatypeIdWithItemId)
        {
            if (!GetAlertDatatypeByDatatypeId(typeIdWithItemId.DatatypeId, out var type))
            {
                _log?.Error(
                    $"{nameof(RetrieveHistoricalAlertDataAsync)}: {typeIdWithItemId.DatatypeId} not found in the alert datatype.");

                continue;
            }

            // RetrieveAlertDataAsync catches its own exceptions and returns null. The caller name
            // is passed explicitly so its logs name this public method.
            var retrieveResults = await RetrieveAlertDataAsync(clientAppId, typeIdWithItemId.DatatypeId, typeIdWithItemId.ItemId,
                fromTime, toTime, ct,
                nameof(RetrieveHistoricalAlertDataAsync)).ConfigureAwait(false);
            if (retrieveResults == null || !retrieveResults.Any())
            {
                continue;
            }

            // Unlike the run methods, saved results carry the output file path recorded with each
            // alert.
            result.AddRange(retrieveResults.Select(item => new AlertDatatypeWithItem(type, item.DatatypeItem, item.OutputFilePath)));
        }

        return result;
    }

    /// <inheritdoc />
    internal async Task<IEnumerable<(IAlertDatatypeItem DatatypeItem, string OutputFilePath)>?>
        RetrieveAlertDataAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime,
            DateTimeOffset toTime, CancellationToken ct, [CallerMemberName] string callerMemberName = "")
    {
        // Any failure, including cancellation raised while reading the stream, is logged and
        // reported as null. Callers then skip the pair.
        try
        {
            _log?.Debug($"{nameof(RetrieveAlertDataAsync)}: running RetrieveClientAlertDataAsync {datatypeId}.");

            // Both ends of the range are cut to local midnight of their date, so a query from
            // 14:30 to 09:15 the next day becomes midnight to midnight and the time of day is
            // ignored. The offset is the local one on that date, not the one the caller passed in.
            fromTime = new DateTimeOffset(fromTime.ToDateOnly().ToDateTime(TimeOnly.MinValue));
            toTime = new DateTimeOffset(toTime.ToDateOnly().ToDateTime(TimeOnly.MinValue));
            // The orchestrator's own id reads the id-carrying saved stream, whose tuples hold the
            // alert item in Item2 and its file path in Item3. Other clients get (item, path)
            // tuples directly, so the selectors differ only in which fields they pick.
            if (clientAppId == _defaultOrchestratorClientAppId)
            {
                var results = RequestHandler.RetrieveSavedAlertDataWithIdsAsync(clientAppId, datatypeId, itemId,
                    new TimeRange(fromTime, toTime), ct);
                return await FilterOutEmptyAlertAsync(results, item => item.Item2, item => (item.Item2, item.Item3), ct,
                    callerMemberName).ConfigureAwait(false);
            }

            // The TimeRange is built from the truncated bounds, so both branches query whole days.
            var clientResults = RequestHandler.RetrieveSavedAlertDataForClientAsync(clientAppId, datatypeId, itemId,
                new TimeRange(fromTime, toTime), ct);

            return await FilterOutEmptyAlertAsync(clientResults, item => item.Item1, item => item, ct,
                callerMemberName).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            _log?.Error(ex,
                $"{nameof(RetrieveAlertDataAsync)}: Exception during execution of the {datatypeId} alert. Called by {callerMemberName}");
            return null;
        }
    }

    /// <summary>
    /// Remove the empty alerts from the save request
    /// </summary>
    async Task<IEnumerable<TResult>> FilterOutEmptyAlertAsync<TSource, TResult>(
        IAsyncEnumerable<TSource> items,
        Func<TSource, IAlertDatatypeItem> getData,
        Func<TSource, TResult> getResult,
        CancellationToken ct,
        [CallerMemberName] string callerMemberName = "")
    {
        // The whole stream is read into a list before returning. Emptiness is therefore decided
        // per item, and the caller gets a fully materialized sequence.
        List<TResult> result = new List<TResult>();
        await foreach (var item in items.ConfigureAwait(false))
        {
            // Cancellation is checked between items. The resulting OperationCanceledException
            // reaches RetrieveAlertDataAsync, which logs it and returns null.
            ct.ThrowIfCancellationRequested();
            var data = getData(item);
            // Empty items are dropped here so callers never see placeholders. The log names the
            // item id only when it is not the all-items id.
            if (DatatypeItem.IsEmpty(data))
            {
                _log?.Verbose(
                    $"{nameof(FilterOutEmptyAlertAsync)}: empty Analysis datatype{(data.ItemId.IsAll ? "" : $", item \"{data.ItemId}\"")}. PluginId is {data.PluginId}. Called by {callerMemberName}");
                continue;
            }

            result.Add(getResult(item));
        }

        return result;
    }

    /// <inheritdoc />
    public async Task SubscribeForDefaultAlertsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
        IObserver<IAlertDatatypeItem> observer, CancellationToken ct)
    {
        // Subscribing validates status and registration like the batch methods, and throws under
        // the same conditions.
        await ValidateStatusAsync(nameof(SubscribeForDefaultAlertsAsync), clientAppId).ConfigureAwait(false);

        // An id that is not an alert datatype is logged and the method returns normally. The
        // caller gets no exception and no subscription.
        if (!GetAlertDatatypeByDatatypeId(datatypeId, out var type))
        {
            _log?.Error(
                $"{nameof(SubscribeForDefaultAlertsAsync)}: Can not subscribe to DatatypeID [{datatypeId}] because it is not an alert datatype.");
            return;
        }
        try
        {
            _log?.Debug($"{nameof(SubscribeForDefaultAlertsAsync)}: running {nameof(RequestHandler.SubscribeForDefaultAlertsAsync)} {datatypeId}.");

            // Only InvalidOperationException is translated below. Any other handler exception
            // propagates to the caller unchanged.
            await RequestHandler.SubscribeForDefaultAlertsAsync(clientAppId, datatypeId, itemId, observer, ct)
                .ConfigureAwait(false);
        }
        catch (InvalidOperationException)
        {
            // The handler's InvalidOperationException is reported as a duplicate subscription for
            // this datatype, and the original exception is not attached.
            throw new ExecutorAlreadySubscribeAlertException(
                $"An exception occurred in {nameof(SubscribeForDefaultAlertsAsync)}: [{datatypeId}] is already subscribed");
        }
    }

    /// <inheritdoc />
    public async Task UnsubscribeFromAlertsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
        CancellationToken ct)
    {
        // Unlike subscribing, unsubscribing does not check that the id is a known alert datatype.
        await ValidateStatusAsync(nameof(UnsubscribeFromAlertsAsync), clientAppId).ConfigureAwait(false);
        try
        {
            // Every handler failure is logged and swallowed, so callers cannot tell a failed
            // unsubscribe from a successful one.
            await RequestHandler.UnsubscribeFromAlertsAsync(clientAppId, datatypeId, itemId, ct).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            _log?.Error(ex, $"{nameof(UnsubscribeFromAlertsAsync)}: Exception during execution of the {datatypeId} alert.");
        }
    }

    /// <summary>
    /// This mirrors the alert map setup for analysis datatypes, including the fill-once check and
    /// the duplicate-id exception.
    /// </summary>
    static void InitAllAnalysisDatatypeIdToTypeDictionary()
    {
        lock (_analyticDatatypeIdToTypeMap)
        {
            if (_analyticDatatypeIdToTypeMap.Any())
            {
                return;
            }

            foreach (var analysisType in DatatypeIdMapper.GetAnalysisDatatypes())
            {
                var datatypeId = DatatypeIdMapper.GetDatatypeId(analysisType);
                if (!_analyticDatatypeIdToTypeMap.TryAdd(datatypeId, analysisType))
                {
                    throw new DtpException($"Datatype id [{datatypeId}] of {analysisType.Name} is duplicated");
                }
            }
        }
    }

    /// <inheritdoc />
    static bool GetAnalysisDatatypeByDatatypeId(DatatypeId datatypeId, out Type type)
    {
        // Lookups take the same lock as the fill, so a read never sees a half-built map.
        lock (_analyticDatatypeIdToTypeMap)
        {
            return _analyticDatatypeIdToTypeMap.TryGetValue(datatypeId, out type!);
        }
    }

    /// <inheritdoc />
    public async Task<IEnumerable<AnalysisDatatypeWithItem>> RunDailyAnalysisAsync(ClientAppId clientAppId,
        IEnumerable<(DatatypeId DatatypeId, ItemId ItemId)> datatypeIdWithItemId, DateOnly date,
        CancellationToken ct)
    {
        // Daily analysis follows the daily alert flow: validate, convert the date once, then run
        // each known pair in sequence.
        await ValidateStatusAsync(nameof(RunDailyAnalysisAsync), clientAppId).ConfigureAwait(false);

        if (!datatypeIdWithItemId.Any())
        {
            return Enumerable.Empty<AnalysisDatatypeWithItem>();
        }

        List<AnalysisDatatypeWithItem> result = new List<AnalysisDatatypeWithItem>();

        async Task<IEnumerable<IAnalysisDatatypeItem>?> RunDailyAnalysisAsyncInternal(DatatypeId datatypeId,
            ItemId itemId, DateTimeOffset dto)
        {
            try
            {
                _log?.Debug($"{nameof(RunDailyAnalysisAsync)}: running RunCustomAnalysisAsync {datatypeId}.");

                // The handler returns a stream. It is read fully inside the try, so errors raised
                // while enumerating are also caught and turned into null.
                return await RequestHandler
                    .RunDailyAnalysisAsync(clientAppId, datatypeId, itemId, dto, ct).ToListAsync(cancellationToken: ct)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log?.Error(ex,
                    $"{nameof(RunDailyAnalysisAsync)}: Exception during execution of the {datatypeId} daily analysis at ({dto}).");

                return null;
            }
        }

        // As with daily alerts, midnight uses the current local offset, and all pairs share this
        // one instant.
        DateTimeOffset localtime = date.ToLocalMidnight(DateTimeOffset.Now.GetLocalUtcOffset());

        foreach (var typeIdWithItemId in datatypeIdWithItemId)
        {
            // Analysis ids are looked up in the analysis map, not the alert map. An alert id
            // passed here is logged as unknown and skipped.
            if (!GetAnalysisDatatypeByDatatypeId(typeIdWithItemId.DatatypeId, out var type))
            {
                _log?.Error(
                    $"{nameof(RunDailyAnalysisAsync)}: {typeIdWithItemId.DatatypeId} not found in the analysis datatype.");

                continue;
            }

            var runResults = await RunDailyAnalysisAsyncInternal(typeIdWithItemId.DatatypeId, typeIdWithItemId.ItemId, localtime)
                .ConfigureAwait(false);
            if (runResults == null || !runResults.Any())
            {
                continue;
            }

            result.AddRange(runResults.Select(item => new AnalysisDatatypeWithItem(type, item)));
        }

        return result;
    }

    /// <inheritdoc />
    public async Task<IEnumerable<AnalysisDatatypeWithItem>> RetrieveHistoricalAnalysisDataAsync(
        ClientAppId clientAppId,
        IEnumerable<(DatatypeId DatatypeId, ItemId ItemId)> datatypeIdWithItemId,
        DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct)
    {
        // The historical analysis path validates first, then reads saved data per pair through
        // RetrieveAnalysisDataAsync.
        await ValidateStatusAsync(nameof(RetrieveHistoricalAnalysisDataAsync), clientAppId).ConfigureAwait(false);

        if (!datatypeIdWithItemId.Any())
        {
            return Enumerable.Empty<AnalysisDatatypeWithItem>();
        }

        List<AnalysisDatatypeWithItem> result = new List<AnalysisDatatypeWithItem>();

        foreach (var typeIdWithItemId in datatypeIdWithItemId)
        {
            if (!GetAnalysisDatatypeByDatatypeId(typeIdWithItemId.DatatypeId, out var type))
            {
                _log?.Error(
                    $"{nameof(RetrieveHistoricalAnalysisDataAsync)}: {typeIdWithItemId.DatatypeId} not found in the analysis datatype.");

                continue;
            }

            // Null means RetrieveAnalysisDataAsync caught and logged a failure, so the pair is
            // skipped like an empty result.
            var retrieveResults = await RetrieveAnalysisDataAsync(clientAppId, typeIdWithItemId.DatatypeId, typeIdWithItemId.ItemId,
                fromTime, toTime, ct,
                nameof(RetrieveHistoricalAnalysisDataAsync)).ConfigureAwait(false);
            if (retrieveResults == null || !retrieveResults.Any())
            {
                continue;
            }

            // Analysis results carry no file path, only the type and the item.
            result.AddRange(retrieveResults.Select(item => new AnalysisDatatypeWithItem(type, item)));
        }

        return result;
    }

    /// <inheritdoc />
    internal async Task<IEnumerable<IAnalysisDatatypeItem>?> RetrieveAnalysisDataAsync(ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct,
        [CallerMemberName] string callerMemberName = "")
    {
        // Failures are logged with the public caller's name and returned as null, the same
        // contract as RetrieveAlertDataAsync.
        try
        {
            _log?.Debug(
                $"{nameof(RetrieveAnalysisDataAsync)}: running {nameof(RequestHandler.RetrieveSavedAnalysisDataForClientAsync)} {datatypeId}.");

            // The bounds are truncated to midnight of their dates, as on the alert retrieval path,
            // so only whole days are queried.
            fromTime = new DateTimeOffset(fromTime.ToDateOnly().ToDateTime(TimeOnly.MinValue));
            toTime = new DateTimeOffset(toTime.ToDateOnly().ToDateTime(TimeOnly.MinValue));


            // The orchestrator's id reads the id-carrying daily store and keeps only Item2. Other
            // clients' items are used as they are, so both branches return bare analysis items.
            if (clientAppId == _defaultOrchestratorClientAppId)
            {
                var results = RequestHandler.RetrieveDailySavedAnalysisDataWithIdsAsync(clientAppId, datatypeId,
                    itemId, new TimeRange(fromTime, toTime), ct);

                return await FilterOutEmptyAnalysisAsync(results, item => item.Item2,
                    item => item.Item2, ct, callerMemberName).ConfigureAwait(false);
            }

            var clientResults = RequestHandler.RetrieveSavedAnalysisDataForClientAsync(clientAppId, datatypeId,
                itemId, new TimeRange(fromTime, toTime), ct);

            return await FilterOutEmptyAnalysisAsync(clientResults, item => item, item => item, ct,
                callerMemberName).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            _log?.Error(ex,
                $"{nameof(RetrieveAnalysisDataAsync)}: Exception during execution of the {datatypeId} analysis. Called by {callerMemberName}");
            return null;
        }
    }

    /// <summary>
    /// Remove the empty analysis items from the saved results
    /// </summary>
    async Task<IEnumerable<TResult>> FilterOutEmptyAnalysisAsync<TSource, TResult>(
        IAsyncEnumerable<TSource> items,
        Func<TSource, IAnalysisDatatypeItem> getData,
        Func<TSource, TResult> getResult,
        CancellationToken ct,
        [CallerMemberName] string callerMemberName = "")
    {
        List<TResult> result = new List<TResult>();

        // The same buffering and per-item cancellation check as FilterOutEmptyAlertAsync, applied
        // to analysis items.
        await foreach (var item in items.ConfigureAwait(false))
        {
            ct.ThrowIfCancellationRequested();
            var data = getData(item);
            // Items that DatatypeItem.IsEmpty reports as empty are left out of the result and
            // logged at verbose level only.
            if (DatatypeItem.IsEmpty(data))
            {
                _log?.Verbose(
                    $"{nameof(FilterOutEmptyAnalysisAsync)}: empty Analysis datatype{(data.ItemId.IsAll ? "" : $", item \"{data.ItemId}\"")}. PluginId is {data.PluginId}. Called by {callerMemberName}");
                continue;
            }

            result.Add(getResult(item));
        }

        return result;
    }

    /// <inheritdoc />
    async Task ValidateStatusAsync(string funcName, ClientAppId clientAppId)
    {
        // A status other than Available throws here, including Unknown, which GetStatusAsync
        // returns when the handler's state cannot be read.
        var status = await GetStatusAsync().ConfigureAwait(false);
        if (status != ExecutorStatus.Available)
        {
            throw new ExecutorNotInitializedException(
                $"{funcName}(): Analytics is unavailable due to the status is {status}.");
        }

        // A null id skips the registration check entirely, so only the status check applies to it.
        if (clientAppId is null)
        {
            return;
        }

        // The Antares id is added and the membership test runs under one lock, so that id always
        // passes and stays registered afterwards.
        lock (RegisteredAppIds)
        {
            if (clientAppId == _antaresAppId)
            {
                RegisteredAppIds.Add(clientAppId);
            }

            if (!(RegisteredAppIds.Contains(clientAppId)))
            {
                throw new ExecutorNotInitializedException(
                    $"{funcName}(): The ClientAppId [{clientAppId}] is not registered.");
            }
        }
    }

    /// <inheritdoc />
    public bool IsRegistered(ClientAppId clientAppId)
    {
        // The lock matches every other access to the registered set, which is a plain HashSet.
        lock (RegisteredAppIds)
        {
            return RegisteredAppIds.Contains(clientAppId);
        }
    }

    /// <inheritdoc />
    public async Task<bool> RegisterAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        // The id is reserved before the await. A second concurrent RegisterAsync for the same id
        // therefore returns false instead of calling the handler twice.
        lock (RegisteredAppIds)
        {
            if (RegisteredAppIds.Contains(clientAppId))
            {
                return false;
            }

            RegisteredAppIds.Add(clientAppId);
        }

        // registered stays false if the handler throws, so the finally block rolls back the
        // reservation and the exception still propagates.
        bool registered = false;
        try
        {
            registered = await RequestHandler.RegisterAsync(clientAppId, ct).ConfigureAwait(false);
            return registered;
        }
        finally
        {
            // An id the handler refused or failed to register is removed again, so the set holds
            // only ids the handler accepted.
            if (!registered)
            {
                lock (RegisteredAppIds)
                {
                    RegisteredAppIds.Remove(clientAppId);
                }
            }
        }
    }

    /// <inheritdoc />
    public async Task<bool> UnregisterAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        // An unknown id is logged and gives false without calling the handler.
        lock (RegisteredAppIds)
        {
            if (!RegisteredAppIds.Contains(clientAppId))
            {
                _log?.Error($"{nameof(UnregisterAsync)}: the {clientAppId} is not registered.");

                return false;
            }
        }

        try
        {
            // The id is removed only after the handler succeeds. If it throws, the id stays
            // registered and the method returns false.
            await RequestHandler.UnregisterAsync(clientAppId, ct).ConfigureAwait(false);
            lock (RegisteredAppIds)
            {
                RegisteredAppIds.Remove(clientAppId);
            }

            return true;
        }
        catch (Exception ex)
        {
            _log?.Error(ex, $"{nameof(UnregisterAsync)}: Exception during unregister the {clientAppId}.");
        }

        return false;
    }

    // Internal functions

    async Task<ExecutorStatus> GetStatusAsync()
    {
        // The handler is read into a local so the type test and the calls below use the same
        // instance.
        var requestHandler = RequestHandler;

        // if the request handler does not support IFrameworkPluginConditionNotification, we can only use IInitializationNotificationSupport to get the status
        if (requestHandler is not IFrameworkPluginConditionNotification conditionNotification)
        {
            try
            {
                // Handlers without condition notifications are Available only when fully
                // initialized. Any other state is Unavailable, and an exception gives Unknown.
                return await requestHandler.GetCurrentInitializationStateAsync() ==
                            InitializationState.Initialized
                    ? ExecutorStatus.Available
                    : ExecutorStatus.Unavailable;
            }
            catch (Exception ex)
            {
                _log?.Error(ex,
                    "GetStatusAsync: An exception occurred while executing GetCurrentInitializationStateAsync()");

                return ExecutorStatus.Unknown;
            }
        }

        try
        {
            var condition = await conditionNotification.CurrentConditionAsync().ConfigureAwait(false);

            // A running plugin still needs an initialized handler to count as Available. An error
            // condition is Unavailable, and any other condition is Unknown.
            return condition switch
            {
                PluginRunningCondition => GetExecutorStatusViaRequestHandler(),
                PluginErrorCondition   => ExecutorStatus.Unavailable,
                _                      => ExecutorStatus.Unknown
            };
        }
        catch (InvalidOperationException ex)
        {
            // An InvalidOperationException while reading the condition counts as Unavailable and
            // is logged only as a warning. Other exceptions below give Unknown.
            _log?.Warning($"{nameof(GetStatusAsync)} is currently unavailable: " + ex.Message);

            return ExecutorStatus.Unavailable;
        }
        catch (Exception ex)
        {
            _log?.Warning($"{nameof(GetStatusAsync)}: An exception occurred: " + ex.Message);
            return ExecutorStatus.Unknown;
        }
    }

    /// <inheritdoc />
    public async Task<bool> IsAvailableAsync() =>
        await GetStatusAsync().ConfigureAwait(false) == ExecutorStatus.Available;

    /// <summary>
    /// The explicit interface member exposes the same status logic that IsAvailableAsync and
    /// ValidateStatusAsync use.
    /// </summary>
    Task<ExecutorStatus> IExecutor.GetStatusAsync() => GetStatusAsync();

    /// <summary>
    /// Initialization completes at once and does nothing. Availability comes only from the request
    /// handler's state.
    /// </summary>
    Task IExecutor.InitializeAsync(CancellationToken ct) => Task.FromResult(false);

    Task IExecutor.InitializeAsync(TimeSpan timeout, CancellationToken ct) => Task.FromResult(false);

    /// <summary>
    /// Uninitializing does no work and always reports false.
    /// </summary>
    Task<bool> IExecutor.UninitializeAsync(CancellationToken ct) => Task.FromResult(false);

    Task<bool> IExecutor.UninitializeAsync(TimeSpan timeout, CancellationToken ct) => Task.FromResult(false);

    ExecutorStatus GetExecutorStatusViaRequestHandler()
    {
        // The state is awaited synchronously through Result because the switch in GetStatusAsync
        // is not async. A failure surfaces as an AggregateException, which the general catch there
        // maps to Unknown.
        var state = RequestHandler.GetCurrentInitializationStateAsync().Result;
        _log?.Trace($"{nameof(AnalyticsExecutor)}.{nameof(GetStatusAsync)}: the state is {state}");

        // Only InitializationState.Initialized gives Available. Every other state is Unavailable,
        // never Unknown.
        if (state != InitializationState.Initialized)
        {
            return ExecutorStatus.Unavailable;
        }

        return ExecutorStatus.Available;
    }
}
