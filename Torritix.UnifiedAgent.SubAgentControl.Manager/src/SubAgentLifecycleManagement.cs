/*
 * Runs one subagent process through its lifecycle: starting or adopting it, watching it, stopping
 * it on request and restarting it after a crash, all driven by a Stateless state machine. Public
 * calls, process-exit events and two timers never fire the machine directly. They pass triggers
 * through QueueTrigger, which accepts only triggers the current state permits and wakes a
 * dedicated background thread. That thread (MainThread) fires the queued triggers one at a time,
 * so every entry and exit action runs on it, and those actions queue their own follow-up triggers.
 * Start must be called once, from Initialized, and blocks until the machine settles in Running,
 * Error, WaitingForStart or WaitingForDelayedStart, or 30 seconds pass. The thread ends once
 * _pluginStopped is set by FSMHalted, Unregistered, UnRegister or Dispose.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;
using Torritix.UnifiedAgent.Common;
using Torritix.UnifiedAgent.RemotePlugin.Common;
using Stateless;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using static Torritix.UnifiedAgent.SubAgentControl.Manager.StateMachine;
using Platform = Torritix.Client.Framework.Common.Platform;

namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    /// <summary>
    /// Represents an instance of a subagent specifically during its lifecycle - starting, stopping and monitoring.
    /// </summary>
    internal class SubAgentLifecycleManagement : IDisposable
    {
        private readonly ILog _Logger;
        /// <summary>
        /// Used only for the ACL and certificate check made while the executable's FileLock is held
        /// in CreateAndMonitorProcessEntry.
        /// </summary>
        private readonly IProcessValidationHelper _processValidationHelper;
        /// <summary>
        /// The session the process is created in. Validation requires 0 for LocalSystem and a
        /// non-zero value for CurrentUser. The pre-existing-process constructor leaves it at 0
        /// until RunningEntry copies the live process's session into it.
        /// </summary>
        private int _targetSession;
        /// <summary>
        /// Only the targetSession constructor sets this; otherwise it stays null and the delayed
        /// start falls back to checking for an active user session.
        /// </summary>
        private readonly DateTime? _lastLogonTimeUTC;
        /// <summary>
        /// Read and written by entry actions on MainThread, by timer callbacks and by
        /// ProcessExited, which sets it to null once the process is gone.
        /// </summary>
        private IProcessWrapper _saProcessWrapper;
        private readonly ISubAgentManagement _saManagement;
        /// <summary>
        /// Loop-exit flag for MainThread. Once set, the loop stops after the current trigger and
        /// any still-queued triggers are never fired.
        /// </summary>
        private bool _pluginStopped = false;
        /// <summary>
        /// Shared by every caller thread, timer thread and the process-exit thread; all access is
        /// under a lock on the queue itself.
        /// </summary>
        private readonly System.Collections.Generic.Queue<StateMachine.Trigger> _SmTriggerQueue;
        /// <summary>
        /// An AutoResetEvent releases a single wait, and several Set calls made before the wait
        /// count as one, so MainThread drains the whole queue on each wake-up.
        /// </summary>
        private readonly AutoResetEvent _SmTriggerEvent;
        private Thread _smThread;
        /// <summary>
        /// Created in Initialized; the only way out of Initialized is a trigger queued by Start.
        /// </summary>
        private readonly StateMachine<State, Trigger> _StateMachine;
        /// <summary>
        /// Recovery attempts since the last ExtStart or ExtRestart. It is compared with
        /// MaxRecoveryAttempts and also serves as the exponent in GetRecoveryIntermediateTime.
        /// </summary>
        private int _recoveredCount = 0;
        /// <summary>
        /// Only GetRecoveryIntermediateTime changes this value, so each recovery delay builds on
        /// the previous one, including delays from before an ExtStart.
        /// </summary>
        private int _intermediateTime = 1000; // in ms, also buffer wait time after process is found started repeatedly
        /// <summary>
        /// Upper bound on a single recovery delay, in milliseconds.
        /// </summary>
        private const int MaxDelay = 300000; //5 mins
        /// <summary>
        /// One-shot timer that force-kills the process if it is still alive after ExtStopping has
        /// waited for a cooperative stop.
        /// </summary>
        private readonly System.Timers.Timer _ExtStopTimeoutTimer;
        /// <summary>
        /// Grace period between RequestSubAgentStop and the forced kill.
        /// </summary>
        internal const int _ExtStopTimeoutTimerInterval = 30 * 1000;       // in ms

        /// <summary>
        /// Set only by ExtRestart while Running, and consumed by ExtStoppedEntry to schedule a
        /// restart after the stop completes.
        /// </summary>
        private bool _externalRestartRequested = false;

        // Delayed state trigger implementation
        private readonly System.Timers.Timer _DelayedTriggerTimer = new System.Timers.Timer();
        /// <summary>
        /// Single slot shared with _DelayedTriggerTimer, so a new delayed trigger replaces any that
        /// is still pending.
        /// </summary>
        private StateMachine.Trigger _delayedTrigger;
        /// <summary>
        /// Upper bound on how long Start blocks waiting for _StartCompleted.
        /// </summary>
        private const int _StartCompletedTimeoutInMs = 30000;
        /// <summary>
        /// Reset by Start and set by OnTransitionedAction when a settling state is reached.
        /// </summary>
        private readonly ManualResetEvent _StartCompleted = new ManualResetEvent(false);
        /// <summary>
        /// Used for the path checks on the executable and its companion assembly in
        /// CreateAndMonitorProcessEntry.
        /// </summary>
        private readonly IProcessValidationHelper _ProcessValidationHelper;

        /// <summary>
        /// Starts at -1. A value of 0 recorded when the process dies sends DeadProcess to
        /// StoppedNormally instead of recovery.
        /// </summary>
        private int _exitCode = -1;

        /// <summary>
        /// SessionId of the agent.
        /// </summary>
        public int SessionId { get; private set; } = -1;

        /// <summary>
        /// Constructor with pre-existing process
        /// </summary>
        internal SubAgentLifecycleManagement(ISubAgentManagement subAgentManagement,
                                             ISubAgentRegistrationInfo subAgentRegistrationInfo,
                                             IProcessWrapper preExistingProcess,
                                             ILog log)
            : this(subAgentManagement, subAgentRegistrationInfo, log)
        {
            // Adoption requires a process wrapper; a null argument fails here, before any field is
            // assigned.
            Microsoft.Requires.NotNull(preExistingProcess, nameof(preExistingProcess));
            _saProcessWrapper = preExistingProcess;

            // An already-exited process leaves SessionId at -1. Because Start checks HasExited, it
            // then falls through to the startup-type branches and may create a new process in
            // session 0.
            if (!_saProcessWrapper.HasExited)
            {
                SessionId = _saProcessWrapper.SessionId;
            }
        }

        /// <summary>
        /// Constructor with targetSession value
        /// </summary>
        /// <param name="subAgentManagement">SubAgentManagement reference</param>
        /// <param name="subAgentRegistrationInfo">SubAgent registration info</param>
        internal SubAgentLifecycleManagement(ISubAgentManagement subAgentManagement,
                                             ISubAgentRegistrationInfo subAgentRegistrationInfo,
                                             int targetSession,
                                             ILog log,
                                             DateTime? lastLogonTime)
            : this(subAgentManagement, subAgentRegistrationInfo, log)
        {
            // Negative sessions are rejected. Session 0 is accepted because LocalSystem agents
            // must target it.
            Microsoft.Verify.Operation(targetSession >= 0, $"Invalid {targetSession} value.");
            _targetSession = targetSession;
            _lastLogonTimeUTC = lastLogonTime;
            SessionId = _targetSession;
        }

        private SubAgentLifecycleManagement(ISubAgentManagement subAgentManagement,
                                            ISubAgentRegistrationInfo subAgentRegistrationInfo,
                                            ILog log)
        {
            // Common initializations done irrespective of pre existing process or not.
            Microsoft.Requires.NotNull(subAgentManagement, nameof(subAgentManagement));
            Microsoft.Requires.NotNull(subAgentRegistrationInfo, nameof(subAgentRegistrationInfo));
            Microsoft.Requires.NotNull(log, nameof(log));

            // Assigned before ConfigureStateMachine because the state machine's log handlers read
            // RegistrationInfo.RegistrationId.
            RegistrationInfo = subAgentRegistrationInfo;
            _saManagement = subAgentManagement;
            _Logger = log;
            _processValidationHelper = new ProcessValidationHelper(_Logger);
            _SmTriggerQueue = new System.Collections.Generic.Queue<StateMachine.Trigger>();
            _SmTriggerEvent = new AutoResetEvent(false);
            _StateMachine = new StateMachine<State, Trigger>(State.Initialized);

            // Transitions and entry actions are wired here, but nothing fires until Start launches
            // MainThread and queues the first trigger.
            ConfigureStateMachine();

            // One-shot timer: ExtStoppingEntry arms it and ExtStoppingExit stops it.
            _ExtStopTimeoutTimer = new System.Timers.Timer() { AutoReset = false };
            _ExtStopTimeoutTimer.Elapsed += OnExtStopTimeoutTimer;

            // One-shot timer; each firing queues the trigger held in _delayedTrigger at that
            // moment.
            _DelayedTriggerTimer.AutoReset = false;
            _DelayedTriggerTimer.Elapsed += OnDelayedTrigger;

            _Logger.Info($"{nameof(SubAgentLifecycleManagement)} ctor: {subAgentRegistrationInfo}");
            _ProcessValidationHelper = new ProcessValidationHelper(_Logger);
        }

        #region Public methods

        /// <summary>
        /// Raised on MainThread inside each transition; exceptions from subscribers are caught and
        /// logged in OnTransitionedAction.
        /// </summary>
        public event EventHandler<StateMachine.State> StateChangedEvent;

        /// <summary>
        /// Process id, -1 for no process
        /// </summary>
        public int ProcessId
        {
            // Returns -1 both before any process exists and after ProcessExited has cleared the
            // wrapper.
            get { return _saProcessWrapper?.Id ?? -1; }
        }

        /// <summary>
        /// Returns the backing SubAgent registration info.
        /// </summary>
        public ISubAgentRegistrationInfo RegistrationInfo { get; private set; }

        /// <summary>
        /// Current State machine state
        /// </summary>
        public StateMachine.State CurrentState
        {
            get { return _StateMachine.State; }
        }

        /// <summary>
        /// Start State Machine
        /// </summary>
        /// <param name="waitForExternalStart">
        ///     True to indicate that this process should be started at registration but waits for the ExtStart external event which updates RegedInfo.StartupType to KeepRunning
        ///     False Start process for StartUpType's other than manual
        /// </param>
        public void Start(bool waitForExternalStart = false)
        {
            // Calls made from any other state are ignored, so Start runs at most once for each
            // instance.
            if (CurrentState == State.Initialized)
            {
                _StartCompleted.Reset();
                // The thread may start before a trigger is queued. The event stays signaled until
                // MainThread waits on it, so the first trigger is not lost.
                _smThread = new Thread(MainThread) { IsBackground = true };
                _smThread.Start();

                // If we already have a process running, don't start a new one.
                if (_saProcessWrapper != null && !_saProcessWrapper.HasExited)
                {
                    // Removing before adding keeps exactly one ProcessExited subscription, even if
                    // the handler was attached earlier.
                    _saProcessWrapper.Exited -= ProcessExited;
                    _saProcessWrapper.Exited += ProcessExited;
                    _Logger.Info($"SubAgent {RegistrationInfo.RegistrationId} has a process already running, SACM taking over the process.");
                    // ProcessManaged goes straight from Initialized to Running, skipping the
                    // validation and creation done in CreateAndMonitorProcess.
                    QueueTrigger(Trigger.ProcessManaged);
                }
                else if (waitForExternalStart || RegistrationInfo.StartupType == StartupType.Manual)
                {
                    _Logger.Info($"SubAgent {RegistrationInfo.RegistrationId} is waiting for an external Start command.");
                    QueueTrigger(Trigger.WaitForStart);
                }
                else if (RegistrationInfo.StartupType == StartupType.Delayed)
                {
                    _Logger.Info($"SubAgent {RegistrationInfo.RegistrationId} has opted for delayed start.");
                    QueueTrigger(Trigger.DelayedStart);
                }
                else
                {
                    _Logger.Info($"SubAgent {RegistrationInfo.RegistrationId} is being started.");
                    QueueTrigger(Trigger.StartProcess);
                }
                // The return value is ignored. If the machine reaches a state that never sets the
                // event, such as Unregistered, Start returns after the full 30 seconds.
                _StartCompleted.WaitOne(_StartCompletedTimeoutInMs); // Perf impact only during registration performance
            }
            else
            {
                _Logger.Trace($"Invalid invocation of {nameof(Start)} while in {CurrentState} state. Ignoring ...");
            }
        }

        /// <summary>
        /// Stop State Machine
        /// </summary>
        public void Stop()
        {
            // Does nothing if Start was never called or the thread has already exited.
            if (_smThread != null && _smThread.IsAlive)
            {
                // FSMHaltedEntry sets _pluginStopped, which ends the loop. States with no StopFSM
                // permit, such as Initialized, drop this trigger, and then the join below runs for
                // its full timeout.
                QueueTrigger(Trigger.StopFSM);
                if (!_smThread.Join(2000))
                {
                    _Logger.Warning("Thread join timed out during Stop().");
                }
                _smThread = null;
            }
        }

        /// <summary>
        /// External trigger to start the agent
        /// </summary>
        public void ExtStart()
        {
            // Gives the agent a fresh recovery budget after an operator start.
            _recoveredCount = 0;
            // Permitted only in WaitingForStart, WaitingForDelayedStart, ExtStopped,
            // StoppedNormally and Error; in any other state it is logged and dropped.
            QueueTrigger(Trigger.ExtStart);
        }

        /// <summary>
        /// External trigger to stop the agent
        /// </summary>
        public void ExtStop()
        {
            // Clearing the flag makes a plain stop issued after a restart request stop the agent
            // without restarting it.
            _externalRestartRequested = false;
            QueueTrigger(Trigger.ExtStop);
        }


        /// <summary>
        /// External trigger to restart agent
        /// </summary>
        public void ExtRestart()
        {
            _recoveredCount = 0;
            // ExtStop is permitted only in Running, so the restart flag is set only when the stop
            // can actually take place.
            if (_StateMachine.PermittedTriggers.Contains(Trigger.ExtStop))
            {
                _externalRestartRequested = true;
            }
            // Queued even when the flag was not set; QueueTrigger then rejects it with a warning
            // in every state except Running.
            QueueTrigger(Trigger.ExtStop);
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Unregister - stop the Process
        /// </summary>
        public void UnRegister()
        {
            // Ends the MainThread loop without a state transition, so CurrentState keeps its last
            // value. Repeat calls do nothing.
            if (!_pluginStopped)
            {
                _Logger.Info($"Unregistering {RegistrationInfo.RegistrationId}. Probably the registration key has been deleted.");
                _pluginStopped = true;
                _SmTriggerEvent?.Set();
            }
        }

        #endregion Internal methods

        #region Private methods

        /// <summary>
        /// Stops the timer first, so arming it again replaces any pending interval instead of
        /// adding a second firing.
        /// </summary>
        private void StartTimer(System.Timers.Timer timer, int interval)
        {
            try
            {
                if (timer != null)
                {
                    timer.Stop();
                    // A zero or negative interval queues _delayedTrigger immediately instead of
                    // arming a timer. For example, a delayed start whose wait has already passed
                    // starts right away.
                    if (interval > 0)
                    {
                        timer.Interval = interval;
                        timer.Start();
                    }
                    else
                    {
                        QueueTrigger(_delayedTrigger);
                    }
                }
                else
                {
                    _Logger.Error("Timer timer is null");
                }
            }
            catch (ArgumentException aex)
            {
                _Logger.Error(aex, "StartTimer - ArgumentException starting the timer");
                _Logger.Trace($"{aex.ToString()}");
            }
        }

        /// <summary>
        /// Enqueues trigger to _SmQueue
        /// </summary>
        private void QueueTrigger(Trigger trigger)
        {
            try
            {
                // Permits are checked against the state at enqueue time. If the state changes
                // before MainThread fires the trigger, Stateless routes it to the
                // OnUnhandledTrigger handler, which logs it.
                if (_StateMachine.PermittedTriggers.ToList().Contains(trigger))
                {
                    lock (_SmTriggerQueue)
                    {
                        _SmTriggerQueue?.Enqueue(trigger);
                    }
                    // Signaled after the lock is released, so MainThread can take the lock as soon
                    // as it wakes.
                    _SmTriggerEvent?.Set();
                }
                else
                {
                    _Logger.Warning($"{nameof(QueueTrigger)}: Invalid trigger \"{trigger}\" received while in state \"{_StateMachine.State}\".");
                }
            }
            catch (Exception ex)
            {
                _Logger.Error(ex, $"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - Exception in Queue Trigger - {trigger}");
            }
        }

        /// <summary>
        /// Queue a trigger that is to be sent after a delay.
        /// </summary>
        /// <param name="trigger">Trigger to be queued after the delay.</param>
        /// <param name="delayInMs">Amount of time in milliseconds to wait before trigger is queued.</param>
        private void QueueDelayedTrigger(StateMachine.Trigger trigger, int delayInMs)
        {
            // Overwrites any delayed trigger still pending; StartTimer then restarts the shared
            // timer with the new delay.
            _delayedTrigger = trigger;
            StartTimer(_DelayedTriggerTimer, delayInMs);
        }

        /// <summary>
        /// Cancel the pending delayed trigger event to queue a trigger if any.
        /// </summary>
        private void CancelDelayedTrigger()
        {
            // Clears the slot and stops the timer, so an exit action can cancel a scheduled
            // recovery or delayed start.
            _delayedTrigger = Trigger.None;
            _DelayedTriggerTimer.Stop();
        }

        /// <summary>
        /// Called when the SA has a delayed trigger to fire.
        /// </summary>
        private void OnDelayedTrigger(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Runs on a timer thread. QueueTrigger checks the trigger against the state at this
            // moment, so a delayed StartProcess arriving after the state has moved on is dropped.
            _DelayedTriggerTimer.Stop();
            QueueTrigger(_delayedTrigger);
            _delayedTrigger = Trigger.None;
        }

        /// <summary>
        /// Main Thread
        /// </summary>
        private void MainThread()
        {
            try
            {
                // Re-checked after every drain, so setting _pluginStopped and signaling the event
                // ends the thread after its current trigger.
                while (!_pluginStopped)
                {
                    Trigger trigger = Trigger.None;
                    int count = 0;
                    // do a wait for the count of elements in the queue
                    _SmTriggerEvent?.WaitOne();

                    // Drains one trigger at a time. A trigger queued by an entry action during
                    // Fire may not be counted in count, but its Set leaves the event signaled, so
                    // the next WaitOne returns at once.
                    do
                    {
                        lock (_SmTriggerQueue)
                        {
                            if (_SmTriggerQueue.Count > 0)
                            {
                                trigger = _SmTriggerQueue.Dequeue();
                                // The remaining count is captured under the lock; only this thread
                                // dequeues, so a positive count means the next pass will find an
                                // item.
                                count = _SmTriggerQueue.Count;
                            }
                        }
                        try
                        {
                            // Stays None when the thread is woken with an empty queue, for example
                            // by UnRegister or Dispose.
                            if (trigger != Trigger.None)
                            {
                                // Runs exit, transition and entry actions synchronously on this
                                // thread, in Stateless order.
                                _StateMachine.Fire(trigger);
                            }
                        }
                        catch (Exception e)
                        {
                            // Per-trigger catch: a failing entry action is logged and the loop
                            // continues with the next trigger.
                            _Logger.Error(e, $"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - Exception while handling trigger \"{trigger.ToString()}\"");
                        }
                    } while (count > 0 && !_pluginStopped);
                }
            }
            catch (Exception e)
            {
                _Logger.Error(e, $"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - Exception in MainThread");
            }

            _Logger.Trace($"Main thread for SubAgent {RegistrationInfo.RegistrationId} exited...");
        }

        /// <summary>
        /// Computes the recovery interval.
        /// Factor is input, index is count
        /// </summary>
        private int GetRecoveryIntermediateTime()
        {
            // Each call multiplies the previous delay by 2 raised to _recoveredCount, which has
            // already been incremented. Starting from 1000 ms, attempts 1, 2 and 3 give 2000, 8000
            // and 64000 ms; attempt 4 would give 1,024,000 ms and is capped at 300000.
            double factor = 2;

            _intermediateTime = (int)(_intermediateTime * (Math.Pow(factor, _recoveredCount)));

            if (_intermediateTime > MaxDelay)
            {
                _intermediateTime = MaxDelay;
            }

            _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - RecoveryIntermediateTime  in seconds:{_intermediateTime} ");

            return _intermediateTime;
        }

        /// <summary>
        /// Event called when the process exits
        /// </summary>
        private void ProcessExited(object sender, EventArgs e)
        {
            // Raised by the process wrapper, not on MainThread, so it only records data and queues
            // a trigger.
            _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo?.RegistrationId} - aborted for process id {(sender as IProcessWrapper)?.Id} and exit code: {_saProcessWrapper?.ExitCode}");
            try
            {
                if (_saProcessWrapper != null)
                {
                    // Read before the wrapper is cleared below, because DeadProcessEntry decides
                    // between normal stop and recovery using _exitCode.
                    _exitCode = _saProcessWrapper.ExitCode;
                }
            }
            catch (Exception ex)
            {
                _Logger.Error(ex, "Exception thrown while retrieving process exit code");
            }
            // ProcessDied is permitted only in Running (leading to DeadProcess) and ExtStopping
            // (leading to ExtStopped); in CreateAndMonitorProcess it is dropped, and RunningEntry
            // covers that case.
            QueueTrigger(Trigger.ProcessDied);

            _saProcessWrapper = null;
        }

        /// <summary>
        /// Called when the timer for SA to stop expires
        /// </summary>
        private void OnExtStopTimeoutTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Fires once, 30 seconds after ExtStoppingEntry, unless ExtStoppingExit stopped the
            // timer first.
            _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - {nameof(OnExtStopTimeoutTimer)} - Force stopping due to timer elapsed");

            try
            {
                if (_saProcessWrapper != null && !_saProcessWrapper.HasExited)
                {
                    _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - {nameof(OnExtStopTimeoutTimer)} - Killing unresponsive process.");
                    // Killing the process raises Exited, so ProcessExited queues ProcessDied and
                    // ExtStopping moves on to ExtStopped.
                    _saProcessWrapper.Kill();
                    var processExit = _saProcessWrapper.WaitForExit(1000);     // we dont care, just help synchronous process kill completion
                    _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - {nameof(OnExtStopTimeoutTimer)} - Process exited: {processExit}.");
                }
            }
            catch(Exception ex)
            {
                _Logger.Error(ex, "Exception thrown while force stopping the process");
                // ExtStopping permits Error, so a failed kill leaves the stop sequence for the
                // Error state.
                QueueTrigger(Trigger.Error);
            }
        }

        /// <summary>
        /// Configures State Machine
        /// </summary>
        private void ConfigureStateMachine()
        {
            // Runs for every transition, before the new state's entry action.
            _StateMachine.OnTransitioned(OnTransitionedAction);

            // Initialized is left only through the trigger chosen by Start;
            // RegistrationKeyNotFound and Error are also accepted here.
            _StateMachine.Configure(State.Initialized)
                .Permit(Trigger.StartProcess, State.CreateAndMonitorProcess)
                .Permit(Trigger.Error, State.Error)
                .Permit(Trigger.RegistrationKeyNotFound, State.Unregistered)
                .Permit(Trigger.WaitForStart, State.WaitingForStart)
                .Permit(Trigger.DelayedStart, State.WaitingForDelayedStart)
                .Permit(Trigger.ProcessManaged, State.Running);

            // Leaving this state takes either an operator ExtStart or a StartProcess; Error is not
            // accepted here.
            _StateMachine.Configure(State.WaitingForStart)
                .OnEntry(WaitingForStartEntry)
                .OnExit(WaitingForStartExit)
                .Permit(Trigger.StopFSM, State.FSMHalted)
                .Permit(Trigger.StartProcess, State.CreateAndMonitorProcess)
                .Permit(Trigger.RegistrationKeyNotFound, State.Unregistered)
                .Permit(Trigger.ExtStart, State.CreateAndMonitorProcess);

            // Entry arms the delayed StartProcess; exit cancels it, so an earlier ExtStart or
            // StopFSM keeps it from firing later.
            _StateMachine.Configure(State.WaitingForDelayedStart)
                .OnEntry(WaitingForDelayedStartEntry)
                .OnExit(WaitingForDelayedStartExit)
                .Permit(Trigger.StopFSM, State.FSMHalted)
                .Permit(Trigger.Error, State.Error)
                .Permit(Trigger.StartProcess, State.CreateAndMonitorProcess)
                .Permit(Trigger.ExtStart, State.CreateAndMonitorProcess)
                .Permit(Trigger.RegistrationKeyNotFound, State.Unregistered);

            // The only forward exit is ProcessManaged. ProcessDied is not permitted here, which is
            // why RunningEntry re-checks the process.
            _StateMachine.Configure(State.CreateAndMonitorProcess)
                .OnEntry(CreateAndMonitorProcessEntry)
                .Permit(Trigger.StopFSM, State.FSMHalted)
                .Permit(Trigger.Error, State.Error)
                .Permit(Trigger.RegistrationKeyNotFound, State.Unregistered)
                .Permit(Trigger.ProcessManaged, State.Running);

            // ExtStop is permitted only here, which is what ExtRestart tests for.
            _StateMachine.Configure(State.Running)
                .OnEntry(RunningEntry)
                .Permit(Trigger.RegistrationKeyNotFound, State.Unregistered)
                .Permit(Trigger.StopFSM, State.FSMHalted)
                .Permit(Trigger.ProcessDied, State.DeadProcess)
                .Permit(Trigger.ExtStop, State.ExtStopping);

            // No permits: once halted, QueueTrigger rejects every trigger.
            _StateMachine.Configure(State.FSMHalted)
                .OnEntry(FSMHaltedEntry);

            // Entry chooses between a normal stop, a delayed restart or Error; exit cancels a
            // pending restart timer.
            _StateMachine.Configure(State.DeadProcess)
                .OnEntry(DeadProcessEntry)
                .OnExit(DeadProcessExit)
                .Permit(Trigger.Error, State.Error)
                .Permit(Trigger.RegistrationKeyNotFound, State.Unregistered)
                .Permit(Trigger.StopFSM, State.FSMHalted)
                .Permit(Trigger.StartProcess, State.CreateAndMonitorProcess)
                .Permit(Trigger.NormalStop, State.StoppedNormally);

            // Entry requests a cooperative stop and arms the kill timer; the process's death moves
            // the machine to ExtStopped.
            _StateMachine.Configure(State.ExtStopping)
                .OnEntry(ExtStoppingEntry)
                .OnExit(ExtStoppingExit)
                .Permit(Trigger.Error, State.Error)
                .Permit(Trigger.RegistrationKeyNotFound, State.Unregistered)
                .Permit(Trigger.StopFSM, State.FSMHalted)
                .Permit(Trigger.ProcessDied, State.ExtStopped);

            // Resting state after an operator stop; ExtStart or a scheduled StartProcess leads to
            // a new launch.
            _StateMachine.Configure(State.ExtStopped)
                .OnEntry(ExtStoppedEntry)
                .Permit(Trigger.RegistrationKeyNotFound, State.Unregistered)
                .Permit(Trigger.StartProcess, State.CreateAndMonitorProcess)
                .Permit(Trigger.StopFSM, State.FSMHalted)
                .Permit(Trigger.ExtStart, State.CreateAndMonitorProcess);

            // Resting state after a zero exit code; no automatic restart is scheduled.
            _StateMachine.Configure(State.StoppedNormally)
                .OnEntry(StoppedNormallyEntry)
                .Permit(Trigger.Error, State.Error)
                .Permit(Trigger.RegistrationKeyNotFound, State.Unregistered)
                .Permit(Trigger.StopFSM, State.FSMHalted)
                .Permit(Trigger.StartProcess, State.CreateAndMonitorProcess)
                .Permit(Trigger.ExtStart, State.CreateAndMonitorProcess);

            // Resting state for failures; only ExtStart, StartProcess, StopFSM or
            // RegistrationKeyNotFound lead out of it.
            _StateMachine.Configure(State.Error)
                .OnEntry(ErrorEntry)
                .Permit(Trigger.RegistrationKeyNotFound, State.Unregistered)
                .Permit(Trigger.StartProcess, State.CreateAndMonitorProcess)
                .Permit(Trigger.StopFSM, State.FSMHalted)
                .Permit(Trigger.ExtStart, State.CreateAndMonitorProcess);

            // Terminal like FSMHalted. Its entry action ends the thread.
            _StateMachine.Configure(State.Unregistered)
                .OnEntry(UnregisteredEntry);

            // Without this handler Stateless throws on triggers the current state does not permit.
            // Such triggers arise when one passes QueueTrigger's check and the state changes
            // before it is fired.
            _StateMachine.OnUnhandledTrigger((state, trigger) =>
            {
                _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - Trigger \"{trigger.ToString()}\" ignored because we are in state \"{state.ToString()}\"");
            });
        }

        /// <summary>
        /// Common OnTransition actions.
        /// </summary>
        /// <param name="transition">Current transition</param>
        private void OnTransitionedAction(StateMachine<State, Trigger>.Transition transition)
        {
            // These four destinations are where Start stops blocking: the agent is running, has
            // failed, or is idle waiting for a start.
            if (transition.Destination == State.Running ||
                    transition.Destination == State.Error ||
                    transition.Destination == State.WaitingForStart ||
                    transition.Destination == State.WaitingForDelayedStart)
            {
                _StartCompleted.Set();
            }
            try
            {
                _Logger.Trace($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - State transitioned to {transition.Destination} from {transition.Source} because of trigger {transition.Trigger}{(ProcessId > 0 ? $" for process: {ProcessId}." : ".")}");
                // A failing subscriber is caught and logged, so the exception does not propagate
                // out of Fire.
                StateChangedEvent?.Invoke(this, transition.Destination);
            }
            catch (Exception e)
            {
                _Logger.Warning(e, $"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - Exception while invoking StateChangeEvent.");
            }
        }

        private void WaitingForStartEntry()
        {
            // nothing to be done for now.
        }

        private void WaitingForStartExit()
        {
            // nothing to be done for now.
        }

        /// <summary>
        /// Computes how long to wait before the start and schedules StartProcess through the shared
        /// delayed-trigger timer.
        /// </summary>
        private void WaitingForDelayedStartEntry()
        {
            var waitTimeInMs = 0;

            if (_lastLogonTimeUTC != null)
            {
                // Wait equals logon time plus the configured delay minus now, truncated to whole
                // seconds. With a 60 s delay and a logon 20.7 s ago, the remainder 39.3 s becomes
                // 39000 ms; a logon 90 s ago gives a negative value, which becomes 0.
                waitTimeInMs = Math.Max((int)(_lastLogonTimeUTC.Value.AddSeconds(RegistrationInfo.DelayStartTimeInSeconds) - DateTime.UtcNow).TotalSeconds, 0) * 1000;
            }
            else
            {
                _Logger.Trace($"{nameof(WaitingForDelayedStartEntry)} - Current Active SessionId: {(int)Platform.Instance.GetActiveUserSessionId()}.");
                // A negative active session id means no user session is active, so the full
                // configured delay is used; otherwise the wait stays 0 and the start is immediate.
                if ((int)Platform.Instance.GetActiveUserSessionId() < 0)
                {
                    waitTimeInMs = RegistrationInfo.DelayStartTimeInSeconds * 1000;
                    _Logger.Trace($"{nameof(WaitingForDelayedStartEntry)} - Probably waiting in login screen, then we wait for {waitTimeInMs / 1000}s.");
                }
            }

            _Logger.Trace($"{nameof(WaitingForDelayedStartEntry)} - {RegistrationInfo.RegistrationId} is being delayed for {waitTimeInMs / 1000}s.");
            // A wait of 0 makes StartTimer queue StartProcess directly rather than arming the
            // timer.
            QueueDelayedTrigger(Trigger.StartProcess, waitTimeInMs);
        }

        private void WaitingForDelayedStartExit()
        {
            CancelDelayedTrigger();
        }


        /// <summary>
        /// Refreshes the registration, checks the executable's path, ACLs and certificates, then
        /// adopts a single matching process or creates one. Success queues ProcessManaged and
        /// failure queues Error or RegistrationKeyNotFound.
        /// </summary>
        private void CreateAndMonitorProcessEntry()
        {
            try
            {
                // Throws InvalidOperationException when the registration no longer exists, which
                // the outer catch turns into RegistrationKeyNotFound.
                UpdateRegistration();

                string baseExe = Path.GetFileNameWithoutExtension(RegistrationInfo.ExecutablePath);
                // The companion assembly sits beside the executable with the same base name, for
                // example dir\Agent.exe pairs with dir\Agent.dll.
                string bootstrapAssemblyPath = Path.Combine(Path.GetDirectoryName(RegistrationInfo.ExecutablePath), baseExe + ".dll");

                //Extra check to verify the sub agent path is protected with the appropriate ACLs,
                //In addition to this verification, the corresponding sub agent mangement dll is also 
                //verifying the ACLs when the registration is being added.
                try
                {
                    // The executable's path must pass every path check before anything else is
                    // tried.
                    if (!_ProcessValidationHelper.IsValidFilePath(RegistrationInfo.ExecutablePath, PathCheckOption.AllChecks))
                    {
                        _Logger.Error($"Cannot start SubAgent {RegistrationInfo.RegistrationId} because we don't have a valid executable path!");
                        QueueTrigger(Trigger.Error);
                        return;
                    }
                    // The assembly is only validated when the executable has the extension
                    // ".exe", in any letter case, and the assembly file is present.
                    if (string.Equals(Path.GetExtension(RegistrationInfo.ExecutablePath), ".exe", StringComparison.OrdinalIgnoreCase)
                        && File.Exists(bootstrapAssemblyPath))
                    {
                        if (!_ProcessValidationHelper.IsValidFilePath(bootstrapAssemblyPath, PathCheckOption.AllChecks))
                        {
                            _Logger.Error($"Cannot start SubAgent {RegistrationInfo.RegistrationId} because we don't have a valid executable path!");
                            QueueTrigger(Trigger.Error);
                            return;
                        }                     
                    }
                }
                catch (Exception ex)
                {
                    _Logger?.Error(ex, "SubAgentLifecycleManagement - Exception occurred while validating the sub agent executable path");
                    QueueTrigger(Trigger.Error);
                    return;
                }
                
            }
            catch (InvalidOperationException)
            {
                QueueTrigger(Trigger.RegistrationKeyNotFound);
                return;
            }

            try
            {
                // The ACL and certificate check, the process search and the process launch all
                // happen before this FileLock is released.
                using (var fileLock = new FileLock(RegistrationInfo.ExecutablePath, PathCheckOption.FileOnly))
                {
                    if (!_processValidationHelper.AreACLsAndCertsValid(fileLock, _saManagement.CertificateStoreSettings))
                    {
                        _Logger.Error($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} " +
                            $"- The agent executable file/path at {RegistrationInfo.ExecutablePath} is not protected with the appropriate ACLs, or it is not trusted");
                        QueueTrigger(Trigger.Error);
                        return;
                    }

                    // find any process which matches with agent executable path.
                    // This should be extra careful when multiple agents running in different sessions.
                    var procSearchOption = ProcessSearchOptions.AllSessions;

                    // Maps the execution context to a process search scope and rejects sessions
                    // that contradict it. LocalSystem needs session 0; CurrentUser needs any other
                    // session.
                    switch (RegistrationInfo.ExecutionContext)
                    {
                        case ExecutionContext.LocalSystem:
                            if (_targetSession != 0)
                            {
                                _Logger?.Error($"Invalid execution context {RegistrationInfo.ExecutionContext} vs target session: {_targetSession}.");
                                QueueTrigger(Trigger.Error);
                                return;
                            }
                            procSearchOption = ProcessSearchOptions.Session0;
                            break;
                        case ExecutionContext.CurrentUser:
                            if (_targetSession == 0)
                            {
                                _Logger?.Error($"Invalid execution context {RegistrationInfo.ExecutionContext} vs target session: {_targetSession}.");
                                QueueTrigger(Trigger.Error);
                                return;
                            }
                            procSearchOption = ProcessSearchOptions.CurrentUserSession;
                            break;
                        default:
                            _Logger?.Error($"Invalid Execution context {RegistrationInfo.ExecutionContext}.");
                            QueueTrigger(Trigger.Error);
                            return;
                    }

                    try
                    {
                        // Searches for processes already running from this executable so that one
                        // left running without a manager is adopted rather than duplicated.
                        var existingProcessList = SubAgentProcess.FindAllExistingProcess(RegistrationInfo.ExecutablePath, procSearchOption, _Logger);

                        // More than one match leaves no way to tell which process to adopt, so the
                        // state goes to Error.
                        if (existingProcessList.Count() > 1)
                        {
                            _Logger.Error($"Found multiple processes with {RegistrationInfo.ExecutablePath} in executin context: {RegistrationInfo.ExecutionContext}.");
                            QueueTrigger(Trigger.Error);
                            return;
                        }

                        // Cleared before reassigning, so no stale wrapper survives if the search
                        // or launch throws.
                        _saProcessWrapper = null;

                        if (existingProcessList.Any())   // There is an orphaned process running SACM might have been killed and restarted, managing existing process
                        {
                            _saProcessWrapper = existingProcessList.First();
                        }
                        else        // create a new process
                        {
                            // The new process is created in _targetSession, which RunningEntry
                            // keeps in line with the process that was last running.
                            _saProcessWrapper = SubAgentProcess.CreateProcess(RegistrationInfo.ExecutablePath, _targetSession, _Logger);
                            if (!_saProcessWrapper.Start())
                            {
                                _Logger.Warning($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - Process.Start() should not have returned false. Transitioning to error state.");
                                QueueTrigger(Trigger.Error);
                                return;
                            }
                            _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - started process id {_saProcessWrapper.Id}");
                        }

                        // The handler is attached before ProcessManaged is queued. A process that
                        // exits before Running is reached is handled in RunningEntry.
                        _saProcessWrapper.Exited += ProcessExited;
                        // Leads to Running, whose entry action confirms the process is still
                        // alive.
                        QueueTrigger(Trigger.ProcessManaged);
                    }
                    catch (Exception ex)
                    {
                        // Search, creation or start failures all lead to Error.
                        _Logger.Error(ex, "Error while attempting to retrieve an existing process.");
                        QueueTrigger(Trigger.Error);
                    }
                }
            }
            catch (IOException ioEx)
            {
                // An IOException thrown anywhere inside the locked block is logged and leads to
                // Error.
                _Logger.Error(ioEx, $"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - Exception while validating sub agents executable");
                QueueTrigger(Trigger.Error);
            }
        }

        /// <summary>
        /// Replaces RegistrationInfo with the copy returned by the management object, even when it
        /// is equal, so each launch uses current settings such as the path, recovery action and
        /// attempt limit.
        /// </summary>
        private void UpdateRegistration()
        {
            var updatedRegistrationInfo = _saManagement.UpdateRegistration(this);

            if (updatedRegistrationInfo == null)
            {
                _Logger.Warning($"Registration not found during a registration update for ID: {RegistrationInfo.RegistrationId}");
                throw new InvalidOperationException("Registration not found!");
            }
            else
            {
                if (!RegistrationInfo.Equals(updatedRegistrationInfo))
                {
                    _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {nameof(UpdateRegistration)} {updatedRegistrationInfo}");
                }

                RegistrationInfo = updatedRegistrationInfo;
            }
        }

        private void RunningEntry()
        {
            // Takes a local copy because ProcessExited may set the field to null on another
            // thread.
            var process = _saProcessWrapper;
            // Handles a process that died before Running was entered; without this check the
            // machine would stay in Running with no process.
            if (process == null || process.HasExited)
            {
                if (process != null)
                {
                    try
                    {
                        _exitCode = process.ExitCode;
                    }
                    catch (Exception ex)
                    {
                        _Logger.Error(ex, "Exception thrown while retrieving process exit code");
                    }
                }
                // Running permits ProcessDied, so this leads to DeadProcess and the normal
                // recovery decision.
                QueueTrigger(Trigger.ProcessDied);
                return;
            }
            // Restarts launch in the session where the adopted or created process actually runs.
            _targetSession = process.SessionId;
            _saManagement.SubAgentStarted(this);
        }

        /// <summary>
        /// Ends the MainThread loop. Triggers still in the queue are not fired because the loop
        /// condition is checked again first.
        /// </summary>
        private void FSMHaltedEntry()
        {
            try
            {
                _pluginStopped = true;
                _SmTriggerEvent?.Set();
            }
            catch (Exception ex)
            {
                _Logger.Error(ex, nameof(FSMHaltedEntry));
                _Logger.Trace(ex.ToString());
            }
        }

        /// <summary>
        /// Chooses the outcome of a death that the operator did not request; ExtStopping handles
        /// requested stops separately.
        /// </summary>
        private void DeadProcessEntry()
        {
            // Queue stopped normally
            if (_exitCode == 0)
            {
                _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - has exited normally with Exit Code {_exitCode}");
                QueueTrigger(Trigger.NormalStop);
            }
            else
            {
                _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - has exited with Exit Code {_exitCode}");
                // The management object is told of the stop before any recovery is attempted, so
                // it sees a stop followed by a later start.
                _saManagement.SubAgentStopped(this);

                // A RecoveryAction other than NoAction or Restart queues nothing, so the machine
                // stays in DeadProcess until StopFSM or RegistrationKeyNotFound arrives.
                switch (RegistrationInfo.RecoveryAction)
                {
                    case RecoveryAction.NoAction:
                        _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - has no Recovery Action");
                        QueueTrigger(Trigger.Error);
                        break;
                    case RecoveryAction.Restart:
                        // A CurrentUser agent whose session is not the active one is not restarted
                        // and moves to Error.
                        if (RegistrationInfo.ExecutionContext == ExecutionContext.CurrentUser &&
                            this.SessionId != (int)Platform.Instance.GetActiveUserSessionId())
                        {
                            _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - Recovery action: {RegistrationInfo.RecoveryAction}, however agent will not be recovered.");
                            _Logger.Trace($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - The agent is registered as {nameof(ExecutionContext.CurrentUser)} and process was not running in current active session. It will be started when the user " +
                                $"logs back into the respective session.");
                            QueueTrigger(Trigger.Error);
                            break;
                        }
                        // With MaxRecoveryAttempts of 3, the first three deaths are retried after
                        // 2, 8 and 64 seconds, and the fourth goes to Error.
                        if (_recoveredCount < RegistrationInfo.MaxRecoveryAttempts)
                        {
                            _recoveredCount++;
                            _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - is being recovered");
                            QueueDelayedTrigger(Trigger.StartProcess, GetRecoveryIntermediateTime());
                        }
                        else
                        {
                            _Logger.Warning($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - reached Max Recovery  process id {_saProcessWrapper?.Id}");
                            QueueTrigger(Trigger.Error);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Cancels a scheduled recovery start when DeadProcess is left by another trigger, such as
        /// StopFSM.
        /// </summary>
        private void DeadProcessExit()
        {
            CancelDelayedTrigger();
        }

        private void ExtStoppingEntry()
        {
            _Logger.Info($"{nameof(SubAgentLifecycleManagement)}: {RegistrationInfo.RegistrationId} - invoking {nameof(_saManagement.RequestSubAgentStop)}");
            // Asks the management object for a cooperative stop; the kill timer armed next only
            // acts if the process outlives it.
            _saManagement.RequestSubAgentStop(this);

            StartTimer(_ExtStopTimeoutTimer, _ExtStopTimeoutTimerInterval);
        }

        /// <summary>
        /// Stops the kill timer whichever trigger leaves ExtStopping, so a process that is no
        /// longer being stopped is never killed.
        /// </summary>
        private void ExtStoppingExit()
        {
            _ExtStopTimeoutTimer.Stop();
        }

        /// <summary>
        /// ExtStopped has no exit action, so the 5-second restart stays scheduled. If ExtStart has
        /// already left this state, QueueTrigger drops the late StartProcess.
        /// </summary>
        private void ExtStoppedEntry()
        {
            _saManagement.SubAgentStopped(this);

            if (_externalRestartRequested)
            {
                _externalRestartRequested = false;
                QueueDelayedTrigger(Trigger.StartProcess, 5000);
            }
        }

        private void StoppedNormallyEntry()
        {
            _saManagement.SubAgentStopped(this);
            // Clears the flag so a restart request that led to a normal exit does not carry over
            // to a later stop.
            _externalRestartRequested = false;
        }

        /// <summary>
        /// Nothing happens on entry; reaching Error still releases a blocked Start through
        /// OnTransitionedAction.
        /// </summary>
        private void ErrorEntry()
        {
        }

        /// <summary>
        /// Ends the MainThread loop, so the removed registration is not relaunched.
        /// </summary>
        private void UnregisteredEntry()
        {
            if (!_pluginStopped)
            {
                _pluginStopped = true;
                _SmTriggerEvent?.Set();
            }
        }
        #endregion Private methods

        #region IDisposable implemenation

        private bool _disposedValue;

        /// <summary>
        /// Signals MainThread to finish but does not wait for it, then releases the timers, events
        /// and process wrapper.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    if (!_pluginStopped)
                    {
                        _pluginStopped = true;
                        _SmTriggerEvent?.Set();
                    }

                    _ExtStopTimeoutTimer.Dispose();
                    _DelayedTriggerTimer.Dispose();
                    _StartCompleted.Dispose();
                    _StartCompleted.Dispose();
                    _SmTriggerEvent.Dispose();
                    // The handler is detached before the wrapper is disposed, so a late exit
                    // cannot queue ProcessDied on an instance being torn down.
                    if (_saProcessWrapper != null)
                    {
                        _saProcessWrapper.Exited -= ProcessExited;
                        (_saProcessWrapper as IDisposable)?.Dispose();
                        _saProcessWrapper = null;
                    }
                }
                _disposedValue = true;
            }
        }
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
