using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Collects the connected dock's information (DockInfo) and its insertion, removal and hourly
    /// still-connected events (DockStateEvent), both through the DockRetriever, which listens to the
    /// system notification plugin's device change and resume events.
    /// </summary>
    [DtpPlugin(DockCollectorInfo.Id, PluginName, Description)]
    [PluginRequires(Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}", Version = "3.5.13.8973")]
    public class DockCollector : BaseCollectorPlugin
    {
        private const string PluginName = "Dock Collector Plugin";
        private const string LogId = "DockColl";
        private const string Description = "Collect dock data";

        private readonly IDockRetriever _dockRetriever;
        private readonly List<IDockRetriever.DockStateEventRaisedEventArgs> _dockStateEvents = new();
        private readonly DatatypeId _dockInfoDatatypeId = new DockInfo().Metadata.DatatypeId;
        private readonly DatatypeId _dockStateEventDatatypeId = new DockStateEvent().Metadata.DatatypeId;

        public DockCollector(IAgent agent) : base(LogId)
        {
            _dockRetriever = new DockRetriever(agent, _log);
        }

        public override void OnStart()
        {
            using var _ = DebugEx.TraceEntryAndExit();
            _dockRetriever.DockInfoRaised += OnDockInfoRaised;
            _dockRetriever.DockStateEventRaised += OnDockStateEventRaised;
            _dockRetriever.StartUp();
        }

        public override void OnStop()
        {
            using var _ = DebugEx.TraceEntryAndExit();
            _dockRetriever.CloseDown();
            _dockRetriever.DockInfoRaised -= OnDockInfoRaised;
            _dockRetriever.DockStateEventRaised -= OnDockStateEventRaised;
        }

        private void OnDockInfoRaised(object? sender, IDockRetriever.DockInfoRaisedEventArgs args) =>
            OnDatatypeValueChanged(new DatatypeValueChangedArg(args.TimeStampUtc, _dockInfoDatatypeId, args.ItemId));

        /// <summary>
        /// State events are queued until the next collection of DockStateEvent takes them.
        /// </summary>
        private void OnDockStateEventRaised(object? sender, IDockRetriever.DockStateEventRaisedEventArgs args)
        {
            lock (_dockStateEvents)
            {
                _dockStateEvents.Add(args);
            }

            OnDatatypeValueChanged(new DatatypeValueChangedArg(args.TimeStamp, _dockStateEventDatatypeId, args.ItemId));
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<DockInfo>> CollectDockInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            using var _ = DebugEx.TraceEntryAndExit();
            return _dockRetriever.CollectDockInfoEvents()
                .Where(dock => !itemId.IsSpecific || dock.ItemId.Equals(itemId))
                .Select(dock => new CollectionDatatypeItem<DockInfo>(dock.Data, dock.ItemId, dock.TimeStampUtc))
                .ToList();
        }

        /// <summary>
        /// Takes the queued state events (those of one dock for a specific item id); each is
        /// delivered once.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<DockStateEvent>> CollectDockStateEvent(ItemId itemId, CancellationToken cancellationToken)
        {
            using var _ = DebugEx.TraceEntryAndExit();
            lock (_dockStateEvents)
            {
                var taken = _dockStateEvents.Where(e => !itemId.IsSpecific || e.ItemId.Equals(itemId)).ToList();
                _dockStateEvents.RemoveAll(taken.Contains);
                return taken.Select(e => new CollectionDatatypeItem<DockStateEvent>(e.Data, e.ItemId, e.TimeStamp)).ToList();
            }
        }
    }
}
