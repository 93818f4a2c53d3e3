/*
 * Hosts a plugin that starts and stops sub-agents through a SubAgentController and relays that
 * controller's events, plus agent-wide session, power and shutdown events, to its own subscribers.
 * The constructor registers the agent events, so those are relayed from construction on.
 * OnStartPlugin builds the controller, wires its three events and runs its Start on a background
 * task that records a running or error condition. The interface methods all need that controller
 * to exist and wrap its synchronous answers in completed tasks. OnStopPlugin cancels startup,
 * waits briefly and stops the controller, while Dispose unhooks and releases it.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Extensions;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Interfaces.AgentEvents;
using Torritix.UnifiedAgent.SubAgentControl.Common;
using Microsoft;
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    /// <summary>
    /// The attribute Id is a separate literal from pluginId, so both must change together; only
    /// ISubAgentControlManagement is published elevated, while the info and client-management
    /// interfaces are published unelevated.
    /// </summary>
    [Plugin("81A4954E-309F-469C-8999-F8204F503245", "SubAgentControlManagerPlugin",
    PluginOrderGroupType.General, Version = pluginVersion)]
    [Descriptor(Description = pluginDescription)]
    [Publisher(Name = publisherCompany, Website = publisherWebsite, Support = publisherSupport)]
    [PublishedInterface(typeof(ISubAgentControlManagement))]
    [PublishedUnelevatedInterface(typeof(ISubAgentControlInfo), typeof(ISubAgentClientManagement))]
    [PluginRequires(Id = "{C93AEDB5-64C5-4468-8D1B-41D7B74827BD}", Version = pluginVersion, AllowDynamicResolving = false)]
    public class SubAgentControlManager : IAgentPlugin,
                                IFrameworkPlugin,
                                IFrameworkPluginConditionNotification,
                                ISubAgentControlManagement,
                                ISubAgentControlInfo,
                                ISubAgentClientManagement,
                                IDisposableObservable,
                                IDisposable
    {
        /// <summary>
        /// GetAgentPluginInfo parses this with new Guid, so it must stay a valid GUID string.
        /// </summary>
        private const string pluginId = "81A4954E-309F-469C-8999-F8204F503245";
        private const string pluginName = "SubAgentControlManagerPlugin";
        /// <summary>
        /// Used both as the attribute Version and as PluginApiVersion, while PluginVersion comes
        /// from the assembly version.
        /// </summary>
        private const string pluginVersion = "1.0.0";
        private const string pluginDescription = "This plugin implements SubAgent Control Manager.";
        private const string publisherCompany = "Torritix Inc.";
        private const string publisherWebsite = "https://www.torritix.com";
        private const string publisherSupport = "This plugin implements SubAgent Control Manager.";

        private readonly ILog Log;
        /// <summary>
        /// Created once per instance and cancelled only in OnStopPlugin; together with the
        /// _startupTask guard this means a stopped instance cannot be started again.
        /// </summary>
        private protected readonly CancellationTokenSource _CancelStartupSource = new();

        private IAgent _agent;
        private protected Task _startupTask;
        /// <summary>
        /// Stays null until the startup task or OnStopPlugin assigns it, so CurrentConditionAsync
        /// returns null before then.
        /// </summary>
        private PluginCondition _pluginConditionInternal;
        private SubAgentController _subAgentController;

        private PluginCondition _PluginCondition
        {
            get => _pluginConditionInternal;
            // Every assignment raises PluginConditionChangeHandler, even when the new condition is
            // of the same kind as the old one.
            set
            {
                _pluginConditionInternal = value;
                PluginConditionChangeHandler?.AsyncFireAndForget(this, EventArgs.Empty);

            }
        }

        public SubAgentControlManager(IAgent agent)
        {
            // Requires.NotNull throws ArgumentNullException for a null agent, before any field is
            // set.
            Requires.NotNull(agent, nameof(agent));
            _agent = agent;

            Log = _agent.CreateLogger("SaCM", typeof(SubAgentControlManager));

            // Registration happens here rather than in OnStartPlugin, so session, power and
            // shutdown events are relayed even if the plugin is never started.
            _agent.RegisterForEvent("{B1F1608F-D309-4190-BDC0-80EBF85FD4BD}", OnDcfSessionChangeEvent);
            _agent.RegisterForEvent("{0C8444C4-22DF-4C24-86DE-0198B828DEEF}", OnDcfPowerBroadcastEvent);
            _agent.RegisterForEvent("{C6A8D545-C650-4833-AEE1-354CD8F89116}", OnDcfShutdownEvent);
        }

        public event EventHandler<PowerBroadcastEventArgs> PowerBroadcastEvent;
        public event EventHandler<SessionChangeEventArgs> SessionChangeEvent;
        public event EventHandler<EventManagerArgs> ShutdownEvent;
        public event EventHandler<StopEventArgs> SacmStopEvent;
        public event EventHandler<SubAgentControlDeets> SacmStopRequestedEvent;
        public event EventHandler<Guid> SubAgentStarted;
        public event EventHandler<Guid> SubAgentStopped;
        public event EventHandler<SubAgentControlDeets> SubAgentStartedNotification;
        public event EventHandler<SubAgentControlDeets> SubAgentStoppedNotification;
        public event EventHandler PluginConditionChangeHandler;

        /// <summary>
        /// Fans one controller stop request out to two events: SacmStopEvent gets only the
        /// sub-agent id as RegistrationId, SacmStopRequestedEvent gets the full details.
        /// </summary>
        private void SubAgentControllerOnStopSubAgentRequestEvent(object sender, SubAgentControlDeets e)
        {
            Log.Verbose("Plugin - SubAgentControlManager - Received StopSubAgentRequestEvent");

            // The invocation-list check is only there to log whether anyone is listening; the
            // event is raised through AsyncFireAndForget and its result is not waited on here.
            if (SacmStopEvent is not null && SacmStopEvent.GetInvocationList().Length > 0)
            {
                Log.Verbose("Plugin - SubAgentControlManager - Raising SacmStopEvent");

                SacmStopEvent?.AsyncFireAndForget(this, new StopEventArgs { RegistrationId = e.SubAgentId });
            }
            else
            {
                Log.Verbose("Plugin - SubAgentControlManager - no Subscribers SacmStopEvent");
            }

            if (SacmStopRequestedEvent is not null && SacmStopRequestedEvent.GetInvocationList().Length > 0)
            {
                Log.Verbose("Plugin - SubAgentControlManager - Raising SacmStopRequestedEvent");

                SacmStopRequestedEvent?.AsyncFireAndForget(this, e);
            }
            else
            {
                Log.Verbose("Plugin - SubAgentControlManager - no Subscribers SacmStopRequestedEvent");
            }
        }

        /// <summary>
        /// Gives subscribers the stopped sub-agent twice over, as a bare Guid on SubAgentStopped
        /// and as full details on SubAgentStoppedNotification.
        /// </summary>
        private void SubAgentControllerOnSubAgentStoppedEvent(object sender, SubAgentControlDeets e)
        {
            Log.Verbose("Plugin - SubAgentControlManager - Received StopSubAgentRequestEvent");

            if (SubAgentStopped is not null && SubAgentStopped.GetInvocationList().Length > 0)
            {
                Log.Verbose("Plugin - SubAgentControlManager - Raising SubAgentStopped");

                SubAgentStopped.AsyncFireAndForget(this, e.SubAgentId);
            }
            else
            {
                Log.Verbose("Plugin - SubAgentControlManager - no Subscribers SubAgentStopped");
            }

            if (SubAgentStoppedNotification is not null && SubAgentStoppedNotification.GetInvocationList().Length > 0)
            {
                Log.Verbose("Plugin - SubAgentControlManager - Raising SubAgentStoppedNotification");

                SubAgentStoppedNotification?.AsyncFireAndForget(this, e);
            }
            else
            {
                Log.Verbose("Plugin - SubAgentControlManager - no Subscribers SubAgentStoppedNotification");
            }
        }

        /// <summary>
        /// Same split as the stop path: a bare Guid on SubAgentStarted and the full details on
        /// SubAgentStartedNotification.
        /// </summary>
        private void SubAgentControllerOnSubAgentStartedEvent(object sender, SubAgentControlDeets e)
        {
            Log.Verbose("Plugin - SubAgentControlManager - Received SubAgentStartedEvent");

            if (SubAgentStarted is not null && SubAgentStarted.GetInvocationList().Length > 0)
            {
                Log.Verbose("Plugin - SubAgentControlManager - Raising SubAgentStarted");

                SubAgentStarted?.AsyncFireAndForget(this, e.SubAgentId);
            }
            else
            {
                Log.Verbose("Plugin - SubAgentControlManager - no Subscribers SubAgentStarted");
            }

            if (SubAgentStartedNotification is not null && SubAgentStartedNotification.GetInvocationList().Length > 0)
            {
                Log.Verbose("Plugin - SubAgentControlManager - Raising SubAgentStartedNotification");

                SubAgentStartedNotification?.AsyncFireAndForget(this, e);
            }
            else
            {
                Log.Verbose("Plugin - SubAgentControlManager - no Subscribers SubAgentStartedNotification");
            }
        }

        /// <summary>
        /// Passes the agent's shutdown arguments through unchanged, with this plugin as sender.
        /// </summary>
        private void OnDcfShutdownEvent(object sender, EventManagerArgs e)
        {
            Log.Verbose("Plugin - SubAgentControlManager - Received ShutdownEvent");

            if (ShutdownEvent is not null && ShutdownEvent.GetInvocationList().Length > 0)
            {
                Log.Verbose("Plugin - SubAgentControlManager - Raising ShutdownEvent");

                ShutdownEvent?.AsyncFireAndForget(this, e);
            }
            else
            {
                Log.Verbose("Plugin - SubAgentControlManager - no Subscribers ShutdownEvent");
            }
        }

        /// <summary>
        /// Only PowerBroadcastEventArgs are relayed; any other EventManagerArgs subtype is dropped
        /// without a log line.
        /// </summary>
        private void OnDcfPowerBroadcastEvent(object sender, EventManagerArgs e)
        {
            if (e is PowerBroadcastEventArgs args)
            {
                Log.Verbose("Plugin - SubAgentControlManager - Received PowerBroadcastEvent");

                if (PowerBroadcastEvent is not null && PowerBroadcastEvent.GetInvocationList().Length > 0)
                {
                    Log.Verbose("Plugin - SubAgentControlManager - Raising PowerBroadcastEvent");

                    PowerBroadcastEvent?.AsyncFireAndForget(this, args);
                }
                else
                {
                    Log.Verbose("Plugin - SubAgentControlManager - no Subscribers PowerBroadcastEvent");
                }
            }
        }

        /// <summary>
        /// Only SessionChangeEventArgs are relayed; other argument types are ignored silently.
        /// </summary>
        private void OnDcfSessionChangeEvent(object sender, EventManagerArgs e)
        {
            if (e is SessionChangeEventArgs args)
            {
                Log.Verbose("Plugin - SubAgentControlManager - Received SessionChangeEvent");

                if (SessionChangeEvent is not null && SessionChangeEvent.GetInvocationList().Length > 0)
                {
                    Log.Verbose("Plugin - SubAgentControlManager - Raising SessionChangeEvent");

                    SessionChangeEvent?.AsyncFireAndForget(this, args);
                }
                else
                {
                    Log.Verbose("Plugin - SubAgentControlManager - no Subscribers SessionChangeEvent");
                }
            }
        }

        public AgentPluginInfo GetAgentPluginInfo()
        {
            // PluginVersion is the executing assembly's version, which can differ from the
            // constant "1.0.0" reported as PluginApiVersion.
            return new()
            {
                PluginName = pluginName,
                PluginGuid = new Guid(pluginId),
                PluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                PluginApiVersion = pluginVersion,
                PluginDescription = pluginDescription
            };
        }

        public void OnStartPlugin()
        {
            // A second call is a no-op even after OnStopPlugin, because _startupTask is never
            // cleared.
            if (_startupTask is not null)
            {
                Log.Warning("OnStartPlugin() called multiple times! Ignoring...");
                return;
            }

            Log.Verbose("Plugin - SubAgentControlManager Starting - Creating Task.");

            // The controller is created and its events wired before the task starts, so interface
            // calls made right after this method returns pass the null check even while Start is
            // still running.
            _subAgentController = new SubAgentController(_agent);
            _subAgentController.SubAgentStartedEvent += SubAgentControllerOnSubAgentStartedEvent;
            _subAgentController.StopSubAgentRequestEvent += SubAgentControllerOnStopSubAgentRequestEvent;
            _subAgentController.SubAgentStoppedEvent += SubAgentControllerOnSubAgentStoppedEvent;

            _startupTask = Task.Run(() =>
            {
                Log.Verbose("Plugin - SubAgentControlManager Starting - Task Running");

                try
                {
                    // Start gets the token that OnStopPlugin cancels, so a stop during startup can
                    // end here with OperationCanceledException.
                    _subAgentController.Start(_CancelStartupSource.Token);

                    // Running is only recorded once Start returns without throwing.
                    _PluginCondition = new PluginRunningCondition();
                }
                catch (OperationCanceledException oce)
                {
                    // A cancelled startup is stored as an error condition carrying the exception
                    // message, though it is logged at Info level only.
                    _PluginCondition = new PluginErrorCondition(oce.Message);
                    Log.Info("OnStartPlugin() was canceled.");
                }
                catch (Exception e)
                {
                    // Any other failure also becomes an error condition, so CurrentConditionAsync
                    // reports it instead of the task faulting.
                    _PluginCondition = new PluginErrorCondition(e.Message);
                    Log.Error(e, "Exception on starting SubAgents");
                }
            });
        }

        public void OnStopPlugin()
        {
            Log.Info("Plugin SubAgentControlManager Stopping");

            // Pull the trigger for cancelling things in OnStartPlugin

            try
            {
                // Cancelling first lets a startup still inside Start stop early before the
                // controller is told to stop.
                _CancelStartupSource.Cancel();

                // Give OnStartPlugin a chance to finish.  After 1000 ms, just move on...
                _startupTask?.Wait(1000);

                // Runs whether or not the wait finished, so Stop may be called while Start is
                // still running on the startup task.
                _subAgentController?.Stop();

                // Skipped if anything above throws, in which case the previous condition stays in
                // place and the exception is only logged.
                _PluginCondition = new PluginStoppedCondition();
            }
            catch (Exception e)
            {
                Log.Error(e, "OnStartPlugin - Exception stopping plugin");
            }
        }

        #region SubAgentControlManager Impl

        /// <summary>
        /// Checks the controller and then calls IsRunningAsync, which checks it again and gives the
        /// same answer.
        /// </summary>
        public Task<bool> IsSubAgentRunningAsync(Guid subAgentId)
        {
            Verify.Operation(_subAgentController is not null, "Sub Agent Controller is null");

            return IsRunningAsync(subAgentId);
        }

        /// <summary>
        /// requestingSubAgentId is only logged; the controller acts on targetSubAgentId alone, and
        /// the returned task is already complete, e.g. a controller result of false yields a
        /// finished Task holding false.
        /// </summary>
        public Task<bool> StartSubAgentAsync(Guid requestingSubAgentId, Guid targetSubAgentId)
        {
            Verify.Operation(_subAgentController is not null, "Sub Agent Controller is null");

            Log.Info($"SubAgent: {requestingSubAgentId} has requested that SubAgent: {targetSubAgentId} be started.");

            // The controller call runs synchronously on the caller's thread, so any exception it
            // throws surfaces from this method rather than from the returned task.
            return Task.FromResult(_subAgentController.StartSubAgent(targetSubAgentId));
        }

        /// <summary>
        /// Like StartSubAgentAsync, the requester id is only logged and the controller's bool is
        /// returned in a completed task.
        /// </summary>
        public Task<bool> StopSubAgentAsync(Guid requestingSubAgentId, Guid targetSubAgentId)
        {
            Verify.Operation(_subAgentController is not null, "Sub Agent Controller is null");

            Log.Info($"SubAgent: {requestingSubAgentId} has requested that SubAgent: {targetSubAgentId} be stopped.");

            return Task.FromResult(_subAgentController.StopSubAgent(targetSubAgentId));
        }

        /// <summary>
        /// Restart is delegated whole to the controller; this method only logs the request and
        /// wraps the bool.
        /// </summary>
        public Task<bool> RestartSubAgentAsync(Guid requestingSubAgentId, Guid targetSubAgentId)
        {
            Verify.Operation(_subAgentController is not null, "Sub Agent Controller is null");

            Log.Info($"SubAgent: {requestingSubAgentId} has requested that SubAgent: {targetSubAgentId} be restarted.");

            return Task.FromResult(_subAgentController.RestartSubAgent(targetSubAgentId));
        }

        public Task<bool> IsSubAgentRegisteredAsync(Guid targetSubAgentId)
        {
            Verify.Operation(_subAgentController is not null, "Sub Agent Controller is null");

            return Task.FromResult(_subAgentController.IsSubAgentRegistered(targetSubAgentId));
        }

        /// <summary>
        /// Verify.Operation throws InvalidOperationException when the plugin was never started or
        /// has been disposed, since the controller is null then.
        /// </summary>
        public Task<bool> IsRunningAsync(Guid subAgentId)
        {
            Verify.Operation(_subAgentController is not null, "Sub Agent Controller is null");

            return Task.FromResult(_subAgentController.IsSubAgentRunning(subAgentId));
        }

        /// <summary>
        /// Returns whatever the controller gives for the id, wrapped in a completed task.
        /// </summary>
        public Task<SubAgentControlDeets> GetSubAgentInfoAsync(Guid subAgentId)
        {
            Verify.Operation(_subAgentController is not null, "Sub Agent Controller is null");

            return Task.FromResult(_subAgentController.GetSubAgentInfo(subAgentId));
        }

        /// <summary>
        /// Needs no controller, so it answers before start and after dispose, returning null before
        /// any condition is set.
        /// </summary>
        public Task<PluginCondition> CurrentConditionAsync()
        {
            return Task.FromResult(_PluginCondition);
        }

        #endregion

        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Cleans up only on the first call; later calls, or a call with disposing false, change
        /// nothing but the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // The source is disposed without being cancelled here, so a startup task still
                    // running is not signalled by Dispose.
                    _CancelStartupSource.Dispose();

                    if (_subAgentController is not null)
                    {
                        // Handlers are removed before the controller is disposed so it holds no
                        // references back into this plugin.
                        _subAgentController.SubAgentStartedEvent -= SubAgentControllerOnSubAgentStartedEvent;
                        _subAgentController.StopSubAgentRequestEvent -= SubAgentControllerOnStopSubAgentRequestEvent;
                        _subAgentController.SubAgentStoppedEvent -= SubAgentControllerOnSubAgentStoppedEvent;
                        _subAgentController.Dispose();
                        // Clearing the field makes every later interface call fail its
                        // Verify.Operation check.
                        _subAgentController = null;
                    }

                    // The agent event registrations from the constructor are not undone here; only
                    // the reference is dropped.
                    _agent = null;
                }

                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            // Dispose(true) already released everything, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }
    }
}
