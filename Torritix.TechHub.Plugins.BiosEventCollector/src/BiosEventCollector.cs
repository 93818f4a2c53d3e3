/*
 * Buffers BIOS notifications pushed by a system notification plugin and hands them to the
 * collector framework in batches. OnStart finds the ISystemNotificationSupport plugin, subscribes
 * OnBiosEventHandler and starts its listener, and OnStop disposes that listener. Each incoming
 * event is converted to BiosEventData, queued with its receive time, and followed by a
 * value-changed notification. CollectBiosEventData then drains the queue. The locked cache list is
 * the only state shared between the listener callback and collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.Client.Framework.Common.Annotations;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using BiosEventDataType = Torritix.TechHub.Datatypes.BiosEventData.Types.EventType;


namespace Torritix.TechHub.Plugins;

[PluginRequires(Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}")]
[DtpPlugin(Id, Name, Description)]
public class BiosEventCollector : BaseCollectorPlugin
{
    private const string Id = "{4192874a-6bad-4c73-a6d0-8486a8333699}";
    private const string Name= "BIOS Event Collector Plugin";
    private const string LogId = "BiosEvtCol";
    private const string Description = "Collect BIOS Event data";
    private readonly ItemId _itemId = new ItemId("BiosEvent");
    /// <summary>
    /// Every read and write locks on this list itself. Each entry pairs the converted event with
    /// the UTC time it was received, which can differ from the event's own occurrence time.
    /// </summary>
    private readonly List<(BiosEventData biosEventData, DateTimeOffset time)> _cachedBiosEvents = new();

    private IEventListener? _eventListener;
    internal const string ErrorMessage = "Failure during the collection of BIOS event data.";

    public BiosEventCollector(IAgent agent) : base(LogId) { }

    public override void OnStart()
    {
        using ( DebugEx.TraceEntryAndExit() )
        {
            try
            {
                // If the plugin is missing, the throw is caught below. Start then only logs, and
                // _eventListener stays null.
                ISystemNotificationSupport biosSupport = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>()
                                                      ?? throw new PluginNotReadyException("plugin of ISystemNotificationSupport is not found");
                _eventListener =
                    biosSupport.GetEventListener<BiosEvent>(OnBiosEventHandler);
                _eventListener.RunAsync();
            }
            catch ( Exception ex )
            {
                _log.Error("BiosEventCollector: failed to register BiosEvent").Debug(ex);
            }
        }

    }

    public override void OnStop()
    {
        using ( DebugEx.TraceEntryAndExit() )
        {
            try
            {
                // Any exception from disposal, including one from a listener that was never set,
                // is logged rather than rethrown.
                _eventListener!.Dispose();
            }
            catch ( Exception ex )
            {
                _log.Error("BiosEventCollector: failed to deregister BiosEvent").Debug(ex);
            }
        }
    }

    [BaseCollector.CollectionMethod]
    private List<CollectionDatatypeItem<BiosEventData>> CollectBiosEventData(ItemId itemId,
        CancellationToken cancellationToken)
    {
        var returnList = new List<CollectionDatatypeItem<BiosEventData>>();
        lock(_cachedBiosEvents)
        {
            // Copying and clearing under one lock means an event arriving concurrently lands in
            // either this batch or the next, never both. An empty cache yields an empty list.
            returnList = _cachedBiosEvents.Select(i => new CollectionDatatypeItem<BiosEventData>(i.biosEventData, _itemId, i.time))
                .ToList();
            _cachedBiosEvents.Clear();
        }

        return returnList;
    }

    public void OnBiosEventHandler(BiosEvent arg)
    {
        // Exceptions not handled.
        lock(_cachedBiosEvents)
        {
            // Timestamp.FromDateTime throws unless OccurrenceTime has UTC kind. Nothing here
            // catches that, so the exception reaches whoever raised the event.
            _cachedBiosEvents.Add((new BiosEventData()
                {
                    Type = ConvertToBiosEventDataType(arg.Type),
                    RawData = ByteString.CopyFrom(arg.Data),
                    TimeStamp = Timestamp.FromDateTime(arg.OccurrenceTime)
                }, DateTimeOffset.UtcNow));
        }
        // callback initiate data collection
        OnDatatypeValueChanged(new DatatypeValueChangedArg(arg.OccurrenceTime, new BiosEventData().Metadata.DatatypeId, _itemId));

    }
    
    /// <summary>
    /// Maps the notification plugin's event type onto the collected datatype's enum. Only the two
    /// synchronization outcomes are matched by name.
    /// </summary>
    public static BiosEventDataType ConvertToBiosEventDataType(BiosEvent.EventType type)
    {
        BiosEventDataType eventType;
        switch ( type )
        {
            case BiosEvent.EventType.RegolithSynchronizationCompleted:
                eventType = BiosEventDataType.RegolithSynchronizationCompleted;
                break;

            case BiosEvent.EventType.RegolithSynchronizationFailed:
                eventType = BiosEventDataType.RegolithSynchronizationFailed;
                break;

            default:
                // Any other value is cast by its number, so it maps correctly only if both enums
                // share numbering. For example, source value 7 becomes target value 7 even when
                // that value is undefined there.
                eventType = (BiosEventDataType)(int)type;
                break;
        }

        return eventType;
    }
 
}
