/*
 * Builds one operating-system uptime record from Security-log process-creation events (4688), the
 * WMI last boot time, the registry firmware POST time and a background CPU-idle probe. The
 * constructor compares the WMI boot time with the persisted one to decide whether a reboot
 * happened, and drops persisted logon and explorer times that are older than that boot. ParseEvent
 * always returns null; it only advances and persists the latest LogonUI and explorer launch times
 * and marks the state as changed. SummarizeResult then calls GenerateOperatingSystemUptimeInfo,
 * which emits a record only if something changed since the last emission and at least one of those
 * two times is known. The idle probe runs on another thread, shares fields with the rest under
 * _sync, and sets the supplied signal when it finds an idle sample.
 */
using System.Diagnostics.Eventing.Reader;
using System.Management;
using Google.Protobuf.WellKnownTypes;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Microsoft.Win32;

namespace Torritix.TechHub.Plugins;

internal class OSUptimeInfoHandler : EventLogHandler<OperatingSystemUptimeInfo>
{
    private readonly IDtpLog _log;
    private readonly DateTimePersistentStore _dateTimePersistentStore;

    /// <summary>
    /// Returned by CollectedFromTime; no code in this class assigns it.
    /// </summary>
    internal DateTime _collectedFromTime;

    /// <summary>
    /// Fixed for the handler's lifetime; true only when the WMI boot time is later than the
    /// persisted one, or nothing was persisted yet.
    /// </summary>
    private readonly bool _didReboot;
    private readonly int? _lastBiosBootDuration;
    private DateTime _logonTimestamp;
    private readonly DateTime _lastBootTimestamp;
    private DateTime _explorerStartedTimestamp;

    /// <summary>
    /// Compared case-insensitively with the process paths in event properties 5 and 13: a LogonUI
    /// launch by winlogon sets the logon time, and an explorer launch by userinit sets the
    /// explorer-start time.
    /// </summary>
    private readonly string LogonNewProcessName = Path.Combine(Environment.SystemDirectory, "LogonUI.exe");
    private readonly string LogonParentProcessName = Path.Combine(Environment.SystemDirectory, "winlogon.exe");
    private readonly string ExplorerStartedNewProcessName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "explorer.exe");
    private readonly string ExplorerStartedParentProcessName = Path.Combine(Environment.SystemDirectory, "userinit.exe");

    /// <summary>
    /// A processor idle sample at or above this percentage ends the background probe as a success.
    /// </summary>
    private const int ProcessorPercentIdleThreshold = 80;
    private readonly CancellationToken _ct;
    private readonly AutoResetEvent _signal;
    /// <summary>
    /// Upper bound on how long the idle probe keeps sampling before it gives up with Timeout.
    /// </summary>
    private readonly TimeSpan OsStartupDurationTimeout = TimeSpan.FromMinutes(15);

    private const string OsUptimeKeyPostfix = "OsUptime";

    /// <summary>
    /// Keys in the persistent store, so values read in one run are available to the next.
    /// </summary>
    private const string LogonTimeKeyString = "LogonTime" + OsUptimeKeyPostfix;
    private const string ExplorerStartedTimeKeyString = "ExplorerStartedTime" + OsUptimeKeyPostfix;
    private const string LastBootUpTimeKeyString = "LastBootUpTime" + OsUptimeKeyPostfix;

    private DateTime _idleTimestamp;
    /// <summary>
    /// Starts true, so the first summary can emit a record from persisted times even when no new
    /// event was parsed.
    /// </summary>
    private bool _isUpdated = true;
    private readonly object _sync = new object();
    /// <summary>
    /// Stays UnknownError while the probe runs; the probe later sets Success, Timeout or
    /// ErrorInPerformanceCounter.
    /// </summary>
    private OsUptimeErrorCode _idleTimestampErrorCode = OsUptimeErrorCode.UnknownError;

    public OSUptimeInfoHandler(
        IDtpLog log,
        DateTimePersistentStore dateTimePersistentStore,
        AutoResetEvent signal,
        CancellationToken ct)
    {
        _log = log;
        _ct = ct;
        _signal = signal;

        // Obtain idle timestamp in background as it may take up to 15 mins
        Task.Run(ObtainIdleTimestampInBackground);

        _dateTimePersistentStore = dateTimePersistentStore;
        _lastBiosBootDuration = GetLastBiosBootDuration();
        _logonTimestamp = _dateTimePersistentStore.GetTimeInfo(LogonTimeKeyString);
        _lastBootTimestamp = GetLastBootTimestamp();
        // Persisted boot time from an earlier run; it is only compared here, and
        // GenerateOperatingSystemUptimeInfo writes the new value back.
        var lastBootTimestamp = _dateTimePersistentStore.GetTimeInfo(LastBootUpTimeKeyString);
        _explorerStartedTimestamp = _dateTimePersistentStore.GetTimeInfo(ExplorerStartedTimeKeyString);

        _didReboot = false;
        // Example: persisted boot 08:00 and WMI boot 09:30 mean a reboot. A persisted logon at
        // 08:05 is then cleared, so a previous session's logon is not reported against the new
        // boot. If WMI failed and returned default, no reboot is assumed.
        if (_lastBootTimestamp != default(DateTime) && (lastBootTimestamp == default(DateTime) || _lastBootTimestamp > lastBootTimestamp))
        {
            _didReboot = true;
            if (_logonTimestamp < _lastBootTimestamp)
            {
                _logonTimestamp = default(DateTime);
            }

            if (_explorerStartedTimestamp < _lastBootTimestamp)
            {
                _explorerStartedTimestamp = default(DateTime);
            }
        }
    }

    private OperatingSystemUptimeInfo? GenerateOperatingSystemUptimeInfo()
    {
        lock (_sync)
        {
            // Returns nothing when no change has happened since the last record, or when neither
            // the logon time nor the explorer time is known.
            if (!_isUpdated || (_logonTimestamp == default(DateTime) && _explorerStartedTimestamp == default(DateTime)))
            {
                return null;
            }

            if (_didReboot)
            {
                // The boot time is stored only when a record is actually produced, so a later
                // handler instance for the same boot sees no reboot.
                _dateTimePersistentStore.SetTimeInfo(LastBootUpTimeKeyString, _lastBootTimestamp);
            }

            // Queried through WMI on each call rather than taken from events.
            var logonSessionStartTime = GetLogonSessionStartTime();
            // Clearing the flag makes repeated summaries return null until ParseEvent or the idle
            // probe sets it again.
            _isUpdated = false;

            // Each duration is the absolute difference in milliseconds, and is null if either end
            // is unknown; for example, a boot at 09:00:00 and a logon at 09:00:45 give
            // BootTimeInfo.DurationInMs = 45000.
            return new OperatingSystemUptimeInfo()
            {
                FromStartup = _didReboot,
                LastBiosBootDuration = _lastBiosBootDuration,
                BootTimeInfo = new()
                {
                    LogonTimestamp = _logonTimestamp == default(DateTime) ? null : Timestamp.FromDateTime(_logonTimestamp),
                    LastBootTimestamp = _lastBootTimestamp == default(DateTime) ? null : Timestamp.FromDateTime(_lastBootTimestamp),
                    DurationInMs = _logonTimestamp == default(DateTime) || _lastBootTimestamp == default(DateTime) ? null : (ulong)Math.Abs(_logonTimestamp.Subtract(_lastBootTimestamp).TotalMilliseconds),
                },
                LogonSessionTimeInfo = new()
                {
                    ExplorerStarted = _explorerStartedTimestamp == default(DateTime) ? null : Timestamp.FromDateTime(_explorerStartedTimestamp),
                    LogonSessionStartTime = logonSessionStartTime == default(DateTime) ? null : Timestamp.FromDateTime(logonSessionStartTime),
                    DurationInMs = _explorerStartedTimestamp == default(DateTime) || logonSessionStartTime == default(DateTime) ? null : (ulong)Math.Abs(_explorerStartedTimestamp.Subtract(logonSessionStartTime).TotalMilliseconds),
                },
                StartupTimeInfo = new()
                {
                    IdleTimestamp = _idleTimestamp == default(DateTime) ? null : Timestamp.FromDateTime(_idleTimestamp),
                    ExplorerStarted = _explorerStartedTimestamp == default(DateTime) ? null : Timestamp.FromDateTime(_explorerStartedTimestamp),
                    DurationInMs = _idleTimestamp == default(DateTime) || _explorerStartedTimestamp == default(DateTime) ? null : (ulong)Math.Abs(_idleTimestamp.Subtract(_explorerStartedTimestamp).TotalMilliseconds),
                    IdleTimestampErrorCode = _idleTimestampErrorCode,
                },
            };
        }
    }

    protected override int[] EventId => new[] { 4688, };

    protected override string ProviderName => "Microsoft-Windows-Security-Auditing";

    protected override string EventLocation => "Security";

    public override string EventType => "OperatingSystemUptimeInfo";

    public override int EventIndex => 0;

    public override DateTime CollectedFromTime => _collectedFromTime;

    public override bool IsValid(EventRecord eventRecord)
    {
        // ParseEvent reads property index 13, so at least 14 properties are required.
        return base.IsValid(eventRecord) && eventRecord.Properties.Count > 13;
    }

    public override OperatingSystemUptimeInfo? ParseEvent(EventRecord eventRecord)
    {
        if (IsValid(eventRecord) == false)
        {
            _log.Error("Failure during the collection of Events from Windows Event Log.").Debug($"eventRecord is not valid, id : {eventRecord?.Id}");
            return null;
        }

        // Converted to UTC so it compares with the WMI and persisted times; a missing TimeCreated
        // gives default.
        var EventTime = eventRecord.TimeCreated.GetValueOrDefault().ToUniversalTime();
        var newProcessName = eventRecord.Properties[5]?.Value?.ToString();
        var parentProcessName = eventRecord.Properties[13]?.Value?.ToString();

        if (
            string.Equals(newProcessName, LogonNewProcessName, StringComparison.OrdinalIgnoreCase) &&
            string.Equals(parentProcessName, LogonParentProcessName, StringComparison.OrdinalIgnoreCase)
        )
        {
            // Only a newer event replaces the stored time, so re-reading or out-of-order events
            // keep the latest launch.
            if (_logonTimestamp == default(DateTime) || _logonTimestamp < EventTime)
            {
                _logonTimestamp = EventTime;
                _dateTimePersistentStore.SetTimeInfo(LogonTimeKeyString, EventTime);
                _isUpdated = true;
            }
        }
        else if (
            string.Equals(newProcessName, ExplorerStartedNewProcessName, StringComparison.OrdinalIgnoreCase) &&
            string.Equals(parentProcessName, ExplorerStartedParentProcessName, StringComparison.OrdinalIgnoreCase)
        )
        {
            if (_explorerStartedTimestamp == default(DateTime) || _explorerStartedTimestamp < EventTime)
            {
                _explorerStartedTimestamp = EventTime;
                _dateTimePersistentStore.SetTimeInfo(ExplorerStartedTimeKeyString, EventTime);
                _isUpdated = true;
            }
        }

        // Results come only from SummarizeResult, never from individual events.
        return null;
    }

    public override void SummarizeResult(ref List<KeyValuePair<ItemId, (OperatingSystemUptimeInfo, DateTimeOffset)>>? result)
    {
        result ??= [];

        var operatingSystemUptimeInfo = GenerateOperatingSystemUptimeInfo();
        if (operatingSystemUptimeInfo is not null)
        {
            // At most one item is added, always with the id "OperatingSystemUptimeInfo_0", because
            // EventIndex is constant.
            result.Add(new(new ItemId($"{EventType}_{EventIndex}"), (operatingSystemUptimeInfo, DateTimeOffset.UtcNow)));
        }
    }

    // Last POST time is the duration of the last BIOS boot
    private int? GetLastBiosBootDuration()
    {
        try
        {
            using var powerRegistryKey = RegistryHelper.OpenRegistryKeyFromFullName("HKLM\\SYSTEM\\CurrentControlSet\\Control\\Session Manager\\Power");
            var lastPostValue = powerRegistryKey?.GetValue("FwPOSTTime");
            if (lastPostValue != null)
            {
                // The unboxing cast needs an int registry value; any other type throws, is caught
                // below and yields null.
                return (int)lastPostValue;
            }
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Events from Windows Event Log.").Debug(e, nameof(GetLastBiosBootDuration));
        }

        return null;
    }

    private DateTime GetLastBootTimestamp()
    {
        try
        {
            var wmiSearcher = new SmarterWmiHelper2("root\\cimv2", "Win32_OperatingSystem");
            var wmiObj = wmiSearcher.Get()?.GetFirstOrNull<IManagementObjectHelper>();

            if (wmiObj == null)
            {
                // Caught just below, so a WMI failure gives default, which the constructor treats
                // as no reboot.
                throw new Exception("cannot retrieve value from WMI");
            }

            return wmiObj.GetValueOrDefault<string>("LastBootUpTime").ConvertToUtcDateTime();
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Events from Windows Event Log.").Debug(e, nameof(GetLastBootTimestamp));

            return default(DateTime);
        }
    }

    private DateTime GetLogonSessionStartTime()
    {
        DateTime sessionLogonTime = default(DateTime);

        using (var managementObjects = new SmarterWmiHelper("root\\cimv2", "Win32_LogonSession").Get())
        {
            foreach (ManagementObject managementObject in managementObjects)
            {
                var logonSessionStartTime = managementObject.GetValueOrDefault<string>("StartTime").ConvertToUtcDateTime();
                var logonType = managementObject.GetValueOrDefault<uint>("LogonType");
                switch (logonType)
                {
                    // System
                    case 0:
                        break;
                    // Service
                    case 5:
                        break;
                    // Every session with another logon type overwrites the result when it has a
                    // start time, so the value kept comes from the last such session in
                    // enumeration order.
                    default:
                        if (logonSessionStartTime != default(DateTime))
                        {
                            sessionLogonTime = logonSessionStartTime;
                        }

                        break;
                }
            }
        }

        return sessionLogonTime;
    }

    /// <summary>
    /// Samples total processor idle time every half second until a sample reaches the threshold,
    /// the timeout passes or cancellation is requested. On success it stores the sample time and
    /// status under the lock, marks an update and sets the shared signal.
    /// </summary>
    private void ObtainIdleTimestampInBackground()
    {
        try
        {
            var idleTime = PerformanceCounterHelper.GetCounter("Processor", "% Idle Time", "_Total") ?? throw new Exception("failed to get performance counter");
            var endTimestamp = DateTime.UtcNow + OsStartupDurationTimeout;
            DateTime sampleTimestamp;
            do
            {
                Thread.Sleep(500);
                sampleTimestamp = DateTime.UtcNow;
                if (idleTime.NextValue() >= ProcessorPercentIdleThreshold)
                {
                    lock (_sync)
                    {
                        _idleTimestamp = sampleTimestamp;
                        _idleTimestampErrorCode = OsUptimeErrorCode.Success;
                        _isUpdated = true;
                        _signal.Set();
                    }

                    return;
                }
            }
            while (sampleTimestamp < endTimestamp && !_ct.IsCancellationRequested);
            // Reached on timeout or cancellation. It is written outside the lock and without
            // setting _isUpdated, so it only appears in a later record that something else
            // triggers.
            _idleTimestampErrorCode = OsUptimeErrorCode.Timeout;
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Events from Windows Event Log.").Debug(e, nameof(ObtainIdleTimestampInBackground));
            // Also reached when the counter cannot be obtained, which ends the probe before any
            // sampling.
            _idleTimestampErrorCode = OsUptimeErrorCode.ErrorInPerformanceCounter;
        }
    }
}
