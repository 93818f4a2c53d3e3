/*
 * Times a delegate with one Stopwatch that each call resets, so ExecutionTimeSpan holds only the
 * latest run. The stopwatch is stopped in a finally block, so the time is kept even when the
 * delegate throws, and the exception still propagates.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Torritix.TechHub.Sdk.Common.Utilities
{
    /// <summary>
    /// Measures the execution time of synchronous and asynchronous operations.
    /// </summary>
    public sealed class Performance
    {
        #region Fields

        /// <summary>
        /// Shared by all three methods, so overlapping calls on one instance reset each other's
        /// timing.
        /// </summary>
        readonly Stopwatch _stopwatch = new();

        #endregion

        #region Constructors

        public Performance() { }

        #endregion

        #region Properties

        public TimeSpan ExecutionTimeSpan => _stopwatch.Elapsed;

        #endregion

        #region Methods

        public T MeasureExecution<T>(Func<T> action)
        {
            try
            {
                _stopwatch.Reset();
                _stopwatch.Start();

                return action.Invoke();
            }
            finally
            {
                _stopwatch.Stop();
            }
        }

        /// <summary>
        /// The stopwatch keeps running across the await, so the result is elapsed wall-clock time,
        /// including time spent waiting.
        /// </summary>
        public async Task<T> MeasureExecutionAsync<T>(Func<Task<T>> action)
        {
            try
            {
                _stopwatch.Reset();
                _stopwatch.Start();

                return await action.Invoke();
            }
            finally
            {
                _stopwatch.Stop();
            }
        }

        public async Task MeasureExecutionAsync(Func<Task> action)
        {
            try
            {
                _stopwatch.Reset();
                _stopwatch.Start();

                await action.Invoke();
            }
            finally
            {
                _stopwatch.Stop();
            }
        }
        #endregion
    }
}
