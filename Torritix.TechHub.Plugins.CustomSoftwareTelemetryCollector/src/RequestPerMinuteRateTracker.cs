using System;
using System.Timers;
using Timer = System.Timers.Timer;
using Torritix.TechHub.Common;

/// <summary>
/// A thread-safe request rate tracker that maintains an exponentially decaying per-minute value.
/// Each request adds +1, and over time the value automatically decays toward zero when inactive.
/// </summary>
/// <remarks>
/// Decay occurs in two ways:
/// - Automatically via a timer: when a request is counted, a one-minute periodic timer
///   is started to decay the rate.
/// - On demand: every time a request is counted or the rate is accessed,
///   the decay function is applied to update the rate.
/// This ensures that the rate always reflects the most recent activity.
/// </remarks>
public class RequestPerMinuteRateTracker : IDisposable
{
    /// <summary>
    /// Guards _rate, _lastUpdated and the timer state. Request threads take it, and so does the
    /// thread-pool thread that raises the timer's Elapsed event.
    /// </summary>
    private readonly object _lock = new();
    private readonly double _decayFactor;
    private readonly bool _autoDecay;
    private readonly ITimeManager _timeManager;
    private readonly Timer _decayTimer;

    private double _rate;
    private DateTimeOffset _lastUpdated;
    private bool _disposed;

    /// <summary>
    /// Initializes a new instance of <see cref="RequestPerMinuteRateTracker"/>.
    /// </summary>
    /// <param name="timeManager">Time manager to get the current UTC time.</param>
    /// <param name="decayFactor">
    /// Decay factor applied every minute (0 &lt; decayFactor &lt; 1).
    /// Defaults to 0.5 (rate halves every minute).
    /// </param>
    /// <param name="autoDecay">Indicates whether the tracker should automatically decay the rate over time.</param>
    public RequestPerMinuteRateTracker(ITimeManager timeManager, double decayFactor = 0.5, bool autoDecay = true)
    {
        _timeManager = timeManager;
        _decayFactor = decayFactor;
        _autoDecay = autoDecay;
        _rate = 1; // Start with 1 req/min to count the first request.
        _lastUpdated = _timeManager.GetCurrentUtcTime();
        // Created disabled and repeating every minute. The first CountRequest with auto decay
        // starts it; Reset, Dispose, or ApplyDecay leaving the rate at exactly zero stops it.
        _decayTimer = new Timer(TimeSpan.FromMinutes(1).TotalMilliseconds) { AutoReset = true, Enabled = false };
        _decayTimer.Elapsed += this.DecayTimerElapsed;
    }

    private void DecayTimerElapsed(object sender, ElapsedEventArgs e)
    {
        this.ApplyDecay();
    }

    /// <summary>
    /// Registers a request, increasing the current rate and applying decay.
    /// </summary>
    public void CountRequest()
    {
        lock (_lock)
        {
            // Without auto decay, the rate drops only through explicit ApplyDecay calls, and no
            // timer is ever started.
            if (_autoDecay)
            {
                // Decay up to now before adding, so the new request carries its full weight
                // instead of being decayed for time before it arrived.
                this.InternalDecay();
                this.StartDecayTimer();
            }
            _rate += 1;
        }
    }

    /// <summary>
    /// Applies an explicit decay without registering a new request.
    /// </summary>
    public void ApplyDecay()
    {
        lock (_lock)
        {
            this.InternalDecay();
            if (_rate == 0)
            {
                this.StopDecayTimer();
            }
        }
    }

    /// <summary>
    /// Gets the current decayed requests-per-minute rate.
    /// </summary>
    public double GetRate()
    {
        lock (_lock)
        {
            if (_autoDecay)
            {
                // Monitor locks are re-entrant, so ApplyDecay can take _lock again here. It also
                // stops the timer if the rate has reached zero.
                this.ApplyDecay();
            }
            return _rate;
        }
    }

    /// <summary>
    /// Resets the rate to zero.
    /// </summary>
    public void Reset()
    {
        lock (_lock)
        {
            _rate = 0;
            // Restart the decay clock so the next decay measures from the reset rather than from
            // the previous update.
            _lastUpdated = _timeManager.GetCurrentUtcTime();
            this.StopDecayTimer();
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            // dispose managed state (managed objects)
            _decayTimer.Stop();
            _decayTimer.Elapsed -= this.DecayTimerElapsed;
            _decayTimer.Dispose();
        }

        _disposed = true;
    }

    public void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    private void InternalDecay()
    {
        if (_disposed)
            return;

        var now = _timeManager.GetCurrentUtcTime();
        // Fractional minutes give continuous decay. With factor 0.5 and 90 seconds elapsed, a rate
        // of 4 becomes 4 × 0.5^1.5 ≈ 1.41.
        double minutesElapsed = (now - _lastUpdated).TotalMinutes;
        // A clock that has not advanced, or has gone backwards, leaves both the rate and the last
        // update time untouched.
        if (minutesElapsed > 0)
        {
            _rate *= Math.Pow(_decayFactor, minutesElapsed);
            _lastUpdated = now;
        }
    }

    private void StartDecayTimer()
    {
        // Checking Enabled keeps the one-minute period from restarting on every request, which
        // would otherwise postpone the timed decay indefinitely.
        if (!_decayTimer.Enabled && _rate > 0)
        {
            _decayTimer.Start();
        }
    }

    private void StopDecayTimer()
    {
        _decayTimer.Stop();
    }
}
