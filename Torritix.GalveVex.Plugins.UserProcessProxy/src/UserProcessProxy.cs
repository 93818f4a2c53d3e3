/*
 * Runs a helper executable in the active console session and relays data collection to it. An
 * AlivenessMonitor launches the executable repeatedly with StartUserProcess, and every Push call
 * from the process refreshes the monitor. Session change events clear or switch the tracked
 * session id and either mark the process dead or force a restart. Commands reach the process only
 * by raising HostCommandRequested, through a HostCommander that matches replies pushed back by
 * request id. OnStartPlugin registers for session events and starts the monitor, and OnStopPlugin
 * sends a stop command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Interfaces.AgentEvents;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.UserSession;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.UserProcessProxy
{
    using System.Diagnostics;
    using System.IO;
    using System.Security.Principal;
    using Client.Framework.Common;
    using Torritix.Client.Framework.Common.Annotations;
    using Torritix.TechHub.Plugins.SystemNotification.Events;
    using Torritix.TechHub.Sdk.ClientCoreExtensions;
    using Torritix.TechHub.Sdk.Exceptions;
    using Sdk.Common.Utilities.Helpers;
    using PluginAttribute = Torritix.Client.Framework.Common.Annotations.PluginAttribute;
    using Platform = Torritix.Client.Framework.Common.Platform;

    [DtpPlugin("{9fe95920-fd79-4401-a936-24e230bd82e8}", 
               "User Process Proxy", 
               "Proxying the access to instrumentation's user process")]
    [DtpPublisher]
    [PublishedInterface(typeof(IUserProcessHost))]
    public class UserProcessProxy :
        IUserProcessHost,
        IUserProcessProxy,
        ICollector
    {
        private const string Name        = "User Process Proxy";
        private const string Description = "Proxying the access to instrumentation's user process";

        /// <summary>
        /// Resolved next to this assembly's own location when launching.
        /// </summary>
        public const string UserProcessExecutableName = "Torritix.TechHub.Instrumentation.UserProcess.exe";

        private readonly AgentPluginInfo _pluginInfo;

        private readonly IAgent _agent;

        private readonly IDtpLog _log;

        private HostCommander _commander;

        private AlivenessMonitor _monitor;

        /// <summary>
        /// Null until an active session is found. Cleared on logoff or disconnect of that session,
        /// so the next launch looks it up again, and replaced on logon or unlock of another
        /// session.
        /// </summary>
        private uint? _activeSessionId = null;

        /// <summary>
        /// The first paces retries while no console session exists; the second follows a failed
        /// process creation.
        /// </summary>
        private readonly TimeSpan
            QueryActiveSessionRetryInterval = TimeSpan.FromSeconds(15),
            StartProcessRetryInterval       = TimeSpan.FromMinutes(5);

        public event EventHandler<BaseUserProcessCommand> HostCommandRequested;

        public event EventHandler<DatatypeValueChangedArg> DatatypeValueChanged;

        private readonly Sdk.Common.Utilities.Helpers.InitializationNotificationSupport _notificationSupport;

        /// <summary>
        /// Called through the monitor's start loop. A false result with retryInterval left at
        /// TimeSpan.MaxValue, as after a failed signature check, stops all further launch attempts.
        /// </summary>
        private bool StartUserProcess(out TimeSpan retryInterval)
        {
            _log.Info("Try launching user process");

            // Waits on the notification helper with no cancellation token, so a launch attempt
            // cannot pass this point until that wait returns.
            _notificationSupport.WaitForStart(CancellationToken.None);

            retryInterval = TimeSpan.MaxValue;

            //
            // Obtain user session id to launch user process in
            //
            if (_activeSessionId is null)
            {
                uint sessionId = Platform.Instance.GetActiveUserSessionId();
                // The session lookup reports no active console with all bits set, and the attempt
                // is retried after 15 seconds.
                if (sessionId == unchecked((uint)-1))
                {
                    _log.Error("No active console is present");

                    retryInterval = QueryActiveSessionRetryInterval;
                    return false;
                }
                
                _log.Info($"Active console session (user session) is found: session id = {sessionId}");

                _activeSessionId = sessionId;
            }

            //
            // Get full path of user process executable file
            //
            var userProcessExecutablePath = Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!,
                UserProcessExecutableName);

            try
            {
                // Validate the signature for user process executable again before launching.
                SignatureValidator.ValidateAnySignature(userProcessExecutablePath);
            }
            catch (Exception e)
            {
                _log.Error("failed to validate signature").Debug(e);
                return false;
            }

            // The session token is needed only to make the duplicate, so it is closed at once; the
            // duplicate and its security attributes are used for process creation and closed on
            // both outcomes below.
            var sessionToken = UserImpersonator.GetTokenFromSession(_activeSessionId.Value, true);
            var (userToken, securityAttributes) = UserImpersonator.DuplicateToken(sessionToken);
            PInvoke.Kernel32.CloseHandle(sessionToken);

            // Quotes the path so that spaces in the install directory do not split the command
            // line.
            var commandLine = @"""" + userProcessExecutablePath + @"""";

            _log.Info("Creating user process, command line: " + commandLine);

            var sInfo = new PInvoke.STARTUPINFO();
            // cb must hold the structure size for the Win32 call to accept it.
            sInfo.cb = Marshal.SizeOf(sInfo);

            // Creates the process under the user token with no inherited handles, default flags
            // and the caller's environment.
            if(!PInvoke.Advapi32.CreateProcessAsUser(userToken,
                                                     applicationName: null,
                                                     commandLine    : commandLine,
                                                     processAttributes: ref securityAttributes,
                                                     threadAttributes : ref securityAttributes,
                                                     inheritHandles   : false,
                                                     creationFlags    : 0,
                                                     IntPtr.Zero,
                                                     currentDirectory : null,
                                                     startupInfo      : ref sInfo, 
                                                     processInformation : out PInvoke.PROCESS_INFORMATION pInfo))
            {
                _log.Error($"failed to create user process, err = {Marshal.GetLastWin32Error()}");
                PInvoke.Kernel32.CloseHandle(userToken);
                retryInterval = StartProcessRetryInterval;
                return false;
            }
            
            _log.Info($"user process is created. Process id = {pInfo.ProcessId}");

            // Both handles are closed right away, so the proxy keeps no handle to the process and
            // learns its state only through Push calls reaching the monitor.
            PInvoke.Kernel32.CloseHandle(pInfo.Thread);
            PInvoke.Kernel32.CloseHandle(pInfo.Process);
            PInvoke.Kernel32.CloseHandle(userToken);
            return true;
        }

        /// <summary>
        /// Transport for HostCommander. True only means subscribers ran without throwing, not that
        /// the process acted on the command; with no subscriber it returns false, which
        /// HostCommander turns into InvalidOperationException.
        /// </summary>
        private bool SendCommand(BaseUserProcessCommand cmd)
        {
            if(HostCommandRequested != null)
            {
                try
                {
                    HostCommandRequested(this, cmd);
                    return true;
                }
                catch (Exception e)
                {
                    _log.Error("failed to send command to user session").Debug(e);
                }
            }

            return false;
        }

        /// <summary>
        /// Example: with session 2 tracked, a logoff of session 2 clears the id and marks the
        /// monitor dead. Once 120 seconds pass without a signal, the monitor's wait times out and
        /// the next launch looks up the active session anew.
        /// </summary>
        private void OnSessionChanged(SessionChangeEventArgs args)
        {
            SessionChangeEventType reason = args.Description.Reason;
            uint sessionId = (uint)args.Description.SessionId;

            _log.Info($"Received {nameof(SessionChangeEvent)}, session id: {sessionId}, reason: {reason}");

            switch(reason)
            {
                case SessionChangeEventType.ConsoleDisconnect:
                case SessionChangeEventType.SessionLogoff:
                    if (sessionId != _activeSessionId)
                        break;

                    _activeSessionId = null;
                    _monitor.Died();
                    _log.Info($"Invalidate the functionality of user-process in session {sessionId} which is just {(reason == SessionChangeEventType.ConsoleDisconnect ? "disconnected" : "destructed")}");
                    break;

                case SessionChangeEventType.RemoteConnect:
                case SessionChangeEventType.RemoteDisconnect:
                case SessionChangeEventType.SessionLock:
                    break;

                case SessionChangeEventType.SessionLogon:
                case SessionChangeEventType.SessionUnlock:

                    // Also true when no session is tracked, since a null nullable never equals a
                    // value. ForceRestart ends the current wait, so the next launch uses the new
                    // session id without a lookup.
                    if (sessionId != _activeSessionId)
                    {
                        var oldId = _activeSessionId;
                        _activeSessionId = sessionId;
                        _log.Info(oldId is null ? $"Start user-process in session {_activeSessionId}" : $"Start new user-process in session {_activeSessionId} and abandon the user-process running in session {oldId}");
                        _monitor.ForceRestart();
                    }
                    break;
            }
        }

        public UserProcessProxy(IAgent agent)
        {
            if (agent is null)
                throw new ArgumentNullException(nameof(agent));

            _agent = agent;
            _log = DtpLog.Create("UsrSess");
            _notificationSupport = new(this, _log);

            _commander = new HostCommander(SendCommand, _log);
            _notificationSupport.SignalInitialization();
            _monitor = new AlivenessMonitor("UserProcess", StartUserProcess, _log);

            // Reads the first PluginAttribute applied to this class for name, version and
            // description; construction fails with DtpException if none is found.
            var attr = (GetType().GetCustomAttributes(false)?.FirstOrDefault(attr => (attr as PluginAttribute) != null));
            PluginAttribute? pluginAttribute = attr as PluginAttribute ?? throw new DtpException("PluginAttribute is not applied to class");

            _pluginInfo = new AgentPluginInfo()
            {
                PluginName        = pluginAttribute.Name,
                PluginGuid        = PluginInformation.Instrumentation.UserProcessProxy.Guid,
                PluginVersion     = pluginAttribute.Version,
                PluginDescription = pluginAttribute.Description,
                PluginEnabled     = true,
                PluginApiVersion  = "3.5.13.8973"
            };
        }

        public AgentPluginInfo GetAgentPluginInfo()
        {
            return _pluginInfo;
        }

        /// <summary>
        /// Each registration failure is caught and logged on its own, so the monitor starts even
        /// when neither event could be registered.
        /// </summary>
        public void OnStartPlugin()
        {
            try
            {
                // Events under this identifier that are not SessionChangeEventArgs are ignored.
                _agent.RegisterForEvent("{B1F1608F-D309-4190-BDC0-80EBF85FD4BD}", (sender, e) =>
                {
                    if (e is SessionChangeEventArgs args)
                        OnSessionChanged(args);
                });
                _log.Info($"successfully registered event for {nameof(SessionChangeEvent)}");
            }
            catch (Exception e)
            {
                _log.Error(e, $"failed to register event for {nameof(SessionChangeEvent)}");
            }

            try
            {
                var sns = _agent.PluginManager.FindPlugin<Plugins.SystemNotification.ISystemNotificationSupport>()
                    ?? throw new Exception("cannot find SNS plugin");

                // Suspend and resume events are only logged.
                sns.RegisterEvent<SuspendResumeNotificationEvent>(e => 
                {
                    _log.Info($"Received event: {e.Type}");
                });
            }
            catch (Exception e)
            {
                _log.Error(e, $"failed to register event for {nameof(SuspendResumeNotificationEvent)}");
            }

            _log.Info("starting user process...");
            // Throws InvalidOperationException if the plugin is started a second time.
            _monitor.Start();
        }

        public void OnStopPlugin()
        {
            // The stop command needs no reply, so this returns once a HostCommandRequested
            // subscriber accepts it and throws when there is none.
            _commander.ProceedCommand(new StopProcessCommand());
        }
        
        public List<ICollectionDatatypeItem> CollectData(DatatypeId datatypeId, ItemId itemId, CancellationToken cancellationToken)
        {
            return null;
        }

        public IEnumerable<Torritix.TechHub.Metadata.ICollectionDatatypeMetadata> GetDatatypeMetadata()
        {
            return null;
        }

        /// <summary>
        /// Blocks up to 60 seconds for the process to answer through PushCollectionItemsAsync with
        /// the command's RequestId. No answer in time throws TimeoutException, and a reply that is
        /// not this list type comes back as null.
        /// </summary>
        public List<ICollectionDatatypeItem> CollectData(DatatypeId datatypeId, ItemId itemId, UserSessionAttribute.UserIdentity execIdentity, CancellationToken ct)
        {
            var cmd = new CollectDataCommand()
            {
                DatatypeId = datatypeId,
                ItemId = itemId,
                ExecutionIdentity = execIdentity,
            };

            return _commander.ProceedCommand<List<ICollectionDatatypeItem>>(cmd, TimeSpan.FromSeconds(60), ct);
        }

        /// <summary>
        /// Every Push method calls this first, so any traffic from the process resets the monitor's
        /// 120-second window; Task.Yield makes the caller continue asynchronously.
        /// </summary>
        private async Task TellMonitorUserProcessIsAlive()
        {
            _monitor.Alive();
            await Task.Yield();
        }

        public async Task PushCollectionItemsAsync(Guid requestId, List<ICollectionDatatypeItem> result)
        {
            await TellMonitorUserProcessIsAlive();
            // The commander logs and drops a response for an id that is no longer pending.
            _commander.PutResponse(requestId, result);
        }

        public async Task PushDatatypeValueChangedEventAsync(DatatypeValueChangedArg arg)
        {
            await TellMonitorUserProcessIsAlive();
            _log.Debug($"value changed event of datatype {arg.DatatypeId} is received from user session");
            // Handler exceptions propagate to the pushing caller, unlike the message event below.
            DatatypeValueChanged?.Invoke(this, arg);
        }

        public Task OnActivateAsync(DatatypeId datatypeId, CancellationToken ct)
        {
            throw new InvalidOperationException();
        }

        public Task OnDeactivateAsync(DatatypeId datatypeId, CancellationToken ct)
        {
            throw new InvalidOperationException();
        }

        public async Task PushHeartbeatAsync()
        {
            _log.Trace("received heartbeat from user process");
            await TellMonitorUserProcessIsAlive();
        }

        /// <summary>
        /// True after any push from the process; false after a signal timeout, a forced restart, or
        /// a logoff or disconnect of the tracked session.
        /// </summary>
        public bool IsFunctional => _monitor.IsAlive;

        public event EventHandler<UserProcessMessage> UserProcessMessageEvent;

        public async Task PushUserProcessMessageAsync(string name, string message)
        {
            await TellMonitorUserProcessIsAlive();
            _log.Info($"received '{name}' message from user process");
            _log.Trace($"'{name}' message: {message}");
            // Subscriber exceptions are logged and swallowed, so the push itself still completes.
            try { UserProcessMessageEvent?.Invoke(this, new UserProcessMessage() { Name = name, Message = message }); }
            catch (Exception e) { _log.Error($"failed to invoke {nameof(UserProcessMessageEvent)}").Debug(e); }
        }
    }
}
