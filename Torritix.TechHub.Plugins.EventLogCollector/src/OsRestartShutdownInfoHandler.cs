/*
 * Tracks the latest OS restart and shutdown times from Kernel-Power events 107 and 109 in the
 * System log, and persists each one so the values carry over between runs. ParseEvent reads the
 * first event property as an action code ("5" restart, "6" shutdown). If the event is newer, it
 * advances the matching time and returns a fresh record holding both times. SummarizeResult
 * reduces the collected items to one: the last parsed record or, if none were parsed, one built
 * from the persisted times.
 */
using System.Diagnostics.Eventing.Reader;
using Google.Protobuf.WellKnownTypes;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins;

internal class OsRestartShutdownInfoHandler : EventLogHandler<OsRestartShutdownInfo>
{
    private readonly IDtpLog _log;
    private readonly DateTime _collectedFromTime;
    /// <summary>
    /// Read through EventIndex, whose getter post-increments it, so successive ids get suffixes 0,
    /// 1, 2 and so on.
    /// </summary>
    private int _osRestartShutdownInfoIndex;

    private readonly DateTimePersistentStore _dateTimePersistentStore;
    private DateTime _restartTime;
    private DateTime _shutdownTime;

    private const string LastRestartTimeKeyString = "LastRestartTime";
    private const string LastShutdownTimeKeyString = "LastShutdownTime";

    private const string ShutDownActionCode = "6";
    private const string RestartActionCode = "5";

    public OsRestartShutdownInfoHandler(
        IDtpLog log,
        DateTime collectedFromTime,
        DateTimePersistentStore dateTimePersistentStore)
    {
        _log = log;
        _collectedFromTime = collectedFromTime;

        _dateTimePersistentStore = dateTimePersistentStore;
        // Loaded from the store; default means no such event has been recorded yet.
        _restartTime = _dateTimePersistentStore.GetTimeInfo(LastRestartTimeKeyString);
        _shutdownTime = _dateTimePersistentStore.GetTimeInfo(LastShutdownTimeKeyString);
    }

    private OsRestartShutdownInfo? GenerateOsRestartShutdownInfo()
    {
        if (_restartTime == default(DateTime) && _shutdownTime == default(DateTime))
        {
            return null;
        }

        var osRestartShutdownInfo = new OsRestartShutdownInfo
        {
            LastRestartTime = _restartTime == default(DateTime) ? null : Timestamp.FromDateTime(DateTime.SpecifyKind(_restartTime, DateTimeKind.Utc)),
            LastShutdownTime = _shutdownTime == default(DateTime) ? null : Timestamp.FromDateTime(DateTime.SpecifyKind(_shutdownTime, DateTimeKind.Utc)),
            Name = "OS Restart/Shutdown Info",
            Description = "OS Restart/Shutdown Information",
        };

        return osRestartShutdownInfo;
    }

    protected override int[] EventId => new[] { 107, 109, };

    protected override string ProviderName => "Microsoft-Windows-Kernel-Power";

    protected override string EventLocation => "System";

    public override string EventType => "OsRestartShutdownInfo";

    public override int EventIndex => _osRestartShutdownInfoIndex++;

    public override DateTime CollectedFromTime => _collectedFromTime;

    public override bool IsValid(EventRecord eventRecord)
    {
        return base.IsValid(eventRecord) && eventRecord.Properties.Any();
    }

    public override OsRestartShutdownInfo? ParseEvent(EventRecord eventRecord)
    {
        if (IsValid(eventRecord) == false)
        {
            _log.Error("Failure during the collection of Events from Windows Event Log.").Debug($"eventRecord is not valid, id : {eventRecord?.Id}");
            return null;
        }

        var eventTime = eventRecord.TimeCreated.GetValueOrDefault().ToUniversalTime();
        var actionCode = eventRecord.Properties[0]?.Value?.ToString();

        // An event with any other action code, or one not newer than the stored time, changes
        // nothing and yields null.
        if (_restartTime < eventTime && actionCode == RestartActionCode)
        {
            _restartTime = eventTime;
            _dateTimePersistentStore.SetTimeInfo(LastRestartTimeKeyString, _restartTime);
        }
        else if (_shutdownTime < eventTime && actionCode == ShutDownActionCode)
        {
            _shutdownTime = eventTime;
            _dateTimePersistentStore.SetTimeInfo(LastShutdownTimeKeyString, _shutdownTime);
        }
        else
        {
            return null;
        }

        // The record carries both current times, not just the one this event updated.
        return GenerateOsRestartShutdownInfo();
    }

    public override void SummarizeResult(ref List<KeyValuePair<ItemId, (OsRestartShutdownInfo, DateTimeOffset)>>? result)
    {
        result ??= [];

        // add the result if all events are null
        if (result.Any() == false)
        {
            var info = GenerateOsRestartShutdownInfo();
            if (info is not null)
            {
                result.Add(new(new ItemId($"{EventType}_{EventIndex}"), (info, DateTimeOffset.UtcNow)));
            }
            return;
        }

        // no more than 1
        if (result.Count > 1)
        {
            // Keeps the last entry, which reflects the most recent accepted event, and replaces
            // the caller's list through the ref parameter.
            result = [result.Last()];
        }
    }
}
