using System.Runtime.InteropServices;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Middleware;

namespace Torritix.ModelManagement.Framework.Sdk;

/// <summary>
///     An observer that invokes a callback when new results are available.
/// </summary>
/// <typeparam name="TOutput"> The type of the model outputs.</typeparam>
internal class AsyncActionObserver<TOutput> : IAsyncObserver<ModelOutput>, IDisposable
    where TOutput : class, IOutput
{
    /// <summary>
    /// The constructor overload sets exactly one of these two callbacks, and every handler tries
    /// the async one first.
    /// </summary>
    private readonly Func<StreamResult<TOutput>, Task>? _asyncCallback;
    private readonly Action<StreamResult<TOutput>>? _callback;

    /// <summary>
    /// A normal handle that keeps the callback delegate reachable until Dispose frees it.
    /// </summary>
    private readonly GCHandle _pin;

    /// <summary>
    ///     Initializes a new instance of the <see cref="AsyncActionObserver{TOutput}" /> class.
    /// </summary>
    /// <param name="callback"> The callback to invoke when new results are available.</param>
    public AsyncActionObserver(Func<StreamResult<TOutput>, Task> callback)
    {
        // Register a gc handle
        _asyncCallback = callback;

        _pin = GCHandle.Alloc(_asyncCallback);
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="AsyncActionObserver{TOutput}" /> class.
    /// </summary>
    /// <param name="callback"> The callback to invoke when new results are available.</param>
    public AsyncActionObserver(Action<StreamResult<TOutput>> callback)
    {
        _callback = callback;

        _pin = GCHandle.Alloc(_callback);
    }

    /// <inheritdoc />
    public void Dispose()
    {
        _pin.Free();
    }

    /// <inheritdoc />
    public async Task OnCompletedAsync()
    {
        if (_asyncCallback != null)
        {
            // Completion reaches the caller through the same callback, as a result with no output,
            // no error and IsDone set.
            await _asyncCallback(new StreamResult<TOutput>(default, null, IsDone: true));
        }
        else if (_callback != null)
        {
            _callback(new StreamResult<TOutput>(default, null, IsDone: true));
        }
        else
        {
            throw new InvalidOperationException("No callback was provided");
        }
    }

    /// <inheritdoc />
    public async Task OnErrorAsync(Exception error)
    {
        if (_asyncCallback != null)
        {
            // An error arrives as a result that carries the exception and no output, and IsDone is
            // not set here.
            await _asyncCallback(new StreamResult<TOutput>(default, error));
        }
        else if (_callback != null)
        {
            _callback(new StreamResult<TOutput>(default, error));
        }
        else
        {
            throw new InvalidOperationException("No callback was provided");
        }
    }

    /// <inheritdoc />
    public async Task OnNextAsync(ModelOutput value)
    {
        // The output is converted before either callback runs, so a failing conversion throws
        // without invoking the caller.
        var result = new StreamResult<TOutput>(value.ToOutput<TOutput>(), null);

        if (_asyncCallback is not null)
        {
            await _asyncCallback(result);
        }
        else
        {
            _callback!(result);
        }
    }
}
