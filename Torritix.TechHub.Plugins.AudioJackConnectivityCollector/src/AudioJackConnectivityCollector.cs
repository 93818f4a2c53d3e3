/*
 * Tracks whether each audio connection type currently has a connected device, fed by audio jack
 * events from the system notification plugin, and exposes that state through two collection
 * methods. Each event is back-filled by FixInaccurateRawEvent, then applied by
 * UpdateAndFindChangedConnectionStates, which returns only the connection types whose connected
 * state flipped. Those flips are queued as change events and a value-changed notification is
 * raised. CollectAudioJackConnectivityChangeEvent drains that queue, while
 * CollectAudioJackConnectivity reports a fresh snapshot for every type. The event callback and the
 * collectors share the three collections, and each collection is guarded by locking on itself.
 */
using System.Diagnostics;

using Google.Protobuf.WellKnownTypes;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins;

[DtpPlugin(
    id: "{81770cf2-963c-4b3c-99c8-de36595e48ea}",
    name: "AudioJack Connectivily Collector Plugin",
    description: "Collect the information of AudioJack connectivity")]
[PluginRequires(Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}", Version = "3.5.13.8973")]
public class AudioJackConnectivityCollector : BaseCollectorPlugin
{
    private const string Id = "{81770cf2-963c-4b3c-99c8-de36595e48ea}";
    private const string Name = "AudioJack Connectivily Collector Plugin";
    private const string LogId = "AudJakCollect";
    private const string Description = "Collect the information of AudioJack connectivity";

    /// <summary>
    /// Prefix of the current-state item ids; each collected item id is this value followed by "_"
    /// and the connection type.
    /// </summary>
    private readonly ItemId _connectivityItemId = new ItemId("AudioJackConnectivity");
    /// <summary>
    /// Prefix of the change-event item ids, combined with the connection type the same way as the
    /// current-state ids.
    /// </summary>
    private readonly ItemId _connectivityChangeItemId = new ItemId("AudioJackConnectivityChange");
    /// <summary>
    /// Read from a throwaway instance's metadata and passed with every value-changed notification
    /// raised by OnConnectivityEvent.
    /// </summary>
    private readonly DatatypeId _datatypeId = new AudioJackConnectivityChangeEvent().Metadata.DatatypeId;

    private IEventListener? _eventListener;

    /// <summary>
    /// A connection type counts as connected while its set of device ids is non-empty.
    /// </summary>
    private readonly Dictionary<AudioJackConnectivityData.Types.ConnectionType, HashSet<string>> _connectedDeviceIds;
    /// <summary>
    /// Last event seen per DeviceId, used to back-fill later events for that device.
    /// </summary>
    private readonly Dictionary<string, AudioJackConnectivityEvent> _cachedRawEvents;
    /// <summary>
    /// Change events waiting to be collected; entries leave only through
    /// CollectAudioJackConnectivityChangeEvent.
    /// </summary>
    private readonly List<AudioJackConnectivityChangeEvent> _cachedChangeEvents = [];

    public AudioJackConnectivityCollector(IAgent agent) : base(LogId)
    {
        // Pre-filled with an empty set for every defined connection type, so later indexing and
        // snapshots see all types, even ones never reported.
        _connectedDeviceIds = System.Enum.GetValues<AudioJackConnectivityData.Types.ConnectionType>()
            .ToDictionary(type => type, type => new HashSet<string>());
        _cachedRawEvents = [];
    }

    public override void OnStart()
    {
        using var _ = DebugEx.TraceEntryAndExit();

        try
        {
            // A missing notification plugin throws here, and the catch below only logs it, leaving
            // _eventListener null and no events arriving.
            var plugin = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>() ??
                throw new PluginNotReadyException("plugin of ISystemNotificationSupport is not found");

            _eventListener = plugin.GetEventListener<AudioJackConnectivityEvent>(OnConnectivityEvent);
            _eventListener.RunAsync();
        }
        catch (Exception ex)
        {
            _log.Error("AudioJackConnectivityCollector: failed to register AudioJackConnectivityEvent")
                .Debug(ex);
        }
    }

    public override void OnStop()
    {
        try
        {
            // If OnStart never created the listener, this throws; the catch logs it and
            // base.OnStop still runs.
            _eventListener!.Dispose();
        }
        catch (Exception ex)
        {
            _log.Error("AudioJackConnectivityCollector: failed to deregister AudioJackConnectivityEvent")
                .Debug(ex);
        }

        base.OnStop();
    }

    /// <summary>
    /// Convert from AudioJackConnectivityEvent.ConnectionType to AudioJackConnectivityData.Types.ConnectionType
    /// </summary>
    private AudioJackConnectivityData.Types.ConnectionType ToConnectionType(AudioJackConnectivityEvent.ConnectionType type)
    {
        // Maps the event enum onto the data enum one to one; any unlisted value falls back to the
        // data enum's default.
        return type switch
        {
            AudioJackConnectivityEvent.ConnectionType.Unknown => AudioJackConnectivityData.Types.ConnectionType.UnknownType,
            AudioJackConnectivityEvent.ConnectionType.Analog3Point5mm => AudioJackConnectivityData.Types.ConnectionType.Analog3Point5Mm,
            AudioJackConnectivityEvent.ConnectionType.Quarter => AudioJackConnectivityData.Types.ConnectionType.Quarter,
            AudioJackConnectivityEvent.ConnectionType.AtapiInternal => AudioJackConnectivityData.Types.ConnectionType.AtapiInternal,
            AudioJackConnectivityEvent.ConnectionType.RCA => AudioJackConnectivityData.Types.ConnectionType.Rca,
            AudioJackConnectivityEvent.ConnectionType.Optical => AudioJackConnectivityData.Types.ConnectionType.Optical,
            AudioJackConnectivityEvent.ConnectionType.OtherDigital => AudioJackConnectivityData.Types.ConnectionType.OtherDigital,
            AudioJackConnectivityEvent.ConnectionType.OtherAnalog => AudioJackConnectivityData.Types.ConnectionType.OtherAnalog,
            AudioJackConnectivityEvent.ConnectionType.MultichannelAnalogDIN => AudioJackConnectivityData.Types.ConnectionType.MultichannelAnalogDin,
            AudioJackConnectivityEvent.ConnectionType.XlrProfessional => AudioJackConnectivityData.Types.ConnectionType.XlrProfessional,
            AudioJackConnectivityEvent.ConnectionType.RJ11Modem => AudioJackConnectivityData.Types.ConnectionType.Rj11Modem,
            AudioJackConnectivityEvent.ConnectionType.Combination => AudioJackConnectivityData.Types.ConnectionType.Combination,
            _ => default
        };
    }

    /// <summary>
    /// The raw event may contain inaccurate data, fix them here
    /// </summary>
    private AudioJackConnectivityEvent FixInaccurateRawEvent(AudioJackConnectivityEvent evt)
    {
        // Removed or updated events can arrive without name, form or connections; they are filled
        // from the last event seen for the same DeviceId, so a removal clears the same connection
        // types its Active event set.
        lock (_cachedRawEvents)
        {
            // An Active event is never back-filled: it carries the full description and replaces
            // whatever was cached for that DeviceId.
            if (evt.State != AudioJackConnectivityEvent.DeviceState.Active &&
                _cachedRawEvents.TryGetValue(evt.DeviceId, out var cachedEvent))
            {
                evt.FriendlyName = cachedEvent.FriendlyName;
                evt.Form = cachedEvent.Form;
                evt.Connections = cachedEvent.Connections;
            }
            // The entry is stored on every event, including removals, so a later non-Active event
            // for the same device still finds its last description.
            _cachedRawEvents[evt.DeviceId] = evt;
        
            return evt;
        }
    }

    /// <summary>
    /// Determine which connection types are affected by this event, update the state, 
    /// return the states which are changed and their new values
    /// </summary>
    private Dictionary<AudioJackConnectivityData.Types.ConnectionType, bool> UpdateAndFindChangedConnectionStates(AudioJackConnectivityEvent evt)
    {
        // Lazy query: it is evaluated inside the lock by the foreach below, using the connections
        // already back-filled from the cache.
        var connectionTypes = evt.Connections.Select(connection => ToConnectionType(connection));
        Dictionary<AudioJackConnectivityData.Types.ConnectionType, bool> oldStates = null!,
            newStates = null!;
        lock (_connectedDeviceIds)
        {
            // Snapshot taken before applying the event so it can be compared with the state
            // afterwards.
            oldStates = _connectedDeviceIds.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Count > 0);

            foreach (var connType in connectionTypes)
            {
                if (evt.State == AudioJackConnectivityEvent.DeviceState.Active)
                {
                    // HashSet makes a repeated Active for the same device a no-op, and Remove of an
                    // absent id does nothing, so duplicates do not skew the counts.
                    _connectedDeviceIds[connType].Add(evt.DeviceId);
                }
                else
                {
                    // Every non-Active state is treated as a disconnection of this device from all
                    // its listed connection types.
                    _connectedDeviceIds[connType].Remove(evt.DeviceId);
                }
            }

            newStates = _connectedDeviceIds.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Count > 0);
        }

        // Only flipped types are returned. Example: two devices on Analog3Point5Mm; removing one
        // leaves the set at 1 (true to true, nothing returned); removing the second gives
        // {Analog3Point5Mm: false}.
        return newStates.Where(kvp => oldStates[kvp.Key] != kvp.Value)
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
    }

    /// <summary>
    /// Callback function when AudioJackConnectivityEvent received
    /// </summary>
    public void OnConnectivityEvent(AudioJackConnectivityEvent evt)
    {
        var fixedEvent = FixInaccurateRawEvent(evt);

        // Deferred projection: it runs when AddRange enumerates it inside the lock below.
        // Timestamp.FromDateTime requires a UTC DateTime, so a non-UTC OccurrenceTime would throw
        // at that point.
        var newEvents = UpdateAndFindChangedConnectionStates(fixedEvent)
            .Select(kvp => new AudioJackConnectivityChangeEvent
            {
                Data = new AudioJackConnectivityData
                {
                    Type = kvp.Key,
                    IsConnected = kvp.Value,
                    Timestamp = Timestamp.FromDateTime(fixedEvent.OccurrenceTime)
                }
            });

        lock (_cachedChangeEvents)
        {
            _cachedChangeEvents.AddRange(newEvents);
        }

        // The notification is raised even when no connection type flipped and nothing was queued.
        var eventArgs = new DatatypeValueChangedArg(fixedEvent.OccurrenceTime, _datatypeId);

        this.OnDatatypeValueChanged(eventArgs);
    }

    [CollectionMethod]
    private List<CollectionDatatypeItem<AudioJackConnectivityChangeEvent>>
        CollectAudioJackConnectivityChangeEvent(ItemId itemId, CancellationToken cancellationToken)
    {
        lock (_cachedChangeEvents)
        {
            // Each pending event is paired with its per-type item id and its timestamp, which
            // become the collected item's id and time.
            var matchedItems = _cachedChangeEvents.Select(e => (e, new ItemId($"{_connectivityChangeItemId}_{e.Data.Type}"), e.Data.Timestamp.ToDateTimeOffset()))
                .ToList();

            // For a specific id, only that type's pending changes are kept; if none are queued, it
            // throws, even though the type itself exists.
            if (itemId.IsSpecific)
            {
                matchedItems = matchedItems.Where(e => e.Item2 == itemId).ToList();
                if (matchedItems.Count == 0)
                {
                    throw new ArgumentOutOfRangeException($"the item '{itemId}' does not exist");
                }
            }

            // Returned events are removed from the queue so each change is delivered only once;
            // events for other item ids stay queued.
            foreach (var e in matchedItems)
            {
                _cachedChangeEvents.Remove(e.e);
            }

            return matchedItems.Select(item => new CollectionDatatypeItem<AudioJackConnectivityChangeEvent>(item.e, item.Item2, item.Item3))
                .ToList();
        }
    }

    [CollectionMethod]
    private List<CollectionDatatypeItem<AudioJackConnectivity>>
        CollectAudioJackConnectivity(ItemId itemId, CancellationToken cancellationToken)
    {
        lock (_connectedDeviceIds)
        {
            // One time is taken for the whole snapshot, so every item carries the same timestamp.
            var now = DateTimeOffset.UtcNow;
            var nowTimestamp = Timestamp.FromDateTimeOffset(now);

            // Yields one item per connection type, whether connected or not, with its state
            // derived from whether its device set is non-empty.
            var items = _connectedDeviceIds.Select(kvp => new AudioJackConnectivityData
                {
                    Type = kvp.Key,
                    IsConnected = kvp.Value.Count > 0,
                    Timestamp = nowTimestamp
                })
                .Select(data => new AudioJackConnectivity { Data = data })
                .Select(c => new CollectionDatatypeItem<AudioJackConnectivity>(c, 
                    new ItemId($"{_connectivityItemId}_{c.Data.Type}"), now))
                .ToList();

            // A specific id matching no connection type throws instead of returning an empty list.
            if (itemId.IsSpecific)
            {
                items = items.Where(e => e.ItemId == itemId).ToList();
                if (!items.Any())
                {
                    throw new ArgumentOutOfRangeException($"the item '{itemId}' does not exist");
                }
            }
            return items;
        }
    }
}
