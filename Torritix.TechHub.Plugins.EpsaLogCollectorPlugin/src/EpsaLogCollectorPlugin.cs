/*
 * Collects ePSA test result records as EpsaLog datatype items. The collection method reads every
 * record through a retriever that is built on first use, keeps the records newer than a UTC check
 * time held in a persistent store, and maps each one to an item keyed by its instance id. OnStart
 * subscribes to suspend/resume notifications so that each resume reports a value change for all
 * ePSA items. OnStop disposes that subscription.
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
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.GalveVex.Plugins
{
    [DtpPlugin("{5edda168-1170-42ec-821d-cc85406fe8e5}", "Epsa Log Collector Plugin", "Collect ePSA test results log")]
    [PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0")]
    [PluginRequires(Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}", Version = "3.5.13.8973")]
    public class EpsaLogCollectorPlugin : BaseCollectorPlugin
    {
        private const string Id = "{5edda168-1170-42ec-821d-cc85406fe8e5}";
        private const string Name = "Epsa Log Collector Plugin";
        private const string LogId = "ePsaCol";
        private const string Description = "Collect ePSA test results log";
        /// <summary>
        /// Key under which the persistent store keeps the UTC time of the last full collection;
        /// records not newer than this time are dropped.
        /// </summary>
        private const string EpsaLogKeyName = "EpsaLogLastCheckingTime";
        /// <summary>
        /// Datatype id taken from the metadata of a new EpsaLog, used when reporting value changes
        /// after a resume.
        /// </summary>
        private readonly DatatypeId _epsaDatatypeId = new EpsaLog().Metadata.DatatypeId;
        private readonly Lazy<IEpsaLogInfoRetriever> _retriever;
        private readonly DateTimePersistentStore _dateTimePersistentStore;
        private IEventListener _suspendResumeListener;
        /// <summary>
        /// Shared error text that the retriever classes also log on each failure.
        /// </summary>
        internal const string ErrorMessage = "Failure during the collection of Epsa information.";

        public EpsaLogCollectorPlugin(IAgent agent) : base(LogId)
        {
            // The common platform services plugin is looked up on the first read of Value, not
            // here; with PublicationOnly a factory exception is not cached, so a later collection
            // retries the lookup.
            _retriever = new Lazy<IEpsaLogInfoRetriever>(() => {
                var cps = _agent.PluginManager.FindPluginsByType<ICommonPlatformServices>(PluginResolution.Any)
                .FirstOrDefault();
                if (cps == null)
                {
                    throw new UnavailablePluginDependencyException("ICommonPlatformServices is not ready - the CPS cannot be resolved.");
                }
                return new EpsaLogInfoRetriever(_log, cps);
            }, LazyThreadSafetyMode.PublicationOnly);
            _dateTimePersistentStore = new DateTimePersistentStore(_log, new PersistentStore(_log));
        }

        public override void OnStart()
        {
            using var T = DebugEx.TraceEntryAndExit();
            try
            {
                var suspendResumeSupport = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>();
                if (suspendResumeSupport == null)
                {
                    // Thrown only to reach the catch below, which logs it; start-up then continues
                    // with no resume handling.
                    throw new PluginNotReadyException("plugin of ISystemNotificationSupport is not found");
                }
                _suspendResumeListener = suspendResumeSupport.GetEventListener<SuspendResumeNotificationEvent>(OnSuspendResumeChanged);
                _suspendResumeListener.SetDelayInterval(TimeSpan.FromSeconds(20));
                // The listener task is started and not awaited, so a fault in it does not surface
                // in OnStart.
                _ = _suspendResumeListener.RunAsync();
            }
            catch (Exception exc)
            {
                _log.Error("EpsaLogCollectorPlugin: failed to register SuspendResumeNotificationEvent").Debug(exc);
            }
        }

        public override void OnStop()
        {
            try
            {
                // The null check covers a start that failed before the listener was assigned.
                _suspendResumeListener?.Dispose();
            }
            catch (Exception exc)
            {
                _log.Error("failed to unsubscribe SuspendResumeNotificationEvent").Debug(exc);
            }
        }

        /// <summary>
        /// Event Handler for when the suspend or resume event occurred
        /// </summary>
        private void OnSuspendResumeChanged(SuspendResumeNotificationEvent e)
        {
            // Suspend events are ignored; only a resume reports a change for every ePSA item,
            // stamped with the event's occurrence time.
            if (e.Type != SuspendResumeNotificationEvent.SuspendResumeType.Resume)
            {
                return;
            }
            OnDatatypeValueChanged(new DatatypeValueChangedArg(e.OccurrenceTime, _epsaDatatypeId, ItemId.All));
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<EpsaLog>> CollectEpsaInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            var timestampUtc = _dateTimePersistentStore.GetTimeInfo(EpsaLogKeyName);
            var allEpsaLogInfo = _retriever.Value.GetAllEpsaLogInfo(timestampUtc);
            // Null means the SEEPROM read or its header checks failed; an empty list is returned
            // and the check time is left unchanged.
            if (allEpsaLogInfo == null)
            {
                return new List<CollectionDatatypeItem<EpsaLog>>();
            }

            // The check time moves forward only for a full collection, even when no record is
            // new. A single-item request leaves the new records for the next full collection.
            if (itemId.IsAll)
            {
                _dateTimePersistentStore.SetTimeInfo(EpsaLogKeyName, DateTime.UtcNow);
                return allEpsaLogInfo.Select(p => new CollectionDatatypeItem<EpsaLog>(p.Info,
                    new ItemId( p.InstanceId ), p.CollectionTime)).ToList();
            }
            // Instance ids are numbered only among records newer than the stored time, so the same
            // id can match a different record once a full collection has moved that time.
            var itemIdList =
                allEpsaLogInfo.Select(p => new { p, instanceItemId = new ItemId(p.InstanceId) })
                    .Where(e => e.instanceItemId == itemId)
                    .Select(e => new CollectionDatatypeItem<EpsaLog>(e.p.Info, e.instanceItemId, e.p.CollectionTime))
                    .ToList();

            // A single-item request for an id that no current record carries is an error rather
            // than an empty result.
            if (!itemIdList.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return itemIdList;
        }
    }
}
