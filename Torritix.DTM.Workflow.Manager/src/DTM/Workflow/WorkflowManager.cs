/*
 * Creates, starts and cancels data-collection workflows for client applications and tells each
 * client's registered observer about status changes. Workflow records, history and missed
 * notifications are read from and written to a data manager that OnStartPlugin looks up. In-memory
 * maps hold each client's one active definition, its observer, its subscribed workflow ids, cached
 * statuses and the task for each running workflow. Public operations link the caller's token to a
 * shared token source, and create, start and cancel first wait for initialization; create and
 * start also take a single-slot lock. A client must register an observer before it can subscribe,
 * and a workflow must be created before it can be started or canceled.
 */
using System.Collections.Concurrent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.DTM.ConfigurationManager.Interfaces;
using Torritix.DTM.Workflow.Loading;
using Torritix.TechHub.Analytics;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using DtpLog = Torritix.TechHub.Sdk.Common.Utilities.Logging.DtpLog;
using DebugEx = Torritix.TechHub.Sdk.Common.Utilities.Helpers.DebugEx;
using InitializationNotificationSupport = Torritix.TechHub.Sdk.Common.Utilities.Helpers.InitializationNotificationSupport;
using PluginProxy = Torritix.TechHub.Sdk.Common.Utilities.Helpers.PluginProxy;
using Torritix.TechHub.Transmission;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.DTM.Workflow;

[DtpPlugin("{689DA439-A15C-4DD5-BB45-5D3732EF6DC0}", "Workflow Manager Plugin",
    "Provides access to workflow management")]
[PluginRequires(Id = "{8328a7f0-21b0-41cd-85bf-7e019afd273d}", Version = PluginInformation.Version.Value, AllowDynamicResolving = true)]
[PluginRequires(Id = "{e42712de-b325-4513-961f-46d454d00e43}", Version = PluginInformation.Version.Value, AllowDynamicResolving = true)]
[PluginRequires(Id = "{ee7a4e17-f8e0-4e69-b7c3-3ee7f245880a}", Version = PluginInformation.Version.Value, AllowDynamicResolving = true)]
[PluginRequires(Id = "{3C9306B7-CFBE-4936-8B45-B60C8ACA7EDC}", Version = PluginInformation.Version.Value,
    AllowDynamicResolving = false)]
public partial class WorkflowManager : IAgentPlugin, IWorkflowManager, IInitializationNotificationSupport, IDisposable
{
    private const string Name = "Workflow Manager Plugin";
    /// <summary>
    /// Passed to DtpLog.Create in the constructor as the name of this plugin's log.
    /// </summary>
    private const string LogId = "WorkflowMgr";
    private const string Description = "Provides access to workflow management";

    private readonly ClientAppId _workflowManagerAppId = ApplicationContracts.ApplicationGuid("DTMWorkflowManager");
    private readonly IAgent _agent;

    /// <summary>
    /// Holds at most one active workflow per client: CreateWorkflowAsync refuses a client that
    /// already has an entry, and CancelWorkflowAsync removes the entry before it stops anything.
    /// </summary>
    private readonly ConcurrentDictionary<ClientAppId, (WorkflowId WorkflowId, Workflow Workflow)>
        _clientAppIdToDefinitionsDictionary =
            new ConcurrentDictionary<ClientAppId, (WorkflowId WorkflowId, Workflow Workflow)>();

    /// <summary>
    /// One observer per client; registering again replaces the old observer and logs a warning. The
    /// Unsubscriber returned by RegisterObserverAsync is handed this dictionary.
    /// </summary>
    private readonly ConcurrentDictionary<ClientAppId, IObserver<WorkflowStatusChangeEventArgs>>
        _clientAppIdToWorkflowStatusObserverDictionary =
            new ConcurrentDictionary<ClientAppId, IObserver<WorkflowStatusChangeEventArgs>>();

    private readonly IDtpLog _log;
    private readonly DebugEx _debugEx;
    private IDataManager? _dataManager;
    private readonly Torritix.TechHub.Instrumentation.IClientRequestHandler _instrumentationCRH;
    private readonly Torritix.TechHub.Analytics.IClientRequestHandler _analyticsCRH;
    /// <summary>
    /// Running executions keyed by workflow id. StartWorkflowAsync adds an entry, and a second
    /// start finds it and returns without doing anything. CancelWorkflowAsync removes the entry,
    /// cancels the task and disposes it.
    /// </summary>
    private readonly ConcurrentDictionary<WorkflowId, CancellableTask> _workflowIdToTask = new();
    /// <summary>
    /// Workflow ids each client follows, created on its first subscription. A HashSet ignores
    /// repeated ids, so subscribing twice to the same workflow leaves one entry.
    /// </summary>
    private readonly ConcurrentDictionary<ClientAppId, HashSet<WorkflowId>> _workflowSubscriptions = new();
    /// <summary>
    /// Checked by GetStatusAsync before the database; a hit here is returned without the client
    /// ownership check that the database path applies.
    /// </summary>
    private readonly ConcurrentDictionary<WorkflowId, WorkflowStatus> _workflowIdToCurrentWorkflowStatusDictionary = new();
    /// <summary>
    /// One permit, so only one create or start runs at a time; DisposableWaitAsync waits up to five
    /// minutes and releases the permit when the using scope ends.
    /// </summary>
    private readonly SemaphoreSlim _workflowLock = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Set only after the initialization state notification has been forwarded to subscribers.
    /// </summary>
    private readonly ManualResetEventSlim _initializationEvent = new(false);
    private readonly InitializationNotificationSupport _notificationSupport;
    /// <summary>
    /// Each public operation links the caller's token to this source, so cancelling this source
    /// cancels every operation in progress.
    /// </summary>
    private readonly CancellationTokenSource _tokenSource = new();
    private readonly TransmissionHelper _transmissionHelper;
    private readonly IWorkflowLoader _workflowLoader;

    /// <summary>
    /// Constructor for the WorkflowManager plugin
    /// </summary>
    public WorkflowManager(IAgent agent) : this(agent, WorkflowLoaderFactory.Instance)
    {
    }

    /// <summary>
    /// Constructor for the WorkflowManager plugin
    /// </summary>
    public WorkflowManager(IAgent agent, IWorkflowLoaderFactory workflowLoaderFactory)
    {
        // initialize logging, initialization events
        _log = DtpLog.Create(LogId);
        // Used by the methods below for entry and exit tracing through TraceEntryAndExit.
        _debugEx = new DebugEx(_log);

        _agent = agent;
        // The loader parses workflow JSON twice: in CreateWorkflowAsync to read the header, and
        // again in StartWorkflowAsync from the stored record.
        _workflowLoader = workflowLoaderFactory.Create(_log);
        // Handlers of other plugins are reached through proxies created from the agent. The
        // initialization checks below test the analytics and instrumentation proxies for null.
        _analyticsCRH = PluginProxy.Create<Torritix.TechHub.Analytics.IClientRequestHandler>(agent);
        _instrumentationCRH = PluginProxy.Create<Torritix.TechHub.Instrumentation.IClientRequestHandler>(agent);
        var transmissionCrh = PluginProxy.Create<Torritix.TechHub.Transmission.IClientRequestHandler>(agent);
        var telemetryAuditFlagsProvider =
            PluginProxy.Create<ITelemetryAuditFlagsProvider>(agent);

        // Initialization needs all three conditions to hold. _dataManager is null until
        // OnStartPlugin assigns it, so the plugin cannot report ready before it has been started.
        _notificationSupport = new InitializationNotificationSupport(this, _log, new Func<bool>[]
        {
            () => _dataManager != null,
            () => _instrumentationCRH != null,
            () => _analyticsCRH != null
        });
        // Support events are re-raised as this plugin's own InitializationStateNotification.
        _notificationSupport.InitializationStateNotification += (s, e) =>
        {
            // Subscribers are notified first and the event is set after, so callers waiting on
            // initialization resume only once listeners have seen the new state.
            InitializationStateNotification.SafeInvoke(s, e);
            _initializationEvent.Set();
        };
        // Initialize transmission helper
        _transmissionHelper = new TransmissionHelper(
            transmissionCrh,
            telemetryAuditFlagsProvider,
            _log);
        InitAllCollectionDatatypeIdToTypeDictionary();
        InitAllAlertDatatypeIdToTypeDictionary();
        InitAllAnalysisDatatypeIdToTypeDictionary();

        // The handler runs when the plugin manager raises PluginsStarted, after construction has
        // finished.
        _agent.PluginManager.PluginsStarted += PluginsStarted;
    }

    #region IAgentPlugin Implementations

    /// <inheritdoc />
    public AgentPluginInfo GetAgentPluginInfo() => new()
    {
        PluginName = Name,
        PluginGuid = PluginInformation.Workflow.Manager.Guid,
        PluginVersion = PluginInformation.Version.Value,
        PluginDescription = Description,
        PluginEnabled = true,
        PluginApiVersion = PluginInformation.Version.Value,
    };

    /// <inheritdoc />
    public void OnStartPlugin()
    {
        using var _ = _debugEx.TraceEntryAndExit();
        // Meets the first initialization condition; until then GetStatusAsync throws and other
        // data-manager calls have nothing to call.
        _dataManager = _agent.PluginManager.FindPluginByType<IDataManager>();
    }

    /// <inheritdoc />
    public void OnStopPlugin()
    {
        using var _ = _debugEx.TraceEntryAndExit();
    }

    #endregion

    /// <inheritdoc />
    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    /// <inheritdoc />
    public async ValueTask<InitializationState> GetCurrentInitializationStateAsync() =>
        await _notificationSupport.GetCurrentInitializationStateAsync().ConfigureAwait(false);

    /// <summary>
    /// Registers a client to an observer instance.
    /// </summary>
    public async Task<IDisposable> RegisterObserverAsync(ClientAppId clientAppId,
        IObserver<WorkflowStatusChangeEventArgs> statusObserver, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        // A new client gets an entry; an existing client's observer is replaced, and the warning
        // records the override.
        _clientAppIdToWorkflowStatusObserverDictionary.AddOrUpdate(clientAppId,
            (_) => statusObserver, (_, oldObserver) =>
            {
                _log?.Warning(
                    $"Client {clientAppId} is already registered for workflow status notifications. Overriding with new observer.");
                return statusObserver;
            });

        _log?.Trace($"Client {clientAppId} registered for workflow status notifications");

        try
        {
            // Registration must come first because SubscribeForNotificationAsync throws for
            // clients without an observer. The time range covers all history up to now, and only
            // workflows not in a terminal state are resubscribed.
            var workflowRecords = _dataManager.GetWorkflowRequestHistoryAsync(clientAppId,
                new TimeRange(DateTimeOffset.MinValue, DateTimeOffset.Now), cancellationToken).ConfigureAwait(false);
            await foreach (var record in workflowRecords)
            {
                if (IsWorkflowInTerminalState(record.Status) is false)
                {
                    await SubscribeForNotificationAsync(clientAppId, record.WorkflowId, cancellationToken);
                }
            }
        }
        catch (Exception ex)
        {
            // Failures while resubscribing are logged and swallowed; the observer stays registered
            // and the unsubscriber is still returned.
            _log?.Error(ex, $"Failed to subscribe for notifications for client {clientAppId}");
        }

        return new Unsubscriber(clientAppId,
            _clientAppIdToWorkflowStatusObserverDictionary, statusObserver, _log);
    }

    /// <summary>
    /// Subscribes to a specific workflow for status notifications
    /// </summary>
    public Task SubscribeForNotificationAsync(ClientAppId clientAppId, WorkflowId workflowId,
        CancellationToken cancellationToken)
    {
        // Precondition: RegisterObserverAsync must have run for this client. Otherwise this throws
        // and no subscription is recorded.
        if (_clientAppIdToWorkflowStatusObserverDictionary.ContainsKey(clientAppId) == false)
        {
            throw new WorkflowException($"Client {clientAppId} does not have a registered workflow status observer");
        }

        // The first subscription creates the set with this id; later ones add to the same set
        // instance.
        _workflowSubscriptions.AddOrUpdate(clientAppId,
            _ => new HashSet<WorkflowId> { workflowId }, (_, set) =>
            {
                set.Add(workflowId);
                return set;
            });

        _log?.Trace($"Client {clientAppId} subscribed to workflow {workflowId}");
        return Task.CompletedTask;
    }

    /// <summary>
    /// Gets the current workflow status from memory, or from the database if it is not held in memory.
    /// </summary>
    public async Task<WorkflowStatus> GetStatusAsync(ClientAppId clientAppId, WorkflowId workflowId,
        CancellationToken cancellationToken)
    {
        // Checked first because both the cache and the database path need the data manager to be
        // initialized.
        if (_dataManager is null)
        {
            throw new WorkflowException("Data manager is not initialized");
        }

        // The in-memory status wins. Only on a cache miss is the record loaded, and a missing
        // record or a record owned by another client throws.
        if (!_workflowIdToCurrentWorkflowStatusDictionary.TryGetValue(workflowId,
                out var workflowStatusRetrievedFromMemory))
        {
            WorkflowRecord? workflowRecord =
                await _dataManager.GetWorkflowAsync(workflowId, cancellationToken).ConfigureAwait(false);
            if (workflowRecord is null)
            {
                throw new WorkflowException($"Workflow {workflowId} does not exist");
            }

            if (workflowRecord.ClientAppId != clientAppId)
            {
                throw new WorkflowException($"Workflow {workflowId} does not belong to client {clientAppId}");
            }

            workflowStatusRetrievedFromMemory = workflowRecord.Status;
        }

        // A null status, whether cached or stored, comes back as an unknown status rather than
        // null.
        return workflowStatusRetrievedFromMemory ?? new WorkflowUnknownStatus("Failed to get workflow status from database");
    }

    /// <summary>
    /// Publishes any pending notifications for a specific client
    /// </summary>
    public async Task PublishPendingNotificationsForClientAsync(ClientAppId clientAppId,
        CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts =
            _tokenSource.LinkToken(cancellationToken);
        CancellationToken ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        try
        {
            // Each entry pairs a workflow id (Item1) with the status to deliver (Item2).
            var missedNotifications = await _dataManager.GetWorkflowMissedNotificationAsync(clientAppId,
                ct).ConfigureAwait(false);

            foreach (var notification in missedNotifications)
            {
                // The client is notified first and the stored entry is deleted after. If the
                // delete fails, that is only logged and the loop moves on to the next entry.
                await UpdateWorkflowStatusAndNotifyClientAsync(clientAppId, notification.Item1,
                    notification.Item2, _tokenSource.Token).ConfigureAwait(false);
                var rowDeleted =
                    await _dataManager.DeleteWorkflowMissedNotificationAsync(clientAppId, notification.Item1, ct)
                        .ConfigureAwait(false);
                if (rowDeleted)
                {
                    _log?.Info(
                        $"Deleted missed notifications after publishing to client for clientAppId {clientAppId} and workflowId {notification.Item1}");
                }
                else
                {
                    _log?.Info(
                        $"Could not delete missed notifications after publishing to client for clientAppId {clientAppId} and workflowId {notification.Item1}");
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure ends the loop and is logged, not rethrown, so notifications not yet
            // reached stay stored.
            _log?.Error($"Unable to publish missed notifications for client with AppId  {clientAppId}")
                .Error(ex);
        }
    }

    /// <summary>
    /// Creates or get the workflow DTP telemetry data collection instance.
    /// </summary>
    public async Task<WorkflowId> CreateOrGetWorkflowAsync(ClientAppId clientAppId,
        ClientInformation clientInformation, string workflowJson, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts =
            _tokenSource.LinkToken(cancellationToken);
        CancellationToken ct = cts.Token;
        ct.ThrowIfCancellationRequested();
        // A running duplicate is not an error here. For example, resubmitting JSON whose header
        // matches a pending workflow returns that workflow's existing id instead of throwing.
        try
        {
            return await CreateWorkflowAsync(clientAppId, clientInformation, workflowJson,
                    ct)
                .ConfigureAwait(false);
        }
        catch (WorkflowInstanceAlreadyExistsException alreadyExists)
        {
            return alreadyExists.WorkflowInstanceId;
        }
    }

    /// <summary>
    /// Create a workflow DTP telemetry data collection instance.
    /// </summary>
    /// <returns>The workflow ID</returns>
    public async Task<WorkflowId> CreateWorkflowAsync(ClientAppId clientAppId,
        ClientInformation clientInformation, string workflowJson, CancellationToken cancellationToken)
    {
        using var _ = _debugEx.TraceEntryAndExit($"{nameof(WorkflowManager)}.{nameof(CreateWorkflowAsync)}");
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        CancellationToken ct = cts.Token;
        ct.ThrowIfCancellationRequested();
        // Initialization is awaited before the lock is taken, so a caller waiting for
        // initialization does not hold the permit.
        WaitForInitialization(ct);
        using var workflowLock = await _workflowLock.DisposableWaitAsync(TimeSpan.FromMinutes(5), ct)
            .ConfigureAwait(false);

        Workflow workflowConfiguration;

        try
        {
            // Any parse failure is rethrown as a configuration exception with the original as the
            // inner exception.
            workflowConfiguration = _workflowLoader.Load(workflowJson, DateTimeOffset.Now);
        }
        catch (Exception ex)
        {
            throw new WorkflowConfigurationException(
                "Unable to parse workflow configuration json. See inner exception for more details.",
                ex);
        }

        // A fresh id is made for every call, but the header's client workflow id and version
        // decide whether this counts as a duplicate.
        var workflowId = WorkflowId.New();
        var clientWorkflowId = new WorkflowId(workflowConfiguration.Telemetry.Header.ClientWorkflowId.ToString());
        var version = workflowConfiguration.Telemetry.Header.Version;

        // Retrieve the workflow history for the client workflow id and determine if the workflow
        // is in a terminal state.  This should be the exact same workflow and not a partial one.
        await foreach (var workflowHistory in _dataManager.RetrieveClientWorkflowHistoryAsync(clientAppId,
                           clientWorkflowId, version, ct).ConfigureAwait(false))
        {
            // A stored run with the same client workflow id and version that is not terminal
            // blocks creation, and its id is carried in the exception. Completed or canceled runs
            // do not block a new instance.
            if (IsWorkflowInTerminalState(workflowHistory.Status) is false)
            {
                throw new WorkflowInstanceAlreadyExistsException(workflowHistory.WorkflowId);
            }
        }

        // Checked after the duplicate scan, so a client with an active definition gets the limit
        // error only for a workflow that is not a running duplicate.
        if (_clientAppIdToDefinitionsDictionary.ContainsKey(clientAppId))
        {
            throw new WorkflowAppLimitException(
                $"Client Application ({clientAppId}) has reached the maximum number of workflows!");
        }

        // The raw JSON is persisted so StartWorkflowAsync can parse it again later; the header
        // values and client application details are stored with it.
        var rowId = await _dataManager.CreateWorkflowAsync(
            new WorkflowRecord(workflowId, clientAppId, workflowJson, null, null, null, null, clientWorkflowId,
                version, clientInformation.ApplicationName, clientInformation.ApplicationVersion
            ), ct).ConfigureAwait(false);
        _log?.Info($"Workflow {workflowId} created with rowId {rowId}");

        // Subscribe for notifications automatically for the created workflow
        await SubscribeForNotificationAsync(clientAppId, workflowId, ct).ConfigureAwait(false);
        // Recorded only after the database insert and subscription succeed; a failure earlier
        // leaves no entry, so the client is not blocked by the limit.
        _clientAppIdToDefinitionsDictionary.TryAdd(clientAppId, (workflowId, workflowConfiguration));
        // Send an event to the client that the workflow is now in a pending status
        await UpdateWorkflowStatusAndNotifyClientAsync(clientAppId, workflowId, new WorkflowPendingStatus(), ct)
            .ConfigureAwait(false);
        return workflowId;
    }

    /// <summary>
    /// Creates and starts a telemetry data collection workflow
    /// </summary>
    public async Task<WorkflowId> StartWorkflowAsync(ClientAppId clientAppId, ClientInformation clientInformation,
        string workflowJson, CancellationToken cancellationToken)
    {
        // The two steps take the lock separately, so another operation may run between creation
        // and start.
        var workflowId =
            await CreateWorkflowAsync(clientAppId, clientInformation, workflowJson, cancellationToken).ConfigureAwait(false);
        await StartWorkflowAsync(clientAppId, workflowId, cancellationToken).ConfigureAwait(false);
        return workflowId;
    }

    /// <summary>
    /// Starts the execution of a previously created telemetry data collection workflow.
    /// </summary>
    public async Task StartWorkflowAsync(ClientAppId clientAppId, WorkflowId workflowId,
        CancellationToken cancellationToken)
    {
        using var _ = _debugEx.TraceEntryAndExit($"{nameof(WorkflowManager)}.{nameof(StartWorkflowAsync)}");
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        CancellationToken ct = cts.Token;
        ct.ThrowIfCancellationRequested();
        WaitForInitialization(ct);
        using var workflowLock = await _workflowLock.DisposableWaitAsync(TimeSpan.FromMinutes(5), ct)
            .ConfigureAwait(false);
        // The record is the source of truth here: ownership, terminal state and running status are
        // all checked on what is stored, not on the in-memory maps.
        WorkflowRecord? workflow = await _dataManager.GetWorkflowAsync(workflowId, cancellationToken).ConfigureAwait(false) ??
                                   throw new WorkflowException($"Workflow {workflowId} does not exist");
        if (workflow.ClientAppId != clientAppId)
        {
            throw new WorkflowException($"Workflow {workflowId} does not belong to client {clientAppId}");
        }

        if (IsWorkflowInTerminalState(workflow.Status)) // Are we in a terminal status
        {
            throw new WorkflowException($"Workflow {workflowId} reached in terminal state");
        }

        // A stored running status returns early, before any sub-agent registration or parsing.
        if (workflow.Status is WorkflowRunningStatus)
        {
            _log?.Info($"Workflow {workflowId} is already running. Skipping... ");
            return;
        }

        Workflow? workflowConfiguration = null;

        // Sub-agents are registered for this client before the stored JSON is parsed, so a parse
        // failure still leaves the registration in place.
        await SubAgentsRegisterAsync(new HashSet<ClientAppId>() { clientAppId }, ct).ConfigureAwait(false);
        try
        {
            workflowConfiguration = _workflowLoader.Load(workflow.Json, DateTimeOffset.Now);
        }
        catch (Exception ex)
        {
            throw new WorkflowConfigurationException(
                "Unable to parse workflow configuration json. See inner exception for more details.", ex);
        }

        // Guards against a task already tracked in memory even when the stored status is not yet
        // running.
        if (_workflowIdToTask.ContainsKey(workflowId))
        {
            _log?.Info($"Workflow {workflowId} is already running. Skipping... ");
            return;
        }

        // The execution body runs inside a CancellableTask so that CancelWorkflowAsync can later
        // cancel it and wait for it to finish.
        CancellableTask task =
            new CancellableTask(token => StartWorkflowExecutionAsync(workflow,
                workflowConfiguration, token).ConfigureAwait(false));
        // Added before Start, so a cancel that arrives right away finds the task to stop.
        _workflowIdToTask.TryAdd(workflowId, task);

        task.Start();
    }

    /// <summary>
    /// Cancels a currently running telemetry data collection workflow.
    /// </summary>
    public async Task CancelWorkflowAsync(ClientAppId clientAppId, WorkflowId workflowId,
        CancellationToken cancellationToken)
    {
        using var _ = _debugEx.TraceEntryAndExit();
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        CancellationToken ct = cts.Token;
        ct.ThrowIfCancellationRequested();
        WaitForInitialization(ct);

        // The client's definition entry is removed first, and a client without one gets an
        // exception. The entry stays removed even if later steps fail, which frees the client to
        // create again.
        if (!_clientAppIdToDefinitionsDictionary.TryRemove(clientAppId,
                out (WorkflowId, Workflow) _))
        {
            throw new WorkflowException($"Client {clientAppId} does not have a workflow running!");
        }

        WorkflowRecord workflow = await RetrieveWorkflowAsync(clientAppId, workflowId, ct).ConfigureAwait(false);
        ArgumentNullException.ThrowIfNull(workflow, nameof(workflow));
        ArgumentNullException.ThrowIfNull(workflow.RowId);
        // Canceled status is persisted, the record canceled by row id and the client notified only
        // if a running task was tracked. A created but never started workflow just loses its
        // definition entry.
        if (_workflowIdToTask.TryRemove(workflowId, out var workflowTask))
        {
            try
            {
                workflowTask.Cancel();
                // The task must finish before the canceled status is written, so the execution
                // cannot report a later status over it.
                await workflowTask.WaitForCompletionAsync().ConfigureAwait(false);
                var status = new WorkflowCanceledStatus("Workflow has been canceled.");
                await _dataManager.SetWorkflowStatusAsync(workflowId, status, ct).ConfigureAwait(false);
                await _dataManager.CancelWorkflowAsync(workflow.RowId.Value, ct).ConfigureAwait(false);
                await UpdateWorkflowStatusAndNotifyClientAsync(clientAppId, workflowId, status, ct)
                    .ConfigureAwait(false);
            }
            finally
            {
                // Disposed even if waiting, persisting or notifying throws, because the entry has
                // already been taken out of the map.
                workflowTask.Dispose();
            }
        }
    }
}
