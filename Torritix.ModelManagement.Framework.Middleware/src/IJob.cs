using StreamJsonRpc;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary> 
    /// The base interface for a job. A job is a container for a running model - that is it contains registered
    /// constraints and the nessessary state that the Model (i.e. the code that runs within a plugin etc.,) will
    /// use to process. 
    /// </summary>
    [RpcMarshalable(CallScopedLifetime = true)]
    [RpcMarshalableOptionalInterface(1, typeof(IRunJob))]
    [RpcMarshalableOptionalInterface(2, typeof(IStreamJob))]
    public interface IJob : IDisposable
    {
        /// <summary>
        /// Details about the job (i.e. the job's ID and type and other core attributes)
        /// 
        /// NOTE: the GetModelInput/Output pair must be used to ensure you access the underling data provided by
        /// the in/out streams. The implementation of JSON-RPC will not guarantee you ordered events when inputs
        /// can be anything.
        /// </summary>
        /// <param name="ct">A cancellation token that can be used to cancel the request.</param>
        /// <returns>Returns the JobDetails of the job as a <see cref="ValueTask{JobDetails}"/></returns>
        ValueTask<JobDetails> GetJobDetailsAsync (CancellationToken ct);

        /// <summary>
        /// Gets the raw model input. 
        /// 
        /// NOTE: the GetModelInput/Output pair must be used to ensure you access the underling data provided by
        /// the in/out streams. The implementation of JSON-RPC will not guarantee you ordered events when inputs
        /// can be anything.
        /// </summary>
        /// <param name="ct">A cancellation token that can be used to cancel the request.</param>
        /// <returns>Returns a <see cref="ValueTask{ModelInput}"/> that when awaited returns a ModeInput instance.</returns>
        ValueTask<ModelInput> GetModelInputAsync (CancellationToken ct);

        /// <summary>
        /// Used to respond if the job results in a failure (i.e. inputs are invalid or processing fails). 
        /// </summary>
        /// <param name="ex">The exception that caused the failure.</param>
        /// <returns>A <see cref="ValueTask"/> that completes after the request is send.</returns> 
        ValueTask OnErrorAsync (Exception ex);

        /// <summary>
        /// Used to complete the OnNextAsync of an asynchronous job and signal successful completion of the job.
        /// </summary>
        /// <returns>A <see cref="ValueTask"/> that completes after the request is send.</returns>
        ValueTask OnCompletedAsync (); 
    }
}
