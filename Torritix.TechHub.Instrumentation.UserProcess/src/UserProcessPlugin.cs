/*
 * Agent plugin that connects this user-session process to the SubAgent host and to collector
 * plugins. When plugins start, the first IUserProcessHost found gets a ClientCommander with the
 * CollectData and StopProcess handlers, forwarding of collector value changes, and a heartbeat
 * loop; a later host only replaces the commander's host. ICollector plugins join the
 * CollectorManager that answers CollectData. The agent stops on a StopProcess command, on a
 * disconnect or termination of this process's own session, or after about three minutes of failed
 * heartbeats.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Interfaces.AgentEvents;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.UserSession;
using Torritix.TechHub.Plugins.UserProcessProxy;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Instrumentation.UserProcess
{
    [DtpPlugin("{8356dd12-6896-4da4-9f00-dd98819d1230}",
        "Instrumentation User Process",
        "Instrumentation's agent at user process")]
    [PluginRequires(Id = "{9fe95920-fd79-4401-a936-24e230bd82e8}",
                    Version = "3.5.13.8973",
                    AllowDynamicResolving = true)]
    [DependencyKnownTypes(typeof(IUserProcessHost))]
    public class UserProcessPlugin : BaseAgentPlugin, IUserProcess
    {
        private const string Id = "{8356dd12-6896-4da4-9f00-dd98819d1230}";
        private const string Name = "Instrumentation User Process";
        private const string Description = "Instrumentation's agent at user process";
        private const string LogId = "UserProc";

        private ClientCommander? _commander;
        private readonly CollectorManager _collectorManager;
        /// <summary>
        /// Set in the constructor; the nested handler classes hold no reference to the plugin and
        /// reach it through this field.
        /// </summary>
        private static UserProcessPlugin? _instance;

        private IUserProcessHost? _host;

        public UserProcessPlugin(IAgent agent)
               : base(agent, LogId)
        {
            _instance = this;
            agent.PluginManager.PluginsStarted += OnPluginsStarted;
            _collectorManager = new CollectorManager(this.Log);
            agent.RegisterForEvent("{B1F1608F-D309-4190-BDC0-80EBF85FD4BD}", (sender, e) =>
            {
                if (e is SessionChangeEventArgs sc)
                {
                    var reason = sc.Description.Reason;
                    var sessionId = sc.Description.SessionId;
                    // Events for other sessions, and any other change reason, are ignored.
                    if ((reason == SessionChangeEventType.SessionDisconnect ||
                         reason == SessionChangeEventType.SessionTerminated) &&
                        sessionId == unchecked(Program.SessionId))
                    {
                        Log.Info($"stop user process due to current session (id: {Program.SessionId}) is "+
                            $"{(reason == SessionChangeEventType.SessionDisconnect ? "disconnected":"destructed")}");
                        StopProcess();
                    }
                }
            });
        }

        protected override void OnPluginStopping()
        {
            base.OnPluginStopping();
            // Ends the heartbeat loop started in OnPluginsStarted.
            _cts.Cancel();
        }

        private void StopProcess()
        {
            // With the host cleared, PublishMessage and the CollectData response stop pushing
            // messages while the agent shuts down.
            _host = null;

            base.Agent.StopAgent();
        }

        private void OnPluginsStarted(object? sender, PluginsStartedEventArgs e)
        {
            foreach (var plugin in e.ChangedPlugins)
            {
                string? name = plugin.GetType().FullName;
                if (plugin is IUserProcessHost host)
                {
                    this.Log.Info($"contact interface to DTP SubAgent is found: {name}");
                    _host = host;
                    // The commander, its handlers, the value-changed forwarding and the heartbeat
                    // loop are created only for the first host.
                    if (_commander == null)
                    {
                        _commander = new ClientCommander(_host, Log);
                        _commander.HookHandler(new CollectDataHandler());
                        _commander.HookHandler(new StopProcessHandler());
                        // The lambda reads the _host field each time it runs, so events go to
                        // whichever host was set last.
                        _collectorManager.ValueChangedEvent += (_, arg)=> _host.PushDatatypeValueChangedEventAsync(arg);
                        // Not awaited; the loop keeps running in the background until _cts is
                        // cancelled.
                        ScheduleHeartBeatTask();
                    }
                    else
                    {
                        _commander.SetHost(_host);
                    }
                    // A host plugin is not also registered as a collector.
                    continue;
                }

                if (plugin is ICollector collector)
                {
                    this.Log.Info($"collector found: {name}");
                    _collectorManager.AddCollector(collector);
                }
                else
                {
                    this.Log.Info($"ignored plugin: {name}");
                }
            }
        }

        public void PublishMessage(string name, string message)
        {
            _host?.PushUserProcessMessageAsync(name, message);
        }

        private class CollectDataHandler : CommandHandler<CollectDataCommand>
        {
            public string CommandName => "CollectData";

            public object? ProcessCommand(CollectDataCommand cmd)
            {
                // The flag tells the collector manager whether the command asked for the Admin
                // execution identity.
                return _instance!._collectorManager.CollectData(cmd.DatatypeId, cmd.ItemId,
                    cmd.ExecutionIdentity == UserSessionAttribute.UserIdentity.Admin);
            }

            public void PushResponse(System.Guid requestId, object? result)
            {
                // The result is the list returned by CollectData in ProcessCommand.
                _instance!._host?.PushCollectionItemsAsync(
                    requestId,
                    (System.Collections.Generic.List<ICollectionDatatypeItem>)result!);
            }
        }

        private class StopProcessHandler : CommandHandler<StopProcessCommand>
        {
            public string CommandName => "StopProcess";

            public object? ProcessCommand(StopProcessCommand cmd)
            {
                _instance!.Log.Info("received the command from SubAgent which requests stopping user process");
                _instance.StopProcess();
                // Returns null because this command needs no reply; PushResponse below does
                // nothing.
                return null;
            }
            public void PushResponse(System.Guid requestId, object? result)
            {
                // no need to respond this requrest.
            }
        }

        readonly TimeSpan HeartBeatInterval = TimeSpan.FromSeconds(30);
        readonly TimeSpan HeartBeatFailureToShutdownInterval = TimeSpan.FromMinutes(3);
        readonly CancellationTokenSource _cts = new CancellationTokenSource();
        /// <summary>
        /// Pushes a heartbeat every 30 seconds. A failure is only logged until 3 minutes have
        /// passed since the last success, and then the agent is stopped. Example: after a success
        /// at 0 s, the failures at roughly 30 s through 150 s are logged, and the one at about 180
        /// s reaches the limit and stops the agent.
        /// </summary>
        private async Task ScheduleHeartBeatTask()
        {
            // Starting at the current time means the 3-minute window counts from the loop's start
            // even if no push ever succeeds.
            DateTime lastSuccessTime=DateTime.Now;
            while(!_cts.Token.IsCancellationRequested)
            {
                try
                {
                    await _host!.PushHeartbeatAsync();
                    lastSuccessTime = DateTime.Now;
                }
                catch (Exception ex)
                {
                    this.Log.Error("failed to send heartbeat to SubAgent");
                    this.Log.Debug(ex);
                    if (DateTime.Now >= lastSuccessTime + HeartBeatFailureToShutdownInterval)
                    {
                        this.Log.Error($"the connection with SubAgent has been lost for { (DateTime.Now - lastSuccessTime).TotalSeconds}s; stop user process.");
                        Agent.StopAgent();
                    }
                }
                await Task.Delay(HeartBeatInterval, _cts.Token);
            }
        }
    }
}
