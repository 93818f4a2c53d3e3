using Newtonsoft.Json;
using Torritix.Client.Framework.Common;

namespace Torritix.ModelManagement.Framework.TelemetryPlugin.Utilities;

/// <summary>
/// Raises EventExpired with an event's id when its scheduled time has come. The schedule and the
/// time each event was last sent are kept in a JSON file beside the settings, so a recurring event
/// that was scheduled once keeps running after a restart, and one that fell due while the agent
/// was stopped is raised when it starts.
/// </summary>
public sealed class EventScheduler : IDisposable
{
    private static readonly TimeSpan CheckInterval = TimeSpan.FromMinutes(1);
    private readonly object _lock = new object();
    private readonly ILog _log;
    private readonly string _filePath;
    private readonly Dictionary<string, ScheduledEvent> _events;
    private readonly Timer _timer;

    public EventScheduler(ILog log)
        : this(log, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DPAIS", "TelemetrySchedule.json"))
    {
    }

    public EventScheduler(ILog log, string filePath)
    {
        _log = log;
        _filePath = filePath;
        _events = Load();
        _timer = new Timer(_ => RaiseDueEvents(), null, TimeSpan.Zero, CheckInterval);
    }

    /// <summary>
    /// Raised on a timer thread with the id of an event whose time has come.
    /// </summary>
    public event EventHandler<string>? EventExpired;

    /// <summary>
    /// Schedules the event to fall due after the delay, and then every delay again where it recurs.
    /// </summary>
    public void ScheduleEvent(string eventId, TimeSpan delay, bool recurring)
    {
        lock (_lock)
        {
            _events[eventId] = new ScheduledEvent { Interval = delay, Recurring = recurring, DueTime = DateTime.UtcNow + delay };
            Save();
        }
    }

    /// <summary>
    /// Records that the event was sent now.
    /// </summary>
    public void RecordTelemetryEvent(string eventId)
    {
        lock (_lock)
        {
            if (!_events.TryGetValue(eventId, out var scheduled))
            {
                scheduled = new ScheduledEvent();
                _events[eventId] = scheduled;
            }

            scheduled.LastSent = DateTime.UtcNow;
            Save();
        }
    }

    public void Dispose()
    {
        _timer.Dispose();
    }

    private void RaiseDueEvents()
    {
        var due = new List<string>();
        lock (_lock)
        {
            var now = DateTime.UtcNow;
            foreach (var (eventId, scheduled) in _events)
            {
                if (scheduled.DueTime is not { } dueTime || dueTime > now)
                {
                    continue;
                }

                due.Add(eventId);
                scheduled.DueTime = scheduled.Recurring ? now + scheduled.Interval : null;
            }

            if (due.Count > 0)
            {
                Save();
            }
        }

        foreach (var eventId in due)
        {
            try
            {
                EventExpired?.Invoke(this, eventId);
            }
            catch (Exception ex)
            {
                _log.Error(ex, $"EventScheduler: handler of {eventId} failed");
            }
        }
    }

    private Dictionary<string, ScheduledEvent> Load()
    {
        try
        {
            if (File.Exists(_filePath))
            {
                return JsonConvert.DeserializeObject<Dictionary<string, ScheduledEvent>>(File.ReadAllText(_filePath))
                       ?? new Dictionary<string, ScheduledEvent>();
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "EventScheduler: the schedule could not be read");
        }

        return new Dictionary<string, ScheduledEvent>();
    }

    private void Save()
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath)!);
            File.WriteAllText(_filePath, JsonConvert.SerializeObject(_events, Formatting.Indented));
        }
        catch (Exception ex)
        {
            _log.Error(ex, "EventScheduler: the schedule could not be written");
        }
    }

    private sealed class ScheduledEvent
    {
        public TimeSpan Interval { get; set; }

        public bool Recurring { get; set; }

        public DateTime? DueTime { get; set; }

        public DateTime? LastSent { get; set; }
    }
}
