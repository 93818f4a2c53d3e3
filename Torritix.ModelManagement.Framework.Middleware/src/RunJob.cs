using System.Runtime.ExceptionServices;
using Torritix.Client.Framework.Common;
using Torritix.ModelManagement.Framework.Interfaces;
using DotNext.Threading;
using StreamJsonRpc;

namespace Torritix.ModelManagement.Framework.Middleware;

/// <summary>
/// Represents a job that runs a model.
/// </summary>
public class RunJob: Job, IRunJob
{
    /// <summary>
    /// Starts unset, so a waiter blocks until OnCompletedAsync signals. As an auto-reset event, one
    /// Set releases only one waiter, so a second caller of WaitForCompletionAsync can stay blocked.
    /// </summary>
    readonly AsyncAutoResetEvent _completed = new(initialState: false);

    private ExceptionDispatchInfo? _exception = null;
    private ModelOutput? _output = null;

    private RunJob(
        JobDetails jobDetails,
        ModelInput input,
        ILog? log = null,
        CancellationToken cancellationToken = default)
        : base(jobDetails, input, log, cancellationToken)
    {
    }

    /// <summary>
    /// Creates a new <see cref="RunJob" /> instance.
    /// </summary>
    /// <param name="jobDetails">
    /// The details of the job, which should be shared between it and the model runtime. This dictates things like the job ID, model instance
    /// ID, RPC communication port, etc.
    /// </param>
    /// <param name="input">
    /// <see cref="ModelInput" /> consisting of the model inputs themselves, as well as the constraints to run the model with.
    /// </param>
    /// <param name="log">
    /// Optional log that the job manager will use for tracing. If null, it is ignored.
    /// </param>
    /// <param name="cancellationToken">
    /// Optional cancellation token to stop the job. If null, the job will not be cancellable. If
    /// cancellation requested, the job will be terminated.
    /// </param>
    /// <returns>
    /// A new <see cref="RunJob" /> instance.
    /// </returns>
    public static RunJob CreateJob(
        JobDetails jobDetails,
        ModelInput input,
        ILog? log = null,
        CancellationToken cancellationToken = default) =>
        new(jobDetails, input, log, cancellationToken);

    /// <summary>
    /// Creates a new <see cref="RunJob" /> instance from a specific input type.
    /// </summary>
    /// <param name="jobDetails">
    /// The details of the job, which should be shared between it and the model runtime. This dictates things like the job ID, model instance
    /// ID, RPC communication port, etc.
    /// </param>
    /// <param name="input">
    /// Inputs to use with the model
    /// </param>
    /// <param name="log">
    /// Optional log that the job manager will use for tracing. If null, it is ignored.
    /// </param>
    /// <param name="cancellationToken">
    /// Optional cancellation token to stop the job. If null, the job will not be cancellable. If
    /// cancellation requested, the job will be terminated.
    /// </param>
    /// <returns>
    /// A new <see cref="RunJob" /> instance.
    /// </returns>
    public static RunJob CreateJob<T>(
        JobDetails jobDetails,
        T input,
        ILog? log = null,
        CancellationToken cancellationToken = default)
        where T : class, IInput =>
        new(jobDetails, ModelInput.FromInput(input), log, cancellationToken);

    /// <inheritdoc />
    public override async ValueTask OnCompletedAsync()
    {
        // Sets the signal only. Whether waiters see the output or the error depends on
        // OnSuccessAsync or OnErrorAsync having stored it before this runs.
        try
        {
            _completed.Set();
            await ValueTask.CompletedTask;
        }
        catch (RemoteMethodNotFoundException)
        {
            Log?.Trace("The remote method disconnected");
        }
        catch (Exception ex)
        {
            Log?.Error(ex, "An exception occurred while running OnCompletedAsync");
        }
    }

    /// <inheritdoc />
    public override async ValueTask OnErrorAsync(Exception ex)
    {
        try
        {
            // Capturing keeps the original stack trace, so the rethrow in WaitForCompletionAsync
            // shows where the model failed.
            _exception = ExceptionDispatchInfo.Capture(ex);
            await ValueTask.CompletedTask;
        }
        catch (RemoteMethodNotFoundException)
        {
            Log?.Trace("The remote method disconnected");
        }
        catch (Exception innerEx)
        {
            Log?.Error(innerEx, "An exception occurred while running OnErrorAsync");
        }
    }

    /// <inheritdoc />
    public async ValueTask OnSuccessAsync(ModelOutput output)
    {
        try
        {
            _output = output;
            await ValueTask.CompletedTask;
        }
        catch (RemoteMethodNotFoundException)
        {
            Log?.Trace("The remote method disconnected");
        }
        catch (Exception ex)
        {
            Log?.Error(ex, "An exception occurred while running OnSuccessAsync");
        }
    }

    /// <summary>
    /// Waits for the job to complete.
    /// </summary>
    /// <param name="ct">
    /// Cancellation token to cancel wait operation, with a job timeout.
    /// </param>
    public async Task<ModelOutput> WaitForCompletionAsync(CancellationToken ct)
    {
        // After the wait, an error takes precedence over an output. If neither was stored before
        // completion was signalled, the caller gets InvalidOperationException.
        ct.ThrowIfCancellationRequested();
        await _completed.WaitAsync(ct);
        // Rethrows the captured exception with its original stack trace, so it surfaces to the
        // waiting caller as if thrown by the model.
        _exception?.Throw();
        return _output ?? throw new InvalidOperationException("The job completed before the output or error were set");
    }
}
