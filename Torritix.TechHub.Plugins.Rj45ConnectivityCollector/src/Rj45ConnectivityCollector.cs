/*
 * Tracks which kinds of wired Ethernet link (built-in, docking station or USB) are in use, and
 * reports both the current state and each transition to the collection framework. OnStart
 * subscribes to connectivity events through the plugin that implements ISystemNotificationSupport.
 * Each event, handled under _lock, updates one of three MAC address sets, then recomputes three
 * flags and queues a change record whenever a flag flips. One collection method returns a snapshot
 * of which sets are non-empty. The other drains the queued change records, so each record is
 * returned once.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin("{e29e3831-1c16-4a56-a31a-150b9424f6e9}", "Rj45Connectivity Collector Plugin", "Collect the information of Rj45 connectivity")]
    [PluginRequires(Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}", Version = "3.5.13.8973")]
    public class Rj45ConnectivityCollector : BaseCollectorPlugin
    {
        private const string Id = "{e29e3831-1c16-4a56-a31a-150b9424f6e9}";
        private const string Name = "Rj45Connectivity Collector Plugin";
        private const string LogId = "Rj45Connectivity";
        private const string Description = "Collect the information of Rj45 connectivity";

        /// <summary>
        /// Set by OnStart; stays null if no plugin implements the interface.
        /// </summary>
        private ISystemNotificationSupport? _sns = null;
        /// <summary>
        /// Datatype id sent with each value-changed notification, read from the metadata of a new
        /// event instance.
        /// </summary>
        private readonly DatatypeId _datatypeId = new Rj45ConnectivityChangeEvent().Metadata.DatatypeId;
        private IEventListener? _rj45ConnectivityEventListener = null;
        internal const string ErrorMessage = "Failure during the collection of Rj45 connectivity information.";

        /// <summary>
        /// Last computed in-use state per link kind, compared with the sets to detect flips.
        /// </summary>
        private bool _isBuiltInConnected = false;
        private bool _isDockingStationConnected = false;
        private bool _isUsbConnected = false;
        /// <summary>
        /// Change records paired with their times; they are removed only when
        /// CollectRj45ConnectivityChangeEvent drains them.
        /// </summary>
        private readonly List<(Rj45ConnectivityChangeEvent, DateTimeOffset)> _cachedEvents = [];
        /// <summary>
        /// Guards the sets, the flags and _cachedEvents between event callbacks and the
        /// change-event collection.
        /// </summary>
        private readonly object _lock = new();
        /// <summary>
        /// A link kind counts as in use while its set holds at least one MAC, so with two adapters
        /// of one kind the flag stays true until the last one disconnects.
        /// </summary>
        private HashSet<string> _builtinInUseMacAddressSet = [];
        private HashSet<string> _usbInUseMacAddressSet = [];
        private HashSet<string> _dockingStationInUseMacAddressSet = [];

        /// <summary>
        /// Only specific item accepted by CollectRj45Connectivity.
        /// </summary>
        private readonly ItemId _rj45ConnectivityItemId = new("Rj45Connectivity");
        /// <summary>
        /// Only specific item accepted by CollectRj45ConnectivityChangeEvent, and the item named in
        /// every value-changed notification.
        /// </summary>
        private readonly ItemId _itemId = new("Rj45ConnectivityChange");

        public Rj45ConnectivityCollector(IAgent agent) : base(LogId)
        {
        }

        public override void OnStart()
        {
            using (DebugEx.TraceEntryAndExit())
            {
                try
                {
                    // If the plugin is missing or the listener cannot start, the failure is logged
                    // and swallowed. The collector still starts, but it gets no events and its
                    // sets stay empty.
                    _sns = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>();

                    if (_sns == null)
                    {
                        _log.Error("the plugin which supports ISystemNotificationSupport is not found");
                        throw new Exception("plugin of ISystemNotificationSupport is not available");
                    }

                    // Once RunAsync starts the listener, each Rj45ConnectivityEvent it receives is
                    // passed to OnConnectivityEvent.
                    _rj45ConnectivityEventListener = _sns.GetEventListener(new ISystemNotificationSupport.EventReceiveCallback<Rj45ConnectivityEvent>(OnConnectivityEvent));
                    _rj45ConnectivityEventListener.RunAsync();
                }
                catch (Exception e)
                {
                    _log.Error($"{nameof(Rj45ConnectivityCollector)}: failed to register {typeof(Rj45ConnectivityEvent)}").Debug(e);
                }

                // Runs whether or not registration succeeded.
                base.OnStart();
            }
        }

        public override void OnStop()
        {
            using (DebugEx.TraceEntryAndExit())
            {
                try
                {
                    // If OnStart never assigned the listener, this throws, and the catch below
                    // logs it so base.OnStop still runs.
                    _rj45ConnectivityEventListener!.Dispose();
                }
                catch (Exception e)
                {
                    _log.Error($"{nameof(Rj45ConnectivityCollector)}: failed to deregister {nameof(Rj45ConnectivityEvent)}").Debug(e);
                }

                base.OnStop();
            }
        }

        public void OnConnectivityEvent(Rj45ConnectivityEvent @event)
        {
            var macAddress = @event.MacAddress!;
            // The set update and the flag refresh share one lock, so a drain of _cachedEvents
            // cannot run between a set change and the records it causes.
            lock (_lock)
            {
                UpdateMacAddressSets(@event.CurrentConnectivity, macAddress);
                RefreshFlagsAndEmitChangedEvent();
            }
        }

        /// <summary>
        /// Connected states add the MAC to one set. Disconnected removes it from all three, since
        /// only the current connectivity is passed in. Adding a MAC that is already present, or
        /// removing an absent one, changes nothing. A MAC reported under a second kind with no
        /// Disconnected in between stays in both sets.
        /// </summary>
        private void UpdateMacAddressSets(Rj45ConnectivityEvent.Connectivity current, string macAddress)
        {
            switch (current)
            {
                case Rj45ConnectivityEvent.Connectivity.ConnectedByBuiltIn:
                    _builtinInUseMacAddressSet.Add(macAddress);
                    break;
                case Rj45ConnectivityEvent.Connectivity.ConnectedByDockingStation:
                    _dockingStationInUseMacAddressSet.Add(macAddress);
                    break;
                case Rj45ConnectivityEvent.Connectivity.ConnectedByUsb:
                    _usbInUseMacAddressSet.Add(macAddress);
                    break;
                case Rj45ConnectivityEvent.Connectivity.Disconnected:
                    {
                        _builtinInUseMacAddressSet.Remove(macAddress);
                        _usbInUseMacAddressSet.Remove(macAddress);
                        _dockingStationInUseMacAddressSet.Remove(macAddress);
                        break;
                    }
                // Changes no set, so the refresh that follows queues nothing.
                default:
                    _log.Warning($"OnConnectivityEvent Unknown RJ45 connectivity. Ignore this");
                    break;
            }
        }

        private void RefreshFlagsAndEmitChangedEvent()
        {
            // One time is shared, so all records caused by a single event carry the same
            // timestamp.
            var now = DateTimeOffset.UtcNow;

            // Each kind is checked on its own, so one event can queue several records. For
            // example, a Disconnected for the only MAC, held in two sets, flips two flags.
            CheckConnectivityChange(ref _isBuiltInConnected, _builtinInUseMacAddressSet.Any(), Rj45ConnectivityType.ConnectedByBuiltIn, now);
            CheckConnectivityChange(ref _isDockingStationConnected, _dockingStationInUseMacAddressSet.Any(), Rj45ConnectivityType.ConnectedByDockingStation, now);
            CheckConnectivityChange(ref _isUsbConnected, _usbInUseMacAddressSet.Any(), Rj45ConnectivityType.ConnectedByUsb, now);
        }

        /// <summary>
        /// A record is queued only when the flag flips. For example, with no built-in MACs, a first
        /// built-in MAC queues Current ConnectedByBuiltIn and Previous ConnectivityDisconnected. A second MAC queues nothing, and
        /// removing one of the two queues nothing. Removing the last one queues Current ConnectivityDisconnected and
        /// Previous ConnectedByBuiltIn.
        /// </summary>
        private void CheckConnectivityChange(ref bool isConnected, bool newConnectionState, Rj45ConnectivityType connectivityType, DateTimeOffset now)
        {
            var oldState = isConnected;
            // The flag is overwritten before the comparison, so it always matches the set after
            // this call.
            isConnected = newConnectionState;

            if (oldState != isConnected)
            {
                var lastEvent = new Rj45ConnectivityChangeEvent
                {
                    CurrentConnectivityType = isConnected ? connectivityType : Rj45ConnectivityType.ConnectivityDisconnected,
                    PreviousConnectivityType = isConnected ? Rj45ConnectivityType.ConnectivityDisconnected : connectivityType,
                    Timestamp = Timestamp.FromDateTimeOffset(now)
                };

                // The notification only signals that new data exists. The record waits here until
                // it is collected.
                _cachedEvents.Add((lastEvent, now));
                OnDatatypeValueChanged(new DatatypeValueChangedArg(now, _datatypeId, _itemId));
            }
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<Datatypes.Rj45Connectivity>> CollectRj45Connectivity(
            ItemId itemId,
            CancellationToken cancellationToken
            )
        {
            // A non-specific id or the exact Rj45Connectivity id is served; any other specific id
            // throws.
            if (itemId.IsSpecific && itemId != _rj45ConnectivityItemId)
            {
                throw new ArgumentOutOfRangeException($"the item '{itemId}' does not exist");
            }
            else
            {
                // Always exactly one item, built from the sets at call time. With two
                // docking-station MACs and no others, only DockingStationConnectionInUse is true.
                var reply = new List<CollectionDatatypeItem<Datatypes.Rj45Connectivity>>()
                {
                    new(new Datatypes.Rj45Connectivity() {
                        BuiltInConnectionInUse = _builtinInUseMacAddressSet.Any(),
                        DockingStationConnectionInUse = _dockingStationInUseMacAddressSet.Any(),
                        UsbConnectionInUse = _usbInUseMacAddressSet.Any()
                    }, _rj45ConnectivityItemId, DateTimeOffset.UtcNow)
                };

                return reply;
            }
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<Rj45ConnectivityChangeEvent>> CollectRj45ConnectivityChangeEvent(
            ItemId itemId,
            CancellationToken cancellationToken
            )
        {
            // Same item rule as the snapshot method, using the change-event id.
            if (itemId.IsSpecific && itemId != _itemId)
            {
                throw new ArgumentOutOfRangeException($"the item '{itemId}' does not exist");
            }
            else
            {
                lock (_lock)
                {
                    // Copying and clearing happen under the same lock, so each record is returned
                    // once or kept for the next call. A call with no new flips returns an empty
                    // list.
                    var collectedEvents = _cachedEvents.Select(i =>
                    {
                        return new CollectionDatatypeItem<Rj45ConnectivityChangeEvent>(i.Item1, _itemId, i.Item2);
                    }).ToList();
                    _cachedEvents.Clear();

                    return collectedEvents;
                }
            }
        }
    }
}
