/*
 * Tracks lid open and close notifications and serves them to collection requests. OnStart finds
 * the system-notification plugin and starts a listener whose callback,
 * OnLidStateChangeEventHandler, records the latest state and appends a timestamped change event to
 * a shared cache under a lock. The callback then raises a value-changed notification.
 * CollectLidChangeEvent drains that cache, so each change event is returned by one collection call
 * only, while CollectLidState reports the most recent state, or nothing before any notification
 * has arrived. Both collection methods first check form-factor applicability and the requested
 * item, and OnStop disposes the listener.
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
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf.WellKnownTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torritix.TechHub.Plugins;

[DtpPlugin("{bbeb216b-4e96-4fe7-8866-90a8abcc95d7}",
    "Lid-state Collector Plugin",
    "Collect the information of lid-state")]
[PluginRequires(
    Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}",
    Version = "3.5.13.8973")]
public class LidStateCollector : BaseCollectorPlugin {
    private const string Id = "{bbeb216b-4e96-4fe7-8866-90a8abcc95d7}";
    private const string Name = "Lid-state Collector Plugin";
    private const string LogId = "LidState";
    private const string Description = "Collect the information of lid-state";

    public static readonly Guid GuidLidStateChange = Guid.Parse("{ba3e0f4d-b817-4094-a2d1-d56379e6a0f3}");

    /// <summary>
    /// The single item this collector exposes; both collection methods reject any specific item
    /// other than this one.
    /// </summary>
    private readonly ItemId _itemId = new(LogId);       //<! in this collector, there's only one item
    private readonly DatatypeId _datatypeId = new LidStateChangeEvent().Metadata.DatatypeId;

    private IEventListener _eventListener = null!;
    /// <summary>
    /// Written only by the event handler; CollectLidState returns nothing while it still equals
    /// None.
    /// </summary>
    private LidState.Types.StateType _lidState;

    /// <summary>
    /// Change events paired with the UTC time they were queued; shared between the listener
    /// callback and CollectLidChangeEvent, so every access locks on the list itself.
    /// </summary>
    private readonly List<(LidStateChangeEvent, DateTimeOffset)> _cachedLidEvents = [];
    /// <summary>
    /// Null until a known form factor has been seen; see IsApplicable.
    /// </summary>
    private bool? _isApplicable;

    [SystemGlobal(GlobalProperty.FormFactor)]
    private FormFactor FormFactor { get; set; }

    public LidStateCollector(IAgent agent) : base(LogId) {
    }

    public void OnLidStateChangeEventHandler(LidStateChangedEvent arg) {
        _log.Trace($"got Win32 message: {arg.MessageNumber}, {arg.WParam}, {arg.LParam}");
        try {
            // Only Opened and Closed map; any other value throws, is caught below, and nothing is
            // cached or signalled for it.
            int lidState = arg.State switch {
                LidStateChangedEvent.LidState.Opened => 1,
                LidStateChangedEvent.LidState.Closed => 0,
                _ => throw new ArgumentException($"invalid lid state from {nameof(LidStateChangedEvent)}: {(uint)arg.State}")
            };
            bool isOpen = lidState != 0;
            _lidState = isOpen ? LidState.Types.StateType.Opened : LidState.Types.StateType.Closed;

            var changeEvent = new LidStateChangeEvent() {
                                                   StateChange = isOpen
                                                       ? LidStateChangeEvent.Types.ChangeType.ChangeToOpen
                                                       : LidStateChangeEvent.Types.ChangeType.ChangeToClose,
                                                   Timestamp = Timestamp.FromDateTime(arg.OccurrenceTime)
                                               };
            _log.Debug($"lid state changed to {_lidState}");
            // Locked because the listener callback appends while a collection call may be draining
            // the list.
            lock (_cachedLidEvents) {
                _cachedLidEvents.Add((changeEvent, DateTimeOffset.UtcNow));
            }
            // Raised only after the event is cached, so anything reacting to it already finds the
            // new entry.
            OnDatatypeValueChanged(new DatatypeValueChangedArg(arg.OccurrenceTime, _datatypeId, _itemId));
        }
        catch (Exception ex) {
            _log.Error($"Failed to wrap lid-state: {ex.Message}");
        }
    }

    public override void OnStart() {
        using var _ = DebugEx.TraceEntryAndExit();
        try {
            var pluginInstance = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>();
            // On this path the exception is caught and logged, leaving _eventListener null.
            if(pluginInstance is null) {
                throw new PluginNotReadyException("plugin of ISystemNotificationSupport is not found");
            }

            var arg = new LidStateChangedEvent.UserArgument(true);
            _eventListener = pluginInstance.GetEventListener<LidStateChangedEvent>
            (OnLidStateChangeEventHandler, arg);
            _eventListener.RunAsync();
        }
        catch (Exception ex) {
            _log.Error($"LidStateCollector: failed to register {nameof(LidStateChangedEvent)}")
                .Debug(ex);
        }
    }

    public override void OnStop() {
        using var _ = DebugEx.TraceEntryAndExit();
        try {
            // Null-conditional because OnStart may have failed before assigning the listener.
            _eventListener?.Dispose();
        }
        catch (Exception ex) {
            _log.Error($"LidStateCollector: failed to deregister {nameof(LidStateChangedEvent)}")
                .Debug(ex);
        }
    }

    [CollectionMethod]
    private List<CollectionDatatypeItem<LidStateChangeEvent>> CollectLidChangeEvent(
        ItemId itemId, CancellationToken _) {
        if(!IsApplicable()) {
            ThrowDatatypeNotApplicableOn(FormFactor.ToString());
        }
        // A non-specific item id passes and is answered with _itemId.
        if(itemId.IsSpecific && itemId != _itemId) {
            throw new ArgumentOutOfRangeException($"the item '{itemId}' does not exist");
        }

        // Copy and clear under one lock, so an event arriving during collection is either returned
        // now or kept for the next call, never dropped between the two steps.
        lock (_cachedLidEvents) {
            var history = _cachedLidEvents.Select(i =>
                new CollectionDatatypeItem<LidStateChangeEvent>(i.Item1, _itemId, i.Item2)).ToList();
            _cachedLidEvents.Clear();

            return history;
        }
    }

    [CollectionMethod]
    private List<CollectionDatatypeItem<LidState>> CollectLidState(
        ItemId itemId, CancellationToken _) {
        if(!IsApplicable()) {
            ThrowDatatypeNotApplicableOn(FormFactor.ToString());
        }
        if(itemId.IsSpecific && itemId != _itemId) {
            throw new ArgumentOutOfRangeException($"the item '{itemId}' does not exist");
        }

        // Example: after one Closed notification this returns one item with state Closed, stamped
        // with the current time rather than the time of the lid event.
        if(_lidState != LidState.Types.StateType.None) {
            return [new CollectionDatatypeItem<LidState>(new LidState { State = _lidState }, _itemId, DateTimeOffset.UtcNow)];
        }

        return [];
    }

    private bool IsApplicable() {
        if(_isApplicable is null) {
            // Unknown is not cached, so the form factor is re-read on each call until it becomes
            // known; Laptop then caches true, and any other known value caches false, making both
            // collection methods throw not-applicable.
            if(FormFactor == FormFactor.Unknown) {
                return true;
            }
            _isApplicable = FormFactor == FormFactor.Laptop;
        }

        return _isApplicable.GetValueOrDefault();
    }
}
