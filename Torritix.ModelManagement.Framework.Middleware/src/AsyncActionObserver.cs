/*
 * Turns a stream of ModelOutput notifications into StreamResult<TOutput> values passed to a single
 * caller-supplied callback, either awaitable or synchronous. Each constructor sets exactly one of
 * the two callback fields and pins that delegate with a GCHandle, which Dispose releases.
 * OnNextAsync converts each item to TOutput, OnCompletedAsync sends an empty result marked
 * completed, and OnErrorAsync sends the exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.Middleware
{
    internal class AsyncActionObserver<TOutput> : IAsyncObserver<ModelOutput>, IDisposable
              where TOutput : class, IOutput
    {
        /// <summary>
        /// Keeps the stored callback delegate reachable until Dispose frees the handle.
        /// </summary>
        private readonly GCHandle _pin;
        private readonly Func<StreamResult<TOutput>, Task>? _asyncCallback;
        private readonly Action<StreamResult<TOutput>>? _callback;

        public AsyncActionObserver(Func<StreamResult<TOutput>, Task> callback)
        {
            _asyncCallback = callback;
            _pin = GCHandle.Alloc(_asyncCallback);
        }

        public AsyncActionObserver(Action<StreamResult<TOutput>> callback)
        {
            _callback = callback;
            _pin = GCHandle.Alloc(_callback);
        }

        public void Dispose()
        {
            _pin.Free();
        }

        public async Task OnCompletedAsync() 
        {
            // The awaitable callback is checked first; only the constructor that takes it sets
            // this field.
            if (_asyncCallback is not null)
            {
                await _asyncCallback(new StreamResult<TOutput>(null, null, true));
                return;
            }
            if(_callback is not null)
            {
                _callback(new StreamResult<TOutput>(null, null, true));
                return;
            }
            
            throw new InvalidOperationException("No callback was provided");
        } 

        /// <summary>
        /// The error is reported with Completed false, so no final result is signalled for it.
        /// </summary>
        public async Task OnErrorAsync(Exception error) 
        {
            if (_asyncCallback is not null)
            {
                await _asyncCallback(new StreamResult<TOutput>(null, error, false));
                return;
            }
            if(_callback is not null)
            {
                _callback(new StreamResult<TOutput>(null, error, false));
                return;
            }
            
            throw new InvalidOperationException("No callback was provided");
        }

        public async Task OnNextAsync(ModelOutput value)
        {
#pragma warning disable CS8604 // Possible null reference argument.
            // ToOutput may yield null, which is passed on as the result's output.
            StreamResult<TOutput> result = new StreamResult<TOutput>(value.ToOutput<TOutput>(), null, false);
#pragma warning restore CS8604 // Possible null reference argument.
            // With no awaitable callback the synchronous one is assumed set, since each
            // constructor assigns one of them.
            if (_asyncCallback is null)
            {
                _callback!(result);
                return;
            }

            await _asyncCallback(result);
        }
    }
}
