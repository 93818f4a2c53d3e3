/*
 * Keeps a target running by starting it through a caller-supplied delegate, then waiting for
 * sign-of-life signals and restarting it when they stop. Start launches one detached loop. The
 * loop calls the delegate, waits the retry interval the delegate reports on failure, and on
 * success hands off to a wait loop. Alive, ForceRestart and Died run on other threads and share
 * the alive flag, the timestamp and an auto-reset event with that loop. More than 120 seconds
 * between signals, or a forced restart, ends the wait and the target is started again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Plugins.UserProcessProxy
{
    using Logging = Torritix.TechHub.Sdk.Common.Utilities.Logging;

    internal class AlivenessMonitor
    {
        /// <summary>
        /// Setting retryInterval to TimeSpan.MaxValue on failure makes the monitor give up for
        /// good; any other value is the delay before the next attempt.
        /// </summary>
        public delegate bool StartTargetDelegate(out TimeSpan retryInterval); // return true if succeed to start target, otherwise return false

        private bool
            _isAlive = false,
            _isMonitorStarted = false,
            _forceRestart = false;

        private DateTime
            _aliveTimestamp;

        private readonly TimeSpan MaxAllowedSignalLostInterval = TimeSpan.FromSeconds(120);

        private SemaphoreSlim
            _sem = new SemaphoreSlim(1);

        /// <summary>
        /// Auto-reset, so a signal set while no one is waiting is kept and releases exactly one
        /// later wait.
        /// </summary>
        private AutoResetEvent
            _signal = new AutoResetEvent(false);

        private readonly Logging.IDtpLog _log;

        private StartTargetDelegate _startTarget;

        private string _targetName;

        public AlivenessMonitor(string targetName, StartTargetDelegate startTarget, Logging.IDtpLog log)
        {
            _targetName = targetName;
            _startTarget = startTarget;
            _log = log;
        }

        public void Start()
        {
            using var disposableSem = _sem.DisposableWait();

            if (_isMonitorStarted)
                throw new InvalidOperationException("AlivenessMonitor could not be started twice");

            _isMonitorStarted = true;
            // The loop runs detached; Start returns without waiting for the first launch.
            _ = StartTargetAndMonitor();
        }

        private void Signal() => _signal.Set();
        private async Task<bool> SignalWaitAsync(TimeSpan interval) => await Task.Run(() => { return _signal.WaitOne(interval); });

        public void Alive()
        {
            _isAlive = true;
            _aliveTimestamp = DateTime.Now;
            Signal();
        }

        public void ForceRestart()
        {
            _forceRestart = true;
            Signal();
        }

        /// <summary>
        /// Only clears the flag; the wait loop keeps running until the 120-second timeout ends it.
        /// </summary>
        public void Died()
        {
            _isAlive = false;
        }

        public bool IsAlive => _isAlive;

        private async Task MonitorAliveness()
        {
            _aliveTimestamp = DateTime.Now;
            // A ForceRestart made before this point is discarded.
            _forceRestart = false;

            do
            {
                // Example: heartbeats every 30 seconds make each wait return true; no signal for
                // 120 seconds returns false and ends monitoring.
                if (!await SignalWaitAsync(MaxAllowedSignalLostInterval))
                {
                    _log.Error($"{nameof(AlivenessMonitor)}: {_targetName} is assumed dead because its aliveness is not signaled in the past {(DateTime.Now - _aliveTimestamp).TotalSeconds}s");
                    _isAlive = false;
                    return;
                }
            } while (!_forceRestart);

            _log.Info($"{nameof(AlivenessMonitor)}: force " + _targetName + " to restart");
            _isAlive = false;
            _forceRestart = false;
        }

        private async Task StartTargetAndMonitor()
        {
            var retryInterval = TimeSpan.MaxValue;

            while (true)
            {
                bool done = false;

                try
                {
                    if (_startTarget(out retryInterval))
                        done = true;
                }
                catch (Exception e)
                {
                    _log.Error(e.Message);
                }

                if (done)
                    await MonitorAliveness();
                else
                {
                    // An exception from the delegate also lands here and is judged by whatever
                    // value retryInterval holds.
                    if (retryInterval == TimeSpan.MaxValue)
                    {
                        _log.Error("Failed to start " + _targetName + " due to unrecoverable error; will not retry again");
                        return;
                    }

                    _log.Info($"Failed to start {_targetName}; will retry to start it {retryInterval.TotalSeconds}s later");

                    await Task.Delay(retryInterval);
                }
            }
        }
    }
}
