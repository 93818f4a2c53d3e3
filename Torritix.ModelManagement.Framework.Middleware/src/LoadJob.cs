/*
 * Represents a load job that carries no model input and lets a caller wait for it to finish. The
 * job framework calls OnCompletedAsync, which sets an auto-reset event, or OnErrorAsync, which
 * records the failure. WaitForLoadAsync waits on that event and then rethrows any recorded failure
 * with its original stack trace.
 */
using System.Runtime.ExceptionServices;
using DotNext.Threading;
using Torritix.Client.Framework.Common;

namespace Torritix.ModelManagement.Framework.Middleware;

public class LoadJob : Job
{
    /// <summary>
    /// Auto-reset: one Set releases a single waiting WaitForLoadAsync call and then resets, so each
    /// completion wakes only one awaiter.
    /// </summary>
    private readonly AsyncAutoResetEvent _completed = new(false);
    private ExceptionDispatchInfo? _error;

    private LoadJob(JobDetails jobDetails, ILog? log = null, CancellationToken cancellationToken = default) :
        base(jobDetails, ModelInput.Empty(), log, cancellationToken)
    { }

    public static LoadJob CreateJob(JobDetails jobDetails, ILog? log = null, CancellationToken cancellationToken = default) =>
        new(jobDetails, log, cancellationToken);

    public override async ValueTask OnCompletedAsync()
    {
        try
        {
            _completed.Set();

            await ValueTask.CompletedTask;
        }
        catch (StreamJsonRpc.RemoteMethodNotFoundException)
        {
            Log?.Trace("The remote method disconnected");
        }
        catch (Exception ex)
        {
            Log?.Error(ex, "An exception occurred while running OnCompletedAsync");
        }
    }

    public override async ValueTask OnErrorAsync(Exception ex)
    {
        try
        {
            // The exception is captured rather than thrown so that it surfaces later in
            // WaitForLoadAsync with its original stack trace intact.
            _error = ExceptionDispatchInfo.Capture(ex);

            await ValueTask.CompletedTask;
        }
        catch (StreamJsonRpc.RemoteMethodNotFoundException)
        {
            Log?.Trace("The remote method disconnected");
        }
        catch (Exception exe)
        {
            Log?.Error(exe, "An exception occurred while running OnCompletedAsync");
        }
    }

    public async Task WaitForLoadAsync(CancellationToken ct)
    {
        try
        {
            await _completed.WaitAsync(ct);
            // The error is checked only after the event has been set. A
            // RemoteMethodNotFoundException is logged and the method returns normally, while any
            // other exception is logged and rethrown.
            _error?.Throw();
        }
        catch (StreamJsonRpc.RemoteMethodNotFoundException)
        {
            Log?.Trace("The remote method disconnected");
        }
        catch (Exception ex)
        {
            Log?.Error(ex, "An exception occurred while running OnCompletedAsync");
            throw;
        }
    }
}
