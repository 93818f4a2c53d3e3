using Torritix.Client.Framework;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Torritix.TechHub.Sdk.Common.Utilities.Logging
{
	public class DtpLog : IDtpLog
	{
		#region Constants

		private const int MaximumCallerInfoSpecificationLength = 128;

		private const string ProvideCallerInformation = "ProvideCallerInformation";
		private const string CallerInformationSeparator = "***";
		private const string ExceptionMessage = "An exception was raised:";

		#endregion Constants

		#region Fields

		private readonly string? _registryKeyName;
		private readonly TimeSpan _configRefreshIntervalThreshold = TimeSpan.FromMinutes(1d);

		private const string LogVerbosity = "LogVerbosity";

		private readonly object _configAccess = new object();

		/// <summary>
		/// Used to read and update DTP related subkeys and values under the given registry key
		/// </summary>
		private readonly ConfigurationManager _configurationManager = new ConfigurationManager();

		/// <summary>
		/// Enum.GetNames and Enum.GetValues list members in the same order, so zipping pairs each
		/// upper-cased name with its own value.
		/// </summary>
		private readonly IEnumerable<(string nameInUpperCase, LogLevel logValue)> _logLevelNameAndValueCollection = Enum.GetNames<LogLevel>()
			.Select(s => s.ToUpper())
			.Zip(Enum.GetValues<LogLevel>());

		/// <summary>
		/// MinValue makes the first UpdateConfig call read the configuration at once instead of
		/// waiting for the refresh interval.
		/// </summary>
		private DateTime _lastConfigReadTime = DateTime.MinValue;
		private LogLevel _verbosityLevel = (LogLevel)(-1);
		private readonly HashSet<LogLevel> _providesCallerInformation = new HashSet<LogLevel>();

		private readonly string _logId;

		#endregion Fields

		#region Properties

		[Obsolete("Will disappear once all the changes are done!", false)]
		public ILog DcfLog { get; }

		#endregion Properties

		#region Constructors

		private DtpLog(ILog log, string? registryKeyName)
		{
			DcfLog = log;
			_registryKeyName = registryKeyName;
			_logId = log.SubSystemTruncated;
		}

		#endregion Constructors

		#region Methods

		public static IDtpLog Create(ILog log, string? registryKeyName) => new DtpLog(log, registryKeyName);

		/// <summary>
		/// Never throws: an empty id, a null logger or any exception during creation all yield
		/// null.
		/// </summary>
		public static IDtpLog? Create(string id)
		{
			if (string.IsNullOrEmpty(id))
				return null;

			try
			{
				var dcfLog = AgentInstance.Current.CreateLogger(id, null);
				if (dcfLog is null)
					return null;

				// On Windows the configuration key comes from the product registry key; elsewhere
				// the agent's product name is used.
				string? registryKeyName = OperatingSystem.IsWindows() ? AgentInstance.Current.RegKeyAppProduct?.Name : AgentInstance.Current.AgentConfig.ProductName;

				return new DtpLog(dcfLog, registryKeyName);
			}
			catch { }

			return null;
		}

		/// <summary>
		/// Re-reads configuration at most once per minute. Without a key name nothing is ever read,
		/// so the initial verbosity and an empty caller-info set stay in effect.
		/// </summary>
		private void UpdateConfig()
		{
			// No way to get any configurations if we have no registry key name
			if (string.IsNullOrWhiteSpace(_registryKeyName))
				return;

			// Monitor locks are re-entrant, so callers that already hold _configAccess can call
			// this without deadlocking.
			lock (_configAccess)
			{
				if (DateTime.UtcNow - _lastConfigReadTime < _configRefreshIntervalThreshold)
					return;

				UpdateVerbosityConfig();
				UpdateCallerInfoConfig();

				// The timestamp is set even when a read failed, because both updates swallow their
				// exceptions; a failed read is retried only after the interval.
				_lastConfigReadTime = DateTime.UtcNow;
			}
		}

		/// <summary>
		/// Calls to this method are compiled out unless the RELEASE symbol is defined, so other
		/// builds keep the initial verbosity.
		/// </summary>
		[Conditional("RELEASE")]
		private void UpdateVerbosityConfig()
		{
			if (_registryKeyName is null)
				return;

			// protect from an un-availabilty of the regitry key or/and its values and get a LogLevel entry - which, when not available, will default to LogLevel.Dump
			try
			{
				_verbosityLevel = (LogLevel)(_configurationManager.GetValue(_registryKeyName, LogVerbosity, null) ?? LogLevel.Dump);
			}
			catch(Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e);
			}
		}

		private void UpdateCallerInfoConfig()
		{
			if (_registryKeyName is null)
				return;

			try
			{
				var rawCallerInfoConfig = _configurationManager.GetValue(_registryKeyName, ProvideCallerInformation, null) as string;

				// An oversized or non-string value is ignored and the previously loaded set is
				// kept.
				if (rawCallerInfoConfig is null || rawCallerInfoConfig.Length > MaximumCallerInfoSpecificationLength)
					return;

				// The setting is a comma-separated, case-insensitive list of level names, e.g. "
				// error, Warning " enables caller info for Error and Warning only.
				var upperCaseConfig = rawCallerInfoConfig
					.ToUpper()
					.Split(',')
					.Select(s => s.Trim());

				// A "*" entry enables caller information for every level.
				var allLevelsSpecified = upperCaseConfig.Contains("*");

				// Levels not listed are removed, so each read replaces the whole set rather than
				// adding to it.
				foreach (var (levelName, level) in _logLevelNameAndValueCollection)
				{
					if (allLevelsSpecified || upperCaseConfig.Contains(levelName))
						_providesCallerInformation.Add(level);
					else
						_providesCallerInformation.Remove(level);
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e);
			}
		}

		private bool ShouldIncludeCallerInformation(LogLevel logLevel)
		{
			lock (_configAccess)
			{
				UpdateConfig();
				return _providesCallerInformation.Contains(logLevel);
			}
		}

		/// <summary>
		/// Caller details are added only when they are enabled for the level and both file and
		/// member are known. Example: "done *** Run() in Worker.cs(42) ", with a trailing space.
		/// </summary>
		private string BuildMessage(LogLevel level, string msg, string? file, int line, string? member)
		{
			if (!ShouldIncludeCallerInformation(level) || string.IsNullOrEmpty(file) || string.IsNullOrEmpty(member))
				return msg;

			return $"{msg} {CallerInformationSeparator} {member}() in {Path.GetFileName(file)}({line}) ";
		}

		/// <remarks>
		/// An important note about the implementation of the method that outputs log messages
		/// to the configured output sink(s) - for now, the debugger window in Visual Studio - is
		/// the use of <see cref="System.Diagnostics.Trace.WriteLine(string)">Trace.WriteLine</see>. This is deliberate.
		/// Simply put, we must not perform any action here that would lead to a message being
		/// written to the underlying DCF agent's log, aka a 'log re-entry', which would cause a
		/// stack overflow and crash the agent process. Other tracing methods currently in use
		/// are 'Debug.WriteLine' and 'Console.WriteLine'.
		/// </remarks>
		private void LogDebuggerMessage(LogLevel level, string msg, string? file, int line, Exception? exception)
		{
			// The lock covers only the configuration check; formatting and output run outside it.
			lock (_configAccess)
			{
				UpdateConfig();

				// Messages above the configured verbosity are dropped from trace output only; the
				// agent log call still happens.
				if (level > _verbosityLevel)
					return;
			}

			// Example: "Worker.cs(42): [I] started\t[logId][1234][7]" when a file path is known;
			// otherwise the file prefix is omitted.
			var header = $"[{GetMsgTypeTag(level)}] {msg}\t[{_logId}][{Environment.ProcessId}][{Thread.CurrentThread.ManagedThreadId}]";
			var fullMessage = string.IsNullOrEmpty(file) ? header : $"{Path.GetFileName(file)}({line}): {header}";

			if (exception is not null)
				fullMessage = FlattenIfAggregateException(fullMessage, exception);

			System.Diagnostics.Trace.WriteLine(fullMessage);
		}

		/// <summary>
		/// Levels not listed here are tagged "U".
		/// </summary>
		private static string GetMsgTypeTag(LogLevel level) => level switch
		{
			LogLevel.Error => "E",
			LogLevel.Fatal => "F",
			LogLevel.Trace => "T",
			LogLevel.Info => "I",
			LogLevel.Verbose => "V",
			LogLevel.Warning => "W",
			LogLevel.Debug => "D",
			LogLevel.Dump => "\U0001F133",
			_ => "U"
		};

		private static string FlattenIfAggregateException(string header, Exception exception)
		{
			var sb = new System.Text.StringBuilder(header);

			// Nested aggregates are flattened, and every inner exception is written on its own
			// line.
			if (exception is AggregateException aggregated)
			{
				var first = true;
				foreach (var inner in aggregated.Flatten().InnerExceptions)
				{
					if (!first) sb.AppendLine();
					else first = false;
					sb.Append(inner);
				}
			}
			else if (exception is not null)
			{
				sb.Append(exception);
			}

			return sb.ToString();
		}

		#endregion

		#region DtpLog Methods

		/// <summary>
		/// Trace output uses the Debug level, but the agent receives the message at Verbose with a
		/// "[D]" prefix. The caller-info decision follows the Verbose setting.
		/// </summary>
		public IDtpLog Debug(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			LogDebuggerMessage(LogLevel.Debug, msg, file, line, exception: null);

			// D is upconverted to TRC2 here; Also decorating msgs with caller's info (line & func name)
			DcfLog.Verbose($"[D] {BuildMessage(LogLevel.Verbose, msg, file, line, member)}");

			return this;
		}
		public IDtpLog Debug(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			LogDebuggerMessage(LogLevel.Verbose, msg, file, line, ex);

			// D is upconverted to TRC2 here; Also decorating msgs with caller's info (line & func name)
			DcfLog.Verbose(ex, $"[D] {BuildMessage(LogLevel.Verbose, msg, file, line, member)}");
			return this;
		}
		public IDtpLog Debug(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			// Uses the fixed exception text as the message, so caller information is still
			// attached.
			return Debug(ex, ExceptionMessage, line, file, member);
		}

		public IDtpLog Error(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			// Also decorating msgs with caller's info (line & func name)
			DcfLog.Error(BuildMessage(LogLevel.Error, msg, file, line, member));
			return this;
		}
		public IDtpLog Error(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			// Also decorating msgs with caller's info (line & func name)
			DcfLog.Error(ex, BuildMessage(LogLevel.Error, msg, file, line, member));
			return this;
		}
		public IDtpLog Error(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			return Error(ex, ExceptionMessage, line, file, member);
		}

		public IDtpLog Fatal(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			LogDebuggerMessage(LogLevel.Fatal, msg, file, line, exception: null);

			// Also decorating msgs with caller's info (line & func name)
			DcfLog.Fatal(BuildMessage(LogLevel.Fatal, msg, file, line, member));
			return this;
		}
		public IDtpLog Fatal(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			LogDebuggerMessage(LogLevel.Fatal, msg, file, line, ex);

			// Also decorating msgs with caller's info (line & func name)
			DcfLog.Fatal(ex, BuildMessage(LogLevel.Fatal, msg, file, line, member));
			return this;
		}
		public IDtpLog Fatal(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			return Fatal(ex, ExceptionMessage, line, file, member);
		}

		public IDtpLog Info(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			LogDebuggerMessage(LogLevel.Info, msg, file, line, exception: null);

			// Also decorating msgs with caller's info (line & func name)
			DcfLog.Info(BuildMessage(LogLevel.Info, msg, file, line, member));
			return this;
		}
		public IDtpLog Info(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			LogDebuggerMessage(LogLevel.Info, msg, file, line, ex);

			// Also decorating msgs with caller's info (line & func name)
			DcfLog.Info(ex, BuildMessage(LogLevel.Info, msg, file, line, member));
			return this;
		}
		public IDtpLog Info(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			return Info(ex, ExceptionMessage, line, file, member);
		}

		public IDtpLog Trace(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			LogDebuggerMessage(LogLevel.Trace, msg, file, line, exception: null);

			// Also decorating msgs with caller's info (line & func name)
			DcfLog.Trace(BuildMessage(LogLevel.Trace, msg, file, line, member));
			return this;
		}
		public IDtpLog Trace(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			LogDebuggerMessage(LogLevel.Trace, msg, file, line, ex);

			// Also decorating msgs with caller's info (line & func name)
			DcfLog.Trace(ex, BuildMessage(LogLevel.Trace, msg, file, line, member));
			return this;
		}
		public IDtpLog Trace(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			return Trace(ex, ExceptionMessage, line, file, member);
		}

		public IDtpLog Verbose(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			LogDebuggerMessage(LogLevel.Verbose, msg, file, line, exception: null);

			// Also decorating msgs with caller's info (line & func name)
			DcfLog.Verbose(BuildMessage(LogLevel.Verbose, msg, file, line, member));
			return this;
		}
		public IDtpLog Verbose(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			LogDebuggerMessage(LogLevel.Verbose, msg, file, line, ex);

			// Also decorating msgs with caller's info (line & func name)
			DcfLog.Verbose(ex, BuildMessage(LogLevel.Verbose, msg, file, line, member));
			return this;
		}
		public IDtpLog Verbose(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			return Verbose(ex, ExceptionMessage, line, file, member);
		}

		public IDtpLog Warning(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			LogDebuggerMessage(LogLevel.Warning, msg, file, line, exception: null);

			// Also decorating msgs with caller's info (line & func name)
			DcfLog.Warning(BuildMessage(LogLevel.Warning, msg, file, line, member));
			return this;
		}
		public IDtpLog Warning(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			LogDebuggerMessage(LogLevel.Warning, msg, file, line, ex);

			// Also decorating msgs with caller's info (line & func name)
			DcfLog.Warning(ex, BuildMessage(LogLevel.Warning, msg, file, line, member));
			return this;
		}
		public IDtpLog Warning(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			return Warning(ex, ExceptionMessage, line, file, member);
		}

		/// <summary>
		/// A message about one datatype is written at its level, tagged with the datatype's id.
		/// </summary>
		public IDtpLog Debug(DatatypeId datatypeId, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			return Debug(TagWithDatatype(datatypeId, msg), line, file, member);
		}
		public IDtpLog Info(DatatypeId datatypeId, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			return Info(TagWithDatatype(datatypeId, msg), line, file, member);
		}
		public IDtpLog Trace(DatatypeId datatypeId, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			return Trace(TagWithDatatype(datatypeId, msg), line, file, member);
		}
		public IDtpLog Verbose(DatatypeId datatypeId, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			return Verbose(TagWithDatatype(datatypeId, msg), line, file, member);
		}
		public IDtpLog Warning(DatatypeId datatypeId, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			return Warning(TagWithDatatype(datatypeId, msg), line, file, member);
		}

		/// <summary>
		/// Example: "[f6902425-5e45-4af2-95d7-39199c8b2460] collected".
		/// </summary>
		private static string TagWithDatatype(DatatypeId datatypeId, string msg) => $"[{datatypeId}] {msg}";

		/// <summary>
		/// The given level is passed unchanged both to trace output and to the agent log.
		/// </summary>
		public IDtpLog Write(LogLevel logLevel, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string? file = "", [CallerMemberName] string? member = "")
		{
			LogDebuggerMessage(logLevel, msg, file, line, exception: null);

			// Also decorating msgs with caller's info (line & func name)
			DcfLog.Write(logLevel, BuildMessage(logLevel, msg, file, line, member));
			return this;
		}

		#endregion
	}
}
