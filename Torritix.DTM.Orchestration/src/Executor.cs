using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Plugin.Scheduler.Interfaces;
using Torritix.DTM.ConfigurationManager.Interfaces;
using Torritix.DTM.Orchestration.Interfaces;
using Torritix.DTM.Workflow;
using Torritix.DTM.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Orchestration;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;
using ActionPriority = Torritix.DTM.Orchestration.Interfaces.ActionPriority;
using IAnalyticsClientRequestHandler = Torritix.TechHub.Analytics.IClientRequestHandler;
using IConfigurationRequestHandler = Torritix.TechHub.Sdk.Common.PluginInterfaces.Orchestrator.IConfigurationRequestHandler;
using IInstrumentationClientRequestHandler = Torritix.TechHub.Instrumentation.IClientRequestHandler;
using ITransmissionClientRequestHandler = Torritix.TechHub.Transmission.IClientRequestHandler;

namespace Torritix.DTM.Orchestration;

/// <summary>
/// Runs the orchestrator's scheduled jobs over its executors. The morning, midday and startup
/// windows run the collections, daily analyses and alerts that the default configuration profile
/// schedules at that time; the midnight report reads back what the day that ended holds for the
/// datatypes scheduled for transmission at midnight and sends it as a standard bundle and a
/// computed-alert bundle; realtime alerts are sent as they come. Each executor exists while its
/// request handler plugin runs.
/// </summary>
internal class Executor
{
    private const string LastMidnightReportKey = "DTMOrchestrator.LastMidnightReport";

    /// <summary>
    /// The midnight uploads of many devices are spread over this window.
    /// </summary>
    private static readonly TimeSpan MidnightReportMaxDelay = TimeSpan.FromMinutes(30);

    private readonly IDtpLog _log;
    private readonly IPersistentStore _store;
    private readonly ITelemetryAuditFlagsProvider _telemetryAuditFlagsProvider;
    private readonly IDataManager _orchestratorDataManager;
    private readonly ActionListRetriever _actionListRetriever;
    private readonly object _sync = new();
    private readonly List<(AnalyticsExecutor Executor, ClientAppId ClientAppId, DatatypeId DatatypeId, ItemId ItemId)> _realtimeSubscriptions = [];
    private readonly ClientAppId _orchestratorClientAppId = ApplicationContracts.ApplicationGuid(TransmissionExecutor.OrchestratorApplicationName);

    private ITransmissionClientRequestHandler _transmissionCrh;
    private IAnalyticsClientRequestHandler _analyticsCrh;
    private IInstrumentationClientRequestHandler _instrumentationCrh;
    private IConfigurationRequestHandler _configurationCrh;
    private TransmissionExecutor _transmissionExecutor;
    private AnalyticsExecutor _analyticsExecutor;
    private CollectionExecutor _collectionExecutor;

    public Executor(IDtpLog log, IPersistentStore store, ITelemetryAuditFlagsProvider telemetryAuditFlagsProvider, IDataManager orchestratorDataManager)
    {
        _log = log;
        _store = store;
        _telemetryAuditFlagsProvider = telemetryAuditFlagsProvider;
        _orchestratorDataManager = orchestratorDataManager;
        _actionListRetriever = new ActionListRetriever(log);
    }

    public void InjectDependency(ITransmissionClientRequestHandler crh)
    {
        lock (_sync) { _transmissionCrh = crh; _transmissionExecutor = null; }
    }

    public void InjectDependency(IAnalyticsClientRequestHandler crh)
    {
        lock (_sync) { _analyticsCrh = crh; _analyticsExecutor = null; }
    }

    public void InjectDependency(IInstrumentationClientRequestHandler crh)
    {
        lock (_sync) { _instrumentationCrh = crh; _collectionExecutor = null; _transmissionExecutor = null; }
    }

    public void InjectDependency(IConfigurationRequestHandler crh)
    {
        lock (_sync) { _configurationCrh = crh; _transmissionExecutor = null; }
    }

    /// <summary>
    /// Drops the request handlers that stopped, and the executors built on them.
    /// </summary>
    public void Uninitialize(PluginsStoppedEventArgs e)
    {
        lock (_sync)
        {
            foreach (var plugin in e.ChangedPlugins)
            {
                if (ReferenceEquals(plugin, _transmissionCrh)) { _transmissionCrh = null; _transmissionExecutor = null; }
                if (ReferenceEquals(plugin, _analyticsCrh)) { _analyticsCrh = null; _analyticsExecutor = null; }
                if (ReferenceEquals(plugin, _instrumentationCrh)) { _instrumentationCrh = null; _collectionExecutor = null; _transmissionExecutor = null; }
                if (ReferenceEquals(plugin, _configurationCrh)) { _configurationCrh = null; _transmissionExecutor = null; }
            }
        }
    }

    private TransmissionExecutor Transmission
    {
        get
        {
            lock (_sync)
            {
                if (_transmissionExecutor is null && _transmissionCrh is not null && _instrumentationCrh is not null)
                {
                    _transmissionExecutor = new TransmissionExecutor(_transmissionCrh, _telemetryAuditFlagsProvider, _configurationCrh,
                        _orchestratorDataManager, new BundleIdGenerator(_instrumentationCrh), _log);
                }
                return _transmissionExecutor;
            }
        }
    }

    private AnalyticsExecutor Analytics
    {
        get
        {
            lock (_sync)
            {
                return _analyticsExecutor ??= _analyticsCrh is null ? null : new AnalyticsExecutor(_analyticsCrh, _log);
            }
        }
    }

    private CollectionExecutor Collection
    {
        get
        {
            lock (_sync)
            {
                return _collectionExecutor ??= _instrumentationCrh is null ? null : new CollectionExecutor(_instrumentationCrh, _log);
            }
        }
    }

    public async Task<bool> IsTransmissionExecutorAvailableAsync() =>
        Transmission is { } executor && await executor.IsAvailableAsync().ConfigureAwait(false);

    public async Task<bool> IsCollectionExecutorAvailableAsync() =>
        Collection is { } executor && await executor.IsAvailableAsync().ConfigureAwait(false);

    public async Task<bool> IsAvailableAsync() =>
        Analytics is { } executor && await executor.IsAvailableAsync().ConfigureAwait(false);

    public async Task OnStartExecutorAsync(SchedulerInvocationDetails details)
    {
        await RunWindowAsync(ActionTime.OnStartup, DateOnly.FromDateTime(DateTime.Today), CancellationToken.None).ConfigureAwait(false);
        await StartRealtimeAlertTransmissionsAsync(CancellationToken.None).ConfigureAwait(false);
    }

    public Task MorningCollectionExecutorAsync(SchedulerInvocationDetails details) =>
        RunWindowAsync(ActionTime.Parse(Scheduler.MorningEventTime.ToString("r")), LocalDate(details), CancellationToken.None);

    public Task MiddayCollectionExecutorAsync(SchedulerInvocationDetails details) =>
        RunWindowAsync(ActionTime.Midday, LocalDate(details), CancellationToken.None);

    /// <summary>
    /// The report covers the local day that ends at the intended execution time. A day already
    /// reported (a missed run caught up after the regular one) is not sent again.
    /// </summary>
    public async Task MidnightReportExecutorAsync(SchedulerInvocationDetails details, IDelayedTaskFactory delayedTaskFactory)
    {
        var reportDate = LocalDate(details).AddDays(-1);
        var (found, lastReport) = _store.TryGetValue<string>(LastMidnightReportKey);
        if (found && lastReport == reportDate.ToString("O"))
        {
            _log?.Info($"{nameof(MidnightReportExecutorAsync)}: the report of {reportDate:O} has been sent already.");
            return;
        }

        await RunWindowAsync(ActionTime.Midnight, reportDate, CancellationToken.None).ConfigureAwait(false);
        if (!await IsMidnightTransmissionEnabledAsync().ConfigureAwait(false))
        {
            _log?.Info($"{nameof(MidnightReportExecutorAsync)}: midnight transmission is disabled.");
            return;
        }

        await delayedTaskFactory.RunWithRandomDelayAsync(nameof(MidnightReportExecutorAsync),
            () => TransmitDayAsync(reportDate, CancellationToken.None), TimeSpan.Zero, MidnightReportMaxDelay, _log, CancellationToken.None).ConfigureAwait(false);
        _store.SetValue(LastMidnightReportKey, reportDate.ToString("O"));
    }

    public async Task StopRealtimeAlertTransmissionsAsync()
    {
        List<(AnalyticsExecutor Executor, ClientAppId ClientAppId, DatatypeId DatatypeId, ItemId ItemId)> subscriptions;
        lock (_sync)
        {
            subscriptions = [.. _realtimeSubscriptions];
            _realtimeSubscriptions.Clear();
        }

        foreach (var (executor, clientAppId, datatypeId, itemId) in subscriptions)
        {
            try
            {
                await executor.UnsubscribeFromAlertsAsync(clientAppId, datatypeId, itemId, CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log?.Error(ex, $"{nameof(StopRealtimeAlertTransmissionsAsync)}: unsubscribing from {datatypeId} failed.");
            }
        }
    }

    private static DateOnly LocalDate(SchedulerInvocationDetails details) =>
        DateOnly.FromDateTime(DateTime.SpecifyKind(details.IntendedExecutionTimeUTC, DateTimeKind.Utc).ToLocalTime());

    /// <summary>
    /// Runs the collections, then the daily analyses and alerts of the given date, that the
    /// profile schedules at the action time. A failing kind is logged and the others still run.
    /// </summary>
    private async Task RunWindowAsync(ActionTime time, DateOnly date, CancellationToken ct)
    {
        await ForEachClientAsync(ActionType.RunCollections, time, Collection, async (executor, clientAppId, items) =>
            await executor.CollectDatatypeAsync(clientAppId, items, TimeSpan.Zero, ct).ConfigureAwait(false), ct).ConfigureAwait(false);
        await ForEachClientAsync(ActionType.RunAnalyses, time, Analytics, async (executor, clientAppId, items) =>
            await executor.RunDailyAnalysisAsync(clientAppId, items, date, ct).ConfigureAwait(false), ct).ConfigureAwait(false);
        await ForEachClientAsync(ActionType.RunComputedAlerts, time, Analytics, async (executor, clientAppId, items) =>
            await executor.RunDefaultDailyAlertAsync(clientAppId, items, date, ct).ConfigureAwait(false), ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Reads back the day's data of the datatypes scheduled for transmission at midnight and
    /// sends the collections and analyses as one standard bundle and the computed alerts as one
    /// computed-alert bundle.
    /// </summary>
    private async Task TransmitDayAsync(DateOnly date, CancellationToken ct)
    {
        var transmission = Transmission ?? throw new InvalidOperationException("The transmission request handler is not available.");
        var (from, to) = (date.ToDateTimeOffsetUtc(TimeOnly.MinValue), date.AddDays(1).ToDateTimeOffsetUtc(TimeOnly.MinValue));

        List<CollectionDatatypeWithItem> collections = [];
        var collectionPriority = await ForEachClientAsync(ActionType.TransmitCollections, ActionTime.Midnight, Collection, async (executor, clientAppId, items) =>
            collections.AddRange(await executor.RetrieveHistoricalCollectionDataAsync(clientAppId, items, from, to, ct).ConfigureAwait(false)), ct).ConfigureAwait(false);
        List<AnalysisDatatypeWithItem> analyses = [];
        var analysisPriority = await ForEachClientAsync(ActionType.TransmitAnalyses, ActionTime.Midnight, Analytics, async (executor, clientAppId, items) =>
            analyses.AddRange(await executor.RetrieveHistoricalAnalysisDataAsync(clientAppId, items, from, to, ct).ConfigureAwait(false)), ct).ConfigureAwait(false);
        List<AlertDatatypeWithItem> alerts = [];
        var alertPriority = await ForEachClientAsync(ActionType.TransmitComputedAlerts, ActionTime.Midnight, Analytics, async (executor, clientAppId, items) =>
            alerts.AddRange(await executor.RetrieveHistoricalAlertDataAsync(clientAppId, items, from, to, ct).ConfigureAwait(false)), ct).ConfigureAwait(false);

        await EnsureTransmissionRegisteredAsync(transmission, ct).ConfigureAwait(false);
        var clientInfo = ClientInfo();
        var standardId = await transmission.TransmitCollectionAndAnalysisDatatypeItems(clientInfo,
            TransmissionExecutor.InitTDUConfiguration(TransmissionExecutor.SchemaId.DTMStandardBundleId, ToPriority(collectionPriority ?? analysisPriority), TransmissionOptions.None),
            collections, analyses, date, ct).ConfigureAwait(false);
        var alertsId = await transmission.TransmitAlertDatatypeItems(clientInfo,
            TransmissionExecutor.InitTDUConfiguration(TransmissionExecutor.SchemaId.AlertsId, ToPriority(alertPriority), TransmissionOptions.None),
            alerts, BundleType.ComputedAlert, date, ct).ConfigureAwait(false);
        _log?.Info($"{nameof(TransmitDayAsync)}({date:O}): standard bundle {standardId?.ToString() ?? "not sent"}, computed-alert bundle {alertsId?.ToString() ?? "not sent"}.");
    }

    /// <summary>
    /// Subscribes to the alerts that the profile marks for realtime transmission; each one that
    /// arrives is sent at once as a realtime bundle.
    /// </summary>
    private async Task StartRealtimeAlertTransmissionsAsync(CancellationToken ct)
    {
        await StopRealtimeAlertTransmissionsAsync().ConfigureAwait(false);
        ActionPriority? priority = null;
        priority = await ForEachClientAsync(ActionType.TransmitRealtimeAlerts, ActionTime.Realtime, Analytics, async (executor, clientAppId, items) =>
        {
            foreach (var (datatypeId, itemId) in items)
            {
                var type = DatatypeMetadataVault.Alert.GetDatatypeType(datatypeId);
                var observer = new RealtimeAlertObserver(type, TransmitRealtimeAlertsAsync, _log, ct);
                await executor.SubscribeForDefaultAlertsAsync(clientAppId, datatypeId, itemId, observer, ct).ConfigureAwait(false);
                lock (_sync)
                {
                    _realtimeSubscriptions.Add((executor, clientAppId, datatypeId, itemId));
                }
            }
        }, ct).ConfigureAwait(false);

        async Task TransmitRealtimeAlertsAsync(IEnumerable<AlertDatatypeWithItem> alerts, BundleType bundleType, DateOnly targetDate, CancellationToken token)
        {
            var transmission = Transmission ?? throw new InvalidOperationException("The transmission request handler is not available.");
            await EnsureTransmissionRegisteredAsync(transmission, token).ConfigureAwait(false);
            await transmission.TransmitAlertDatatypeItems(ClientInfo(),
                TransmissionExecutor.InitTDUConfiguration(TransmissionExecutor.SchemaId.AlertsId, ToPriority(priority ?? ActionPriority.Realtime), TransmissionOptions.SendNow),
                alerts, bundleType, targetDate, token).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Retrieves the action list, registers each of its client app ids with the executor and runs
    /// the action once per client app id with that client's datatypes. Returns the list's priority.
    /// </summary>
    private async Task<ActionPriority?> ForEachClientAsync<TExecutor>(ActionType actionType, ActionTime time, TExecutor executor,
        Func<TExecutor, ClientAppId, List<(DatatypeId, ItemId)>, Task> action, CancellationToken ct)
        where TExecutor : class
    {
        try
        {
            var (elements, priority) = await _actionListRetriever.RetrieveAsync(actionType, time, ct).ConfigureAwait(false);
            var byClient = elements
                .SelectMany(e => e.ClientAppIds.Select(clientAppId => (clientAppId, e.DatatypeId, e.ItemId)))
                .GroupBy(e => e.clientAppId)
                .ToList();
            if (byClient.Count == 0)
            {
                return priority;
            }

            if (executor is null)
            {
                _log?.Warning($"{actionType} at {time}: no executor, as its request handler is not available.");
                return priority;
            }

            foreach (var client in byClient)
            {
                await EnsureRegisteredAsync(executor, client.Key, ct).ConfigureAwait(false);
                await action(executor, client.Key, client.Select(e => (e.DatatypeId, e.ItemId)).ToList()).ConfigureAwait(false);
            }

            return priority;
        }
        catch (Exception ex)
        {
            _log?.Error(ex, $"{actionType} at {time} failed.");
            return null;
        }
    }

    private static async Task EnsureRegisteredAsync(object executor, ClientAppId clientAppId, CancellationToken ct)
    {
        switch (executor)
        {
            case CollectionExecutor collection when !collection.IsRegistered(clientAppId):
                await collection.RegisterAsync(clientAppId, ct).ConfigureAwait(false);
                break;
            case AnalyticsExecutor analytics when !analytics.IsRegistered(clientAppId):
                await analytics.RegisterAsync(clientAppId, ct).ConfigureAwait(false);
                break;
        }
    }

    private async Task EnsureTransmissionRegisteredAsync(TransmissionExecutor transmission, CancellationToken ct)
    {
        if (!transmission.IsRegistered(_orchestratorClientAppId))
        {
            await transmission.RegisterAsync(_orchestratorClientAppId, ct).ConfigureAwait(false);
        }
    }

    private ClientInformation ClientInfo() =>
        new(_orchestratorClientAppId, TransmissionExecutor.OrchestratorApplicationName, typeof(Executor).Assembly.GetName().Version?.ToString() ?? string.Empty);

    private static Priority ToPriority(ActionPriority? priority) => priority switch
    {
        ActionPriority.High => Priority.High,
        ActionPriority.Realtime => Priority.Realtime,
        _ => Priority.Normal,
    };

    private static async Task<bool> IsMidnightTransmissionEnabledAsync()
    {
        var flagsProvider = await AgentInstance.Current.PluginManager.FindPluginByTypeAsync<ISupportAssistTransmissionFlagsProvider>().ConfigureAwait(false);
        return flagsProvider is not null && await flagsProvider.IsMidnightTransmissionEnabledAsync().ConfigureAwait(false);
    }
}
