using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.SystemNotification
{
    /// <summary>
    /// listeners that receive events from events provider
    /// </summary>
    internal class EventListener : BaseClient, IEventListener
    {
        #region private fields

        private readonly Action<BaseEvent> _callbackInvoker;

        /// <summary>
        /// Shared between the provider's delivery thread (producer) and the Run/RunAsync thread
        /// (consumer); every access to it is made under a lock on the queue itself.
        /// </summary>
        private readonly Queue<BaseEvent> _eventQueue = new Queue<BaseEvent>();
        /// <summary>
        /// Capacity of one keeps wake-ups from piling up: it is released only when the queue goes
        /// from empty to non-empty, and one consume pass drains the whole queue.
        /// </summary>
        private readonly SemaphoreSlim _sem = new SemaphoreSlim(0, 1);
        /// <summary>
        /// Starts at zero, so until SetMaximumNumberOfCachedEvent is called every enqueue overflows
        /// and the queue is trimmed straight back to empty.
        /// </summary>
        private uint _maxQueueSize;
        private uint _eventDropCountInStraight = 0;
        /// <summary>
        /// Drop-log threshold grows 1, 10, 100, ... and is reset to 1 each time the consumer drains
        /// the queue.
        /// </summary>
        private uint _eventDropLogThreshold = 1;
        private TimeSpan _delayInterval = TimeSpan.Zero;

        private RunningContextProvider _contextProvider;

        #endregion private fields

        #region internal method

        internal EventListener(string cbName, object[] args, Action<BaseEvent> cbInvoker, IDtpLog log) : base(cbName, args, log)
        {
            _callbackInvoker = cbInvoker;

            TakeEvent = (e) =>
            {
                AddEventToQueue((BaseEvent)e);
            };

            // Entering a run context activates this listener and leaving it deactivates the
            // listener, so the provider is on only while Run or RunAsync is looping.
            _contextProvider = new RunningContextProvider(Activate, Deactivate);
        }

        public void Dispose()
        {
            // Stop blocks until the running loop has left, so OnDispose runs after deactivation;
            // OnDispose must be set before Dispose is called.
            Stop();
            OnDispose();
        }

        public Action OnDispose { private get; set; }

        #endregion internal method

        /// <summary>
        /// set max numbrer of cached event in the queue
        /// </summary>
        /// <param name="maxNumber"></param>
        /// <exception cref="ArgumentException"></exception>
        public void SetMaximumNumberOfCachedEvent(uint maxNumber)
        {
            // Zero is rejected because no event could ever be kept in the queue.
            if (maxNumber == 0)
            {
                throw new ArgumentException(nameof(maxNumber));
            }

            if (_maxQueueSize != maxNumber)
            {
                _log.Debug($"the user, whose callback is '{Key}', changes the queue size from {_maxQueueSize} to {maxNumber}");

                _maxQueueSize = maxNumber;
            }
        }

        /// <summary>
        /// Set a delay interval which is expected to pass for enqueuing arriving events
        /// </summary>
        /// <param name="delayInterval"></param>
        public void SetDelayInterval(TimeSpan delayInterval)
        {
            _delayInterval = delayInterval;
        }

        private void LogDropEvents()
        {
            _log.Error($"{_eventDropCountInStraight} event(s) for '{Key}' were dropped due to the cached events exceeding the maximumly allowed number ({_maxQueueSize})");
        }

        /// <summary>
        /// consume all cached events until none is left
        /// </summary>
        private void ConsumeQueuedEvents(CancellationToken ct)
        {
            BaseEvent[] events = null;

            lock (_eventQueue)
            {
                // Snapshot and clear under the lock, then invoke the callbacks outside it, so a
                // slow callback never blocks producers.
                events = _eventQueue.ToArray();
                _eventQueue.Clear();

                //log for this listener in case some events has been dropped
                if (_eventDropCountInStraight > 0)
                {
                    LogDropEvents();

                    _eventDropCountInStraight = 0;
                }

                // Drop logging is throttled again only while the consumer falls behind; a drain
                // resets the throttle.
                _eventDropLogThreshold = 1;
            }

            foreach (var e in events)
            {
                // Cancellation stops delivery partway through; the events still left in the
                // snapshot are discarded.
                if (ct.IsCancellationRequested)
                {
                    break;
                }

                try
                {
                    //update the delivery time
                    e.DeliveryTime = DateTime.UtcNow;

                    //invoking user's callback
                    _callbackInvoker(e);
                }
                catch (Exception ex)
                {
                    _log.Error("failure on invoking user's callback")
                         .Debug(ex, $"from {Key}");

                    //keep processing the rest events
                }
            }
        }

        /// <summary>
        /// Run the listener loop asynchronously until it is stopped
        /// </summary>
        /// <returns></returns>
        public async Task RunAsync()
        {
            // Get enters the context and throws InvalidOperationException if Run or RunAsync is
            // already running on this listener.
            var context = _contextProvider.Get();

            using (context)
            {
                // Each wake-up drains everything queued, so one semaphore release can cover many
                // events.
                while (!context
                    .CancellationToken
                    .IsCancellationRequested)
                {
                    try
                    {
                        //waiting
                        await _sem.WaitAsync(context.CancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        // Returning here still disposes the context, which deactivates the
                        // provider and signals a waiting Stop.
                        return;
                    }

                    //works
                    ConsumeQueuedEvents(context.CancellationToken);
                }
            }
        }

        public void Run()
        {
            using var context = _contextProvider.Get();

            while (!context.CancellationToken.IsCancellationRequested)
            {
                try
                {
                    //waiting
                    _sem.Wait(context.CancellationToken);
                }
                catch (OperationCanceledException)
                {
                    return;
                }

                //works
                ConsumeQueuedEvents(context.CancellationToken);
            }
        }

        public void Stop()
        {
            //attempt to break off the loop of running listener and deactivate the underlying event provider
            _contextProvider.Cancel();
        }

        /// <summary>
        /// Add an event to the queue and release the semaphore so that the working thread of RunAsync
        /// could begin the work of consuming and sending
        /// </summary>
        /// <param name="event"></param>
        private void AddEventPrivate(BaseEvent @event)
        {
            lock (_eventQueue)
            {
                //the first one go on
                if (_eventQueue.Count == 0 && _sem.CurrentCount == 0)
                {
                    // Released only on the empty-to-non-empty transition while no wake-up is pending;
                    // otherwise a release would exceed the semaphore's maximum count of one.
                    _sem.Release();
                }

                //enqueue the event
                _eventQueue.Enqueue(@event);

                // Trimming keeps the newest events. With a maximum of 3 and a 4th arrival, one
                // event is counted as dropped and the oldest is dequeued.
                if (_eventQueue.Count > _maxQueueSize)
                {
                    //leave out some oldest event to meet the queue size requirement
                    _eventDropCountInStraight += (uint)_eventQueue.Count - _maxQueueSize;
                    // With the threshold at 10, drops are counted silently until 10 have built up;
                    // then they are logged together and the threshold becomes 100, up to a cap of
                    // 1,000,000.
                    if (_eventDropCountInStraight >= _eventDropLogThreshold)
                    {
                        LogDropEvents();

                        _eventDropCountInStraight = 0;

                        //inhibit flooding the log
                        if (_eventDropLogThreshold < 100000)
                        {
                            _eventDropLogThreshold *= 10;
                        }
                    }

                    do
                    {
                        // Dequeue removes the oldest events; the loop exits once the count is back
                        // within _maxQueueSize.
                        _eventQueue.Dequeue();
                    }
                    while (_eventQueue.Count > _maxQueueSize);
                }   
            }
        }

        /// <summary>
        /// Add an event to the queue
        /// </summary>
        /// <param name="event"></param>
        private void AddEventToQueue(BaseEvent @event)
        {
            if (_delayInterval == TimeSpan.Zero)
            {
                AddEventPrivate(@event);
            }
            else
            {
                // If the event is not generated by GalveVex, there exists a possibility that the event sender be ready to send the next such event long ahead of us being ready to receive it;
                // Such an async behavior is commonly not a problem if we are able to preserve all the events while in the periods in which we are not in attendance; however, this plugin can not promise that at present.
                // We contemplate an event notification to consist of such two sides, event listener and event provider, respectively.
                // 1. When the notification provider generates and forwards an event, the event provider would not expect any reply from event listeners;
                //    the event forwarding and update are commonly operated through some IPC mechanism optimized for high efficiency, thereby low latency.
                //    Thus there is a possibility that the event provider receives to-be-forwarded events from the sender with a rate faster than the consumption rate 
                //    resulting from sending events to both local and remote listeners. 
                // 2. We prefer not discarding or writting into files those unconsumed events while the process is ready to shutdown although such approaches could 
                //    be deemed as the most graceful behavior.
                // 3. When the event source starts sending a sequence of events within a time slot far more closer than the cumulative consumption time of all those events,
                //    an event listener will have to maintain a queue for keeping those events for a rather long since it is not OK to block an event listener for consuming
                //    the first enqueued event before the next event is fed; in addition, pending enqueued events might need more time for their comsumption due to system 
                //    load variations  
                //    Although we could introduce a dynamic and fancy scheme as a solution, we decide to implement a simple static solution for this problem.
                //    The solution is to hand out newly arriving events in a graceful fashion by short delays; once an event sender see its last sent event fed, it will send the next one.
                Task.Run(async () =>
                {
                    // Each delayed event gets its own task, so the delays overlap and the order of
                    // arrival into the queue is not guaranteed.
                    await Task.Delay(_delayInterval);

                    AddEventPrivate(@event);
                });
            }
        }


        class RunningContextProvider
        {
            private Action _activate;
            private Action _deactivate;
            private CancellationTokenSource _cts;

            /// <summary>
            /// Count 1 means idle and count 0 means a context is running; the object doubles as the
            /// lock for _cts and _isLeft.
            /// </summary>
            private SemaphoreSlim _sem = new SemaphoreSlim(1, 1);
            private AutoResetEvent _isLeft;

            public RunningContextProvider(Action activate, Action deactivate)
            {
                (_activate, _deactivate) = (activate, deactivate);
            }

            private void Enter()
            {
                lock (_sem)
                {
                    // The check and the Wait happen under the same lock, so a second concurrent
                    // enter throws instead of blocking.
                    if (_sem.CurrentCount == 0)
                    {
                        throw new InvalidOperationException("Run() or RunAsync() is entered twice");
                    }

                    _sem.Wait();

                    _cts = new CancellationTokenSource();
                }

                // Called outside the lock, so a slow provider activation does not block Cancel.
                _activate();
            }

            private void Leave()
            {
                // Deactivating before releasing the semaphore means the provider is already off by
                // the time a new context can enter.
                _deactivate();

                //protecting _cts
                lock (_sem)
                {
                    _cts.Dispose();
                    _cts = null;

                    _sem.Release();

                    //signal to Cancel() that RunAsync() has left
                    _isLeft.Set();
                    _isLeft = null;
                    Monitor.PulseAll(_sem);
                }
            }

            public void Cancel()
            {
                AutoResetEvent isLeft;

                lock (_sem)
                {
                    //running context doesn't exist
                    if (_sem.CurrentCount == 1)
                    {
                        return;
                    }

                    //protecting _cts
                    if (!_cts.IsCancellationRequested)
                    {
                        _cts.Cancel();
                    }

                    //leave the event while protecting _cts so that Cancel() and Dispose() don't compete the resource holding
                    if (_isLeft == null)
                    {
                        isLeft = _isLeft = new AutoResetEvent(false);
                    }
                    else
                    {
                        // another Cancel() already waits on the event; wait until the same context has left
                        var cts = _cts;
                        while (_cts == cts)
                        {
                            Monitor.Wait(_sem);
                        }
                        return;
                    }
                }


                // Blocks until the loop's context is disposed; calling this from inside a callback
                // on the running thread would deadlock.
                isLeft.WaitOne();
                isLeft.Dispose();
            }

            public RunningContext Get()
            {
                return new RunningContext(Enter, Leave, () => { return _cts; });
            }

            public class RunningContext : IDisposable
            {
                private Action _leave;
                private Func<CancellationTokenSource> _getCts;

                /// <summary>
                /// Read live through the delegate, because _cts is replaced on every Enter and set
                /// to null on Leave.
                /// </summary>
                public CancellationToken CancellationToken => _getCts().Token;

                public RunningContext(Action enter,
                    Action leave,
                    Func<CancellationTokenSource> getCts)
                {
                    (_leave, _getCts) = (leave, getCts);

                    // Enter runs in the constructor, so a RunningContext exists only if entering
                    // succeeded.
                    enter();
                }

                public void Dispose()
                {
                    _leave();
                }
            }
        }
    }
}
