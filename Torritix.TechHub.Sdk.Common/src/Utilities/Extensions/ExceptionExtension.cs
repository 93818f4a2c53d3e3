using System.Diagnostics;
using System.Runtime.CompilerServices;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

/// <summary>
/// Provides extension methods for the Exception class.
/// </summary>
public static class ExceptionExtension
{
    /// <summary>
    /// Logs the error message and the call site, then creates an exception of the given type that wraps the nested exception, if any.
    /// </summary>
    /// <typeparam name="T">The type of exception to create, must inherit from Exception.</typeparam>
    /// <param name="nestedException">The inner exception to be wrapped, if any.</param>
    /// <param name="exceptionMessage">A message providing additional context for the exception that is being created.</param>
    /// <param name="log">An instance of <see cref="IDtpLog"/> to which trace and error messages will be logged.</param>
    /// <param name="errorMessage">A specific error message to include, providing more detailed information about the failure. This message is logged as an error.</param>
    /// <param name="line">The line number in the source file where the method is called. This is automatically populated by the compiler.</param>
    /// <param name="file">The file path of the source file where the method is called. This is automatically populated by the compiler.</param>
    public static T WrapAndLog<T>(this Exception? nestedException, string exceptionMessage, IDtpLog log,
        string errorMessage,
        [CallerLineNumber] int line = 0, [CallerFilePath] string file = "")
        where T : Exception
    {
        // The error line is logged before the trace line, so the caller file and line follow the
        // error in the log.
        log.Write(LogLevel.Error, errorMessage == null ? "FAILURE!" : "FAILURE - " + errorMessage + "!");
        // A null message becomes "FAILURE!"; otherwise "Disk full" becomes "FAILURE - Disk full!",
        // and that decorated text is also the exception message.
        exceptionMessage = exceptionMessage == null ? "FAILURE!" : "FAILURE - " + exceptionMessage + "!";
        log.Write(LogLevel.Trace, $"{exceptionMessage} {file}({line})");
        // The argument count picks the constructor; T must have a public (string) constructor, and
        // a (string, Exception) one when there is an inner exception, or CreateInstance throws
        // MissingMethodException.
        object[] args = nestedException == null ? [exceptionMessage] : [exceptionMessage, nestedException];
        // The exception is returned, not thrown, so callers write "throw ex.WrapAndLog(...)".
        return (T)Activator.CreateInstance(typeof(T), args)!;
    }

    /// <summary>
    /// Wraps and logs an exception with a specified error message, logging trace information along with the exception.
    /// </summary>
    /// <param name="nestedException">The inner exception to be wrapped, if any.</param>
    /// <param name="exceptionMessage">A message providing additional context for the exception that is being logged. Should describe the action that led to the exception.</param>
    /// <param name="log">An instance of <see cref="IDtpLog"/> to which trace and error messages will be logged.</param>
    /// <param name="errorMessage">A specific error message to include, providing more detailed information about the failure.</param>
    /// <param name="line">The line number in the source file where the exception occurred. This is automatically populated by the compiler.</param>
    /// <param name="file">The file path of the source file where the exception occurred. This is automatically populated by the compiler.</param>
    public static DtpException WrapAndLog(this Exception? nestedException, string exceptionMessage, IDtpLog log,
        string errorMessage,
        [CallerLineNumber] int line = 0, [CallerFilePath] string file = "")
    {
        // line and file are passed through explicitly; otherwise the generic overload would record
        // this wrapper's own location.
        return WrapAndLog<DtpException>(nestedException, exceptionMessage, log, errorMessage, line, file);
    }

    /// <summary>
    /// Wraps and logs an exception with a specified message, along with optional call stack trace information.
    /// </summary>
    /// <typeparam name="T">The type of exception being thrown, must inherit from Exception.</typeparam>
    /// <param name="nestedException">The inner exception that needs to be wrapped and logged.</param>
    /// <param name="message">A message to describe the context of the exception.</param>
    /// <param name="log">An instance of the IDtpLog interface used for logging the exception details.</param>
    /// <param name="line">The line number in the source file where the logging method is called. This is optional and can be used for debugging purposes.</param>
    /// <param name="file">The path to the source file where the logging method is called. This optional parameter helps in tracing the location of the log call.</param>
    public static T WrapAndLog<T>(this Exception? nestedException, string message, IDtpLog log,
        [CallerLineNumber]int line = 0, [CallerFilePath]string file = "")
        where T : Exception
    {
        // The same text serves as both the logged error and the exception message.
        return WrapAndLog<T>(nestedException, message, log, message, line, file);
    }

    /// <summary>
    /// Wraps and logs an exception with a specified message, along with optional call stack trace information.
    /// </summary>
    /// <param name="nestedException">The inner exception that needs to be wrapped and logged.</param>
    /// <param name="message">A message to describe the context of the exception.</param>
    /// <param name="log">An instance of the IDtpLog interface used for logging the exception details.</param>
    /// <param name="line">The line number in the source file where the logging method is called. This is optional and can be used for debugging purposes.</param>
    /// <param name="file">The path to the source file where the logging method is called. This optional parameter helps in tracing the location of the log call.</param>
    public static DtpException WrapAndLog(this Exception? nestedException, string message, IDtpLog log,
        [CallerLineNumber] int line = 0, [CallerFilePath] string file = "")
    {
        return WrapAndLog<DtpException>(nestedException, message, log, message, line, file);
    }

    /// <summary>
    /// Creates and logs an exception with a specified message and optional call stack trace information.
    /// </summary>
    /// <typeparam name="T">The type of exception to create, must inherit from Exception.</typeparam>
    /// <param name="exceptionMessage">A user-friendly message describing the exception that occurred.</param>
    /// <param name="log">An instance of the IDtpLog interface used for logging the exception details.</param>
    /// <param name="errorMessage">A specific error message to include, providing more detailed information about the failure. This message is logged as an error.</param>
    /// <param name="line">The line number in the source file where the logging method is called. This is optional and can be used for debugging purposes.</param>
    /// <param name="file">The path to the source file where the logging method is called. This optional parameter helps in tracing the location of the log call.</param>
    public static T CreateExceptionAndLog<T>(string exceptionMessage, IDtpLog log, string errorMessage,
        [CallerLineNumber] int line = 0, [CallerFilePath] string file = "")
        where T : Exception
    {
        // No inner exception, so T only needs a (string) constructor.
        return WrapAndLog<T>(null, exceptionMessage, log, errorMessage, line, file);
    }

    /// <summary>
    /// Creates and logs an exception with a specified message and optional call stack trace information.
    /// </summary>
    /// <param name="exceptionMessage">A user-friendly message describing the exception that occurred.</param>
    /// <param name="log">An instance of the IDtpLog interface used for logging the exception details.</param>
    /// <param name="errorMessage">A specific error message to include, providing more detailed information about the failure. This message is logged as an error.</param>
    /// <param name="line">The line number in the source file where the logging method is called. This is optional and can be used for debugging purposes.</param>
    /// <param name="file">The path to the source file where the logging method is called. This optional parameter helps in tracing the location of the log call.</param>
    public static DtpException CreateExceptionAndLog(string exceptionMessage, IDtpLog log, string errorMessage,
        [CallerLineNumber] int line = 0, [CallerFilePath] string file = "")
    {
        return WrapAndLog<DtpException>(null, exceptionMessage, log, errorMessage, line, file);
    }

    /// <summary>
    /// Creates and logs an exception with a specified message, along with optional call stack trace information.
    /// </summary>
    /// <typeparam name="T">The type of exception being thrown, must inherit from Exception.</typeparam>
    /// <param name="message">A message to describe the context of the exception.</param>
    /// <param name="log">An instance of the IDtpLog interface used for logging the exception details.</param>
    /// <param name="line">The line number in the source file where the logging method is called. This is optional and can be used for debugging purposes.</param>
    /// <param name="file">The path to the source file where the logging method is called. This optional parameter helps in tracing the location of the log call.</param>
    public static T CreateExceptionAndLog<T>(this string message, IDtpLog log, [CallerLineNumber] int line = 0,
        [CallerFilePath] string file = "")
        where T : Exception
    {
        return WrapAndLog<T>(null, message, log, message, line, file);
    }

    /// <summary>
    /// Creates and logs an exception with a specified message, along with optional call stack trace information.
    /// </summary>
    /// <param name="message">A message to describe the context of the exception.</param>
    /// <param name="log">An instance of the IDtpLog interface used for logging the exception details.</param>
    /// <param name="line">The line number in the source file where the logging method is called. This is optional and can be used for debugging purposes.</param>
    /// <param name="file">The path to the source file where the logging method is called. This optional parameter helps in tracing the location of the log call.</param>
    public static DtpException CreateExceptionAndLog(string message, IDtpLog log, [CallerLineNumber] int line = 0,
        [CallerFilePath] string file = "")
    {
        return WrapAndLog<DtpException>(null, message, log, message, line, file);
    }
}
