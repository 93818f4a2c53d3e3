using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using StreamJsonRpc;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// A job that typically a model will process in a streaming manner (i.e. output one element at a time, async).
    /// </summary>
    /// <remarks>
    /// <para>For the OnNext, if the model is enumerating quickly, you can asynchronously process the item while
    /// allowing for other items to be sent.</para>
    /// <para>To allow for you to quicky release the handlers you can cache the output of <see cref="ModelOutput"/>
    /// and post process after the call has completed - just keep in mind the life time of the underling data (i.e.,
    /// so you won't be able to re-run the IEnumerator once you've finished).</para>
    /// </remarks>
    [RpcMarshalable(CallScopedLifetime = true, IsOptional = true)]
    public interface IStreamJob : IJob, IDisposable
    {
        /// <summary>
        /// Informs the job that an item is ready.  
        /// </summary>
        /// <param name="output">The <see cref="ModelOutput"/> that should be output.</param>
        /// <returns>A <see cref="ValueTask"/> that completes after the request is send.</returns> 
        ValueTask OnNextAsync (ModelOutput output);
    }
}
