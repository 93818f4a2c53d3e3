using StreamJsonRpc;
using System;
using System.Threading.Tasks;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// A job that typically a model will process in a non-streaming manner (i.e. all the output or an error at once).
    /// </summary>
    [RpcMarshalable(CallScopedLifetime = true, IsOptional = true)]
    public interface IRunJob : IJob, IDisposable
    {
        /// <summary>
        /// Used to respond if the job results in a success. 
        /// </summary>
        /// <param name="output">The result of the execution. If not provided, the result of calling job.Input must
        /// be set in the job.Output field.</param>
        /// <returns>A <see cref="ValueTask"/> that completes after the request is send.</returns> 
        ValueTask OnSuccessAsync (ModelOutput output);
    }
}
