/*
 * Hosts a plugin that waits for its request-handler, scheduler and flags-provider dependencies to
 * become ready, then registers four scheduled jobs and a suspend/resume subscription that hand
 * work to an Executor, and also answers queries about bundle transmission history. Dependencies
 * arrive either through the PluginsStarted event or through lookups in OnStartPlugin and the
 * background InitializeAsync, and each request handler is injected at most once. Readiness
 * notifications from the handlers and condition changes from the scheduler and flags provider all
 * lead to SignalInitializationIfReadyAsync. _initializationEvent is set whenever the notification
 * support raises its state event, and that is what releases ScheduleJobsAsync to create the
 * scheduler wrapper. Scheduled handlers share one static semaphore, so their executor runs never
 * overlap, and Dispose cancels the shared token source and detaches the plugin manager and handler
 * subscriptions.
 */
using IConfigurationRequestHandler = Torritix.TechHub.Sdk.Common.PluginInterfaces.Orchestrator.IConfigurationRequestHandler;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.Scheduler.Interfaces;
using Torritix.DTM.ConfigurationManager.Interfaces;
using Torritix.DTM.Orchestration.Interfaces;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Analytics;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Exceptions;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Orchestration;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.Orchestrator;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Transmission;
using Microsoft;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IAnalyticsClientRequestHandler = Torritix.TechHub.Analytics.IClientRequestHandler;
using IInstrumentationClientRequestHandler = Torritix.TechHub.Instrumentation.IClientRequestHandler;
using ITransmissionClientRequestHandler = Torritix.TechHub.Transmission.IClientRequestHandler;
using OrchestratorPluginInformation = Torritix.TechHub.Common.PluginInformation.Orchestration.Orchestrator;

namespace Torritix.DTM.Orchestration
{
    /// <summary>
    /// Registers the class as a plugin and declares the plugins it depends on by id. Each entry
    /// allows dynamic resolution except the scheduler entry, which uses SchedulerPluginId with no
    /// version. DependencyKnownTypes names the six handler and provider interfaces that this class
    /// obtains at runtime.
    /// </summary>
    [DtpPlugin(DtpPluginId, Name, Description)]
    [DtpPublisher]
    [PublishedInterface(typeof(IOrchestrator))]
    [PluginRequires(Id = "{e42712de-b325-4513-961f-46d454d00e43}", Version = DtpPluginVersion, AllowDynamicResolving = true)]
    [PluginRequires(Id = "{8328a7f0-21b0-41cd-85bf-7e019afd273d}", Version = DtpPluginVersion, AllowDynamicResolving = true)]
    [PluginRequires(Id = "{1c7af1c7-95e9-4db4-b049-7350c2f82a2a}", Version = DtpPluginVersion, AllowDynamicResolving = true)]
    [PluginRequires(Id = "{5B615E53-F9E3-4357-B08B-3A68CFC705B2}", Version = DtpPluginVersion, AllowDynamicResolving = true)]
    [PluginRequires(Id = "{ee7a4e17-f8e0-4e69-b7c3-3ee7f245880a}", Version = DtpPluginVersion, AllowDynamicResolving = true)]
    [PluginRequires(Id = "{689DA439-A15C-4DD5-BB45-5D3732EF6DC0}", Version = DtpPluginVersion, AllowDynamicResolving = true)]
    [PluginRequires(Id = "{f92f513c-78cd-46ca-88a3-8dca12e24ae0}", Version = DtpPluginVersion, AllowDynamicResolving = true)]
    [PluginRequires(Id = SchedulerPluginId)]
    [DependencyKnownTypes(typeof(IConfigurationRequestHandler),
        typeof(ISupportAssistTransmissionFlagsProvider),
        typeof(IAnalyticsClientRequestHandler),
        typeof(IInstrumentationClientRequestHandler),
        typeof(ITransmissionClientRequestHandler),
        typeof(ITelemetryAuditFlagsProvider))]
    public class Orchestrator : IAgentPlugin, IOrchestrator, IInitializationNotificationSupport, IDisposableObservable
    {
        /// <summary>
        /// Identity constants used by the attributes and by GetAgentPluginInfo. DtpPluginVersion is
        /// also the version required of every dependency listed above except the scheduler.
        /// </summary>
        private const string DtpPluginId = "{f9e69511-0fdc-46b9-86b4-69993bcd314d}";
        private const string DtpPluginVersion = "3.5.13.8973";
        private const string Name = "Orchestrator Plugin";
        private const string LogId = "Orchestrator";

        /// <summary>
        /// The name turned into the client application id, which is used for instrumentation
        /// registration, the suspend/resume subscription, transmission status queries and emergency
        /// retrieval.
        /// </summary>
        private const string DTMOrchestrator = "DTMOrchestrator";
        private const string Description = "DTM Orchestrator";
        /// <summary>
        /// Host agent. Its PluginManager supplies the plugin lookups and the start and stop events
        /// this class reacts to.
        /// </summary>
        private readonly IAgent _agent;

        private readonly IDtpLog _log;
        private readonly DebugEx _debugEx;
        /// <summary>
        /// Tracks this plugin's initialization state. Its event is forwarded to
        /// InitializationStateNotification and also sets _initializationEvent.
        /// </summary>
        private readonly InitializationNotificationSupport _notificationSupport;
        /// <summary>
        /// Does the collection, report and transmission work. The scheduled handlers and the
        /// readiness checks all delegate to it.
        /// </summary>
        private readonly Executor _executor;

        /// <summary>
        /// Passed only to the midnight report run.
        /// </summary>
        private readonly IDelayedTaskFactory _delayedTaskFactory;

        /// <summary>
        /// Request-handler slots filled at most once by InjectCRHDependency. Each stays null until
        /// a matching plugin has been seen.
        /// </summary>
        private ITransmissionClientRequestHandler _transmissionCRH;
        private IAnalyticsClientRequestHandler _analyticsCRH;
        private IInstrumentationClientRequestHandler _instrumentationCRH;
        private IConfigurationRequestHandler _configurationCRH;
        /// <summary>
        /// _scheduler and _flagsProvider can be set from PluginsStarted or looked up in
        /// ScheduleJobsAsync, whichever happens first. Their readiness is held in the two running
        /// flags.
        /// </summary>
        private IScheduler _scheduler;
        private ISupportAssistTransmissionFlagsProvider _flagsProvider;

        /// <summary>
        /// Proxies created in the constructor. The data manager backs the bundle history queries
        /// and is shared with the executor and with emergency retrieval.
        /// </summary>
        private ITelemetryAuditFlagsProvider _telemetryAuditFlagsProvider;
        private IDataManager _orchestratorDataManager;
        private IWorkflowManager _workflowManager;
        private ITransmissionManager _transmissionManager;
        private IAssemblyResourceHelper _assemblyResourceHelper;

        /// <summary>
        /// Cancelled in Dispose. The background initialization, the condition rechecks and the
        /// semaphore waits in the handlers all observe its token.
        /// </summary>
        private readonly CancellationTokenSource _tokenSource = new();
        /// <summary>
        /// Starts unset and is set by the notification support's state event. ScheduleJobsAsync
        /// blocks on it before registering jobs, and it stays set afterwards.
        /// </summary>
        private ManualResetEventSlim _initializationEvent = new(false);
        /// <summary>
        /// Static with a single slot, so across every instance in the process only one scheduled
        /// handler runs its executor work at a time.
        /// </summary>
        private static readonly SemaphoreSlim _schedulerHandlerSemaphore = new SemaphoreSlim(1, 1);

        public const string SchedulerPluginId = "{354F7252-4D27-47F0-9219-E83877FBE6DF}";

        /// <summary>
        /// Subscription handle returned by the instrumentation handler, disposed in Dispose.
        /// </summary>
        private IMarshalableDisposable _suspendResumeEventObserver;
        /// <summary>
        /// When set, suspend/resume reruns wait for this task before invoking the service windows.
        /// It is cleared when that task completes and in Dispose.
        /// </summary>
        private Task _suspendedResumeEventRescheduledTask;
        private readonly ClientAppId _defaultOrchestratorClientAppId = ApplicationContracts.ApplicationGuid(DTMOrchestrator);
        /// <summary>
        /// Created only after initialization has been signalled, and disposed together with the
        /// plugin.
        /// </summary>
        private Scheduler _schedulerWrapper;
        /// <summary>
        /// Read by SignalInitializationIfReadyAsync. Both flags must be true, together with the two
        /// executor availability checks, before initialization is signalled.
        /// </summary>
        private bool _isSchedulerRunning = false;
        private bool _isFlagsProviderRunning = false;

        /// <summary>
        /// Delegates with no persistent store, so the executor falls back to a new PersistentStore.
        /// </summary>
        public Orchestrator(IAgent agent)
            : this(agent, persistentStore: null)
        {
        }

        /// <summary>
        /// Builds all members synchronously. Dependency discovery waits for plugin events or
        /// OnStartPlugin, and persistentStore may be null.
        /// </summary>
        public Orchestrator(IAgent agent, IPersistentStore persistentStore)
        {
            _delayedTaskFactory = new DelayedTaskFactory();
            _agent = agent;

            _log = DtpLog.Create(LogId);

            _debugEx = new DebugEx(_log);

            // Each state notification is forwarded to this plugin's own subscribers first and then
            // releases any ScheduleJobsAsync that is waiting on _initializationEvent.
            _notificationSupport = new InitializationNotificationSupport(this, _log);
            _notificationSupport.InitializationStateNotification += (s, e) =>
            {
                InitializationStateNotification.SafeInvoke(s, e);
                _initializationEvent.Set();
            };
            // Subscribing during construction lets plugins that start later be injected as they
            // appear, in addition to the direct lookups in OnStartPlugin.
            _agent.PluginManager.PluginsStarted += OnPluginsStarted;
            _agent.PluginManager.PluginsStopped += OnPluginsStopped;
            _telemetryAuditFlagsProvider = PluginProxy.Create<ITelemetryAuditFlagsProvider>(agent);
            _orchestratorDataManager = PluginProxy.Create<IDataManager>(agent);
            _assemblyResourceHelper = new AssemblyResourceHelper();
            _workflowManager = PluginProxy.Create<IWorkflowManager>(agent);
            _transmissionManager = PluginProxy.Create<ITransmissionManager>(agent);
            // A null persistentStore gets a new PersistentStore that writes to this plugin's log.
            // The executor also receives the audit flags provider and the data manager proxies.
            _executor = new Executor(_log, persistentStore ?? new PersistentStore(_log),_telemetryAuditFlagsProvider,_orchestratorDataManager);
        }

        /// <summary>
        /// Only the first changed plugin of each handler type is considered per event.
        /// InjectCRHDependency ignores it if that slot is already filled.
        /// </summary>
        private void OnPluginsStarted(object s, PluginsStartedEventArgs e)
        {
            InjectCRHDependency(e.ChangedPlugins.FirstOrDefault(o => o is ITransmissionClientRequestHandler));
            InjectCRHDependency(e.ChangedPlugins.FirstOrDefault(o => o is IAnalyticsClientRequestHandler));
            InjectCRHDependency(e.ChangedPlugins.FirstOrDefault(o => o is IInstrumentationClientRequestHandler));
            InjectCRHDependency(e.ChangedPlugins.FirstOrDefault(o => o is IConfigurationRequestHandler));

            // A scheduler found here replaces any earlier reference and starts watching its
            // condition on the shared token. The check is not awaited, so the event handler
            // returns at once.
            if (e.ChangedPlugins.FirstOrDefault(o => o is IScheduler) is IScheduler scheduler)
            {
                _scheduler = scheduler;
                if (_scheduler is IFrameworkPluginConditionNotification schedulerCondition)
                {
                    CheckForConditionAsync(schedulerCondition, _tokenSource.Token).ConfigureAwait(false);
                }
            }
            // Unlike the lookup in ScheduleJobsAsync, a flags provider found here has its running
            // flag driven by the condition it reports.
            if (e.ChangedPlugins.FirstOrDefault(o => o is ISupportAssistTransmissionFlagsProvider) is ISupportAssistTransmissionFlagsProvider flagsProvider)
            {
                _flagsProvider = flagsProvider;
                if (_flagsProvider is IFrameworkPluginConditionNotification flagsProviderCondition)
                {
                    CheckForConditionAsync(flagsProviderCondition, _tokenSource.Token).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Readiness is checked when one of the request handlers raises a notification, and again
        /// whenever the scheduler or flags provider condition is read.
        /// </summary>
        private async void InitializationStateNotificationRaised(object sender, InitializationStateEventArgs e)
        {
            try
            {
                // Only the Initialized state triggers a readiness check. Other states reported by
                // the handlers are ignored.
                if (e.CurrentState == InitializationState.Initialized)
                {
                    await SignalInitializationIfReadyAsync().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // This handler is async void, so the catch keeps failures from reaching the code
                // that raised the event.
                _log?.Error(ex, $"Error in {nameof(InitializationStateNotificationRaised)}");
            }
        }

        /// <summary>
        /// Subscribes a recheck to every condition change and also performs one check immediately.
        /// It returns without subscribing if the token is already cancelled or the source is null.
        /// </summary>
        private async Task CheckForConditionAsync(IFrameworkPluginConditionNotification frameworkPluginCondition, CancellationToken ct)
        {
            if (ct.IsCancellationRequested)
                return;

            if (frameworkPluginCondition is not null)
            {
                // The handler captures ct, so after cancellation any later condition change
                // returns early instead of reading the condition.
                frameworkPluginCondition.PluginConditionChangeHandler += async (s, e) => await CheckForCondition(ct).ConfigureAwait(false);
                await CheckForCondition(ct).ConfigureAwait(false);
            }

            async Task CheckForCondition(CancellationToken ct)
            {
                if (ct.IsCancellationRequested)
                    return;

                try
                {
                    var currentCondition = await frameworkPluginCondition.CurrentConditionAsync().ConfigureAwait(false);
                    // Which flag is updated depends on the source's type. A source that is neither
                    // a scheduler nor a flags provider only triggers the readiness check. Any
                    // condition other than PluginRunningCondition sets the flag to false.
                    if (frameworkPluginCondition is IScheduler)
                        _isSchedulerRunning = currentCondition is PluginRunningCondition;
                    else if (frameworkPluginCondition is ISupportAssistTransmissionFlagsProvider)
                        _isFlagsProviderRunning = currentCondition is PluginRunningCondition;

                    await SignalInitializationIfReadyAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // Condition failures are logged and not propagated, so a failed read leaves
                    // the flag at its previous value.
                    _log?.Error(ex, $"Error checking for condition.");
                }
            }
        }

        /// <summary>
        /// All four conditions must hold. The awaits short-circuit, so IsAvailableAsync is queried
        /// only after the transmission executor reports available. For example, with the scheduler
        /// running but the flags provider not yet running, no signal is sent, and the next
        /// condition change or handler notification evaluates again.
        /// </summary>
        private async Task SignalInitializationIfReadyAsync()
        {
            if (await _executor.IsTransmissionExecutorAvailableAsync().ConfigureAwait(false) &&
                await _executor.IsAvailableAsync().ConfigureAwait(false) &&
                _isSchedulerRunning &&
                _isFlagsProviderRunning)
            {
                _notificationSupport.SignalInitialization();
            }
        }

        private void OnPluginsStopped(object s, PluginsStoppedEventArgs e)
        {
            // Hands the stopped-plugin event to the executor's Uninitialize.
            _executor.Uninitialize(e);
        }

        /// <summary>
        /// Reports fixed metadata. The plugin is always reported as enabled and uses the same
        /// string for the plugin version and the API version.
        /// </summary>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            return new AgentPluginInfo()
            {
                PluginName = Name,
                PluginGuid = OrchestratorPluginInformation.Guid,
                PluginVersion = DtpPluginVersion,
                PluginDescription = Description,
                PluginEnabled = true,
                PluginApiVersion = DtpPluginVersion
            };
        }

        public void OnStartPlugin()
        {
            using (_debugEx.TraceEntryAndExit())
            {
                // Initialization is started on the thread pool and not awaited, so the handler
                // lookups below run at the same time as ScheduleJobsAsync.
                Task.Run(async () => await InitializeAsync(_tokenSource.Token).ConfigureAwait(false), _tokenSource.Token);

                // Looks up each handler directly. Passing a null result, or a handler whose slot
                // an event already filled, makes no change.
                InjectCRHDependency(_agent.PluginManager.FindPluginByType<ITransmissionClientRequestHandler>());
                InjectCRHDependency(_agent.PluginManager.FindPluginByType<IAnalyticsClientRequestHandler>());
                InjectCRHDependency(_agent.PluginManager.FindPluginByType<IInstrumentationClientRequestHandler>());
                InjectCRHDependency(_agent.PluginManager.FindPluginByType<IConfigurationRequestHandler>());
            }
        }

        public void OnStopPlugin()
        {
            using (_debugEx.TraceEntryAndExit())
            {
                // Stopping is the same as disposing. Repeated calls are ignored because of the
                // IsDisposed check.
                Dispose();
            }
        }
        public event EventHandler<InitializationStateEventArgs> InitializationStateNotification;

        /// <summary>
        /// Delegates to the notification support.
        /// </summary>
        public ValueTask<InitializationState> GetCurrentInitializationStateAsync()
            => _notificationSupport.GetCurrentInitializationStateAsync();

        /// <summary>
        /// Tests the plugin against all four interfaces, so one object that implements several
        /// fills several empty slots, and a slot that is already set is never replaced. Each new
        /// handler is subscribed for readiness notifications and injected into the executor.
        /// </summary>
        private void InjectCRHDependency(object plugin)
        {
            if (plugin == null)
                return;

            if (_transmissionCRH == null)
                if (plugin is ITransmissionClientRequestHandler transmissionCRH)
                {
                    _transmissionCRH = transmissionCRH;
                    _log?.Trace("Transmission CRH found. Injecting dependency.");
                    _transmissionCRH.InitializationStateNotification += InitializationStateNotificationRaised;
                    _executor.InjectDependency(_transmissionCRH);
                }

            if (_analyticsCRH == null)
                if (plugin is IAnalyticsClientRequestHandler analyticsCRH)
                {
                    _analyticsCRH = analyticsCRH;
                    _log?.Trace("Analytics CRH found. Injecting dependency.");
                    _analyticsCRH.InitializationStateNotification += InitializationStateNotificationRaised;
                    _executor.InjectDependency(_analyticsCRH);
                }

            if (_instrumentationCRH == null)
                if (plugin is IInstrumentationClientRequestHandler instrumentationCRH)
                {
                    _instrumentationCRH = instrumentationCRH;
                    _log?.Trace("Instrumentation CRH found. Injecting dependency.");
                    _instrumentationCRH.InitializationStateNotification += InitializationStateNotificationRaised;
                    _executor.InjectDependency(_instrumentationCRH);
                }

            if (_configurationCRH == null)
                if (plugin is IConfigurationRequestHandler configurationCRH)
                {
                    _configurationCRH = configurationCRH;
                    _log?.Trace("Configuration CRH found. Injecting dependency.");
                    // Unlike the other three, the configuration handler is subscribed only when it
                    // also implements IInitializationNotificationSupport. It is injected either
                    // way.
                    if (_configurationCRH is IInitializationNotificationSupport pluginInstanceWithInitState)
                        pluginInstanceWithInitState.InitializationStateNotification += InitializationStateNotificationRaised;

                    _executor.InjectDependency(_configurationCRH);
                }
        }

        private async Task InitializeAsync(CancellationToken cancellationToken)
        {
            // Combines the caller's token with the plugin's own token source through LinkToken.
            // The returned source is disposed when initialization exits.
            using var cts = _tokenSource.LinkToken(cancellationToken);
            var linkedCt = cts.Token;

            await ScheduleJobsAsync(linkedCt).ConfigureAwait(false);

            await Task.CompletedTask.ConfigureAwait(false);
        }

        /// <summary>
        /// Obtains any dependency not yet delivered by PluginsStarted, blocks until initialization
        /// is signalled, and then registers the four jobs and the suspend/resume subscription. If
        /// cancellation was already requested, it throws before anything starts.
        /// </summary>
        private async Task ScheduleJobsAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            if (_scheduler is null)
            {
                IScheduler scheduler = await _agent.PluginManager.FindPluginByTypeAsync<IScheduler>().ConfigureAwait(false);

                _scheduler = scheduler;

                // A null lookup result stays null through the cast, and CheckForConditionAsync
                // then returns without subscribing. Condition monitoring is started but not
                // awaited.
                _ = CheckForConditionAsync((IFrameworkPluginConditionNotification)_scheduler, ct).ConfigureAwait(false);
            }

            if (_flagsProvider is null)
            {
                ISupportAssistTransmissionFlagsProvider flagsProvider = await _agent.PluginManager.FindPluginByTypeAsync<ISupportAssistTransmissionFlagsProvider>().ConfigureAwait(false);

                _flagsProvider = flagsProvider;

                // A flags provider found by lookup counts as running as soon as it exists, without
                // its condition being read. A null lookup result leaves the flag false.
                _isFlagsProviderRunning = _flagsProvider is not null;
                await SignalInitializationIfReadyAsync().ConfigureAwait(false);
            }

            // Blocks this thread-pool thread until _initializationEvent is set. Cancelling ct
            // throws OperationCanceledException, which the try below does not catch.
            _initializationEvent.Wait(ct);
            try
            {
                _log?.Verbose("Setting up scheduler tasks");
                // Jobs are registered only after the readiness signal, so no handler fires before
                // the executor has reported available.
                _schedulerWrapper = new Scheduler(_scheduler);

                _schedulerWrapper.ScheduleMorningEvent(new TaskAction(MorningEventHandlerAsync));
                _schedulerWrapper.ScheduleMiddayEvent(new TaskAction(MiddayEventHandlerAsync));
                _schedulerWrapper.ScheduleMidnightEvent(new TaskAction(MidnightEventHandlerAsync));
                _schedulerWrapper.ScheduleOnStartupEvent(new TaskAction(OnStartUpEventHandlerAsync));

                _log?.Info("Finished up scheduler tasks");



                // The datatype id for suspend/resume events is read from the metadata of a new
                // instance.
                var suspensionResumeItemId = new Torritix.TechHub.Datatypes.SuspendResumeEvent().Metadata.DatatypeId;

                // Without the collection executor, the suspend/resume subscription is skipped, but
                // the four jobs stay scheduled.
                bool orchestratorInitSuccess = await _executor.IsCollectionExecutorAvailableAsync().ConfigureAwait(false);

                if (!orchestratorInitSuccess)
                {
                    _log?.Warning("We did not find instrumentation and could be susceptible for not responding to Modern Standby sleep.");
                    return;
                }


                var instrumentationSuccess = await EnsureInstrumentationSdkRegistrationAsync(suspensionResumeItemId, ct).ConfigureAwait(false);


                // A registration failure is only logged. The jobs already scheduled are not
                // undone.
                if (!instrumentationSuccess)
                {
                    _log?.Warning("Failed to EnsureInstrumentationSdkRegistrationAsync");
                    return;
                }

            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown into the background task started in
                // OnStartPlugin.
                _log?.Error(ex, "Error scheduling jobs.");
                throw;
            }
        }

        /// <summary>
        /// Returns false when there is no scheduler or when registration is refused. Otherwise it
        /// subscribes to every item of the suspend/resume datatype, stores the observer for
        /// disposal, and returns true.
        /// </summary>
        private async Task<bool> EnsureInstrumentationSdkRegistrationAsync(DatatypeId suspensionResumeItemId, CancellationToken ct)
        {

            if (_scheduler is null)
                return false;

            // Registers under the fixed client application id, the same id the subscription below
            // uses.
            var registered = await _instrumentationCRH.RegisterAsync(_defaultOrchestratorClientAppId, ct).ConfigureAwait(false);

            if (!registered)
            {
                _log?.Warning("Failed to register the DTM Orchestrator with the Instrumentation Client SDK.");
                return false;
            }

            // ItemId.All subscribes to every item of the datatype. Each notification batch is
            // processed item by item through the local function below.
            _suspendResumeEventObserver = await _instrumentationCRH.SubscribeToDatatypeAsync(
                _defaultOrchestratorClientAppId, suspensionResumeItemId, ItemId.All,
                new SuspendResumeEventObserver(arg => { foreach (var dataItem in arg.Data) _schedulerInvokeAtStandbySleepResume(dataItem); }),
                ct).ConfigureAwait(false);

            // Runs inside the observer's callback. It starts the rerun without awaiting it, so the
            // callback returns immediately.
            void _schedulerInvokeAtStandbySleepResume(IDatatypeItem dataItem)
            {
                var suspendResumeEvent = dataItem?.SerializedBlob.Deserialize<SuspendResumeEvent>();
                // Suspend and the resume kinds trigger a rerun. Other event types and a null or
                // undeserializable item are ignored.
                if (suspendResumeEvent is not null && suspendResumeEvent.Type is SuspendResumeEventType.Suspend or
                    SuspendResumeEventType.Resume or SuspendResumeEventType.ResumeFromModernStandby or SuspendResumeEventType.ResumeFromHibernate)
                {
                    // Passes the event's own timestamp and true to the service-window invocation.
                    // Failures are logged, so this unawaited task does not fault.
                    async Task TriggerSchedulerTask()
                    {
                        try
                        {
                            //we invoke this now, since our scheduler does not have a run now function, and eventually the scheduler will update the scheduler timings locally then and there
                            await _schedulerWrapper.InvokeRegularServiceWindows(suspendResumeEvent.Timestamp.ToDateTime(), true).ConfigureAwait(false);
                        }
                        catch (Exception ex)
                        {
                            _log?.Error(ex, "Error in InvokeRegularServiceWindows");
                        }
                    }

                    // Clears the pending-task field once that task finishes, whatever its outcome,
                    // then invokes the service windows after it. If the awaited task faults or is
                    // cancelled, the await throws and TriggerSchedulerTask does not run.
                    async Task WaitAndInvokeSchedulerOnceRescheduledOperationIsFinished(Task rescheduledTask)
                    {
                        _ = rescheduledTask.ContinueWith(
                             (_) => {
                                 _suspendedResumeEventRescheduledTask = null;
                             }
                        , TaskScheduler.Default).ConfigureAwait(false);

                        await rescheduledTask.ConfigureAwait(false);
                        await TriggerSchedulerTask().ConfigureAwait(false);
                    }

                    // A pending rescheduled operation delays this rerun until it completes.
                    // Otherwise the rerun starts immediately.
                    if (_suspendedResumeEventRescheduledTask is not null)
                    {
                        _ = WaitAndInvokeSchedulerOnceRescheduledOperationIsFinished(_suspendedResumeEventRescheduledTask);
                        return;
                    }

                    _ = TriggerSchedulerTask();
                }
            }
            return true;
        }

        /// <summary>
        /// Like the other three handlers, this is async void and serialized by the static semaphore
        /// on the plugin's token. Every exception, including cancellation during the wait, is
        /// logged and not propagated.
        /// </summary>
        private async void OnStartUpEventHandlerAsync(SchedulerInvocationDetails schedulerInvocationDetails)
        {
            // The message is built before the wait, so the same text serves the info log and any
            // error log.
            var msg = $"{nameof(OnStartUpEventHandlerAsync)} Invoked as {schedulerInvocationDetails.ExecutionType} with intended execution time {schedulerInvocationDetails.IntendedExecutionTimeUTC.ToString("u", CultureInfo.InvariantCulture)}";
            try
            {
                // The single slot is released when the using block exits, even if the executor
                // throws.
                using (await _schedulerHandlerSemaphore.DisposableWaitAsync(_tokenSource.Token).ConfigureAwait(false))
                {
                    _log?.Info(msg);
                    await _executor.OnStartExecutorAsync(schedulerInvocationDetails).ConfigureAwait(false);
                }

            }
            catch (Exception ex)
            {
                _log?.Error(ex, msg);
            }
        }

        /// <summary>
        /// Runs the morning collection under the shared semaphore. If it overlaps another handler,
        /// it waits for that handler instead of running alongside it.
        /// </summary>
        private async void MorningEventHandlerAsync(SchedulerInvocationDetails schedulerInvocationDetails)
        {
            var msg = $"{nameof(MorningEventHandlerAsync)} Invoked as {schedulerInvocationDetails.ExecutionType} with intended execution time {schedulerInvocationDetails.IntendedExecutionTimeUTC.ToString("u", CultureInfo.InvariantCulture)}";

            try
            {
                using (await _schedulerHandlerSemaphore.DisposableWaitAsync(_tokenSource.Token).ConfigureAwait(false))
                {
                    _log?.Info(msg);
                    await _executor.MorningCollectionExecutorAsync(schedulerInvocationDetails).ConfigureAwait(false);
                }

            }
            catch (Exception ex)
            {
                _log?.Error(ex, msg);
            }
        }

        /// <summary>
        /// Runs the midday collection under the same semaphore as the other jobs.
        /// </summary>
        private async void MiddayEventHandlerAsync(SchedulerInvocationDetails schedulerInvocationDetails)
        {
            var msg = $"{nameof(MiddayEventHandlerAsync)} Invoked as {schedulerInvocationDetails.ExecutionType} with intended execution time {schedulerInvocationDetails.IntendedExecutionTimeUTC.ToString("u", CultureInfo.InvariantCulture)}";
            try
            {
                using (await _schedulerHandlerSemaphore.DisposableWaitAsync(_tokenSource.Token).ConfigureAwait(false))
                {
                    _log?.Info(msg);
                    await _executor.MiddayCollectionExecutorAsync(schedulerInvocationDetails).ConfigureAwait(false);
                }

            }
            catch (Exception ex)
            {
                _log?.Error(ex, msg);
            }
        }

        /// <summary>
        /// Only this handler rewrites the intended time, snapping it to local midnight before the
        /// report runs, and only this one passes the delayed task factory.
        /// </summary>
        private async void MidnightEventHandlerAsync(SchedulerInvocationDetails schedulerInvocationDetails)
        {
            var msg = $"{nameof(MidnightEventHandlerAsync)} Invoked as {schedulerInvocationDetails.ExecutionType} with intended execution time {schedulerInvocationDetails.IntendedExecutionTimeUTC.ToString("u", CultureInfo.InvariantCulture)}";
            try
            {
                using (await _schedulerHandlerSemaphore.DisposableWaitAsync(_tokenSource.Token).ConfigureAwait(false))
                {
                    _log?.Info(msg);
                    // The invocation details are changed in place, so the executor sees the
                    // adjusted time.
                    schedulerInvocationDetails.IntendedExecutionTimeUTC = GetAdjustedUtcExecutionTime(schedulerInvocationDetails.IntendedExecutionTimeUTC);
                    await _executor.MidnightReportExecutorAsync(schedulerInvocationDetails, _delayedTaskFactory).ConfigureAwait(false);
                }

            }
            catch (Exception ex)
            {
                _log?.Error(ex, msg);
            }
        }

        /// <summary>
        /// Returns the local midnight at or before the intended time plus 30 seconds, expressed in
        /// UTC. Example at UTC+2: 21:59:45 UTC (23:59:45 local) becomes 22:00:15 UTC, which is
        /// 00:00:15 local on the next day. Its date gives 00:00 local, returned as 22:00:00 UTC, 15
        /// seconds after the input. An input of 22:00:10 UTC snaps back to the same 22:00:00 UTC.
        /// </summary>
        private DateTime GetAdjustedUtcExecutionTime(DateTime intendedExecutionTimeUTC)
        {
            // The 30-second margin lets a run fired slightly before midnight count as the
            // following day.
            DateTime adjustedIntendedExecutionTimeUTC = intendedExecutionTimeUTC.AddSeconds(30);
            DateTime localTime = adjustedIntendedExecutionTimeUTC.ToLocalTime().Date;
            DateTime adjustedIntendedExecutionTimeWithoutMillisecondsUTC = localTime.ToUniversalTime();
            if ((adjustedIntendedExecutionTimeWithoutMillisecondsUTC - intendedExecutionTimeUTC) != TimeSpan.Zero)
            {
                //log only if changed
                _log?.Debug($"{nameof(GetAdjustedUtcExecutionTime)}  before adjustment {intendedExecutionTimeUTC}, after adjustment: {adjustedIntendedExecutionTimeWithoutMillisecondsUTC}");
                // The difference is a TimeSpan. It is positive when the run came early and
                // negative when it came late.
                _log?.Debug($"{nameof(GetAdjustedUtcExecutionTime)}  DCF scheduler was early by : {(adjustedIntendedExecutionTimeWithoutMillisecondsUTC - intendedExecutionTimeUTC)} milliseconds");
            }

            return adjustedIntendedExecutionTimeWithoutMillisecondsUTC;
        }

        /// <summary>
        /// Returns null instead of throwing when the status query fails, and
        /// GetBundleTransmissionDetailsAsync turns that null into an internal-error reason.
        /// Cancellation is logged and swallowed the same way.
        /// </summary>
        private async Task<TransmissionStatus> GetTransmissionStatusAsync(BundleTransmissionRecord bundleTransmissionRecord, CancellationToken ct)
        {
            TransmissionStatus transmissionStatus = null;

            try
            {
                // The application id is computed again from the same name that produces
                // _defaultOrchestratorClientAppId.
                transmissionStatus = await _transmissionCRH.QueryCurrentTransmissionStatusAsync(ApplicationContracts.ApplicationGuid(DTMOrchestrator), bundleTransmissionRecord.TransmissionId, ct).ConfigureAwait(false);

            }
            catch (Exception ex)
            {
                _log?.Error(ex, $"Error getting transmission status for TransmissionId: {bundleTransmissionRecord.TransmissionId}");
            }

            return transmissionStatus;
        }

        /// <summary>
        /// Retrieves the list of bundle transmission records for a given bundle type (telemetry/audit) and date.
        /// </summary>
        /// <param name="bundleType">The type of bundle (telemetry/audit)</param>
        /// <param name="dateTime">The date to retrieve the transmission records for.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <exception cref="ArgumentException">Invalid bundle type</exception>
        public async Task<IEnumerable<BundleTransmissionDetail>> RetrieveBundleTransmissionStatusItemsAsync(BundleType bundleType, DateTime dateTime, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // Enum.IsDefined rejects values cast from integers that match none of the enum's named
            // members.
            if (!Enum.IsDefined(typeof(BundleType), bundleType))
                throw new ArgumentException("Invalid bundle type", nameof(bundleType));

            // Awaits the notification support's start before any lookup. ct can end the wait.
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            // The bundle id for the date comes from BundleIdGenerator over the instrumentation
            // handler. After that, the lookup is the same one the id-based overload uses.
            BundleId bundleId = await RetrieveBundleIdAsync(dateTime, ct).ConfigureAwait(false);
            _log?.Info($"Recived Computed Bundle Id: {bundleId} for date: {dateTime} and bundle type: {bundleType}");
            return await RetrieveTransmissionStatusAsync(bundleType, bundleId, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Retrieves the list of bundle transmission records for a given bundle type (telemetry/audit) and bundle ID.
        /// </summary>
        /// <param name="bundleType">The type of bundle (telemetry/audit)</param>
        /// <param name="bundleId">The ID of the bundle to retrieve the transmission records for.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <exception cref="ArgumentException">Invalid bundle type</exception>
        /// <exception cref="ArgumentNullException">bundleId is null</exception>
        public async Task<IEnumerable<BundleTransmissionDetail>> RetrieveBundleTransmissionStatusItemsAsync(BundleType bundleType, BundleId bundleId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            if (!Enum.IsDefined(typeof(BundleType), bundleType))
                throw new ArgumentException("Invalid bundle type", nameof(bundleType));

            // Unlike the date overload, this overload checks bundleId explicitly before waiting.
            ArgumentNullException.ThrowIfNull(bundleId);

            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            return await RetrieveTransmissionStatusAsync(bundleType, bundleId, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Retrieves the list of bundle transmission records for a given bundle type (telemetry/audit) and bundle ID.
        /// </summary>
        /// <param name="bundleType">The type of bundle (telemetry/audit)</param>
        /// <param name="bundleId">The ID of the bundle to retrieve the transmission records for.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <exception cref="BundleHistoryNotFoundException">A bundle history is not found</exception>
        private async Task<IEnumerable<BundleTransmissionDetail>> RetrieveTransmissionStatusAsync(BundleType bundleType, BundleId bundleId, CancellationToken ct)
        {
            // Every failure leaves as BundleHistoryNotFoundException. One already of that type is
            // rethrown as it is. InvalidOperationException, TransmissionIdNotFoundException and
            // any other exception, cancellation included, are wrapped with the original as the
            // inner exception. Each case is logged as an error first.
            try
            {
                var bundleTransmissionRecords = await _orchestratorDataManager.RetrieveBundleTransmissionRecordsAsync(bundleType, bundleId, ct).ConfigureAwait(false);
                return await GetBundleTransmissionDetailsAsync(bundleTransmissionRecords, ct).ConfigureAwait(false);

            }
            catch (BundleHistoryNotFoundException ex)
            {
                _log?.Error(ex, $"No bundle history record found for Bundle ID: {bundleId}.");
                throw;
            }
            catch (InvalidOperationException ex)
            {
                _log?.Error(ex, $"Invalid operation occurred while processing Bundle ID: {bundleId}.");
                throw new BundleHistoryNotFoundException(bundleId, "No transmission record was found for the specified Bundle ID due to the invalid operation.", ex);
            }
            catch (TransmissionIdNotFoundException ex)
            {
                _log?.Error(ex, $"Transmission ID not found for Bundle ID: {bundleId}.");
                throw new BundleHistoryNotFoundException(bundleId, "No transmission record entry found for the specified Bundle ID.", ex);
            }
            catch (Exception ex)
            {
                _log?.Error(ex, $"An unexpected error occurred while retrieving bundle history for Bundle ID: {bundleId}.");
                throw new BundleHistoryNotFoundException(bundleId, "An unexpected error occurred while searching for the bundle history. Please see the logs for more details.", ex);
            }
        }


        /// <summary>
        /// Retrieves the transmission status for a given list of bundle transmission records.
        /// </summary>
        /// <param name="bundleTransmissionRecords">The list of bundle transmission records to retrieve the transmission status for.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <returns>A task object representing the list of bundle transmission details.</returns>
        private async Task<IEnumerable<BundleTransmissionDetail>> GetBundleTransmissionDetailsAsync(IEnumerable<BundleTransmissionRecord> bundleTransmissionRecords, CancellationToken ct)
        {
            // Each record yields one detail, in input order, and an empty sequence gives an empty
            // list. Status queries run one at a time.
            ct.ThrowIfCancellationRequested();
            List<BundleTransmissionDetail> bundleTransmissionDetails = new List<BundleTransmissionDetail>();;
            TransmissionStatus transmissionStatus;

            foreach (BundleTransmissionRecord bundleTransmissionRecord in bundleTransmissionRecords)
            {
                _log?.Info($"Retrieved BundleTransmissionRecord: {bundleTransmissionRecord}");
                // A record with a stored non-transmission reason was never sent, so no status is
                // queried. The stored integer is cast to NonTransmissionReasonEnum and mapped to a
                // reason object.
                if (bundleTransmissionRecord.NonTransmissionReasonKind.HasValue == true)
                {
                    bundleTransmissionDetails.Add(new BundleTransmissionDetail(bundleTransmissionRecord.BundleType, bundleTransmissionRecord.SchemaId, null, NonTransmissionReasonMapper.GetNonTransmissionReason((NonTransmissionReasonEnum)bundleTransmissionRecord.NonTransmissionReasonKind.Value)));
                }
                else
                {
                    transmissionStatus = await GetTransmissionStatusAsync(bundleTransmissionRecord, ct).ConfigureAwait(false);
                    // A sent record whose status query returned null gets a DtpInternalError
                    // reason. In this branch, each detail therefore carries either a status or a
                    // reason.
                    bundleTransmissionDetails.Add(new BundleTransmissionDetail(bundleTransmissionRecord.BundleType, bundleTransmissionRecord.SchemaId, transmissionStatus, transmissionStatus is null ? new TechHub.Common.NonTransmissionReasons.DtpInternalError() : null));
                }
            }
            return bundleTransmissionDetails;
        }

        /// <summary>
        /// Retrieves the bundle ID based on the provided date and time.
        /// </summary>
        /// <param name="dateTime">The date and time to retrieve the bundle ID for.</param>
        /// <param name="cancellationToken">The cancellation token used for cancellation.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the bundle ID.</returns>
        public async Task<BundleId> RetrieveBundleIdAsync(DateTime dateTime, CancellationToken cancellationToken)
        {
            // Builds a new generator on every call and does not wait for initialization first.
            cancellationToken.ThrowIfCancellationRequested();
            BundleIdGenerator bundleIdGenerator = new BundleIdGenerator(_instrumentationCRH);
            return await bundleIdGenerator.RetrieveBundleIdAsync(dateTime, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Retrieves bundle transmission status items asynchronously for a specified time range.
        /// </summary>
        /// <param name="timeRange">The time range for which to retrieve bundle transmission status items.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <returns>A collection of <see cref="DailyBundleTransmissions"/> objects representing the retrieved items.</returns>
        public async Task<IEnumerable<DailyBundleTransmissions>> RetrieveBundleTransmissionStatusItemsAsync(TimeRange timeRange, CancellationToken ct)
        {
            // Unlike the bundle-type overloads, this one does not wait for initialization.
            ct.ThrowIfCancellationRequested();
            List<DailyBundleTransmissions> dailyBundleTransmissionsResults = new List<DailyBundleTransmissions>();

            // Records are materialized once, so they can be counted and grouped without a second
            // query.
            var records = (await _orchestratorDataManager
                .RetrieveBundleTransmissionRecordsAsync(timeRange, ct).ConfigureAwait(false))
                .ToList();

            _log?.Info($"Retrieved {records.Count()} bundle transmission records");


            //group by date
            var recordsGroupedByDate = records
                .GroupBy(x => x.BundleDate.ToLocalTime().Date);


            //get transmission statuses for each bundle in each date group
            foreach (var dateGroup in recordsGroupedByDate)
            {
                // Groups keep the order in which their first record appears, and each is keyed by
                // the local date of BundleDate. For example, at UTC-5 a record dated 03:00 UTC
                // falls in the previous local day's group. Each group's BundleId is taken from its
                // first record.
                _log?.Info($"Processing date group: {dateGroup.Key}, records: {dateGroup.Count()}");

                //get transmission details for each bundle in current date group
                var transmissionResultsForDateKeyBundle = await GetBundleTransmissionDetailsAsync(dateGroup, ct).ConfigureAwait(false);

                //set values in a single object
                dailyBundleTransmissionsResults.Add(
                    new DailyBundleTransmissions(dateGroup.Key, dateGroup.FirstOrDefault().BundleId, transmissionResultsForDateKeyBundle));
            }

            return dailyBundleTransmissionsResults;

        }

        /// <summary>
        /// Runs emergency data retrieval and zip process for a given number of lookback days.
        /// </summary>
        /// <param name="lookbackDays">Amount of days to lookback from today for getting bundle history.</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>List of daily bundle transmission objects</returns>
        public async Task<IReadOnlyList<DailyBundleTransmissions>> RunEmergencyDataRetrievalAsync(int lookbackDays, CancellationToken ct)
        {
            //first get the list of daily bundle transmissions
            ct.ThrowIfCancellationRequested();
            // The range runs from local midnight lookbackDays days ago to local midnight today.
            // With lookbackDays = 7, it starts seven days before today at 00:00.
            var dailyBundleTransmissions = await RetrieveBundleTransmissionStatusItemsAsync(new TimeRange(DateTime.Today.AddDays(-lookbackDays), DateTime.Today), ct).ConfigureAwait(false);

            //then create the emergency data retrieval object
            EmergencyDataRetrieval invokeEmergencyRetrieval = await EmergencyDataRetrieval.CreateAsync(
                _defaultOrchestratorClientAppId,
                _workflowManager,
                _instrumentationCRH,
                _transmissionManager,
                _configurationCRH,
                _orchestratorDataManager,
                _assemblyResourceHelper,
                _log).ConfigureAwait(false);

            // The retrieval object is disposed after the run, whether the run completes or throws.
            using (invokeEmergencyRetrieval)
            {
                //then run the emergency data retrieval
                return await invokeEmergencyRetrieval.RunEmergencyDataRetrievalAsync(dailyBundleTransmissions, lookbackDays, ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Set only at the end of Dispose(true).
        /// </summary>
        public bool IsDisposed
        {
            get; private set;
        }

        /// <summary>
        /// Only the disposing path releases anything. A call with disposing false leaves IsDisposed
        /// false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            if (disposing)
            {
                // Cancelling before disposing signals the background initialization, the condition
                // rechecks and any handler still waiting on the semaphore.
                _tokenSource.Cancel();
                _tokenSource.Dispose();

                _schedulerWrapper?.Dispose();
                _schedulerWrapper = null;

                (_scheduler as IDisposable)?.Dispose();

                // Detaches the plugin manager and handler readiness subscriptions, so no further
                // handler notifications reach this instance.
                _agent.PluginManager.PluginsStarted -= OnPluginsStarted;
                _agent.PluginManager.PluginsStopped -= OnPluginsStopped;

                if (_transmissionCRH is not null)
                    _transmissionCRH.InitializationStateNotification -= InitializationStateNotificationRaised;
                if (_analyticsCRH is not null)
                    _analyticsCRH.InitializationStateNotification -= InitializationStateNotificationRaised;
                if (_instrumentationCRH is not null)
                    _instrumentationCRH.InitializationStateNotification -= InitializationStateNotificationRaised;
                if (_configurationCRH is IInitializationNotificationSupport pluginInstanceWithInitState)
                    pluginInstanceWithInitState.InitializationStateNotification -= InitializationStateNotificationRaised;

                // Ends the suspend/resume subscription and drops any pending rescheduled task.
                _suspendResumeEventObserver?.Dispose();
                _suspendedResumeEventRescheduledTask = null;

                // The stop is started but not awaited, so Dispose can return before the realtime
                // alert transmissions have stopped.
                _executor.StopRealtimeAlertTransmissionsAsync().ConfigureAwait(false);

                IsDisposed = true;
            }
        }

        /// <summary>
        /// Releases managed resources through Dispose(true) and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
