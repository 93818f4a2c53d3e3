/*
 * Keeps one lifecycle manager per sub-agent registration and session. Managers are created from
 * registry registrations at start-up, when registrations arrive or are deleted, and on user
 * session changes. Start loads the registrations, builds managers for them and starts them group
 * by group, and only then begins watching for new registrations. Session logon and unlock rebuild
 * or restart user-mode managers for that session, and logoff stops and removes them. Each
 * manager's state changes are written back as status values under its registration's registry key,
 * and start, stop and restart requests from the public API or external commands are routed to the
 * matching manager.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Extensions;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Interfaces.AgentEvents;
using Torritix.Client.Framework.Security;
using Torritix.UnifiedAgent.Common;
using Torritix.UnifiedAgent.RemotePlugin.Common;
using Torritix.UnifiedAgent.RemotePlugin.Interfaces;
using Torritix.UnifiedAgent.SubAgentControl.Common;
using Microsoft;
using Microsoft.Win32;
using Stateless;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using IAgent = Torritix.Client.Framework.Interfaces.IAgent;

namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
	/// <summary>
	/// 1. Manages the SubAgentRegistrations.
	/// 2. Manages the SubAgentControl app. [Start, Stop, Restart]
	/// 
	/// Reads the SubAgent registration events.
	/// Creates process object of the SubAgent control app.
	/// subscribes to session change events.
	/// Starts and stops the subagent control app
	/// </summary>
	internal class SubAgentController : ISubAgentController, IDisposableObservable, IDisposable, ISubAgentManagement
	{
		/// <summary>
		/// Immutable list that is replaced, never mutated, so code that enumerates a snapshot is
		/// not disturbed by adds or removes on other threads. Every reassignment of this field in
		/// the class happens under _subAgentsManagedLock.
		/// </summary>
		private protected ImmutableList<SubAgentLifecycleManagement> _subAgentsManaged = ImmutableList<SubAgentLifecycleManagement>.Empty;
		/// <summary>
		/// Represents registrations that failed for some reason,
		/// either during construction of the registration info or at
		/// <see cref="CreateSubAgentLifeCycleManagement(ISubAgentRegistrationInfo, bool)"/>
		/// call.
		/// Special handling occurs around this, when we get new registration info see that
		/// registration here to gracefully retry to create a SALM for it.
		/// </summary>
		private protected ImmutableList<ISubAgentRegistrationInfo> _failedRegistrations = ImmutableList<ISubAgentRegistrationInfo>.Empty;
		/// <summary>
		/// Guards reassignment of _subAgentsManaged and _failedRegistrations. Reads generally take
		/// the current snapshot without it.
		/// </summary>
		private readonly object _subAgentsManagedLock = new object();
		/// <summary>
		/// Serializes Start, Stop, session-change handling and ecosystem-triggered starts, so a
		/// session change cannot interleave with start-up or shutdown.
		/// </summary>
		private readonly object _StartStopLock = new object();
		private readonly IAgent _Agent;
		private readonly ILog _Logger;
		private readonly IRegistryWrapper _RegistryWrapper;
		private readonly SubAgentRegistrations _subagentRegistrations;
		/// <summary>
		/// Stop cancels this source. Its token goes to the fire-and-forget events and the
		/// session-change tasks, so work queued after stopping begins can bail out.
		/// </summary>
		private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

		/// <summary>
		/// Set in Start and used only to attach and detach the new-client handler. It is null
		/// before Start and after Dispose.
		/// </summary>
		private IEcosystemManagement? _ecosystemManagement;
		private bool _disposedValue;
		/// <summary>
		/// Read by both session-change handlers. It is false before Start and after Stop, so
		/// session events in those windows are ignored.
		/// </summary>
		private bool _pluginStarted;
		/// <summary>
		/// A value of -1 means no active user session is known. In that case user-mode
		/// registrations only get managers for processes that already exist.
		/// </summary>
		private int currentActiveUserSessionId = -1;
		/// <summary>
		/// Value names written under a registration key, or under its per-session subkey, by
		/// SetStatusForRegistration.
		/// </summary>
		private readonly string StatusRegKey = "Status";
		private readonly string StatusDescRegKey = "StatusDescription";

		// This property is initialized by Start() method using the CertificateStoreName from UnifiedAgentSettings.
		/// <summary>
		/// Store settings for use by child processes.
		/// </summary>
		private CertificateStoreSettings? _CertificateStoreSettings;

		/// <summary>
		/// Current Session Logon time.
		/// </summary>
		private DateTime? _CurrentSessionLogonTimeUTC;

		/// <summary>
		/// The agent must be non-null and must supply a registry wrapper. The constructor attaches
		/// the session-change handler and the three registration-source handlers, which Dispose
		/// detaches again. Nothing is loaded or started until Start.
		/// </summary>
		public SubAgentController([DisallowNull] IAgent agent)
		{
			Requires.NotNull(agent, nameof(agent));

			_Agent = agent;
			_Logger = _Agent.CreateLogger("SAContlr", typeof(SubAgentController));
			_RegistryWrapper = _Agent.ApplicationRegistry;
			Verify.Operation(_RegistryWrapper != null, "Agent returned a null registry wrapper.");

			// The same event id string is passed to UnregisterForEvent in Dispose. The two must
			// stay identical, or the handler stays attached.
			_Agent.RegisterForEvent("{B1F1608F-D309-4190-BDC0-80EBF85FD4BD}", OnSessionChangedEvent);
			// Registrations are read below the agent's product registry path. Handlers are
			// attached here, before StartMonitoring is called in Start, so no notification is
			// missed.
			_subagentRegistrations = new SubAgentRegistrations(registryWrapper: _RegistryWrapper, registryKeyPath: _Agent.RegPathAppProduct, log: _Agent.CreateLogger("SARegs", typeof(SubAgentRegistrations)));
			_subagentRegistrations.NewRegistrationReceived += OnNewRegistrationReceived;
			_subagentRegistrations.RegistrationDeleted += OnRegistrationDeleted;
			_subagentRegistrations.ExternalCommandReceived += OnExternalCommandReceived;
		}

		public int CurrentActiveUserSessionId
		{
			get => currentActiveUserSessionId;
			// Setting the session id also refreshes the cached logon time of that session, which
			// CreateSALM hands to new process-less managers. If no session details are returned,
			// the time becomes null.
			private set
			{
				currentActiveUserSessionId = value;
				_CurrentSessionLogonTimeUTC = SessionInfoHelper.Instance.GetSessionDeets(currentActiveUserSessionId)?.LogOnTimeUTC;
			}
		}

		public int ActiveUserSessionCount { get; private set; }

		public CertificateStoreSettings? CertificateStoreSettings => _CertificateStoreSettings;

		public IRegistryWrapper RegistryWrapper => _RegistryWrapper;

		/// <summary>
		/// Called by a lifecycle manager. It republishes the request as a StopSubAgentRequestEvent
		/// carrying the registration id, session and process id, without blocking the caller.
		/// </summary>
		public void RequestSubAgentStop(SubAgentLifecycleManagement requestingSubAgent)
		{
			_Logger?.Trace($"{nameof(SubAgentLifecycleManagement)} has invoked {nameof(RequestSubAgentStop)} method for {requestingSubAgent.RegistrationInfo.RegistrationId}");
			var subAgentControlDeets = new SubAgentControlDeets { SubAgentId = requestingSubAgent.RegistrationInfo.RegistrationId, SessionId = requestingSubAgent.SessionId, ProcessId = requestingSubAgent.ProcessId };
			StopSubAgentRequestEvent?.AsyncFireAndForget(requestingSubAgent.RegistrationInfo, subAgentControlDeets, cancellationTokenSource.Token);
		}

		public void SubAgentStarted(SubAgentLifecycleManagement startedSubAgent)
		{
			_Logger?.Trace($"{nameof(SubAgentLifecycleManagement)} has invoked {nameof(SubAgentStarted)} method for {startedSubAgent.RegistrationInfo.RegistrationId}");
			var subAgentControlDeets = new SubAgentControlDeets { SubAgentId = startedSubAgent.RegistrationInfo.RegistrationId, SessionId = startedSubAgent.SessionId, ProcessId = startedSubAgent.ProcessId };
			SubAgentStartedEvent?.AsyncFireAndForget(startedSubAgent.RegistrationInfo, subAgentControlDeets, cancellationTokenSource.Token);
		}

		public void SubAgentStopped(SubAgentLifecycleManagement stoppedAgent)
		{
			_Logger?.Trace($"{nameof(SubAgentLifecycleManagement)} has invoked {nameof(SubAgentStopped)} method for {stoppedAgent.RegistrationInfo.RegistrationId}");
			// A stopped sub-agent has no process left, so its process id is reported as -1.
			var subAgentControlDeets = new SubAgentControlDeets { SubAgentId = stoppedAgent.RegistrationInfo.RegistrationId, SessionId = stoppedAgent.SessionId, ProcessId = -1 };
			SubAgentStoppedEvent?.AsyncFireAndForget(stoppedAgent.RegistrationInfo, subAgentControlDeets, cancellationTokenSource.Token);
		}

		/// <summary>
		/// Delegates to the registration source with the manager's own registration info. The
		/// result may be null.
		/// </summary>
		public ISubAgentRegistrationInfo? UpdateRegistration(SubAgentLifecycleManagement updateRequestingAgent)
		{
			return _subagentRegistrations.UpdateRegistration(updateRequestingAgent.RegistrationInfo);
		}

		public event EventHandler<SubAgentControlDeets>? StopSubAgentRequestEvent;

		public event EventHandler<SubAgentControlDeets>? SubAgentStartedEvent;

		public event EventHandler<SubAgentControlDeets>? SubAgentStoppedEvent;

		/// <summary>
		/// The order matters. The settings plugin and the session id are resolved first, because
		/// creating managers reads CurrentActiveUserSessionId and the logon time. Next every
		/// registration is turned into a manager, those managers are started in startup-group
		/// order, and registry monitoring begins last. A missing settings plugin throws
		/// InvalidOperationException before any registration is loaded.
		/// </summary>
		public void Start(CancellationToken cancellationToken)
		{
			lock (_StartStopLock)
			{
				_pluginStarted = true;
				_ecosystemManagement = _Agent.PluginManager.FindPluginByType<IEcosystemManagement>()!;
				_ecosystemManagement.NewClientRegisteredEvent += OnNewClientRegistered;

				var unifiedAgentSettings = _Agent.PluginManager.FindPluginByType(typeof(IUnifiedAgentSettings)) as IUnifiedAgentSettings;
				if (unifiedAgentSettings == null)
				{
					_Logger.Error($"{nameof(IUnifiedAgentSettings)} plugin was not found");
					throw new InvalidOperationException($"{nameof(IUnifiedAgentSettings)} plugin was not found");
				}

				_CertificateStoreSettings = new CertificateStoreSettings(unifiedAgentSettings.CertificateStoreName, Torritix.Client.Framework.Security.Interfaces.StoreType.CurrentUser, OpenFlags.ReadOnly);

				CurrentActiveUserSessionId = (int)Platform.Instance.GetActiveUserSessionId();
				ActiveUserSessionCount = Platform.Instance.GetActiveUserSessionsCount();


				LoadSubAgentsToManage(cancellationToken);
				// Groups start strictly in this order: CoreServices managers are started before
				// ServiceProvider ones, which come before StandardAgent ones.
				StartStateMachine(StartupGroup.CoreServices, cancellationToken);
				StartStateMachine(StartupGroup.ServiceProvider, cancellationToken);
				StartStateMachine(StartupGroup.StandardAgent, cancellationToken);

				// From here on, new registrations are handled on the fly through
				// OnNewRegistrationReceived.
				_subagentRegistrations?.StartMonitoring();
			}
		}

		/// <summary>
		/// The token is cancelled before waiting for the lock, so a session-change handler holding
		/// the lock can stop at its next cancellation check. Managers are stopped but stay in the
		/// list; only Dispose, unregistering or session handling removes them.
		/// </summary>
		public void Stop()
		{
			cancellationTokenSource?.Cancel();
			lock (_StartStopLock)
			{
				_pluginStarted = false;

				_subAgentsManaged.ForEach(c =>
				{
					c.Stop();
				});
			}
		}

		#region Public methods from SubAgentManagement

		/// <summary>
		/// If the lookup throws MultipleSubAgentLifeCycleManagementException because several
		/// managers match the id, the error is logged and false is returned.
		/// </summary>
		public bool IsSubAgentRunning(Guid subAgentId)
		{
			try
			{
				var subAgentLifecycleManagement = _subAgentsManaged.FindSubAgentByGuid(subAgentId);
				return subAgentLifecycleManagement != null && subAgentLifecycleManagement.CurrentState == StateMachine.State.Running;
			}
			catch (MultipleSubAgentLifeCycleManagementException ex)
			{
				_Logger.Error(ex);
				return false;
			}
		}

		/// <summary>
		/// Returns null in two cases: when no manager exists for the id, and when several managers
		/// match it.
		/// </summary>
		public SubAgentControlDeets? GetSubAgentInfo(Guid subAgentId)
		{
			try
			{
				var subAgentLifecycleManagement = _subAgentsManaged.FindSubAgentByGuid(subAgentId);
				if (subAgentLifecycleManagement == null)
					return null;
				return new SubAgentControlDeets { SubAgentId = subAgentId, SessionId = subAgentLifecycleManagement.SessionId, ProcessId = subAgentLifecycleManagement.ProcessId };
			}
			catch (MultipleSubAgentLifeCycleManagementException ex)
			{
				_Logger.Error(ex);
				return null;
			}
		}

		/// <summary>
		/// Requires the AllowedStart flag on the registration. Returns true when a start was
		/// requested on a manager that was not Running, and false if it was already running. A
		/// missing manager, a missing permission or several matching managers all surface as
		/// InvalidOperationException.
		/// </summary>
		public bool StartSubAgent(Guid subAgentId)
		{
			try
			{
				var subAgentLifecycleManagement = _subAgentsManaged.FindSubAgentByGuid(subAgentId, _Logger);
				if (subAgentLifecycleManagement == null)
					throw new InvalidOperationException($"No managed subagent found for {subAgentId}");

				if (subAgentLifecycleManagement.RegistrationInfo.AllowedApiCommands.HasFlag(AllowedApiCommands.AllowedStart))
				{
					if (subAgentLifecycleManagement.CurrentState != StateMachine.State.Running)
					{
						subAgentLifecycleManagement.ExtStart();
						return true;
					}
					return false;
				}
				else
				{
					throw new InvalidOperationException($"Not allowed to perform operations on {subAgentId}");
				}
			}
			catch (MultipleSubAgentLifeCycleManagementException ex)
			{
				_Logger.Error(ex);
				throw new InvalidOperationException($"Failed to start subagent {subAgentId}. See inner exception.", ex);
			}
		}

		/// <summary>
		/// Mirrors StartSubAgent, but requires AllowedStop and only stops a manager that is
		/// currently Running.
		/// </summary>
		public bool StopSubAgent(Guid subAgentId)
		{
			try
			{
				var subAgentLifecycleManagement = _subAgentsManaged.FindSubAgentByGuid(subAgentId, _Logger);
				if (subAgentLifecycleManagement == null)
					throw new InvalidOperationException($"No managed subagent found for {subAgentId}");

				if (subAgentLifecycleManagement.RegistrationInfo.AllowedApiCommands.HasFlag(AllowedApiCommands.AllowedStop))
				{
					if (subAgentLifecycleManagement.CurrentState == StateMachine.State.Running)
					{
						subAgentLifecycleManagement.ExtStop();
						return true;
					}
					return false;
				}
				else
				{
					throw new InvalidOperationException($"Not allowed to perform operations on {subAgentId}");
				}
			}
			catch (MultipleSubAgentLifeCycleManagementException ex)
			{
				_Logger.Error(ex);
				throw new InvalidOperationException($"Failed to stop subagent {subAgentId}. See inner exception.", ex);
			}
		}

		/// <summary>
		/// HasFlag requires every bit of AllowedAll to be set. A running manager is restarted and
		/// true is returned. Otherwise ExtStart is still called and false is returned, so false
		/// here means the sub-agent was started rather than restarted.
		/// </summary>
		public bool RestartSubAgent(Guid subAgentId)
		{
			try
			{
				var subAgentLifecycleManagement = _subAgentsManaged.FindSubAgentByGuid(subAgentId, _Logger);
				if (subAgentLifecycleManagement == null)
					throw new InvalidOperationException($"No managed subagent found for {subAgentId}");
				if (subAgentLifecycleManagement.RegistrationInfo.AllowedApiCommands.HasFlag(AllowedApiCommands.AllowedAll))
				{

					if (subAgentLifecycleManagement.CurrentState == StateMachine.State.Running)
					{
						subAgentLifecycleManagement.ExtRestart();
						return true;
					}
					else
						subAgentLifecycleManagement.ExtStart();
					return false;
				}
				else
				{
					throw new InvalidOperationException($"Not allowed to perform operations on {subAgentId}");
				}
			}
			catch (MultipleSubAgentLifeCycleManagementException ex)
			{
				_Logger.Error(ex);
				throw new InvalidOperationException($"Failed to stop subagent {subAgentId}. See inner exception.", ex);
			}
		}
		/// <summary>
		/// True when exactly one manager matches. When several match, the lookup throws and the
		/// result is false.
		/// </summary>
		public bool IsSubAgentRegistered(Guid subAgentId)
		{
			try
			{
				var subAgentRegistrationInfo = _subAgentsManaged.FindSubAgentByGuid(subAgentId, _Logger);
				return subAgentRegistrationInfo != null;
			}
			catch (MultipleSubAgentLifeCycleManagementException e)
			{
                _Logger?.Error(e);
				return false;
			}
		}

		#endregion Public methods from SubAgentManagement

		#region Event handling

		/// <summary>
		/// Handles the session change events.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		[ExcludeFromCodeCoverage]
		private void OnSessionChangedEvent(object? sender, Torritix.Client.Framework.Common.EventManagerArgs args)
		{
			// This cheap check avoids queuing a task when nothing has been started.
			// HandleSessionChangeEvent checks the flag again under the lock, because Stop may run
			// in between.
			if (_pluginStarted == false)
				return;

			var sessionChangeArgs = args as SessionChangeEventArgs;
			if (sessionChangeArgs is not null)
			{
				// Runs on the thread pool so the agent's event dispatch is not held up while
				// processes are stopped or started.
				Task.Run(() => HandleSessionChangeEvent(sessionChangeArgs.Description, cancellationTokenSource.Token), cancellationTokenSource.Token);
			}
		}

		[ExcludeFromCodeCoverage]
		private void HandleSessionChangeEvent(SessionChangeInfo info, CancellationToken cancellationToken)
		{
			lock (_StartStopLock)
			{
				if (_pluginStarted == false)
				{
					return;
				}

				// Refreshing the session id also refreshes the cached logon time used by any
				// process-less manager created below.
				CurrentActiveUserSessionId = (int)Platform.Instance.GetActiveUserSessionId();
				ActiveUserSessionCount = Platform.Instance.GetActiveUserSessionsCount();

				switch (info.Reason)
				{
					case SessionChangeEventType.SessionLogon:
					case SessionChangeEventType.SessionUnlock:
						// On logon, existing managers for that session id are discarded first, so
						// the new logon gets fresh managers. Unlock skips this and reuses the
						// managers it finds.
						if (info.Reason == SessionChangeEventType.SessionLogon)
						{
							var subAgents = _subAgentsManaged.FindAll(sa => sa.SessionId == info.SessionId).ToList();
							// first stop all management for session.
							foreach (var sa in subAgents)
							{
								// while iterating any collection, do not remove an item from the collection.
								// causes plethora of errors.
								sa.Stop();
								sa.Dispose();
								lock (_subAgentsManagedLock)
								{
									_Logger?.Verbose($"Removing {nameof(SubAgentLifecycleManagement)} for {sa.RegistrationInfo.RegistrationId} is being removed because {info.Reason} occurred.");
									_subAgentsManaged = _subAgentsManaged!.Remove(sa);
								}
							}
						}
						// Checked only after the cleanup, so a cancelled logon still leaves the
						// session's old managers removed.
						cancellationToken.ThrowIfCancellationRequested();
						// application mode
						// key observation, we do not check for all registrations, but just for a session.
						foreach (var registrationInfo in _subagentRegistrations.GetSubAgentRegistrations(ExecutionContext.CurrentUser))
						{
							// A Manual startup type is passed as alreadyStarted to Start.
							// StartStateMachine and the failed-registration retry use the same
							// convention.
							var alreadyStarted = registrationInfo.StartupType == StartupType.Manual;
							// we will check individually.
							SubAgentLifecycleManagement? salm = _subAgentsManaged.FirstOrDefault(sa => sa.SessionId == info.SessionId && sa.RegistrationInfo.Equals(registrationInfo));
							// There is no manager for this registration in this session. Processes
							// outside session 0 are searched so a running instance can be adopted,
							// and each session may hold at most one.
							if (salm == null)
							{
								var saps = SubAgentProcess.FindAllExistingProcess(registrationInfo.ExecutablePath, ProcessSearchOptions.NonSession0, _Logger);

								// For example, processes found in sessions 1, 2 and 2 form a group
								// for session 2 with two entries, so the registration is skipped.
								if ((saps.GroupBy(p => p.SessionId)).Any(g => g.ToList().Count > 1))
								{
									_Logger?.Error("Found multiple processes with " + registrationInfo.ExecutablePath + $" in one session.");
									_Logger?.Error($"SubAgent \"{registrationInfo.RegistrationId}\" will not be managed.");
									// Only this registration is skipped; later current-user
									// registrations in the loop are still created and started
									// for this logon.
									continue;

								}

								_Logger?.Info($"Creating {nameof(SubAgentLifecycleManagement)} for {registrationInfo.RegistrationId} in session:" + $" {info.SessionId}.");
								SubAgentLifecycleManagement? newSalm =null;
								// An existing process in the logging-on session is adopted.
								// Otherwise the process-less manager is created for
								// CurrentActiveUserSessionId, which may differ from
								// info.SessionId.
								if (saps.Any(o=>o.SessionId == info.SessionId))
								{
									var sap = saps.FirstOrDefault(o => o.SessionId == info.SessionId);
									// Passing false for onTheFlyRegistration keeps CreateSALM from
									// starting the manager; it is started explicitly below.
									newSalm = CreateSALM(registrationInfo, false, sap);
								}
								else
								{
									newSalm = CreateSALM(registrationInfo,false, null);
								}
								newSalm.Start(alreadyStarted);
							}
							else
							{
								// An existing manager, for example one kept after an unlock, is
								// started again only if it is not already Running.
								if (salm.CurrentState != StateMachine.State.Running)
								{
									salm.Start(alreadyStarted);
								}
							}
						}
						break;

					case SessionChangeEventType.SessionLogoff:
						// On logoff, each manager in the session is handled in turn. A stop
						// request is raised with CancellationToken.None so it is still sent while
						// the controller stops. Then the manager is stopped, disposed and removed,
						// and its per-session status subkey is deleted.
						List<SubAgentLifecycleManagement>? subAgentLifecycleManagements = _subAgentsManaged.FindAll(sa => sa.SessionId == info.SessionId).ToList();
						cancellationToken.ThrowIfCancellationRequested();

						foreach (SubAgentLifecycleManagement sa in subAgentLifecycleManagements)
						{
							_Logger?.Info($"Stopping {sa.RegistrationInfo.RegistrationId} in session:" + $" {sa.SessionId} with process id: {sa.ProcessId}.");
							SubAgentControlDeets controlDeets = new SubAgentControlDeets
							{
								SubAgentId = sa.RegistrationInfo.RegistrationId,
								SessionId = sa.SessionId,
								ProcessId = sa.ProcessId
							};
							StopSubAgentRequestEvent?.AsyncFireAndForget(sa.RegistrationInfo, controlDeets, CancellationToken.None);
							sa.Stop();
							sa.Dispose();
							DeleteStatusForRegistration(sa.RegistrationInfo, sa.SessionId);
							lock (_subAgentsManagedLock)
							{
								_Logger?.Verbose($"Removing {nameof(SubAgentLifecycleManagement)} for {sa.RegistrationInfo.RegistrationId} is being removed because {info.Reason} occurred.");
								_subAgentsManaged = _subAgentsManaged!.Remove(sa);
							}
						}
						return;
				}
			}
		}

		/// <summary>
		/// All those registrations, that belongs to session 0 or Localsystem 
		/// are managed at agent start.
		/// When session change occurs, we handle those.
		/// Basically on any console connect, if the registrations are for 
		/// current user type... it gets started.
		/// </summary>
		/// <param name="cancellationToken"></param>
		private void LoadSubAgentsToManage(CancellationToken cancellationToken)
		{
			// Registrations are loaded from the registry. A registration whose manager cannot be
			// created is logged and added to _failedRegistrations once per id. It is retried when
			// an external command arrives for that id. Cancellation is checked outside the try, so
			// it propagates out of Start.
			var infoList = _subagentRegistrations.LoadRegistrations(cancellationToken);
			foreach (var registrationInfo in infoList)
			{
				cancellationToken.ThrowIfCancellationRequested();

				try
				{
					CreateSubAgentLifeCycleManagement(registrationInfo);
				}
				catch (Exception ex)
				{
					_Logger?.Error(ex, $"Exception thrown while creating salm for: {registrationInfo.RegistrationId} at load time.");
					_Logger?.Trace(ex, $"Adding {registrationInfo.RegistrationId} to failed registrations to try again..");
					lock (_subAgentsManagedLock)
					{
						if (!_failedRegistrations.Any(r => r.RegistrationId == registrationInfo.RegistrationId))
						{
							_failedRegistrations = _failedRegistrations.Add(registrationInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// onTheFlyRegistration is forwarded so managers for newly arriving registrations are
		/// started at creation. An unknown execution context is logged and returns without
		/// throwing, so the registration is not recorded as failed.
		/// </summary>
		private void CreateSubAgentLifeCycleManagement(ISubAgentRegistrationInfo registrationInfo, bool onTheFlyRegistration = false)
		{
			switch (registrationInfo.ExecutionContext)
			{
				case ExecutionContext.LocalSystem:
					CreateServiceModeSubAgentLifeCycleManagement(registrationInfo, onTheFlyRegistration);
					break;
				case ExecutionContext.CurrentUser:
					CreateUserModeSubAgentLifeCycleManagement(registrationInfo, onTheFlyRegistration);
					break;
				default:
					_Logger?.Error($"Unknown/Unexpected Execution context {registrationInfo.ExecutionContext}.");
					return;
			}
		}

		/// <summary>
		/// Service-mode sub-agents accept zero or one existing process, and that process must be in
		/// session 0. For example, one process found in session 1 means the registration is
		/// refused. If no process is found, a process-less manager for session 0 is created.
		/// </summary>
		private void CreateServiceModeSubAgentLifeCycleManagement(ISubAgentRegistrationInfo registrationInfo,
			bool onTheFlyRegistration = false)
		{
			IList<IProcessWrapper> saps = SubAgentProcess.FindAllExistingProcess(registrationInfo.ExecutablePath, ProcessSearchOptions.AllSessions, _Logger);

			if (saps.Count > 1)
			{
				_Logger.Error("Found multiple processes with " + registrationInfo.ExecutablePath + $" in session 0.");
				_Logger?.Error($"SubAgent \"{registrationInfo.RegistrationId}\" will not be managed. {(onTheFlyRegistration ? "[On-The-Fly]" : "")}.");
				return;
			}

			if (saps.Any(p => p.SessionId != 0))
			{
				_Logger.Error($"Found processes with {registrationInfo.ExecutablePath} not running in session 0, while registered to be managed as {registrationInfo.ExecutionContext}.");
				_Logger?.Error($"SubAgent \"{registrationInfo.RegistrationId}\" will not be managed. {(onTheFlyRegistration ? "[On-The-Fly]" : "")}.");
				return;
			}

			// This is either the single session-0 process left after the checks above, or null
			// when no process was found.
			IProcessWrapper? procWrap = saps.ToList().Find(p => p.SessionId == 0);
			if (procWrap != null)
				CreateSALM(registrationInfo, onTheFlyRegistration, procWrap);
			else
				CreateSALM(registrationInfo, onTheFlyRegistration, null);
		}

		/// <summary>
		/// Searches all sessions. The registration is refused if any session holds two processes or
		/// if any process runs in session 0. Each existing process gets its own adopting manager.
		/// Then, if an active session is known and no adopted process is in it, a process-less
		/// manager is added for it. For example, with processes in sessions 2 and 3 and active
		/// session 3, two managers are created; with active session 4, a third is created for
		/// session 4.
		/// </summary>
		[ExcludeFromCodeCoverage]
		private void CreateUserModeSubAgentLifeCycleManagement(ISubAgentRegistrationInfo registrationInfo,
			bool onTheFlyRegistration = false)
		{
			var saps = SubAgentProcess.FindAllExistingProcess(registrationInfo.ExecutablePath, ProcessSearchOptions.AllSessions, _Logger);
			if ((saps.GroupBy(p => p.SessionId)).Any(g => g.Count() > 1))
			{
				_Logger?.Error("Found multiple processes with " + registrationInfo.ExecutablePath + $" in one session.");
				_Logger?.Error($"SubAgent \"{registrationInfo.RegistrationId}\" will not be managed{(onTheFlyRegistration ? " [On-The-Fly]." : ".")}");
				return;
			}

			if (saps.Any(p => p.SessionId == 0))
			{
				_Logger?.Error($"Found a processes with {registrationInfo.ExecutablePath} in session 0, while it was registered to be managed in {registrationInfo.ExecutionContext}");
				_Logger?.Error($"SubAgent \"{registrationInfo.RegistrationId}\" will not be managed{(onTheFlyRegistration ? " [On-The-Fly]." : ".")}");
				return;
			}

			SubAgentLifecycleManagement? currentUserSalm = null;
			saps.ToList().ForEach(processWrapper =>
			{
				if (processWrapper.SessionId == CurrentActiveUserSessionId)
				{
					currentUserSalm = CreateSALM(registrationInfo, onTheFlyRegistration, processWrapper);
				}
				else
					CreateSALM(registrationInfo, onTheFlyRegistration, processWrapper);
			});

			// With no known active user session, only already running processes are managed.
			if (CurrentActiveUserSessionId == -1) { return; }

			if (currentUserSalm == null)
			{
				CreateSALM(registrationInfo, onTheFlyRegistration, null);
			}
		}


		/// <summary>
		/// With a process wrapper, the manager adopts that process. Otherwise it is bound to
		/// session 0 for LocalSystem, or to the active user session for CurrentUser, and receives
		/// the cached logon time. The manager is added to the list in every case, but only
		/// on-the-fly registrations are started here; other callers start it themselves.
		/// </summary>
		private SubAgentLifecycleManagement CreateSALM(ISubAgentRegistrationInfo registrationInfo,
			bool onTheFlyRegistration,
			IProcessWrapper? processWrapper = null)
		{
			SubAgentLifecycleManagement? salm = null;

			if (processWrapper != null)
			{
				salm = new SubAgentLifecycleManagement(this, registrationInfo, processWrapper, _Logger);
			}
			else
			{
				// we start process if it's not a users' start manually agent.
				int sessionId = registrationInfo.ExecutionContext == ExecutionContext.LocalSystem ? 0 : CurrentActiveUserSessionId;

				salm = new SubAgentLifecycleManagement(this, registrationInfo, sessionId, _Logger, _CurrentSessionLogonTimeUTC);
			}

			// Subscribed before the manager is started, so its first state transitions already
			// reach the registry status.
			salm.StateChangedEvent += OnManagementStateChangeEvent;
			lock (_subAgentsManagedLock)
			{
				_subAgentsManaged = _subAgentsManaged.Add(salm);
			}

			_Logger?.Info($"SubAgent \"{registrationInfo.RegistrationId}\" is now managed{(onTheFlyRegistration ? " [On-The-Fly]." : ".")}");

			if (onTheFlyRegistration == true)
			{
				salm.Start(onTheFlyRegistration);
				_Logger?.Info($"SubAgent \"{registrationInfo.RegistrationId}\" management has been started [On-The-Fly].");
			}

			return salm;
		}

		/// <summary>
		/// Cancellation is checked once, before the loop. The loop walks the list snapshot and
		/// starts only the managers of one startup group. An exception from one manager is logged
		/// and does not stop the others from starting.
		/// </summary>
		private void StartStateMachine(StartupGroup startupGroup, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			foreach (SubAgentLifecycleManagement salm in _subAgentsManaged)
			{
				if (salm.RegistrationInfo.StartupGroup == startupGroup)
				{
					try
					{
						bool alreadyStarted = salm.RegistrationInfo.StartupType == StartupType.Manual;
						salm.Start(alreadyStarted);
						_Logger?.Trace($"SubAgent \"{salm.RegistrationInfo.RegistrationId}\" management has been started.");
					}
					catch (Exception ex)
					{
						_Logger?.Error(ex, $"(Exception while starting SubAgent management ID: {salm.RegistrationInfo.RegistrationId}");
					}
				}
			}

		}


		/// <summary>
		/// Translates a manager state into a registry status. For example, Running maps to Running,
		/// DeadProcess maps to Stopped, and an unlisted state maps to Unknown. A registry failure
		/// is only logged as a warning, so it never blocks the Unregistered removal that follows.
		/// </summary>
		protected virtual void OnManagementStateChangeEvent(object? sender, StateMachine.State args)
		{
			if (sender is SubAgentLifecycleManagement management)
			{
				try
				{
					Status status;
					switch (args)
					{
						case StateMachine.State.CreateAndMonitorProcess:
							status = Status.Starting;
							break;
						case StateMachine.State.Running:
							status = Status.Running;
							break;
						case StateMachine.State.WaitingForStart:
						case StateMachine.State.DeadProcess:
						case StateMachine.State.ExtStopped:
						case StateMachine.State.StoppedNormally:
							status = Status.Stopped;
							break;
						case StateMachine.State.ExtStopping:
							status = Status.Stopping;
							break;
						case StateMachine.State.Error:
							status = Status.Error;
							break;
						default:
							status = Status.Unknown;
							break;
					};

					// No status is written for Unregistered, because the registration is going
					// away.
					if (args != StateMachine.State.Unregistered)
					{
						SetStatusForRegistration(management.RegistrationInfo, status, management.SessionId);
					}
				}
				catch (Exception ex)
				{
					_Logger?.Warning(ex, $"{nameof(SubAgentLifecycleManagement)}: {management.RegistrationInfo.RegistrationId} - Exception while updating status in registry.");
				}

				// Unregistered ends management: under the list lock the manager is removed, its
				// handler is detached and it is disposed.
				if (args.HasFlag(StateMachine.State.Unregistered))
				{
					lock (_subAgentsManagedLock)
					{
						_subAgentsManaged = _subAgentsManaged.Remove(management);
						management.StateChangedEvent -= OnManagementStateChangeEvent;
						management.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// This handles the new registrations too.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="externalCommand"></param>
		private void OnExternalCommandReceived(object? sender, ExternalCommand externalCommand)
		{
			// The sender carries the registration info. If no manager exists for the id, the
			// command only serves to retry a failed registration and is otherwise dropped. Several
			// matching managers make the lookup throw, and the command is then ignored.
			var registrationInfo = sender as ISubAgentRegistrationInfo;
			if (registrationInfo == null) 
				return;

			_Logger?.Info($"{registrationInfo.RegistrationId} received {externalCommand}");

			try
			{
				// new registrations will also be received here.

				var subAgentLifecycleManagement = _subAgentsManaged.FindSubAgentByGuid(registrationInfo.RegistrationId, _Logger);
				if (subAgentLifecycleManagement == null)
				{
					_Logger?.Warning($"No {nameof(SubAgentLifecycleManagement)} instance found for {registrationInfo.RegistrationId}");
					lock (_subAgentsManagedLock)
					{
						// The list lock is held while the manager is recreated. CreateSALM takes
						// the same lock again, which Monitor allows on the same thread. The id
						// leaves the failed list only if creation and start did not throw.
						if (_failedRegistrations.Any(r => r.RegistrationId == registrationInfo.RegistrationId))
						{
							try
							{
								_Logger?.Info($"Found {registrationInfo.RegistrationId} in failed registrations list. Retrying to create ");
								CreateSubAgentLifeCycleManagement(registrationInfo);
								var salm = _subAgentsManaged.FindSubAgentByGuid(registrationInfo.RegistrationId, _Logger);
								salm?.Start(registrationInfo.StartupType == StartupType.Manual);
								_failedRegistrations = _failedRegistrations.Remove(_failedRegistrations.Single(r => r.RegistrationId == registrationInfo.RegistrationId));
							}
							catch (Exception ex)
							{
								_Logger?.Error(ex, $"Failed to create {nameof(SubAgentLifecycleManagement)} for a failed registration {registrationInfo.RegistrationId}.");
							}
						}
					}
					return;
				}

				// must be service mode subagent, so there's only 1 SALM.
				switch (externalCommand)
				{
					case ExternalCommand.Start:
						_Logger?.Info($"{subAgentLifecycleManagement.RegistrationInfo.RegistrationId} calling {nameof(SubAgentLifecycleManagement.ExtStart)}.");
						subAgentLifecycleManagement.ExtStart();
						break;

					case ExternalCommand.Stop:
						_Logger?.Info($"Calling {nameof(SubAgentLifecycleManagement.ExtStop)} for {subAgentLifecycleManagement.RegistrationInfo.RegistrationId} " +
							$"with session id: {subAgentLifecycleManagement.SessionId}.");
						subAgentLifecycleManagement.ExtStop();
						break;

					case ExternalCommand.Restart:
						_Logger?.Info($"{subAgentLifecycleManagement.RegistrationInfo.RegistrationId} calling {nameof(SubAgentLifecycleManagement.ExtRestart)}.");
						subAgentLifecycleManagement.ExtRestart();
						break;

					case ExternalCommand.StopAll:
						// StopAll uses the lookup that returns every manager for the id, so each
						// session's instance is stopped.
						var salms = _subAgentsManaged.FindAllSubAgentsByGuid(registrationInfo.RegistrationId, _Logger);

						_Logger?.Trace($"Found {salms.Count} user mode {nameof(SubAgentLifecycleManagement)} for {registrationInfo.RegistrationId}.");
						salms.ForEach(salm =>
						{
							_Logger?.Info($"Calling {nameof(SubAgentLifecycleManagement.ExtStop)} for {salm.RegistrationInfo.RegistrationId} " +
							$"with session id: {salm.SessionId}.");
							salm.ExtStop();
						});
						break;
				}
			}
			catch (MultipleSubAgentLifeCycleManagementException ex)
			{ 
				_Logger?.Error(ex, $"Ignoring the {nameof(ExternalCommand)} \"{externalCommand}\"");
			}

		}

		/// <summary>
		/// Removes every manager for the deleted id, across all sessions, unregistering each before
		/// disposing it. The foreach enumerates the list as it was when the loop began, so
		/// reassigning the field inside the loop is allowed.
		/// </summary>
		private void OnRegistrationDeleted(object? sender, EventArgs e)
		{
			var registrationInfo = sender as ISubAgentRegistrationInfo;
			if (registrationInfo == null) return;
			lock (_subAgentsManagedLock)
			{
				foreach (SubAgentLifecycleManagement salm in _subAgentsManaged)
				{
					if (salm.RegistrationInfo.RegistrationId == registrationInfo.RegistrationId)
					{
						salm.UnRegister();
						salm.StateChangedEvent -= OnManagementStateChangeEvent;
						salm.Dispose();
						_subAgentsManaged = _subAgentsManaged.Remove(salm);
					}
				}
			}
		}

		/// <summary>
		/// Creation runs on the thread pool so the registration monitor is not blocked. Passing
		/// true as onTheFlyRegistration makes CreateSALM start each new manager immediately.
		/// </summary>
		private void OnNewRegistrationReceived(object? sender, EventArgs e)
		{
			var registrationInfo = sender as ISubAgentRegistrationInfo;

			if (registrationInfo != null)
			{
				_Logger.Trace($"Received {nameof(OnNewRegistrationReceived)} for {registrationInfo.RegistrationId}");
				// this does not linger.
				Task.Run(() =>
				{
					CreateSubAgentLifeCycleManagement(registrationInfo, true);
				});
				return;
			}
		}

		#region on the fly registration management

		/// <summary>
		/// Writes only when the registration key exists. A CurrentUser instance with a session id
		/// above 0 writes into a volatile per-session subkey and deletes older Status values from
		/// the base key; every other case writes on the base key. For example, session 2 produces
		/// the subkey RegistrationKey\2 with Status set to (int)Status.Running and
		/// StatusDescription set to "Running".
		/// </summary>
		private void SetStatusForRegistration(ISubAgentRegistrationInfo registrationInfo, Status status, int processSessionId)
		{
			if (_RegistryWrapper.SubKeyExists(registrationInfo.RegistrationKey))
			{
				string registrationRegKey = registrationInfo.RegistrationKey;
				// When non-system account execution context creates additional instances of the sub-agent,
				// we don't want them to overwrite the status set by the original sub-agent, so create a session specific sub key
				// to report the status of the new instances.
				if (processSessionId > 0 && registrationInfo.ExecutionContext == ExecutionContext.CurrentUser)
				{
					// <registrationKey>\<sessionId>
					registrationRegKey = Path.Combine(registrationInfo.RegistrationKey, $"{processSessionId}");
					// A volatile key is not kept across a restart, so per-session status
					// disappears with the sessions it describes.
					if (_RegistryWrapper.CreateSubKey(registrationRegKey, true, RegistryOptions.Volatile) == null)
					{
						_Logger.Error("SetStatusForRegistration - Unable to create status key at " + registrationRegKey);
						return;
					}
					var regValues = _RegistryWrapper.GetEnumeratedValues(registrationInfo.RegistrationKey,
						ExceptionCheckBehavior.RaiseExceptions);
					try
					{
						// clean up outdated entries that are now placed in the session specific sub key.
						if (regValues != null)
						{
							if (regValues.ContainsKey($"{StatusRegKey}"))
							{
								_RegistryWrapper.DeleteValue(registrationInfo.RegistrationKey, StatusRegKey, true);
							}
							if (regValues.ContainsKey($"{StatusDescRegKey}"))
							{
								_RegistryWrapper.DeleteValue(registrationInfo.RegistrationKey, StatusDescRegKey, true);
							}
						}
					}
					catch (Exception ex)
					{
						_Logger.Error("An error occurred while cleaning up outdated registry entries.", ex);
					}
				}
				_RegistryWrapper.SetRegKeyInt(registrationRegKey, StatusRegKey, (int)status);
				_RegistryWrapper.SetRegKeyString(registrationRegKey, StatusDescRegKey, status.ToString());
			}
		}

		/// <summary>
		/// Deletes only the per-session subkey; for example, session 3 removes RegistrationKey\3
		/// and its values. The base key is left untouched.
		/// </summary>
		private void DeleteStatusForRegistration(ISubAgentRegistrationInfo registrationInfo, int processSessionId)
		{
			if (_RegistryWrapper.SubKeyExists(registrationInfo.RegistrationKey))
			{
				_RegistryWrapper.DeleteSubKeyTree(Path.Combine(registrationInfo.RegistrationKey, $"{processSessionId}"), true);
			}
		}

		/// <summary>
		/// Handles the new client registration to ecosystem management.
		/// This is used to trigger ecosystem interested subagents.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="deets"></param>
		private void OnNewClientRegistered(object? sender, AgentDeets deets)
		{
			// Runs under the start/stop lock. When the new client has TriggerEcosystemOnStart set,
			// every manager waiting in WaitingForDelayedStart is started externally, whichever
			// sub-agent it belongs to.
			lock (_StartStopLock)
			{
				// see if newly registered client matches "TriggerEcosystemOnStart" value.
				// if it does, then find subagentlifecycle management that is waiting for it.
				// invoke a external start method for them...
				if (deets.TriggerEcosystemOnStart)
				{
					_subAgentsManaged.ForEach(c =>
					{
						if (c.CurrentState == StateMachine.State.WaitingForDelayedStart)
						{
							_Logger.Verbose($"Starting {c.RegistrationInfo.RegistrationId} - because {deets.Id} has started and has {nameof(deets.TriggerEcosystemOnStart)} set to true.");
							c.ExtStart();
						}
					});
				}
			}
		}

		#endregion on the fly registration management

		#endregion Event handling

		/// <summary>
		/// Used to determine if the object has been disposed.
		/// </summary>
		/// <returns>Returns true if disposed, false otherwise.</returns>
		public bool IsDisposed => _disposedValue;

		/// <summary>
		/// Managers are detached and disposed but not stopped first. After that the list is
		/// emptied, the session and registration handlers are removed, the registration source is
		/// disposed and the ecosystem subscription is dropped. Later calls do nothing, because
		/// _disposedValue is set.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{
					_subAgentsManaged?.ToList().ForEach(c =>
					{
						c.StateChangedEvent -= OnManagementStateChangeEvent;
						c.Dispose();
					});

					lock (_subAgentsManagedLock)
					{
						_subAgentsManaged = ImmutableList<SubAgentLifecycleManagement>.Empty;
					}

					_Agent?.UnregisterForEvent("{B1F1608F-D309-4190-BDC0-80EBF85FD4BD}", OnSessionChangedEvent);
                    
					// cleanup the subagent registrations
                    _subagentRegistrations.NewRegistrationReceived -= OnNewRegistrationReceived;
                    _subagentRegistrations.RegistrationDeleted -= OnRegistrationDeleted;
                    _subagentRegistrations.ExternalCommandReceived -= OnExternalCommandReceived;
                    _subagentRegistrations.Dispose();

					// cleanup the subscription for on-the fly registration management of subagents.
					if (_ecosystemManagement != null)
					{
						_ecosystemManagement.NewClientRegisteredEvent -= OnNewClientRegistered;
					}
					_ecosystemManagement = null;
				}

				_disposedValue = true;
			}
		}

		// This code adds a method to correctly dispose off objects that contain unmanaged resources.
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

	}
}
