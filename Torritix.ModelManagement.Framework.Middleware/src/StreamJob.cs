/*
 * Runs a model job whose outputs are pushed to an async observer as they arrive, and lets other
 * code wait until the stream ends. Each observer call is wrapped so that failures, including a
 * remote peer that has disconnected, are logged instead of thrown back into the job. Completion is
 * serialized by a semaphore, marked in a finally block, then signalled through an auto-reset event
 * that WaitForStreamCompletionAsync awaits.
 */
using Torritix.Client.Framework.Common;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Utilities;
using DotNext.Threading;
using StreamJsonRpc;

namespace Torritix.ModelManagement.Framework.Middleware;

public class StreamJob : Job, IStreamJob
{
    private readonly IAsyncObserver<ModelOutput> _callback;
    /// <summary>
    /// Allows one OnCompletedAsync at a time, so the _completed check and the observer call cannot
    /// interleave.
    /// </summary>
    private readonly SemaphoreSlim _completeSem = new SemaphoreSlim(1, 1);
    private bool _completed = false;
    private readonly AsyncAutoResetEvent _completedNotification = new(false);
    
    private StreamJob(JobDetails jobDetails, ModelInput input, IAsyncObserver<ModelOutput> callback, ILog? log = null, CancellationToken cancellationToken = default) 
        : base(jobDetails, input, log, cancellationToken)
    {
        _callback = callback;
    }

    public static StreamJob CreateJob(JobDetails jobDetails, ModelInput input,
        IAsyncObserver<ModelOutput> callback, ILog? log = null, CancellationToken cancellationToken = default)
    {
        return new StreamJob(jobDetails, input, callback, log, cancellationToken);
    }
    
    public static StreamJob CreateJob<T>(JobDetails jobDetails, T input,
        IAsyncObserver<ModelOutput> callback, ILog? log = null, CancellationToken cancellationToken = default)  where T : class, IInput
    {
        // Converts the typed input with ModelInput.FromInput; otherwise it is the same as the
        // untyped factory.
        return new StreamJob(jobDetails, ModelInput.FromInput(input), callback, log, cancellationToken);
    }
    
    public async ValueTask OnNextAsync(ModelOutput output)
    {
        try
        {
            await _callback.OnNextAsync(output);
        }
        catch (RemoteMethodNotFoundException) // The method has been probably disconnected
        {
            Log?.Trace("The remote method disconnected");
        }
        catch (Exception ex)
        {
           Log?.Error(ex, "An exception occurred while running OnNextAsync");
        }
    }

    public override async ValueTask OnErrorAsync(Exception ex)
    {
        try
        {
            await _callback.OnErrorAsync(ex);
        }
        catch (RemoteMethodNotFoundException) // The method has been probably disconnected
        {
            Log?.Trace("The remote method disconnected");
        }
        catch (Exception exception)
        {
           Log?.Error(exception, "An exception occurred while running OnErrorAsync");
        }
    }

    public override async ValueTask OnCompletedAsync()
    {
        try
        {
            // The lock waits on the job's own token. If that token is cancelled, the exception is
            // logged by the general catch, and the finally block still marks the job completed.
            using (await _completeSem.EnterAsync(CancellationToken))
            {
                // A second completion throws here, but the throw is caught and logged below, so
                // callers see no exception.
                if (_completed)
                    throw new InvalidOperationException("This job has already been completed");

                await _callback.OnCompletedAsync();
            }
        }
        catch (RemoteMethodNotFoundException) // The method has been probably disconnected
        {
            Log?.Trace("The remote method disconnected");
        }
        catch (Exception ex)
        {
            Log?.Error(ex, "An exception occurred while running OnCompletedAsync");
        }
        finally
        {
            // Runs even when the observer call failed, so any later completion attempt is
            // rejected.
            _completed = true;
            _completedNotification.Set();
        }
    }
    
    public async ValueTask WaitForStreamCompletionAsync(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        // The event is auto-reset. A signal set before anyone waits is kept for the first waiter,
        // so a wait after completion returns at once, and each signal releases only one waiter.
        await _completedNotification.WaitAsync(ct);
    }
}
