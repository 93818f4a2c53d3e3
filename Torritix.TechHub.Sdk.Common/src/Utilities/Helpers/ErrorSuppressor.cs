/*
 * Passes log messages to an optional IDtpLog through one of three limiters that share the Write
 * method. One passes everything through, one collapses runs of the same Error message into counted
 * summaries, and one caps messages per time window and reports how many it dropped. WriteToLog is
 * the single path to the sink and does nothing when no logger was given. The suppressor and the
 * throttle each guard their counters with a private lock shared by Write and a one-shot timer
 * callback. Pending counts are therefore written either by a later Write or by the timer once
 * traffic stops.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <summary>
/// Base for the limiters; each subclass decides what reaches the sink and sends it through
/// WriteToLog.
/// </summary>
internal abstract class LogLimiter
{
    private readonly IDtpLog?   _logger;
    public abstract void Write(LogLevel level, string message);

    protected void WriteToLog(LogLevel level, string message)
    {
        _logger?.Write(level, message);
    }

    protected LogLimiter(IDtpLog? logger)
    {
        _logger = logger;
    }
}

internal class PassthroughLogger: LogLimiter
{
    public override void Write(LogLevel level, string message)
    {
        WriteToLog(level, message);
    }

    public PassthroughLogger(IDtpLog? logger): base(logger)
    {
    }
}

internal class ErrorSuppressor: LogLimiter
{
    private const int MaxCachedTimeInSecond = 60;
    /// <summary>
    /// Seconds; drives both the timer period and the since-last-flush check in Write.
    /// </summary>
    private int     _intervalLength = MaxCachedTimeInSecond;
        
    private string?     _lastMessage;
    private DateTime    _lastFlushedTime ;
    private int         _totalDuplicatedNumber;
    private int         _cachedDuplicatedNumber;
    private int         _maxCachedNumber;
        
    private readonly Timer  _flushTimer = new Timer();
    private readonly object _sync = new();

    public ErrorSuppressor(IDtpLog? logger): base(logger)
    {
        _flushTimer.Elapsed += FlushTimerElapsed;
        _flushTimer.Interval = _intervalLength * 1000;
        _flushTimer.AutoReset = false;
        _flushTimer.Enabled = false;
            
        Reset();
    }

    internal void SetInterval(int interval)
    {
        _intervalLength = interval;
        _flushTimer.Interval = _intervalLength * 1000;
    }

    /// <summary>
    /// A non-error message ends any pending run: the held count is written, state resets, then the
    /// message passes straight through.
    /// </summary>
    public override void Write(LogLevel level, string message)
    {
        lock (_sync)
        {
            if (level != LogLevel.Error)
            {
                if (_lastMessage != null)
                {
                    Flush();
                    Reset();
                }

                WriteToLog(level, message);
                return;
            }
                
            // A different error text closes the current run the same way before a new run starts
            // with this message.
            if (_lastMessage != null && message != _lastMessage)
            {
                Flush();
                Reset();
            }

            if (_lastMessage == null)
                _lastMessage = message;
                
            _totalDuplicatedNumber++;
            _cachedDuplicatedNumber++;

            // The timer is started only when idle, so it fires one interval after the first
            // unflushed error, not after the latest.
            if (_flushTimer.Enabled == false)
                _flushTimer.Enabled = true;

            // With the threshold starting at 1, the first three identical errors are each written
            // at once. The third flush sees total 3, which is not below 3, so the threshold
            // becomes 10. Later repeats are held until ten accumulate, the interval has passed
            // since the last flush, or the timer fires.
            if (_cachedDuplicatedNumber >= _maxCachedNumber
                || ( _lastFlushedTime != default
                     && (DateTime.Now - _lastFlushedTime).TotalSeconds >= this._intervalLength 
                ) 
               )
            {
                Flush();
            }
        }
    }    

    /// <summary>
    /// Writes the held count as one Error line, plain when only one was held; _lastMessage is kept
    /// so the same run continues after the flush.
    /// </summary>
    private void Flush()
    {
        if (_cachedDuplicatedNumber > 0)
        {
            string message = _cachedDuplicatedNumber == 1 
                ? _lastMessage 
                : $"{_lastMessage} ({_cachedDuplicatedNumber} errors suppressed)";

            WriteToLog(LogLevel.Error, message);

            // The threshold grows tenfold once the run's total reaches three times the current
            // threshold. At threshold 10, the flush at total 23 keeps 10 and the flush at total 33
            // raises it to 100.
            _maxCachedNumber = _totalDuplicatedNumber < (_maxCachedNumber*3) ? _maxCachedNumber : _maxCachedNumber * 10;
            _lastFlushedTime = DateTime.Now;
            _cachedDuplicatedNumber = 0;
            _flushTimer.Enabled = false;
        }
    }

    /// <summary>
    /// Start-of-run state; threshold 1 means the first error of a new text is written immediately.
    /// </summary>
    private void Reset()
    {
        _lastFlushedTime = default;
        _lastMessage = null;
        _totalDuplicatedNumber = 0;
        _cachedDuplicatedNumber = 0;
        _maxCachedNumber = 1;
    }
        
    /// <summary>
    /// Takes the same lock as Write, so a timed flush never interleaves with counting.
    /// </summary>
    private void FlushTimerElapsed(object? sender, ElapsedEventArgs e)
    {
        lock (_sync)
        {
            Flush();
        }
    }
}

internal class LogThrottle: LogLimiter
{
    private int         _intervalLength;
    private readonly Timer       _flushTimer = new Timer();
    private readonly object      _sync = new();
    private readonly int         _maxNumber;
    private          int         _outputtedNumber;
    private          int         _totalNumber;
    private          DateTime    _intervalStartTime;
    private readonly string?     _sourceName;

    public LogThrottle(string? sourceName, IDtpLog? logger, int maxNumber, int intervalLength): base(logger)
    {
        _sourceName = sourceName;
        _maxNumber = maxNumber;
        _intervalLength = intervalLength;
        _totalNumber = 0;
        _outputtedNumber = 0;
        _intervalStartTime = default;
            
        _flushTimer.Elapsed += FlushTimerElapsed;
        _flushTimer.Interval = _intervalLength * 1000;
        _flushTimer.AutoReset = false;
        _flushTimer.Enabled = false;            
    }

    internal void SetInterval(int interval)
    {
        _intervalLength = interval;
        _flushTimer.Interval = _intervalLength * 1000;
    }

    /// <summary>
    /// Writes one Info summary of the messages dropped in the window, then clears the window so the
    /// next Write opens a new one. With maxNumber 100 and 130 messages, 100 pass and the summary
    /// reports 30.
    /// </summary>
    private void Flush()
    {
        int totalDiscarded = _totalNumber - _outputtedNumber;
            
        if (totalDiscarded > 0)
            WriteToLog(LogLevel.Info, $"{_sourceName}: ... {totalDiscarded} message(s) discarded");

        _intervalStartTime = default;
        _flushTimer.Enabled = false;
        _totalNumber = 0;
        _outputtedNumber = 0;
    }

    private void FlushTimerElapsed(object? sender, ElapsedEventArgs e)
    {
        lock (_sync)
        {
            Flush();
        }
    }

    public override void Write(LogLevel level, string message)
    {
        lock (_sync)
        {
            // A window that has outlived its length is closed here as well, in case the timer has
            // not fired yet.
            if (_intervalStartTime != default)
            {
                if ((DateTime.Now - _intervalStartTime).TotalSeconds >= _intervalLength)
                {
                    Flush();
                }
            }

            if (_intervalStartTime == default)
            {
                _intervalStartTime = DateTime.Now;
                _flushTimer.Enabled = true;
            }
                
            // Every level counts toward the cap, errors included.
            _totalNumber++;
            if (_outputtedNumber < _maxNumber)
            {
                WriteToLog(level, message);
                _outputtedNumber++;                    
            }
        }
    }
}
