using System;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Common.Utilities.Helpers {
    /// <summary>
    /// Helper class to bridge async to sync.
    /// </summary>
    public static class SyncHelper {
        /// <summary>
        /// A hacky way to wait for an async method to finish without locking
        /// up the main thread or causing errors. In other words, this
        /// function synchronizes an async method.
        /// </summary>
        /// <param name="task">
        /// The <see cref="Task"/> that will executed and whose result to
        /// synchronize
        /// </param>
        public static void Synchronize(Task task) {
            // 500 ms is only the interval between checks, not a timeout. This overload returns
            // only once the task has finished, however long that takes.
            Synchronize(task, TimeSpan.FromMilliseconds(500));
        }

        /// <summary>
        /// A hacky way to wait for an async method to finish without locking
        /// up the main thread or causing errors. In other words, this
        /// function synchronizes an async method.
        /// </summary>
        /// <param name="task">
        /// The <see cref="Task"/> to be executed and whose result to
        /// synchronize
        /// </param>
        /// <param name="waitTime">
        /// How long to wait while checking for the <see cref="Task"/> to
        /// complete
        /// </param>
        public static void Synchronize(Task task, TimeSpan waitTime) {
            using ManualResetEventSlim rst = new(false);
            // TaskScheduler.Default keeps the signal on the thread pool. The inherited scheduler
            // might need the thread that is blocked below, and then the event would never be set.
            // The continuation runs whether the task succeeds, faults or is cancelled.
            _ = task.ContinueWith(_ => rst.Set(), TaskScheduler.Default);
            // Wait returns false each time the interval passes without a signal. With no overall
            // deadline, a task that never completes blocks the caller forever.
            while (!rst.Wait(waitTime)) {
                Thread.Yield();
            }

            if (task.Status == TaskStatus.RanToCompletion) {
                // completed execution; nothing to return.
                return;
            }

            if (task.Status == TaskStatus.Canceled) {
                // A fresh exception is thrown, so the task's own cancellation token and message
                // are not carried over.
                throw new OperationCanceledException(
                    "The supplied task was cancelled");
            }

            if (task.Status == TaskStatus.Faulted) {
                // task.Exception is an AggregateException wrapping the real errors. Callers must
                // catch that type and look at InnerExceptions, not the original exception type.
                throw task.Exception ?? new Exception("An unknown error occurred while running the supplied task");
            }

            throw new InvalidOperationException(
                $"The task completed with unexpected status {task.Status}");
        }

        /// <summary>
        /// A hacky way to wait for an async method to finish without locking
        /// up the main thread or causing errors. In other words, this
        /// function synchronizes an async method.
        /// </summary>
        /// <typeparam name="T">
        /// The type of value returned by the <see cref="Task{T}"/>; required
        /// for the function to be allowed to return that value.
        /// </typeparam>
        /// <param name="task">
        /// The <see cref="Task"/> to be executed and whose result to
        /// synchronize
        /// </param>
        /// <returns>
        /// The value that the task returns upon its completion.
        /// </returns>
        public static T Synchronize<T>(Task<T> task) {
            // Same 500 ms check interval as the non-generic overload.
            return Synchronize(task, TimeSpan.FromMilliseconds(500));
        }

        /// <summary>
        /// A hacky way to wait for an async method to finish without locking
        /// up the main thread or causing errors. In other words, this
        /// function synchronizes an async method, and returns the value the
        /// task returns.
        /// </summary>
        /// <typeparam name="T">
        /// The type of value returned by the <see cref="Task{T}"/>; required
        /// for the function to be allowed to return that value.
        /// </typeparam>
        /// <param name="task">
        /// The <see cref="Task"/> to be executed and whose result to
        /// synchronize.
        /// </param>
        /// <param name="waitTime">
        /// How long to wait while checking for the <see cref="Task"/> to
        /// complete
        /// </param>
        /// <returns>
        /// The result of executing the task.
        /// </returns>
        public static T Synchronize<T>(Task<T> task, TimeSpan waitTime) {
            using ManualResetEventSlim rst = new(false);
            // Same wait and status handling as the non-generic overload, except that a successful
            // task yields its value.
            _ = task.ContinueWith(_ => rst.Set(), TaskScheduler.Default);
            while (!rst.Wait(waitTime)) {
                Thread.Yield();
            }

            if (task.Status == TaskStatus.RanToCompletion) {
                // Reading Result does not block here, because the task has already run to
                // completion.
                return task.Result;
            }

            if (task.Status == TaskStatus.Canceled) {
                throw new OperationCanceledException(
                    "The supplied task was cancelled");
            }

            if (task.Status == TaskStatus.Faulted) {
                throw task.Exception ?? new Exception("An unknown error occurred while running the supplied task");
            }

            throw new InvalidOperationException(
                $"The task completed with unexpected status {task.Status}");
        }
    }
}
