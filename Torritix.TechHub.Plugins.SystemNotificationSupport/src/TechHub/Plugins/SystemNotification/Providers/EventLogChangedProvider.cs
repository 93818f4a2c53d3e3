/*
 * Listens for entries written to the Windows Application event log and delivers an
 * EventLogChangedEvent to each user whose registered ids include the entry's InstanceId. _eventIds
 * holds the union of all users' ids and serves as a quick filter before the per-user scan. Both
 * _userMap and _eventIds are changed and read only under _lock. Activate subscribes to
 * EntryWritten and enables raising events on every log in _eventLogs, while Deactivate and OnStop
 * undo this in reverse order.
 */
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System.Diagnostics.Eventing.Reader;
using System.Diagnostics;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers;

/// <summary>
/// @brief   Event log change event delivery implementation
/// @details Event log change event provider implementation.
///          This provider will be loaded by default.
/// </summary>
[DefaultProvider]
internal class EventLogChangedProvider : BaseEventNotificationProvider<EventLogChangedEvent>
{
    private readonly  DebugEx                                        _debugEx;
    private readonly  IDtpLog                                        _log         = Shared.Log;
    private          HashSet<long>                                  _eventIds    = new();
    /// <summary>
    /// The constructor adds only the Application log, and EnableListening and DisableListening loop
    /// over whatever this dictionary holds.
    /// </summary>
    private          Dictionary<EventLogChangedEvent.EventListenType, EventLog> _eventLogs  = new();
    private          Dictionary<Guid, EventLogChangedEvent.UserArgument> _userMap    = new();
    /// <summary>
    /// Serializes EntryWritten callbacks against registration and deregistration.
    /// </summary>
    private          object                                         _lock        = new object();

    public EventLogChangedProvider()
    {
        _debugEx = new DebugEx(_log);
        _eventLogs.Add(EventLogChangedEvent.EventListenType.Application, new("Application"));
    }


    private void EnableListening()
    {
        foreach (var elog in _eventLogs)
        {
            // The handler is attached before EnableRaisingEvents is set, so an entry written right
            // after enabling still has a handler.
            elog.Value.EntryWritten += OnEntryWritten;
            elog.Value.EnableRaisingEvents = true;
        }
    }


    private void DisableListening()
    {
        // The logs are walked in reverse, and each stops raising events before its handler is
        // detached, mirroring EnableListening.
        foreach (var elog in _eventLogs.Reverse())
        {
            elog.Value.EnableRaisingEvents = false;
            elog.Value.EntryWritten -= OnEntryWritten;
        }
    }

    private void OnEntryWrittenInternal(long instanceId)
    {
        // The caller holds _lock. Ids that no user asked for return here, before the trace scope
        // and the user scan.
        if (!_eventIds.Contains(instanceId))
            return;

        using var _ = _debugEx.TraceEntryAndExit("OnEntryWrittenInternal");

        foreach (var entry in _userMap)
        {
            // Each interested user gets its own event. For example, with users holding {1000} and
            // {1000, 1001}, entry 1000 is delivered twice, 1001 once and 1002 not at all.
            if (entry.Value.EventIds.Contains(instanceId))
            {
                _log.Debug($"Delivering event: User {entry.Key} is interested in event {instanceId}");
                DeliverEvent(new EventLogChangedEvent((int)instanceId), entry.Key);
            }
        }
    }

    private void OnEntryWritten(object sender, EntryWrittenEventArgs e)
    {
        lock (_lock)
        {
            OnEntryWrittenInternal(e.Entry.InstanceId);
        }
    }

#region BaseEventNotificationProvider<EventLogChangedEvent> override
    /// <summary>
    /// Activate the provider. Make notification capable.
    /// </summary>
    public override void Activate()
    {
        using var _ = _debugEx.TraceEntryAndExit("Activate");

        EnableListening();
    }

    /// <summary>
    /// Deactivate the provider. Make notification incapable.
    /// </summary>
    public override void Deactivate()
    {
        using var _ = _debugEx.TraceEntryAndExit("Deactivate");

        DisableListening();
    }

    public override void OnUserHandlerRegistration(Guid userId, object?[]? args)
    {
        using var _ = _debugEx.TraceEntryAndExit("OnUserHandlerRegistration");

        _log.Debug($"User {userId} registered for EventLogChangedProvider");
        // Only exactly one UserArgument is accepted and any other shape throws. A repeated
        // registration replaces the user's entry, but ids from the replaced argument stay in
        // _eventIds until a deregistration rebuilds the set.
        if (args!.Length == 1 && args[0] is EventLogChangedEvent.UserArgument ua)
        {
            lock (_lock)
            {
                _userMap[userId] = ua;
                // Deregistration rebuilds this shared set from the users that remain.
                _eventIds.UnionWith(ua.EventIds);
            }
        }
        else
        {
            throw new ArgumentException($"register EventLogChangedEvent requires at least one argument of type {nameof(EventLogChangedEvent.UserArgument)}>");
        }
    }

    public override void OnUserHandlerDeregistration(Guid userId, object?[]? args)
    {
        using var _ = _debugEx.TraceEntryAndExit("OnUserHandlerDeregistration");

        _log.Debug($"User {userId} deregistered for EventLogChangedProvider");

        lock(_lock)
        {
            // Removing a userId that is not in the map changes nothing except that the set is
            // rebuilt.
            _userMap.Remove(userId);
            // Rebuild the union from the remaining users so ids still wanted by others are kept.
            _eventIds.Clear();
            foreach (var remaining in _userMap.Values)
                _eventIds.UnionWith(remaining.EventIds);
        }
    }

    public override void OnStop()
    {
        using var _ = _debugEx.TraceEntryAndExit("OnStop");

        // Listening is turned off before the base class stop runs.
        DisableListening();
        base.OnStop();
    }
#endregion
}
