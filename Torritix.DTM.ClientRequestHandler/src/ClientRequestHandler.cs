using System.Runtime.CompilerServices;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Exceptions;
using Torritix.Client.Framework.Interfaces;
using Torritix.DTM.Interfaces;
using Torritix.DTM.Orchestration.Interfaces;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;

namespace Torritix.DTM.ClientRequestHandler
{
    /// <summary>
    /// Handles and exposes the requests to DTM agent
    ///
    /// This is plugin and works under scope of a client of an agent.
    /// Request for One client is different to request of other clients.
    /// </summary>
    /// <remarks>
    /// [Note: Workflow is used in method name, please do not update it withing using "Workflow" term to ensure
    /// backward compatibility. Workflow is a business process that interacts with one or more client apps and agent.
    /// Client communicate with ClientRequestHandler plugin in agent to control the workflow.] [End note]
    /// </remarks>
    [DtpPlugin("{F1E20F0F-7E50-4EF3-9D23-AC235F6190B9}",
        Name,
        Name)]
    [DtpPublisher]
    [PublishedInterface(typeof(IClientRequestHandler))]
    [PluginRequires("{689DA439-A15C-4DD5-BB45-5D3732EF6DC0}",
        "3.5.13.8973")]
    [PluginRequires("{c073f24f-5935-4be4-a5ad-ae7233b8e554}",
        "3.5.13.8973",
        AllowDynamicResolving = true)]
    [PluginRequires("{8328a7f0-21b0-41cd-85bf-7e019afd273d}",
        "3.5.13.8973",
        AllowDynamicResolving = true)]
    [PluginRequires("{f9e69511-0fdc-46b9-86b4-69993bcd314d}",
        "3.5.13.8973",
        AllowDynamicResolving = true)]
    public class ClientRequestHandler : BaseClientRequestHandler<IDataManager>,
                                        IClientRequestHandler
    {
        /// <summary>
        /// This is set only in OnBaseInitialized and read by the first readiness condition. It is
        /// never reset to false.
        /// </summary>
        private bool _baseInitialized;
        private readonly PluginDependencyHelper _pluginHelper;
        private readonly InitializationNotificationSupport _notificationSupport;

        /// <summary>
        /// The plugin attribute and AgentPluginInfo both use this as the plugin name.
        /// </summary>
        private const string Name = "DTM Client Request Handler Plugin";
        /// <summary>
        /// This is passed to the base constructor as the log identifier.
        /// </summary>
        private const string LogId = "DTM_CRH";
        private const string Description = "DTM Client Request Handler Plugin";


        /// <summary>
        /// Constructor used by the container
        /// </summary>
        /// <param name="agent">Agent reference (or proxy)</param>
        public ClientRequestHandler(IAgent agent)
            : base(LogId)
        {
            // Readiness needs all three conditions to hold together: the base class has reported
            // Initialized, and both the workflow manager and the orchestrator resolve to non-null.
            // Each condition is a lambda, so it is evaluated fresh on every check and never
            // cached.
            _notificationSupport = new InitializationNotificationSupport(
                this,
                _log,
                [
                    new InitializationNotificationCondition(nameof(BaseClientRequestHandler<IDataManager>) + " initialized", () => _baseInitialized),
                    new InitializationNotificationCondition("Workflow Manager connected", () => _workflowManager is not null),
                    new InitializationNotificationCondition("Orchestrator connected", () => _orchestrator is not null)
                ]);
            // The helper raises its own event, and this forwards it to the public
            // InitializationStateNotification. A handler added before this line would never see
            // notifications from the helper.
            _notificationSupport.InitializationStateNotification +=
                (s, e) => InitializationStateNotification?.Invoke(s, e);

            // establish plugin dependencies with agent and resolve plugins
            _pluginHelper = new PluginDependencyHelper(agent,
                _log,
                [typeof(IWorkflowManager), typeof(IOrchestrator)],
                (InitializationStateEventArgs e) =>
                {
                    // Plugin resolution and base initialization can finish in either order. Both
                    // this callback and OnBaseInitialized test every condition before signalling,
                    // so whichever finishes last is the one that triggers the signal.
                    if (e.CurrentState == InitializationState.Initialized && _notificationSupport.InitializationConditionsMet())
                    {
                        _notificationSupport.SignalInitialization();
                    }
                });

            // This is subscribed after _notificationSupport and _pluginHelper are assigned. A
            // notification raised during subscription can therefore call
            // InitializationConditionsMet without hitting a null field.
            base.InitializationStateNotification += OnBaseInitialized;


            // An empty handler means the event always has at least one subscriber, so raising it
            // does not need a null check.
            WorkflowStatusChanged = (e, s) => { };
        }

        // InitializationStateNotification dispatched externally. NOT triggered by any state change
        // event handled by this object 
        public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

        #region IAgentPlugin
        public event EventHandler<WorkflowStatus> WorkflowStatusChanged;

        /// <summary>
        /// This is evaluated through the helper on every access and never stored. It can be null
        /// until the dependency resolves, which is why every request waits for start before using
        /// it.
        /// </summary>
        private IWorkflowManager? _workflowManager => _pluginHelper.GetPlugin<IWorkflowManager>();
        /// <summary>
        /// Like _workflowManager, this is looked up on every access and is null until the
        /// orchestrator plugin resolves. Only the bundle-related requests use it.
        /// </summary>
        private IOrchestrator? _orchestrator => _pluginHelper.GetPlugin<IOrchestrator>();

        /// <summary>
        /// Gets the signature of DTM agent - used by the container
        /// </summary>
        /// <returns> Plugin Information</returns>
        private readonly AgentPluginInfo AgentPluginInfo = new()
        {
            PluginName = Name,
            PluginGuid = Torritix.TechHub.Common.PluginInformation.Transmission.ClientRequestHandler.Guid,
            PluginVersion = "3.5.13.8973",
            PluginDescription = Description,
            PluginApiVersion = "3.5.13.8973",
            PluginEnabled = true
        };
        /// <summary>
        /// The same instance is returned on every call.
        /// </summary>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            return AgentPluginInfo;
        }

        public void OnStartPlugin()
        {
        }

        public void OnStopPlugin()
        {
        }

        /// <summary>
        /// This reports the state tracked by _notificationSupport, which reflects the three
        /// readiness conditions set up in the constructor.
        /// </summary>
        public async ValueTask<InitializationState> GetCurrentInitializationStateAsync() =>
            await _notificationSupport.GetCurrentInitializationStateAsync();

        /// <summary>
        /// Register a client-provided notification handler for real-time workflow status updates.
        /// Enables event-driven communication between Torritix Client Framework (DCF) and workflow clients,
        /// supporting workflow execution tracking and client synchronization.
        /// </summary>
        /// <param name="clientAppId">DCF-validated unique client identifier for proper notification routing and client mapping</param>
        /// <param name="statusObserver">Client-implemented observer for DCF notification callbacks with real-time workflow status and change event arrival</param>
        /// <param name="cancellationToken">Cancellation token for async registration operations</param>
        /// <returns>Registration disposable token that client calls Dispose() on to deregister without a specifying the observer again.</returns>
        /// <exception cref="ClientTypeNotRegisteredException">Requested ClientAppId is not an approved subscription client</exception>
        /// <remarks>
        /// I/O call.
        /// </remarks>
        public async Task<IDisposable> RegisterObserverAsync(ClientAppId clientAppId,
                                                             IObserver<WorkflowStatusChangeEventArgs> statusObserver,
                                                             CancellationToken cancellationToken)
        {
            // Every request first waits for readiness and then checks registration, and only after
            // both does it touch _workflowManager or _orchestrator. Skipping the wait could
            // dereference a plugin that has not resolved yet. Skipping the check would let an
            // unregistered client reach the manager.
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
            return await _workflowManager.RegisterObserverAsync(clientAppId, statusObserver, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Register a client to receive notifications for a particular workflow.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client to subscribe.</param>
        /// <param name="workflowId">ID of the workflow to subscribe to.</param>
        /// <param name="cancellationToken">Cancellation token for request.</param>
        /// <exception cref="ClientTypeNotRegisteredException">Requested ClientAppId is not an approved subscription client.</exception>
        /// <remarks>
        /// I/O call.
        /// </remarks>
        public async Task SubscribeForNotificationAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken)
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
            await _workflowManager.SubscribeForNotificationAsync(clientAppId, workflowId, cancellationToken).ConfigureAwait(false);
        }


        /// <summary>
        /// API for client to get the latest status of a particular workflow id.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the workflow status.</param>
        /// <param name="workflowId">ID of the workflow of status is requested.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>WorkflowStatus interface providing the status for a workflow.</returns>
        public async Task<WorkflowStatus> GetStatusAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken)
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
            return await _workflowManager.GetStatusAsync(clientAppId, workflowId, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The interface is triggered by the client upon starting the app to retrieve any pending notifications awaiting sent.
        /// Require valid ClientAppId of previously subscribed client.
        /// </summary>
        /// <param name="clientAppId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>None.</returns>
        /// <remarks>
        /// I/O call.
        /// </remarks>
        public async Task PublishPendingNotificationsForClientAsync(ClientAppId clientAppId, CancellationToken cancellationToken)
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
            await _workflowManager.PublishPendingNotificationsForClientAsync(clientAppId, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Create and start a DTM bundle transmission workflow in direct transmission mode.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the workflow.</param>
        /// <param name="clientInformation">Client attestation containing info about itself.</param>
        /// <param name="workflowJson">Serialized workflow description and arguments dictionary.</param>
        /// <remarks>
        /// Workflow execution is asynchronous, therefore this api returns before workflow starts execution.
        /// </remarks>
        /// <exception cref="ArgumentNullException">workflowJson is null or empty.</exception>
        public async Task<WorkflowId> StartWorkflowAsync(ClientAppId clientAppId,
                                                         ClientInformation clientInformation,
                                                         string workflowJson,
                                                         CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
            return await _workflowManager.StartWorkflowAsync(clientAppId, clientInformation, workflowJson, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Starts the workflow on agent in the direct transmission mode.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the workflow.</param>
        /// <param name="workflowId">Workflow Id of the workflow created and data sent to the agent for processing.</param>
        /// <param name="ct">Cancellation token.</param>
        public async Task StartWorkflowAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
            await _workflowManager.StartWorkflowAsync(clientAppId, workflowId, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Create and start a DTM bundle transmission workflow in direct transmission mode.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the workflow.</param>
        /// <param name="clientInformation">Client attestation containing info about itself.</param>
        /// <param name="workflowJson">Serialized workflow description and arguments dictionary.</param>
        /// <remarks>
        /// Workflow execution is asynchronous, therefore this api returns before workflow starts execution.
        /// </remarks>
        /// <exception cref="ArgumentNullException">workflowJson is null or empty.</exception>
        public async Task<WorkflowId> CreateWorkflowAsync(ClientAppId clientAppId,
                                                          ClientInformation clientInformation,
                                                          string workflowJson,
                                                          CancellationToken ct)
        {
            // This fails fast on a token that is already cancelled, before any waiting. Several
            // methods below do the same.
            ct.ThrowIfCancellationRequested();
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
            return await _workflowManager.CreateWorkflowAsync(clientAppId, clientInformation, workflowJson, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Create and start a DTM bundle transmission workflow in direct transmission mode.
        /// Creates new or returns existing workflow matching client requested request hash.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the workflow.</param>
        /// <param name="clientInformation">Client attestation containing info about itself.</param>
        /// <param name="workflowJson">Serialized workflow description and arguments dictionary.</param>
        /// <remarks>
        /// Workflow execution is asynchronous, therefore this api returns before workflow starts execution.
        /// </remarks>
        /// <exception cref="ArgumentNullException">workflowJson is null or empty.</exception>
        public async Task<WorkflowId> CreateOrGetWorkflowAsync(ClientAppId clientAppId,
                                                          ClientInformation clientInformation,
                                                          string workflowJson,
                                                          CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
            return await _workflowManager.CreateOrGetWorkflowAsync(clientAppId, clientInformation, workflowJson, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Cancels the workflow.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the workflow.</param>
        /// <param name="workflowId">Id of the workflow uniquely identifying instance of the workflow to be cancelled.</param>
        /// <param name="ct">Cancellation token.</param>
        /// <remarks>
        /// If cancel request is received while in staging, then workflow status is changed to the <see cref="WorkflowTransmissionStatus.Canceled"/> and
        /// related actions are performed. Otherwise, the cancel request is submitted to <see cref="IOrchestrator"/> to cancel the bundle transmission.
        /// Before the bundle is processed, any telemetry cached on agent for the bundle will be flushed to backend server.
        /// </remarks>
        public async Task CancelWorkflowAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
            await _workflowManager.CancelWorkflowAsync(clientAppId, workflowId, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the workflow record for specified workflowId.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the workflow.</param>
        /// <param name="workflowId">Id of the workflow uniquely identifying instance of the workflow to be retrieved.</param>
        /// <param name="ct">Cancellation token.</param>
        public async Task<WorkflowRecord> RetrieveWorkflowAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
            var workflowRecord = await _workflowManager.RetrieveWorkflowAsync(clientAppId, workflowId, ct).ConfigureAwait(false);

            return workflowRecord;
        }

        /// <summary>
        /// Gets the BundleId for DTM Transmissions as of the given time.
        /// </summary>
        /// <returns>
        /// The effective bundle for the DateTime given.  If no effective bundle exists from before, returns today's scheduled bundle.
        /// This will be considered the bundle for "today's" DTM activities.
        /// </returns>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="dateTime">The date and time in local timezone to retrieve the bundleId for.</param>
        /// <param name="ct">Cancellation Token.</param>
        public async Task<BundleId> GetBundleIdAsync(ClientAppId clientAppId, DateTime dateTime, CancellationToken ct)
        {
            // This asks the orchestrator, not the workflow manager. The client id is used only to
            // check registration and is not forwarded.
            ct.ThrowIfCancellationRequested();
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
            return await _orchestrator.RetrieveBundleIdAsync(dateTime, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the bundle transmission status for all bundles of a given type transmitted on the given day.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="bundleType">Which type of bundles to load and search.</param>
        /// <param name="dateTime">The date and time in local timezone to retrieve the bundleId for.</param>
        /// <param name="ct">Cancellation Token.</param>
        /// <returns>
        /// All the transmissions for all "known" bundles transmitted on the same date as the given date.
        /// The items may not be fully populated (missing items do not imply (nor should be inferred to be)incomplete.
        /// This will merely mean no results have been reported to DCF for that bundle).
        /// </returns>
        public async Task<IEnumerable<BundleTransmissionDetail>> GetBundleTransmissionStatusAsync(ClientAppId clientAppId,
                                                                                                  BundleType bundleType,
                                                                                                  DateTime dateTime,
                                                                                                  CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
            // This passes the date on its own; the range version below builds its window from the
            // dates.
            return await _orchestrator.RetrieveBundleTransmissionStatusItemsAsync(bundleType, dateTime, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the bundle transmission status for all bundles of a given type transmitted on the given day.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="bundleType">Which type of bundles to load and search.</param>
        /// <param name="bundleId">BundleId of the bundle.</param>
        /// <param name="ct">Cancellation Token.</param>
        /// <returns>
        /// All the transmissions for all "known" bundles transmitted on the same date as the given date.
        /// The items may not be fully populated (missing items do not imply (nor should be inferred to be)incomplete.
        /// This will merely mean no results have been reported to DCF for that bundle).
        /// </returns>
        public async Task<IEnumerable<BundleTransmissionDetail>> GetBundleTransmissionStatusAsync(ClientAppId clientAppId,
                                                                                                  BundleType bundleType,
                                                                                                  BundleId bundleId,
                                                                                                  CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
            return await _orchestrator.RetrieveBundleTransmissionStatusItemsAsync(bundleType, bundleId, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the bundle transmission status for all bundles of all types transmitted in the given date range.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="fromDate">Start date (inclusive) of the date range in local timezone to retrieve the bundleId for.</param>
        /// <param name="toDate">End date (inclusive) of the date range in local timezone to retrieve the bundleId for.</param>
        /// <param name="ct">Cancellation Token.</param>
        public async Task<IEnumerable<DailyBundleTransmissions>> GetBundleTransmissionStatusAsync(ClientAppId clientAppId,
                                                                                                DateTime fromDate,
                                                                                                DateTime toDate,
                                                                                                CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
            // The end date is inclusive, so one day is added to make the window cover the whole of
            // toDate. For example, fromDate on the 1st and toDate on the 3rd build a range that
            // ends on the 4th. That is exclusive only if TimeRange treats its end as exclusive.
            var timeRange = new TimeRange(fromDate, toDate.AddDays(1));
            return await _orchestrator.RetrieveBundleTransmissionStatusItemsAsync(timeRange, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the list of workflows for given Time range, the results are ordered by Workflow execution Start Time, Most recent first
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the workflow history.</param>
        /// <param name="timeRange">Time in local timezone.</param>
        /// <param name="ct">Cancellation Token.</param>
        /// <returns>
        /// The workflow list, ordered in descending order.
        /// </returns>
        public async IAsyncEnumerable<WorkflowRecord>
            GetWorkflowRequestHistoryAsync(ClientAppId clientAppId, TimeRange timeRange, [EnumeratorCancellation] CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

            // The await foreach runs only when the caller enumerates. The readiness wait and
            // registration check also run on first enumeration, not when the method is called.
            await foreach(var workflow in _workflowManager.GetWorkflowRequestHistoryAsync(clientAppId, timeRange, ct).ConfigureAwait(false))
            {
                yield return workflow;
            }
        }

        /// <summary>
        /// Invokes the bundle retrieval.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="lookbackDays">Number of days to look back when retrieving results.</param>
        /// <param name="ct">Cancellation Token.</param>
        public async Task<IReadOnlyList<DailyBundleTransmissions>> InvokeEmergencyDataRetrievalAsync(ClientAppId clientAppId,
                                                                                                     int lookbackDays,
                                                                                                     CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
            // lookbackDays is passed through without any range check here.
            return await _orchestrator.RunEmergencyDataRetrievalAsync(lookbackDays, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets a list of WorkflowTransmissionStatus for each transmission session (holding a subset of the transmissions within the bundle),
        /// each containing one or more DSPS bundle transmissions.
        /// The collection of WorkflowTransmissionStatuses represents the consecutive transmission sessions in the order they took place,
        /// which in aggregate make up all the transmissions and work for the bundle.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the workflow info.</param>
        /// <param name="workflowId">The ID of the workflow requiring status..</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task resulting in the WorkflowTransmissionStatus.</returns>
        /// <exception cref="OperationCanceledException">If cancellation occurs while waiting for the bundle transmission status.</exception>
        public async Task<IReadOnlyList<WorkflowTransmissionStatus>> GetTransmissionStatusesAsync(ClientAppId clientAppId,
            WorkflowId workflowId, CancellationToken cancellationToken)
        {
            // The linked source combines the handler's own token with the caller's, and the line
            // after checks it once. The calls that follow still receive only the caller's token,
            // so cancelling the handler's token later does not stop them.
            using var cts = _tokenSource.LinkToken(cancellationToken);
            cts.Token.ThrowIfCancellationRequested();

            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
            var statuses = await _workflowManager.GetTransmissionStatusesAsync(clientAppId, workflowId, cancellationToken).ConfigureAwait(false);

            return statuses;
        }

        #endregion

        /// <summary>
        /// Queries the DataType Ids that are stored in the tables for the given workflow
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="workflowId">workflow Id of the collection.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        public async IAsyncEnumerable<DatatypeId> GetCollectionDatatypeIdsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            [EnumeratorCancellation] CancellationToken cancellationToken
            )
        {
            // Like every iterator here, nothing runs until enumeration begins. Readiness and
            // registration errors surface on the first MoveNextAsync, not when the method is
            // called.
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
            await foreach (var value in _workflowManager.GetCollectionDatatypeIdsAsync(clientAppId, workflowId, cancellationToken).ConfigureAwait(false))
            {
                yield return value;
            }
        }

        /// <summary>
        /// Gets the collection data type Items List for given datatypeId
        /// This is an enumerativne extension, allows partial results to be tabulated from a potentially large result set.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="workflowId">workflow Id of the collection.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        public async IAsyncEnumerable<(
            DatatypeId datatypeId,
            IEnumerable<ICollectionDatatypeItem>?,
            Exception?)> GetCollectionResultItemsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
            await foreach(var r in _workflowManager.GetCollectionDatatypeItemsAsync(clientAppId, workflowId, cancellationToken).ConfigureAwait(false))
            {
                // Each item carries its own optional exception, so one failed datatype is reported
                // inside the tuple and the sequence keeps going.
                yield return (r.DatatypeId, r.Items, r.Exception);
            }
        }
        /// <summary>
        /// Gets the collection data type Items List for given datatype Ids
        /// This is an enumerative extension, allows partial results to be tabulated from a potentially large result set.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="workflowId">workflow Id of the collection.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        public async IAsyncEnumerable<(
            DatatypeId datatypeId,
            IEnumerable<ICollectionDatatypeItem>?,
            Exception?)> GetCollectionResultItemsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            IEnumerable<DatatypeId> ids,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

            // The ids are forwarded unchanged. Empty, duplicate or null ids are left to the
            // workflow manager.
            await foreach(var r in _workflowManager.GetCollectionDatatypeItemsAsync(clientAppId, workflowId, ids, cancellationToken).ConfigureAwait(false))
            {
                yield return (r.DatatypeId, r.Items, r.Exception);
            }
        }

        /// <summary>
        /// Queries the DataType Ids that are stored in the tables for the given workflow
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="workflowId">workflow Id of the collection.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        public async IAsyncEnumerable<DatatypeId> GetAnalysisDatatypeIdsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            [EnumeratorCancellation] CancellationToken cancellationToken
            )
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

            await foreach(var value in _workflowManager.GetAnalysisDatatypeIdsAsync(clientAppId, workflowId, cancellationToken).ConfigureAwait(false))
            {
                yield return value;
            }
        }

        /// <summary>
        /// Gets the analysis data type Items List for given datatypeId
        /// This is an enumerative extension, allows partial results to be tabulated from a potentially large result set.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="workflowId">workflow Id of the collection.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        public async IAsyncEnumerable<(
            DatatypeId datatypeId,
            IEnumerable<IAnalysisDatatypeItem>?,
            Exception?)> GetAnalysisResultItemsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
            await foreach(var r in _workflowManager.GetAnalysisDatatypeItemsAsync(clientAppId, workflowId, cancellationToken).ConfigureAwait(false))
            {
                yield return (r.DatatypeId, r.Items, r.Exception);
            }
        }
        /// <summary>
        /// Gets the analysis data type Items List for given datatype Ids
        /// This is an enumerative extension, allows partial results to be tabulated from a potentially large result set.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="workflowId">workflow Id of the collection.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        public async IAsyncEnumerable<(
            DatatypeId datatypeId,
            IEnumerable<IAnalysisDatatypeItem>?,
            Exception?)> GetAnalysisResultItemsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            IEnumerable<DatatypeId> ids,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

            await foreach(var r in _workflowManager.GetAnalysisDatatypeItemsAsync(clientAppId, workflowId, ids, cancellationToken).ConfigureAwait(false))
            {
                yield return (r.DatatypeId, r.Items, r.Exception);
            }
        }

        /// <summary>
        /// Queries the DataType Ids that are stored in the tables for the given workflow
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="workflowId">workflow Id of the collection.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        public async IAsyncEnumerable<DatatypeId> GetAlertDatatypeIdsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            [EnumeratorCancellation] CancellationToken cancellationToken
            )
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

            await foreach(var value in _workflowManager.GetAlertDatatypeIdsAsync(clientAppId, workflowId, cancellationToken).ConfigureAwait(false))
            {
                yield return value;
            }
        }

        /// <summary>
        /// Gets the alert data type Items List for given datatypeId
        /// This is an enumerative extension, allows partial results to be tabulated from a potentially large result set.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="workflowId">workflow Id of the collection.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        public async IAsyncEnumerable<(
            DatatypeId datatypeId,
            IEnumerable<IAlertDatatypeItem>?,
            Exception?)> GetAlertResultItemsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
            await foreach(var r in _workflowManager.GetAlertDatatypeItemsAsync(clientAppId, workflowId, cancellationToken).ConfigureAwait(false))
            {
                yield return (r.DatatypeId, r.Items, r.Exception);
            }
        }
        /// <summary>
        /// Gets the alert data type Items List for given datatype Ids
        /// This is an enumerative extension, allows partial results to be tabulated from a potentially large result set.
        /// </summary>
        /// <param name="clientAppId">The ClientAppId of the client requesting the bundleId.</param>
        /// <param name="workflowId">workflow Id of the collection.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        public async IAsyncEnumerable<(
            DatatypeId datatypeId,
            IEnumerable<IAlertDatatypeItem>?,
            Exception?)> GetAlertResultItemsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            IEnumerable<DatatypeId> ids,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

            await foreach(var r in _workflowManager.GetAlertDatatypeItemsAsync(clientAppId, workflowId, ids, cancellationToken).ConfigureAwait(false))
            {
                yield return (r.DatatypeId, r.Items, r.Exception);
            }
        }

        /// <summary>
        /// This handles only the Initialized state, and any other state is ignored. It sets the
        /// flag before checking the conditions, so the base condition counts as met during that
        /// same check.
        /// </summary>
        private void OnBaseInitialized(object sender, InitializationStateEventArgs e)
        {
            if (e.CurrentState == InitializationState.Initialized)
            {
                _baseInitialized = true;
                if (_notificationSupport.InitializationConditionsMet())
                {
                    // Signalling can happen from here and from the plugin helper callback. The two
                    // paths are not synchronized, so SignalInitialization may be called more than
                    // once.
                    _notificationSupport.SignalInitialization();
                }
            }
        }
    }
}
