/*
 * Wraps a log with debug helpers: scoped entry and exit tracing, assertion and failure messages
 * logged at Fatal level with a caller stack trace, and a breakpoint that fires when an environment
 * variable lists a named location. Most static members mirror System.Diagnostics.Debug. For
 * members marked Conditional("DEBUG"), the compiler drops the calls unless DEBUG is defined where
 * they are made. Instance members share the injected log, and DebugExProperty hands a ready
 * instance to derived classes.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <summary>
///  DebugEx - An extended and modified copy of the Debug class to include location settings via environment
///  variables to assist with debugging and development.  To use this class, simply specify the 
///  location in the code where the line should be placed to trigger a break.  To do so, simply place
///  a break inside the brackets of the environmental variable "DTP_BREAKPOINTS."  You may specify multiple places
///  with the break statements by using a comma to delimit.  For example - 
///     [INITIALIZEMETHOD, STARTMETHOD]
///  In this case, the break statements would be triggered with calls to 
///     DebugEx.EnvironmentVariableBreak("INITIALIZEMETHOD")
///  and
///     DebugEx.EnvironmentVariableBreak("STARTMETHOD")
/// </summary>
public sealed class DebugEx
{
	/// <summary>
	/// Substituted for a null short or long message, so the Fatal text always has both sections
	/// filled.
	/// </summary>
	private const string NotProvidedString = "(not provided)";
    private const string DtpEnvironmentVariableBreak = "DTP_BREAKPOINTS";

    /// <summary>
    /// Shared by every instance and by both tracing methods. Interlocked.Increment returns the new
    /// value, so the first generated name is "a method 2".
    /// </summary>
    private static int MethodCounter = 1;

    private readonly IDtpLog _log;

    public DebugEx(IDtpLog log) => _log = log;

    /// <summary>
    /// Builds its own log named "DEBUG_EX" instead of taking the caller's.
    /// </summary>
    [Obsolete("Using the default constructor will likely trigger an unbound increase of the DCF Log Manifest file.")]
    public DebugEx() => _log = DtpLog.Create("DEBUG_EX");

    #region Obj Methods

    /// <summary>
    /// Logs Entering now and returns a Disposable whose action logs Exiting with the same line,
    /// file and method, so a using block brackets the caller at Trace level.
    /// </summary>
    public IDisposable TraceEntryAndExit([CallerMemberName] string? method = null,
        [CallerLineNumber] int line = 0,
        [CallerFilePath] string file = "")
    {
        // CallerMemberName fills method on normal calls, so this branch runs only when null is
        // passed explicitly.
        method ??= $"a method {Interlocked.Increment(ref MethodCounter)}";


        _log.Trace($"Entering {method}.", line, file, method);
        return new Disposable(() => _log.Trace($"Exiting {method}.", line, file, method));
    }

    /// <summary>
    /// Same pairing as TraceEntryAndExit, but at Debug level and drawing on the same counter.
    /// </summary>
    public IDisposable DebugEntryAndExit([CallerMemberName] string? method = null,
        [CallerLineNumber] int line = 0,
        [CallerFilePath] string file = "")
    {
        method ??= $"a method {Interlocked.Increment(ref MethodCounter)}";

        _log.Debug($"Entering {method}.", line, file, method);
        return new Disposable(() => _log.Debug($"Exiting {method}.", line, file, method));
    }

    [Conditional("DEBUG")]
    public void Assert([DoesNotReturnIf(false)] bool condition) { }

    [Conditional("DEBUG")]
    public void Assert([DoesNotReturnIf(false)] bool condition, string message) { }

    [Conditional("DEBUG")]
    public void Assert([DoesNotReturnIf(false)] bool condition, string message, string detailMessageFormat,
        params object?[] args) { }

    /// <summary>
    /// NoInlining keeps this method as its own stack frame, which GetStackTrace relies on when it
    /// skips two frames.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    [Conditional("DEBUG")]
    public void Assert([DoesNotReturnIf(false)] bool condition, string? message, string? detailMessage)
    {
        // A true condition returns before any message text or stack trace is built.
        if (condition) return;

        try
        {
            var msg = message != null ? message : NotProvidedString;
            var dmsg = detailMessage != null ? detailMessage : NotProvidedString;
            _log.Fatal($"---- DEBUG ASSERTION FAILED----\n" +
                       $"---- Assert Short Message----\n" +
                       $"{msg}\n" +
                       $"---- Assert Long Message----\n" +
                       $"{dmsg}\n{GetStackTrace()}\n");
        }
        finally
        { }
    }

    /// <summary>
    /// Skipping two frames drops this method and the Assert or Fail that called it, so the trace
    /// starts at their caller, with file and line info. A failure to capture becomes fixed text so
    /// the log call still proceeds.
    /// </summary>
    private static string GetStackTrace()
    {
        try
        {
            return new StackTrace(2, true).ToString();
        }
        catch
        {
            return "(Stack-trace not available)";
        }
    }

    #endregion

    #region Static methods

    #region Static Properties

    /// <summary>
    /// These properties read and write the process-wide System.Diagnostics.Debug settings rather
    /// than anything held by this class.
    /// </summary>
    public static bool AutoFlush
    {
        get => Debug.AutoFlush;
        set => Debug.AutoFlush = value;
    }

    public static int IndentLevel
    {
        get => Debug.IndentLevel;
        set => Debug.IndentLevel = value;
    }

    public static int IndentSize
    {
        get => Debug.IndentSize;
        set => Debug.IndentSize = value;
    }

    #endregion

    #region Static Methods

    [Conditional("DEBUG")]
    public static void Close() { }

    [Conditional("DEBUG")]
    public static void Flush() { }

    [Conditional("DEBUG")]
    public static void Indent() { }

    [Conditional("DEBUG")]
    public static void Unindent() { }

    [Conditional("DEBUG")]
    public static void Print(string message) { }

    [Conditional("DEBUG")]
    public static void Print(string format, params object[] args) { }

    [Conditional("DEBUG")]
    [DoesNotReturn]
    public void Fail(string? message)
    {
    }

    /// <summary>
    /// Unlike Assert, there is no condition: each call that survives compilation logs at Fatal
    /// level with a stack trace. A null message still becomes the placeholder.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    [Conditional("DEBUG")]
    [DoesNotReturn]
    public void Fail(string message, string? detailMessage)
    {
        try
        {
            var msg = message ?? NotProvidedString;
            var dmsg = detailMessage ?? NotProvidedString;
            _log.Fatal($"---- FAILURE ----\n" +
                       $"---- Short Message----\n" +
                       $"{msg}\n" +
                       $"---- Long Message----\n" +
                       $"{dmsg}\n{GetStackTrace()}\n");
        }
        finally { }
    }

    [Conditional("DEBUG")]
    public static void WriteLine(string message)
    {
    }

    [Conditional("DEBUG")]
    public static void Write(string message)
    {
    }

    [Conditional("DEBUG")]
    public static void WriteLine(object value)
    {
    }

    [Conditional("DEBUG")]
    public static void WriteLine(object value, string category)
    {
    }

    [Conditional("DEBUG")]
    public static void WriteLine(string format, params object[] args)
    {
    }

    [Conditional("DEBUG")]
    public static void WriteLine(string message, string category)
    {
    }

    [Conditional("DEBUG")]
    public static void Write(object value)
    {
    }

    [Conditional("DEBUG")]
    public static void Write(string message, string category)
    {
    }

    [Conditional("DEBUG")]
    public static void Write(object value, string category)
    {
    }

    [Conditional("DEBUG")]
    public static void WriteIf(bool condition, string? message)
    {
    }

    [Conditional("DEBUG")]
    public static void WriteIf(bool condition, object? value
    )
    {
    }

    [Conditional("DEBUG")]
    public static void WriteIf(bool condition, string? message, string? category)
    {
    }

    [Conditional("DEBUG")]
    public static void WriteIf(bool condition, object? value, string? category)
    {
    }

    [Conditional("DEBUG")]
    public static void WriteLineIf(bool condition, object? value)
    {
    }

    [Conditional("DEBUG")]
    public static void WriteLineIf(bool condition, object? value, string? category)
    {
    }

    [Conditional("DEBUG")]
    public static void WriteLineIf(bool condition, string? message)
    {
    }

    [Conditional("DEBUG")]
    public static void WriteLineIf(bool condition, string? message, string? category)
    {
    }

    [Conditional("DEBUG")]
    public static void EnvironmentVariableBreak(string location)
    {
    }

    [Conditional("DEBUG")]
    public static void EnvironmentVariableBreak(string location,
        string? environmentVariableName)
    {
    }

    [Conditional("DEBUG")]
    public static void EnvironmentVariableBreak(string location,
        bool strictEquality)
    {
    }

    /// <summary>
    /// Reads the named variable from the machine-level environment. Any exception, including the
    /// one a null name causes, is swallowed, so a failed lookup never reaches the caller.
    /// </summary>
    [Conditional("DEBUG")]
    public static void EnvironmentVariableBreak(string location,
        string? environmentVariableName,
        bool strictEquality)
    {
        try
        {
            var locations = Environment.GetEnvironmentVariable(environmentVariableName!, EnvironmentVariableTarget.Machine);
            // A missing or empty variable means no breakpoints are configured.
            if (string.IsNullOrEmpty(locations))
                return;

            location = location.Trim().ToUpper();
            // Both sides are upper-cased and each comma-separated entry is trimmed. Strict mode
            // needs an exact match; otherwise the location only has to contain an entry. With
            // "init, start", "InitializeMethod" becomes "INITIALIZEMETHOD", which contains "INIT"
            // and breaks, while strict mode does not. An empty entry, as in "A,,B", is contained
            // in every location.
            if (!locations.ToUpper().Split(',', StringSplitOptions.TrimEntries).Any(l =>
                    strictEquality
                        ? l == location
                        : location.Contains(l, StringComparison.InvariantCulture)))
                return;

            // With a debugger attached this breaks at once; otherwise Debugger.Launch asks to
            // attach one.
            if (Debugger.IsAttached)
                Debugger.Break();
            else
                Debugger.Launch();
        }
        catch (Exception)
        {
        }
    }


    #endregion

    #endregion
}

/// <summary>
/// Gives derived types a protected DebugEx built on the log they pass in; the parameterless
/// constructor relies on the obsolete DebugEx constructor and its own log.
/// </summary>
public class DebugExProperty
{
    protected DebugEx DebugEx { get; }

    [Obsolete("Using the default constructor will likely trigger an unbound increase of the DCF Log Manifest file.")]
    protected DebugExProperty() => DebugEx = new DebugEx();

    protected DebugExProperty(IDtpLog log) => DebugEx = new DebugEx(log);
}
