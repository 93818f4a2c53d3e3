using System.Reflection;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <summary>
/// Handles events related to plugins.
/// </summary>
/// <remarks>
/// This class derives from <see cref="DispatchProxy" />.
/// DispatchProxy provides support for creating object instances at runtime that can be used to intercept method invocation on the object.
/// This makes the class a lightweight method interceptor which uses runtime code generation to produce strongly typed method interceptors.
/// </remarks>
public class PluginProxy : DispatchProxy, IFrameworkPluginConditionNotification
{
    /// <summary>
    /// Poll period in milliseconds. Each wait checks its condition once at once, then about once
    /// per interval until it holds or its timeout ends.
    /// </summary>
    private const int ConditionCheckInterval = 1000;

    /// <summary>
    /// Lets one initializer run at a time. With the _initialized check before and after the wait,
    /// the Create task and PluginsStarted events discover the plugin only once after a success.
    /// </summary>
    private readonly SemaphoreSlim _initializationSemaphore = new(1);
    private readonly CancellationTokenSource _cancellationTokenSource = new();

    private Type _pluginType;
    private IAgent _agent;
    private IFrameworkPlugin _service;
    private PluginCondition _serviceState;
    private bool _remoteInitialized;
    private ILog _log;
    private bool _initialized;
    private IFrameworkPluginConditionNotification _condition;
    private bool _disposed;

    private TimeSpan _initializationTimeout = Timeout.InfiniteTimeSpan;
    private TimeSpan _availabilityTimeout = Timeout.InfiniteTimeSpan;

    /// <summary>
    /// Occurs when the condition of this plugin changes.
    /// </summary>
    public virtual event EventHandler PluginConditionChangeHandler;

    /// <summary>
    /// Gets or sets the maximum time for the remote service to finish initialization once it is available.
    /// </summary>
    /// <remarks>
    /// This controls the maximum amount of time the PluginProxy will wait for the remote service to finish initialization.
    /// This property is used only if the remote service supports initialization notification.
    /// If set to <see cref="Timeout.InfiniteTimeSpan"/>, the proxy will wait indefinitely.
    /// </remarks>
    public TimeSpan InitializationTimeout
    {
        get => _initializationTimeout;
        set
        {
            // Timeout.InfiniteTimeSpan is -1 ms, so the accepted values are -1 ms and 0 to
            // int.MaxValue ms (about 24.8 days), which is what CancelAfter accepts.
            if ((value < Timeout.InfiniteTimeSpan) || (value.TotalMilliseconds > int.MaxValue))
            {
                throw new ArgumentOutOfRangeException(nameof(InitializationTimeout), "Value must be between Timeout.InfiniteTimeSpan and Int32.MaxValue");
            }
            _initializationTimeout = value;
        }
    }

    /// <summary>
    /// Gets or sets the maximum time for the remote service to become available.
    /// </summary>
    /// <remarks>
    /// This controls the maximum amount of time the PluginProxy will wait for the remote service to become available after it has discovered the service.
    /// If set to <see cref="Timeout.InfiniteTimeSpan"/>, the proxy will wait indefinitely.
    /// </remarks>
    public TimeSpan AvailabilityTimeout
    {
        get => _availabilityTimeout;
        set
        {
            if ((value < Timeout.InfiniteTimeSpan) || (value.TotalMilliseconds > int.MaxValue))
            {
                throw new ArgumentOutOfRangeException(nameof(AvailabilityTimeout), "Value must be between Timeout.InfiniteTimeSpan and Int32.MaxValue");
            }
            _availabilityTimeout = value;
        }
    }

    private string LogPrefix => "PluginProxy<" + _pluginType.FullName + "> ";

    /// <summary>
    /// Creates a new plugin proxy for a given plugin type.
    /// </summary>
    /// <param name="agent">The agent.</param>
    /// <typeparam name="TService">The type of the plugin.</typeparam>
    /// <returns>The plugin proxy.</returns>
    /// <exception cref="ArgumentNullException">The agent is null</exception>
    public static TService Create<TService>(IAgent agent)
    {
        // The cast selects the ILog overload, and a null log makes that overload create a logger
        // from the agent.
        return Create<TService>(agent, (ILog)null);
    }

    /// <summary>
    /// Creates a new plugin proxy for a given plugin type.
    /// </summary>
    /// <param name="agent">The agent.</param>
    /// <param name="dtpLog">A logger implementation.</param>
    /// <typeparam name="TService">The type of the plugin.</typeparam>
    /// <returns>The plugin proxy.</returns>
    /// <exception cref="ArgumentNullException">The agent is null</exception>
    public static TService Create<TService>(IAgent agent, IDtpLog dtpLog)
    {
        // dtpLog must not be null, because its DcfLog is read here.
        return Create<TService>(agent, dtpLog.DcfLog);
    }

    /// <summary>
    /// Creates a new plugin proxy for a given plugin type.
    /// </summary>
    /// <param name="agent">The agent.</param>
    /// <param name="log">A logger implementation.</param>
    /// <typeparam name="TService">The type of the plugin.</typeparam>
    /// <returns>The plugin proxy.</returns>
    /// <exception cref="ArgumentNullException">The agent is null</exception>
    public static TService Create<TService>(IAgent agent, ILog log)
    {
        // The generated type implements TService and derives from PluginProxy, so this cast always
        // succeeds. Every call on the returned TService goes to Invoke.
        var proxy = Create<TService, PluginProxy>();
        var methodProxy = proxy as PluginProxy;
        methodProxy._log = log ?? agent.CreateLogger("PluginProxy", methodProxy.GetType());
        methodProxy._pluginType = typeof(TService);
        methodProxy._agent = agent;
        // Subscribed before discovery starts, so a matching plugin that starts later triggers
        // another InitializeAsync. Dispose removes this handler.
        methodProxy._agent.PluginManager.PluginsStarted += methodProxy.PluginManager_PluginsStarted;

        // Create returns without waiting. Calls made before discovery finishes wait for _service
        // in ValidateAsync.
        _ = Task.Run(async () =>
        {
            try
            {
                await methodProxy.InitializeAsync(methodProxy._cancellationTokenSource.Token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                methodProxy._log.Error(ex, null);
            }
        });

        return proxy;
    }

    private async void PluginManager_PluginsStarted(object sender, PluginsStartedEventArgs e)
    {
        // Only start events with a changed plugin that is assignable to the proxied type cause a
        // new discovery attempt.
        if ((e is null) || (!e.ChangedPlugins.Any(plugin => _pluginType.IsAssignableFrom(plugin.GetType()))))
        {
            return;
        }

        try
        {
            await InitializeAsync(_cancellationTokenSource.Token).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            _log.Error(ex, null);
        }
    }

    private async void ConditionPluginConditionChangeHandler(object sender, EventArgs e)
    {
        try
        {
            // Refreshes the state that ValidateAsync checks and raises this proxy's own event. It
            // then clears _remoteInitialized, so the next call checks remote initialization again.
            _serviceState = await _condition.CurrentConditionAsync().ConfigureAwait(false);
            OnPluginConditionChangeHandler(e);
            _remoteInitialized = false;
        }
        catch (Exception ex)
        {
            _log.Error(ex, null);
        }
    }

    private async Task InitializeAsync(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();

        // Fast path without the semaphore. It is repeated after the wait because another caller
        // may have finished in the meantime.
        if (_initialized)
        {
            return;
        }

        await _initializationSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            if (_initialized)
            {
                return;
            }

            var service = await _agent.PluginManager.FindPluginByTypeAsync(_pluginType, PluginResolution.ActiveOnly).ConfigureAwait(false);
            _service = service;
            // A null result leaves _initialized false, so a later matching PluginsStarted event
            // tries discovery again.
            if (_service is null)
            {
                _log.Info(LogPrefix + "No plugin of type '" + _pluginType.Name + "' was found by the PluginManager.");
                return;
            }

            // A plugin without condition notification is treated as always running. Only a
            // notifying plugin can leave the running state and make calls wait.
            var conditionalPlugin = _service as IFrameworkPluginConditionNotification;
            if (conditionalPlugin != null)
            {
                _condition = conditionalPlugin;
                _condition.PluginConditionChangeHandler += ConditionPluginConditionChangeHandler;

                var initialCondition = await _condition.CurrentConditionAsync().ConfigureAwait(false);
                _serviceState = initialCondition;
            }
            else
            {
                _log.Info(
                     $"{LogPrefix}The service '{_service.GetType().Name}' of type '{_pluginType.Name}' does not implement 'IFrameworkPluginConditionNotification'.");
                _serviceState = new PluginRunningCondition();
            }

            // Set only after _service and _serviceState are assigned, so the fast path never skips
            // a half-finished discovery.
            _initialized = true;
        }
        finally
        {
            try
            {
                _initializationSemaphore.Release();
            }
            catch (ObjectDisposedException)
            {
                // Dispose may have run while this initializer was still in progress.
            }
        }
    }

    /// <summary>
    /// Dispose the current instance.
    /// </summary>
    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        if (_agent != null)
        {
            _agent.PluginManager.PluginsStarted -= PluginManager_PluginsStarted;
        }

        if (_condition != null)
        {
            _condition.PluginConditionChangeHandler -= ConditionPluginConditionChangeHandler;
        }

        _cancellationTokenSource.Cancel();
        _initializationSemaphore.Dispose();
        _cancellationTokenSource.Dispose();
        _disposed = true;
    }

    /// <summary>
    /// Checks if the plugin is ready to start handling requests.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>True if the plugin is ready, false otherwise.</returns>
    public bool IsReady(CancellationToken cancellationToken = default)
    {
        // Blocks the calling thread. Each gate in ValidateAsync has its own timeout, so with 5 s
        // on both timeouts this can take up to about 15 s.
        return IsReadyAsync(cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Checks if the plugin is ready to start handling requests.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>True if the plugin is ready, false otherwise.</returns>
    public async Task<bool> IsReadyAsync(CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();
        using var linkedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_cancellationTokenSource.Token, cancellationToken);
        // A cancellation inside a wait becomes false and not an exception. WaitForConditionAsync
        // turns it into false, and ValidateAsync then throws PluginProxyException. Only a token
        // that is already cancelled throws.
        try
        {
            await ValidateAsync(linkedCancellationTokenSource.Token).ConfigureAwait(false);
            return true;
        }
        catch (PluginProxyException)
        {
            return false;
        }
    }

    /// <summary>
    /// Retrieves the current condition of the plugin.
    /// </summary>
    /// <returns>The condition.</returns>
    public virtual async Task<PluginCondition> CurrentConditionAsync()
    {
        // Waits up to InitializationTimeout for discovery only, not for the running state.
        if (!await WaitForConditionAsync(InitializationTimeout, () => _service != null, _cancellationTokenSource.Token).ConfigureAwait(false))
        {
            throw new PluginProxyException("Service not initialized for type " + _pluginType.Name + ".");
        }

        if (_condition != null)
        {
            return await _condition.CurrentConditionAsync().ConfigureAwait(false);
        }
        return new PluginRunningCondition();
    }

    /// <summary>
    /// Handles invoke calls on the service proxy.
    /// </summary>
    /// <param name="targetMethod">The method.</param>
    /// <param name="args">The arguments.</param>
    /// <returns>The result of the method.</returns>
    protected override object Invoke(MethodInfo targetMethod, object[] args)
    {
        // The last CancellationToken among the arguments, if any, can also end the wait. With null
        // or no such argument, only the proxy's own token applies.
        var methodCancellationToken = args?.OfType<CancellationToken>().LastOrDefault() ?? default;
        using var linkedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_cancellationTokenSource.Token, methodCancellationToken);
        // Blocks before the target runs, even when the target method returns a Task.
        ValidateAsync(linkedCancellationTokenSource.Token).ConfigureAwait(false).GetAwaiter().GetResult();
        try
        {
            return targetMethod.Invoke(_service, args);
        }
        catch (TargetInvocationException exception)
        {
            // Rethrows the plugin's own exception, so callers see it instead of the reflection
            // wrapper.
            throw exception.InnerException ?? exception;
        }
    }

    /// <summary>
    /// Handles the change event.
    /// </summary>
    /// <param name="e">The event args.</param>
    protected void OnPluginConditionChangeHandler(EventArgs e)
    {
        PluginConditionChangeHandler?.Invoke(this, e);
    }

    /// <summary>
    /// Gates in order: discovered, running, then remotely initialized. Each gate waits separately,
    /// so the total wait can reach the sum of the timeouts.
    /// </summary>
    private async Task ValidateAsync(CancellationToken cancellationToken)
    {
        if (_service == null)
        {
            _log.Info(LogPrefix + "Waiting for service initialization.");
            if (!await WaitForConditionAsync(InitializationTimeout, () => _service != null, cancellationToken).ConfigureAwait(false))
            {
                throw new PluginProxyException("Service not initialized for type " + _pluginType.Name + ".");
            }
            _log.Info(LogPrefix + "Service initialized.");
        }

        if (_serviceState is not PluginRunningCondition)
        {
            _log.Info(LogPrefix + "Waiting for service to become available.");
            if (!await WaitForConditionAsync(AvailabilityTimeout, () => _serviceState is PluginRunningCondition, cancellationToken).ConfigureAwait(false))
            {
                throw new PluginProxyException("Service not available for type " + _pluginType.Name + ".");
            }
            _log.Info(LogPrefix + "Service is available.");
        }

        // The remote state is checked once and cached in _remoteInitialized until the next
        // condition change clears it.
        if ((_service is IInitializationNotificationSupport) && !_remoteInitialized)
        {
            _log.Info(LogPrefix + "Waiting for remote initialization.");
            if (!await WaitForConditionAsync(AvailabilityTimeout, RemoteInitializationAsync, cancellationToken).ConfigureAwait(false))
            {
                throw new PluginProxyException("The remote service has not finished initialization within the allotted time. " + $"Plugin type: {_pluginType.Name}.");
            }
            _remoteInitialized = true;
            _log.Info(LogPrefix + "Remote initialization completed.");
        }
    }

    private async Task<bool> RemoteInitializationAsync(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        try
        {
            // Any failure while querying counts as not initialized, so polling goes on until the
            // timeout.
            return await ((IInitializationNotificationSupport)_service).GetCurrentInitializationStateAsync().ConfigureAwait(false) == InitializationState.Initialized;
        }
        catch (Exception exception)
        {
            _log.Error(exception, LogPrefix + "Failed to verify remote initialization support status.");
            return false;
        }
    }

    private async Task<bool> WaitForConditionAsync(TimeSpan timeout, Func<bool> condition, CancellationToken cancellationToken)
    {
        return await WaitForConditionAsync(timeout, async ct =>
        {
            // A cancelled token stops the check even if the condition already holds.
            ct.ThrowIfCancellationRequested();
            return await Task.FromResult(condition()).ConfigureAwait(false);
        }, cancellationToken).ConfigureAwait(false);
    }

    private async Task<bool> WaitForConditionAsync(TimeSpan timeout, Func<CancellationToken, Task<bool>> condition, CancellationToken ct)
    {
        try
        {
            using var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(ct);
            var timeoutToken = timeoutCts.Token;
            // -1 ms never fires, so only ct can end the loop. A zero timeout cancels at once, so
            // the first check throws and the result is false.
            timeoutCts.CancelAfter(timeout);

            // Checked before the loop, so a condition that already holds returns without a delay.
            if (await condition(timeoutToken).ConfigureAwait(false))
            {
                return true;
            }

            while (true)
            {
                timeoutToken.ThrowIfCancellationRequested();
                if (await condition(timeoutToken).ConfigureAwait(false))
                {
                    return true;
                }
                await Task.Delay(ConditionCheckInterval, timeoutToken).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException)
        {
            // Both the timeout and caller cancellation end here as false, and callers cannot tell
            // which one happened.
            return false;
        }
    }
}
