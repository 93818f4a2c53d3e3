using System;
using System.Threading.Tasks;

namespace Torritix.ModelManagement.Framework.Utilities
{
    /// <summary>
    /// This interface defines methods to create
    /// a cancellable timer.
    /// </summary>
    public interface ICancellableTimerAction : IDisposable
    {
        /// <summary>
        /// This is used to start the timer asynchronously
        /// after the given delay.
        /// </summary>
        /// <returns>The Task Object.</returns>
        Task StartAsync(TimeSpan delayTime);

        /// <summary>
        /// This is used to stop the timer.
        /// </summary>
        void Stop();
    }
}
