using Torritix.TechHub.Common.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Common {
    /// <summary>
    /// This is a specialized queue that is good for handling arbitrary
    /// objects of a given type that need to be worked on at different times,
    /// keyed off of a <see cref="DateTimeOffset"/>.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IScheduledQueue<T> 
            : IEnumerable<KeyValuePair<DateTimeOffset, List<T>>> 
            where T : class {

        /// <summary>
        /// Occurs when there is an item that has a scheduled time less than or
        /// equal to <see cref="DateTimeOffset.UtcNow"/>.
        /// </summary>
        event ScheduledItemHandler<T> QueueItemAvailable;

        /// <summary>
        /// Occurs when the scheduled queue loop executes, but only if the
        /// loop was already running earlier.
        /// </summary>
        /// <remarks>
        /// If the queue hasn't been running yet, this event won't fire at any
        /// time; it doesn't fire the first time the loop ever executes.
        /// </remarks>
        event QueueLoopOccurred QueueLoop;

        /// <summary>
        /// Determines whether or not the loop has been started.
        /// </summary>
        bool IsStarted {
            // No setter in this contract. Callers read the state and use StartMonitor and Stop to
            // change it.
            get;
        }

        /// <summary>
        /// Counts the number of items currently in the queue
        /// </summary>
        /// <returns>The number of items in the queue</returns>
        int Count();

        /// <summary>
        /// Counts the number of items in the specified bucket.
        /// </summary>
        /// <param name="bucket">
        /// The bucket to count the elements of. This value
        /// will be truncated to only inspect the minute-, hour-, date-, and
        /// offset-precision of the value..
        /// </param>
        /// <returns>
        /// The number of items in the passed-in bucket, or zero if no bucket
        /// matches the value.
        /// </returns>
        int CountBucket(DateTimeOffset bucket);

        /// <summary>
        /// Enqueues an item to execute at the given time.
        /// </summary>
        /// <param name="expectedActionTime">
        /// The time at whch the item should be handled by a QueueLoop; uses
        /// <see cref="DateTimeOffset"/> instead of <see cref="DateTime"/>
        /// because it offers a higher degree of resolution, but also because
        /// the queue behaves identically regardless of the time zone component
        /// of the value (meaning the implementer doesn't need to concern
        /// themselves with proper use of <see cref="DateTimeKind"/>)
        /// </param>
        /// <param name="data">
        /// Data to be associated with the payload.
        /// This data could be a url, path, or any data that can help associate
        /// give context to the payload.
        /// </param>
        void Enqueue(DateTimeOffset expectedActionTime, T data);

        /// <summary>
        /// Removes all the items that match the given predicate.
        /// </summary>
        /// <param name="predicate">
        /// The function that identifies the items to remove.
        /// </param>
        void RemoveWhere(Func<T, bool> predicate);

        /// <summary>
        /// Removes an item from the queue that matches the given predicate's
        /// requirements, and provides it as an output parameter.
        /// </summary>
        /// <param name="predicate">
        /// A function delegate that determines if the predicate is satisfied by
        /// the given value.
        /// </param>
        /// <param name="item">
        /// An output parameter, which in the success case is set to be a tuple
        /// whose left-hand member consists of the queue's scheduled action
        /// time, and whose right-hand member consists of the data whose action
        /// is scheduled for sometime in the future.
        /// </param>
        /// <returns>
        /// True if an item matching the scheduled time predicate is found, and
        /// is removed from the queue and stored in the output parameter;
        /// otherwise false
        /// </returns>
        bool TryPopWhere(Func<T, bool> predicate,
            out (DateTimeOffset, T) item);

        /// <summary>
        /// Starts an asynchronous thread that monitors the
        /// <see cref="IScheduledQueue{T}" />.
        /// </summary>
        /// <param name="loopInterval">
        /// The interval at which to loop in order to check for items whose
        /// scheduled times have passed.
        /// </param>
        /// <param name="runLoopAsInteractiveUser">
        /// Whether to run the loop as the interactive user. This value should
        /// be false for services, and (probably) true for tray apps.
        /// </param>
        void StartMonitor(TimeSpan loopInterval, bool runLoopAsInteractiveUser);

        /// <summary>
        /// Starts an asynchronous thread that monitors the
        /// <see cref="IScheduledQueue{T}" />.
        /// </summary>
        /// <param name="loopInterval">
        /// The interval at which to loop in order to check for items whose
        /// scheduled times have passed.
        /// </param>
        /// <param name="loopPrereq">
        /// A <see cref="Func{TResult}"/>, which returns a
        /// <see cref="Task{TResult}"/>, which successfully completes with
        /// a Boolean value that represents whether the prerequisite has been
        /// satisfied. In other words, this function allows us to supply some
        /// other condition that needs to be met before the queue calls
        /// its <see cref="QueueItemAvailable"/> event. The most common use
        /// of this is to require network connectivity before handling
        /// scheduled requests.
        /// </param>
        /// <param name="timeManager">
        /// The <see cref="ITimeManager"/> to use when obtaining the current UTC
        /// time in the loop. This is particularly useful when trying to
        /// pretend the time is later than it is.
        /// </param>
        /// <param name="runLoopAsInteractiveUser">
        /// Whether to run the loop as the interactive user. This value should
        /// be false for services, and (probably) true for tray apps.
        /// </param>
        void StartMonitor(TimeSpan loopInterval,
            Func<Task<bool>> loopPrereq, ITimeManager timeManager,
            bool runLoopAsInteractiveUser);

        /// <summary>
        /// If the task loop is currently running, stops it from
        /// executing after its next execution.
        /// </summary>
        /// <param name="ct">
        /// The <see cref="CancellationToken"/> to use, which allows us to cancel
        /// stopping the later. Make sure to pass an object instead of relying
        /// on the default.
        /// </param>
        void Stop(CancellationToken ct);
    }

    /// <summary>
    /// An asynchronous delegate that is invoked when the scheduled queue loop
    /// runs, receiving the time at which the loop started.
    /// </summary>
    public delegate Task QueueLoopOccurred(DateTimeOffset loopStart);

    /// <summary>
    /// An asynchronous delegate that gets a <see cref="Task"/> to represent
    /// acting upon an item to be executed at the given time. What we are
    /// actually processing is left up to the implementer.
    /// </summary>
    /// <typeparam name="T">
    /// The type of item to handle in the event handler.
    /// </typeparam>
    /// <param name="actionTime">The time at which to execute.</param>
    /// <param name="item">The item to process.</param>
    /// <returns>A <see cref="Task" /> that represents the
    /// asynchronous handling of the item.</returns>
    public delegate Task ScheduledItemHandler<T>(
        DateTimeOffset actionTime, T item)
        where T : class;

    /// <summary>
    /// An interface that describes a service that is useful for getting the
    /// current time.
    /// </summary>
    public interface ITimeManager {
        /// <summary>
        /// Gets the current UTC time from the host machine.
        /// </summary>
        /// <returns>
        /// A <see cref="DateTimeOffset"/> object representing the current
        /// time in the UTC time zone.
        /// </returns>
        DateTimeOffset GetCurrentUtcTime();

        /// <summary>
        /// Gets the current time from the host machine.
        /// </summary>
        /// <returns>
        /// A <see cref="DateTimeOffset"/> object representing the current
        /// time using the current time zone (and set to the current time zone).
        /// </returns>
        DateTimeOffset GetCurrentTime();

        /// <summary>
        /// Gets the current time zone offset according to the current local time
        /// on the host machine.
        /// </summary>
        /// <returns>
        /// A <see cref="TimeSpan"/> containing the time zone offset according
        /// to the current time to use.
        /// </returns>
        TimeSpan GetTimeZoneOffset();
    }
}
