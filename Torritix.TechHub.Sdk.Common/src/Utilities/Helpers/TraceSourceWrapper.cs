/*
 * Routes a TraceSource's output to an IDtpLog. The constructor replaces the default listener with
 * a private one that turns each trace call into a log level plus text and hands it to the chosen
 * LogLimiter. Event types map to log levels through a fixed table, plain Write and WriteLine calls
 * log as Info, and event text is prefixed with the source name.
 */
using System.Diagnostics;
using System.Globalization;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

public class TraceSourceWrapper: TraceSource
{
    public enum Limiter
    {
        None,
        SuppressError,
        Throttle,
    }

    private readonly CustomTraceListener _listener;

    public TraceSourceWrapper(string name, SourceLevels level, IDtpLog? log, Limiter limiter = Limiter.None): base(name, level)
    {
        // Removing "Default" keeps messages from also going to the standard default trace output.
        Listeners.Remove("Default");
        Listeners.Add(_listener = new CustomTraceListener(name, log, limiter));
    }

    /// <summary>
    /// Changes the window of whichever timed limiter is active; a pass-through limiter matches
    /// neither cast and is left alone.
    /// </summary>
    private void SetInterval(int interval)
    {
        (_listener._logLimiter as LogThrottle)?.SetInterval(interval);
        (_listener._logLimiter as ErrorSuppressor)?.SetInterval(interval);
    }
    
    private class CustomTraceListener: TextWriterTraceListener
    {
        private static readonly Dictionary<TraceEventType, LogLevel> _typeTable =
            new Dictionary<TraceEventType, LogLevel>
            {
                {TraceEventType.Error, LogLevel.Error},
                {TraceEventType.Information, LogLevel.Info},
                {TraceEventType.Warning, LogLevel.Warning},
                {TraceEventType.Critical, LogLevel.Fatal},
                {TraceEventType.Verbose, LogLevel.Verbose}
            };
            
        internal LogLimiter? _logLimiter;

        /// <summary>
        /// Types outside the table, such as Start or Stop, fall back to Trace.
        /// </summary>
        private static LogLevel ToLogMsgType(TraceEventType type) => _typeTable.TryGetValue(type, out LogLevel level) ? level : LogLevel.Trace;

        public CustomTraceListener(string sourceName, IDtpLog? logger, Limiter limiter)
        {
            // The throttle allows 100 messages per 60-second window; an undefined enum value
            // throws.
            _logLimiter = limiter switch
            {
                Limiter.Throttle        => new LogThrottle(sourceName, logger, maxNumber: 100, intervalLength: 60),
                Limiter.SuppressError   => new ErrorSuppressor(logger),
                Limiter.None => new PassthroughLogger(logger),
                _                       => throw new ArgumentException(nameof(Limiter))
            };
        }
            
        private void MessageToLog(LogLevel level, string message) => _logLimiter?.Write(level, message);

        public override void Write(string? message) => MessageToLog(LogLevel.Info, message);

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message) =>
            MessageToLog(ToLogMsgType(eventType), source + ": " + message);
            
        /// <summary>
        /// A null args array formats as no arguments, and the invariant culture keeps number and
        /// date text independent of the machine's locale.
        /// </summary>
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args) =>
            MessageToLog(ToLogMsgType(eventType), source + ": " + string.Format(CultureInfo.InvariantCulture, format, args ?? []));
            
        public override void WriteLine(string? message) => MessageToLog(LogLevel.Info, message);
            
        public override void TraceData(TraceEventCache? eventCache, string source, TraceEventType eventType, int id, object? data) =>
            MessageToLog(ToLogMsgType(eventType), $"{source}: {data}");
            
        /// <summary>
        /// Items are joined with ", ", and a null item contributes an empty string.
        /// </summary>
        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data) =>
            MessageToLog(ToLogMsgType(eventType), source + ": " + string.Join(", ", data.Select(i => i?.ToString())));
    }
}
