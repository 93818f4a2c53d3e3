using Torritix.Client.Framework.Common;
using System;
using System.Threading;

namespace Torritix.Policy.Manager.Common
{
    /// <summary>
    /// One-shot timer that runs the action once after the delay. Starting it again before then
    /// restarts the delay.
    /// </summary>
    public class ResettableTimer : IResettableTimer
    {
        private readonly int _TimeElapsedInMilliseconds;
        private readonly ILog _Log;
        private readonly Action _Action;
        private readonly object _TimerLock = new object();
        private DateTime _dueTimeUtc;

        /// <summary>
        /// Base constructor that takes in a callback (<see cref="Action"/>) and specifies a time
        /// before the callback will be invoked.
        /// </summary>
        /// <param name="action">a callback <see cref="Action"/> </param>
        /// <param name="timeElapsedInMilliseconds">a time in milliseconds</param>
        /// <exception cref="ArgumentNullException">if the action is null.</exception>
        public ResettableTimer(Action action, int timeElapsedInMilliseconds, ILog log)
        {
            _Action = action ?? throw new ArgumentNullException(nameof(action));
            _TimeElapsedInMilliseconds = timeElapsedInMilliseconds;
            _Log = log;
        }

        private Timer _timer;

        /// <summary>
        /// an indicator of whether the timer is running or not.
        /// </summary>
        public bool IsRunning
        {
            get { return _timer != null; }
        }

        /// <summary>
        /// Starts the timer.
        /// </summary>
        public void StartTimer()
        {
            lock (_TimerLock)
            {
                if (_timer == null)
                {
                    _Log?.Debug($"{nameof(StartTimer)} - Starting Timer.");
                    _timer = new Timer(TimerElapsed);
                }

                // Runs on every start, so a running timer has its deadline moved rather than
                // gaining a second timer.
                ResetTimer();            
            }
        }

        /// <summary>
        /// Stops the timer.
        /// </summary>
        public void StopTimer()
        {
            lock (_TimerLock)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        public void TimerElapsed(object state)
        {
            lock (_TimerLock)
            {
                // The timer passes itself as state; a callback from an earlier timer is ignored.
                if (state != _timer)
                {
                    return;
                }

                // A callback queued before the delay was restarted waits for the current deadline.
                var remaining = _dueTimeUtc - DateTime.UtcNow;
                if (remaining > TimeSpan.Zero)
                {
                    _timer.Change(remaining, Timeout.InfiniteTimeSpan);
                    return;
                }

                // Stopped before the action runs, so IsRunning is false inside the action and the
                // action may restart the timer.
                StopTimer();
            }
            _Action.Invoke();
        }

        private void ResetTimer()
        {
            // A period of Timeout.Infinite makes each start fire at most once.
            _dueTimeUtc = DateTime.UtcNow.AddMilliseconds(_TimeElapsedInMilliseconds);
            _timer?.Change(_TimeElapsedInMilliseconds, Timeout.Infinite);
            _Log?.Debug($"{nameof(ResetTimer)} - Timer set to {_TimeElapsedInMilliseconds}.");
        }
}
}
