/*
 * Runs a caller-supplied action once, when Dispose is called or otherwise from the finalizer,
 * optionally passing a stored state object. CallAction is the shared path: it skips work after the
 * first run, passes any exception to the optional log's Debug instead of rethrowing, and clears
 * the delegates. Disable drops the delegates so a later disposal runs nothing.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Sdk.Common;

/// <summary>
/// A minimal pass-through implementation of IDisposable.
/// </summary>
public class Disposable : IDisposable
{
    private Action? _onDisposal;
    private readonly IDtpLog? _log;
    private bool _disposed;
    private Action<object?>? _onDisposalState;
    private readonly object? _state;
    private readonly bool _useState;

    public Disposable(Action onDisposal)
    {
        _onDisposal = onDisposal;
    }

    /// <summary>
    /// A null state is rejected; _useState decides which delegate CallAction invokes.
    /// </summary>
    public Disposable(Action<object?> onDisposal, object state)
    {
        ArgumentNullException.ThrowIfNull(state);
        _onDisposalState = onDisposal;
        _state = state;
        _useState = true;
    }

    public Disposable(Action onExit, IDtpLog log) : this(onExit)
    {
        _log = log;
    }

    public Disposable(Action<object?> onDisposal, object state, IDtpLog log) : this(onDisposal, state)
    {
        _log = log;
    }

    ~Disposable()
    {
        CallAction();
    }

    private void CallAction()
    {
        if (_disposed)
        {
            return;
        }

        try
        {
            if (_useState)
            {
                _onDisposalState?.Invoke(_state);
            }
            else
            {
                _onDisposal?.Invoke();
            }
        }
        catch (Exception e)
        {
            _log?.Debug(e);
        }
        finally
        {
            // Clearing in finally releases the delegates even when the action threw.
            _onDisposal = null;
            _onDisposalState = null;
        }
        _disposed = true;
    }

    /// <summary>
    /// Drops the action, so disposal runs nothing (the caller keeps what it would have released).
    /// </summary>
    public void Disable()
    {
        _onDisposal = null;
        _onDisposalState = null;
    }

    public void Dispose()
    {
        CallAction();
        // After a manual dispose the finalizer is suppressed, since the action has already run.
        GC.SuppressFinalize(this);
    }
}
