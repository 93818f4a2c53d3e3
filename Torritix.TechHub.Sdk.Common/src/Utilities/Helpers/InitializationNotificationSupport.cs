using System.Diagnostics;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Interfaces.AgentEvents;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <summary>
/// Label appears only in log lines. Predicate runs again each time conditions are checked.
/// </summary>
public record InitializationNotificationCondition(string Label, Func<bool> Predicate);

public class InitializationNotificationSupport : DebugExProperty, IInitializationNotificationSupport
{
    private const string LogHeader = "(InitNotification) ";

    private readonly object _owner;
    private readonly string _ownerName;
    private readonly IDtpLog _log;

    private readonly object _stateSyncObject = new();
    private InitializationState _currentState = InitializationState.NotInitialized;

    /// <summary>
    ///     The fast startup lock is used to defer the processing for any waiters from the time the suspend event happens
    ///     until the due time for the fast startup has elapsed.
    /// </summary>
    private readonly SemaphoreSlim _fastStartupLock = new(1, 1);

    /// <summary>
    ///     The signal lock is used to prevent multiple calls to
    ///     <see cref="IInitializationNotificationSupport.SignalInitialization" /> from causing InitializationStateNotification
    ///     event callbacks from being sent more than once.
    /// </summary>
    private readonly object _signalSyncObject = new();

    /// <summary>
    ///     The start lock is used to block a call to <see cref="WaitForStart" /> until the plugin has had it's
    ///     <see cref="SignalInitialization" /> called.  If it never is, the <see cref="WaitForStart" />
    ///     will throw a timeout exception.
    /// </summary>
    private readonly SemaphoreSlim _startLock = new(1, 1);

    /// <summary>
    ///     The fast startup resume wait time is the amount of time to defer waiting on the fast startup after a resume suspend
    ///     event.
    /// </summary>
    private readonly TimeSpan _fastStartupWaitTime = TimeSpan.FromSeconds(30.0);

    /// <summary>
    ///     The due time sync object is used to protect against a race when updating the due time for the next resume suspend
    ///     event.
    /// </summary>
    private readonly object _dueTimeSyncObject = new();

    private DateTime _fastStartupWaitDueTime;

    public InitializationNotificationSupport(object owner, IDtpLog log) : this(owner, log, Enumerable.Empty<InitializationNotificationCondition>())
    { }

    public InitializationNotificationSupport(object owner, IDtpLog log, Func<bool> predicate) 
        : this(owner, log, new []{predicate})
    { }

    public InitializationNotificationSupport(object owner, IDtpLog log, params Func<bool>[] predicates)
        : this(owner, log, (IEnumerable<Func<bool>>)predicates)
    { }

    /// <summary>
    /// Labels follow position: three predicates become "Condition 0" through "Condition 2".
    /// </summary>
    public InitializationNotificationSupport(object owner, IDtpLog log, IEnumerable<Func<bool>> predicates) 
        : this(owner, log,
            predicates.Select((p, i) => new InitializationNotificationCondition($"Condition {i}", p)),
            DefaultTimeOut)
    { }

    public InitializationNotificationSupport(object owner, IDtpLog log, InitializationNotificationCondition condition)
        : this(owner, log, new[] { condition }, DefaultTimeOut)
    { }

    // Preferred where a collection of target-typed conditions could also be read as predicates.
    [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public InitializationNotificationSupport(object owner,
        IDtpLog log,
        IEnumerable<InitializationNotificationCondition> conditions) : this(owner, log, conditions, DefaultTimeOut)
    { }

    public InitializationNotificationSupport(object owner,
        IDtpLog log,
        IEnumerable<InitializationNotificationCondition>? conditions,
        TimeSpan timeoutInterval) : base(log)
    {
        _owner = owner;
        _ownerName = _owner.GetType().Name;
        _log = log;
        // Null or empty conditions mean signaling always succeeds.
        if (conditions?.Any() == true)
        {
            // Stored as given, so a lazy sequence is re-enumerated, and its predicates re-run, on
            // every check.
            _conditions = conditions;
            _log.Verbose($"{LogHeader}Conditions: " +
                         $"{string.Join(", ", _conditions.Select(c => $"\"{c.Label}\""))}");
        }
        else
        {
            _conditions = Enumerable.Empty<InitializationNotificationCondition>();
            _log.Verbose($"{LogHeader}No condition.");
        }
        TimeoutInterval = timeoutInterval;

        AgentInstance.Current.RegisterForEvent("{0C8444C4-22DF-4C24-86DE-0198B828DEEF}", OnPowerBroadcast);

        // This takes the semaphore's single slot, so waiters block until SignalIfConditionsMet
        // releases it. A second release would exceed the maximum count of 1 and throw, which the
        // _signaled flag prevents.
        _startLock.Wait();
    }

    public TimeSpan TimeoutInterval { get; private init; }

    /// <inheritdoc cref="IInitializationNotificationSupport.InitializationStateNotification"/>
    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    public InitializationState CurrentState
    {
        get
        {
            lock (_stateSyncObject)
            {
                return _currentState;
            }
        }
        private set
        {
            lock (_stateSyncObject)
            {
                _currentState = value;
            }
        }
    }

    /// <summary>
    /// Read once, in the constructor: 300 seconds with a debugger attached, otherwise 10.
    /// </summary>
    private static TimeSpan DefaultTimeOut =>
        TimeSpan.FromSeconds(Debugger.IsAttached ? 300.0 : 10.0);

    /// <inheritdoc cref="IInitializationNotificationSupport.GetCurrentInitializationStateAsync"/>
    public ValueTask<InitializationState> GetCurrentInitializationStateAsync() => ValueTask.FromResult(CurrentState);

    /// <inheritdoc cref="IInitializationNotificationSupport.SignalInitialization"/>
    public void SignalInitialization()
    {
        // Serializes signaling so only the first successful call sets the state and releases
        // _startLock.
        lock (_signalSyncObject)
        {
            if (_signaled) return;

            try
            {
                // If a condition is unmet, nothing changes and _signaled stays false, so a later
                // call can try again.
                SignalIfConditionsMet();
            }
            catch (PluginNotReadyException e)
            {
                _log.Warning($"{LogHeader}Attempting to signal initialization has failed.")
                    .Debug(e,
                        $"{LogHeader}Attempting to signal initialization when the initialization conditions " +
                        "may not be an error at this point in the flow.");
                return;
            }
            catch (Exception fatal)
            {
                _log.Error($"{LogHeader}An exception occurred while signaling initialization")
                    .Debug(fatal);
                return;
            }
        }

        try
        {
            // Raised outside the lock so subscriber callbacks cannot hold up other signal calls.
            // Later calls return at the _signaled check, so subscribers are notified once.
            InitializationStateNotification.SafeInvokeAsync(_owner, new InitializationStateEventArgs(CurrentState));
        }
        catch (Exception e)
        {
            _log.Error($"{LogHeader}An unexpected exception occurred while notifying subscribers")
                .Debug(e);
        }
    }

    /// <summary>
    ///     Conditions are predicated that return <c>true</c> when a pre-determined set of conditions the plugin defines
    ///     have been met and it's ready to do heavy lifting and service the part of the SDK depending on it.
    /// </summary>
    private readonly IEnumerable<InitializationNotificationCondition> _conditions;

    private bool _signaled;

    void SignalIfConditionsMet()
    {
        // Evaluate all predicates (check if they're all true)
        EvaluateConditions();

        // If the predicates return true -- indicating their initialization conditions have been met then signal the initialization is complete
        _log.Verbose($"{LogHeader}{_ownerName} signaling initialization!");
        CurrentState = InitializationState.Initialized;
        _signaled = true;

        _startLock.Release();
    }

    void EvaluateConditions()
    {
        // Conditions are checked in order. The first unmet one throws, and the ones after it are
        // not evaluated.
        foreach (var (label, cond) in _conditions)
        {
            if (cond())
            {
                _log.Trace($"{LogHeader}Condition \"{label}\" has been met");
            }
            else
            {
                _log.Warning($"{LogHeader}Condition \"{label}\" has not been met yet");
                // The PluginNotReadyException is thrown here as a suggestion that the application should treat this as a "ready that's not really" exception.  If some particular condition has not been met, we treat this the same as if the plugin reports it is not ready.
                throw new PluginNotReadyException(
                    $"Cannot signal initialization before the initialization condition \"{label}\" is met");
            }
        }
    }

    /// <inheritdoc cref="IInitializationNotificationSupport.InitializationConditionsMet"/>
    public bool InitializationConditionsMet() => _conditions.All(c => c.Predicate());

    /// <inheritdoc cref="IInitializationNotificationSupport.WaitOnFastStartupAsync"/>
    public async Task WaitOnFastStartupAsync(CancellationToken ct)
    {
        // This is a gate, not a hold: the lock is taken and released at once, so callers pass only
        // when no resume window is holding it.
        var acquired = false;
        try
        {
            await _fastStartupLock.WaitAsync(ct).ConfigureAwait(false);
            acquired = true;
        }
        catch (Exception exception)
        {
            // Cancellation or any other failure is logged and swallowed, so callers continue as if
            // the window had passed.
            _log.Warning($"{LogHeader}Failed to wait on resume suspend: {exception}");
        }
        finally
        {
            if (acquired)
                _fastStartupLock.Release();
        }
    }

    /// <inheritdoc cref="IInitializationNotificationSupport.WaitForStartAsync"/>
    public async Task WaitForStartAsync(CancellationToken ct)
    {
        await WaitOnFastStartupAsync(ct).ConfigureAwait(false);

        // Fast path. Nothing in this class moves the state back from Initialized.
        if (CurrentState == InitializationState.Initialized)
            return;

        // Each waiter borrows the single slot freed by signaling and returns it on dispose, so
        // waiters pass one at a time.
        using var _ = await _startLock.DisposableWaitAsync(TimeoutInterval, ct).ConfigureAwait(false);
        if (CurrentState != InitializationState.Initialized)
            throw new PluginNotReadyException($"The {_ownerName} plugin was not properly initialized");
    }

    /// <inheritdoc cref="IInitializationNotificationSupport.WaitUntilStartedAsync"/>
    public async Task WaitUntilStartedAsync(CancellationToken ct)
    {
        await WaitOnFastStartupAsync(ct).ConfigureAwait(false);

        if (CurrentState == InitializationState.Initialized)
            return;

        // There is no time limit here; only ct ends the wait.
        using var _ = await _startLock.DisposableWaitAsync(Timeout.InfiniteTimeSpan, ct).ConfigureAwait(false);
        if (CurrentState != InitializationState.Initialized)
            throw new PluginNotReadyException($"The {_ownerName} plugin was not properly initialized");
    }

    /// <inheritdoc cref="IInitializationNotificationSupport.WaitForStart"/>
    public void WaitForStart(CancellationToken ct) =>
        WaitForStartAsync(ct).Wait(ct);

    private void OnPowerBroadcast(object? sender, EventManagerArgs e)
    {
        var powerEvent = e as PowerBroadcastEventArgs;

        switch (powerEvent!.Status)
        {
            case PowerBroadcastStatusChange.ResumeSuspend:
            case PowerBroadcastStatusChange.ResumeAutomatic:
                {
                    // Update the due time for the fast startup.  Ideally, this would replace any existing task.  If we
                    // can find a way to achieve this it would be better.  As it currently stands, this can cause multiple
                    // tasks to be created even in the middle of a wait, which is not ideal but should result in a particularly
                    // low performance degradation.
                    lock (_dueTimeSyncObject)
                    {
                        // Each resume moves the due time to 30 seconds from now, which extends any
                        // window still running.
                        _fastStartupWaitDueTime = DateTime.Now + _fastStartupWaitTime;
                    }
                    // Each resume starts its own task. The task holding _fastStartupLock keeps it
                    // until the latest due time, and later tasks queue behind it and usually find
                    // that time already passed.
                    _ = Task.Run(async () =>
                    {
                        try
                        {
                            await _fastStartupLock.WaitAsync().ConfigureAwait(false);
                            // Make scoped variables for the suspend event timing so it's easier to read.
                            DateTime dueTime;
                            lock (_dueTimeSyncObject)
                            {
                                dueTime = _fastStartupWaitDueTime;
                            }
                            DateTime now = DateTime.Now;
                            // The due time is reread after each delay, so a second resume extends
                            // the hold. For example, a resume at 0s sets 30s and another at 20s
                            // sets 50s, so the task sleeps 30s and then 20s more.
                            while (now < dueTime)
                            {
                                await Task.Delay(dueTime - now).ConfigureAwait(false);
                                lock (_dueTimeSyncObject)
                                {
                                    dueTime = _fastStartupWaitDueTime;
                                }
                                now = DateTime.Now;
                            }
                        }
                        catch (Exception exception)
                        {
                            _log.Warning($"{LogHeader}Failed to handle a resume suspend event: {exception}");
                        }
                        finally
                        {
                            // Releasing in finally keeps the window from blocking callers forever
                            // if the loop throws.
                            _fastStartupLock.Release();
                        }
                    });
                }
                break;
        }
    }
}
