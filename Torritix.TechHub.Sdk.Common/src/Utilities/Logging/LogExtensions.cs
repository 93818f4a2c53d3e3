using System.Runtime.CompilerServices;
using Torritix.Client.Framework.Common;

namespace Torritix.TechHub.Sdk.Common.Utilities.Logging;

/// <summary>
/// Logging calls that the log interfaces do not hold themselves.
/// </summary>
public static class LogExtensions
{
    /// <summary>
    /// Writes a message at the given level to the framework log, at the framework's level of the same name.
    /// </summary>
    public static void Write(this ILog log, LogLevel logLevel, string message)
    {
        log.Write(logLevel switch
        {
            LogLevel.Dump => LogMsgType.Dump,
            LogLevel.Fatal => LogMsgType.Fatal,
            LogLevel.Error => LogMsgType.Error,
            LogLevel.Warning => LogMsgType.Warning,
            LogLevel.Info => LogMsgType.Info,
            LogLevel.Verbose => LogMsgType.Verbose,
            LogLevel.Trace => LogMsgType.Trace,
            LogLevel.Debug => LogMsgType.Debug,
            _ => throw new ArgumentOutOfRangeException(nameof(logLevel), logLevel, null)
        }, message);
    }

    /// <summary>
    /// Same as <see cref="IDtpLog.Warning(string, int, string, string)"/>.
    /// </summary>
    public static IDtpLog Warn(this IDtpLog log, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        => log.Warning(msg, line, file, member);
}
