/*
 * Collects process information through a retriever that is created when the plugin starts and is
 * handed the system-notification plugin found through the agent's plugin manager. Activating and
 * deactivating the ProcessInformationSet datatype are passed on to the retriever, and stopping the
 * plugin disposes it. Both collection methods read every process from the retriever. One returns
 * an item per process, keyed by process ID, and the other wraps the whole list in a single set
 * item. Neither accepts a query for a specific item ID.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;


namespace Torritix.TechHub.Plugins
{
    [DtpPlugin("{db929191-2bbd-4422-95ac-8d5513ba702d}", "Process Information Collector Plugin", "Collect process information")]
    [PluginRequires(Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}", Version = "3.5.13.8973")]
    public class ProcessInfoPlugin : BaseCollectorPlugin
    {
        private const string Id = "{db929191-2bbd-4422-95ac-8d5513ba702d}";
        private const string Name = "Process Information Collector Plugin";
        private const string LogId = "ProcessInfoCollector";
        private const string Description = "Collect process information";

        /// <summary>
        /// Stays null until OnStart runs. Every use goes through ?., so activation, deactivation
        /// and per-process collection do nothing before then.
        /// </summary>
        private IProcessInformationRetriever? _retriever = null;

        public ProcessInfoPlugin(IAgent agent) : base(LogId)
        {

        }

        public override void OnStart()
        {
            // The retriever is built here, not in the constructor, so it gets the notification
            // support that the plugin manager has at start time.
            var notifySupport = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>();
            _retriever = new ProcessInformationRetriever(_log, notifySupport);
        }

        public override void OnStop()
        {
            _retriever?.Dispose();
        }

        [Activate(typeof(ProcessInformationSet))]
        public void ActivateProcessInfo(CancellationToken ct)
        {
            _retriever?.Activate();
        }

        [Deactivate(typeof(ProcessInformationSet))]
        public void DeactivateProcessInfo(CancellationToken ct)
        {
            _retriever?.Deactivate();
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<ProcessInformation>>? CollectProcessInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            // Only the collect-all form of a query is handled. A specific ID raises
            // UnsupportedItemIdException instead of returning an empty result.
            if( itemId.IsSpecific )
            {
                throw new UnsupportedItemIdException($"{nameof(CollectProcessInfo)} does not support query by item ID: {itemId}");
            }

            var pi = _retriever?.GetAllProcessInformation();
            // Taken once, so every item in one collection carries the same timestamp.
            var now = DateTimeOffset.UtcNow;

            // Each process becomes one item with an ID built from its process ID, so process 4321
            // gives "Process_4321". The result is null if no retriever exists.
            return
                pi?.Select( p =>
                    new CollectionDatatypeItem<ProcessInformation>(p,
                        new ItemId($"Process_{p.ProcessId}"), now ))
                    .ToList();
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<ProcessInformationSet>>? CollectProcessInformationSet(ItemId itemId, CancellationToken cancellationToken)
        {
            if( itemId.IsSpecific )
            {
                throw new UnsupportedItemIdException($"{nameof(CollectProcessInformationSet)} does not support query by item ID: \"{itemId}\"");
            }

            var pi = _retriever?.GetAllProcessInformation();
            // All processes go into one set under the fixed ID "Process_All", timestamped when
            // that item is created.
            var res = new ProcessInformationSet();
            res.ProcessInfoSet.AddRange(pi);

            return new List<CollectionDatatypeItem<ProcessInformationSet>>()
            {
                new CollectionDatatypeItem<ProcessInformationSet>( res, new ItemId($"Process_All"), DateTimeOffset.UtcNow )
            };
        }
    }
}
