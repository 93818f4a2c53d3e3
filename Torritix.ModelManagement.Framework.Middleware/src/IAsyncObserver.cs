using StreamJsonRpc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// Represents an observer that can be marshalled using JSON-RPC. The asynchronous nature of this interface is
    /// meant to allow implementors to synchronize the inbound events. Inbound items should be processed in the order
    /// they are received and a one at a time (i.e. using a Semaphore) (although, it is possible to pipeline the 
    /// events and send the acknowledgement commands faster, ideally, in the IAsyncObserver's OnNextAsync method, you
    /// wait for that item to be processed before returning).
    /// 
    /// The source (i.e the JSON-RPC client) is generally responsible for not sending any more events after an
    /// OnCompletedAsync or OnErrorAsync has been called (or before Dispose is called).
    /// 
    /// Implementors should not bother with a finalizer - but should implement the Dispose pattern and should clean up
    /// any resources in Dispose (i.e. remote cancel to the source of the events).
    /// 
    /// Instances of this interface should be kept alive while the IAsyncEnumerable feeding it events is being
    /// enumerated and in the case of root operations - for the entire lifetime of the async task being executed.
    /// 
    /// While this isn't an IAsyncEnumerable, the calling semantics of this interface should mimic IAsyncEnumerable
    /// and will, in some cases, be provided to implementations of IAsyncEnumerable. This is done to keep this interface
    /// simple since its not fully IObservable compliant, but simple for remoting.
    /// </summary>
    /// <typeparam name="T">The type of items being sent to the observer</typeparam>
    [RpcMarshalable]
    public interface IAsyncObserver<T> : IDisposable
    {
        /// <summary>
        /// Notification that the current enumeration has completed. Implementors should not dispose this interface
        /// either before or after returning from this method, that is handled by the external code invoking this 
        /// method.
        /// </summary>
        /// <returns>Returns a task that completes after the notification of completion has been notified.</returns>
        Task OnCompletedAsync ();
        /// <summary>
        /// Notification that an error occurred while streaming items to the observer. Implementors should not dispose 
        /// this interface either before or after returning from this method, that is handled by the external code 
        /// invoking this method.
        /// </summary>
        /// <returns>Returns a task that completes after the notification of completion has been notified.</returns>
        Task OnErrorAsync (Exception error);
        /// <summary>
        /// Token within the current enumeration (i.e. stream) which represents the next item. Implementors should
        /// asynchronously process the next item and signal for more items to be provided as queuing resources allow
        /// (i.e. if the asynchronous source is producing tokens faster than it can be consumed).
        /// </summary>
        /// <param name="value">The next item in the stream</param>
        /// <returns>A task that will complete after the next has been notified. Note the Task should signal completion
        /// for an item as soon as possible, processing should take place asynchronously.</returns>
        Task OnNextAsync (T value);
    }
}
