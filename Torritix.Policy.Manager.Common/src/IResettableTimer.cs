using Torritix.Policy.Manager.Common;
using Torritix.Policy.Manager.Interfaces;

namespace Torritix.Policy.Manager.Common
{
    /// <summary>
    /// Class to manage timers that can be reset
    /// </summary>
    public interface IResettableTimer
    {
        /// <summary>
        /// Starts the timer
        /// </summary>
        void StartTimer();
        /// <summary>
        /// Stops the timer
        /// </summary>
        void StopTimer();
        /// <summary>
        /// Called when the timer's time is expired. 
        /// </summary>
        void TimerElapsed(object state);

        /// <summary>
        /// True if the timer is running
        /// </summary>
        bool IsRunning { get; }

    }
}
