using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Collects Bios IQ data
    /// </summary>
    [DtpPlugin(id: Id, name: "Bios IQ Collector Plugin", description: Description)]
    [PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0")]
    [PluginRequires(Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}", Version = "3.5.13.8973")]
    public class BiosIqCollectorPlugin : BaseCollectorPlugin
    {
        private const string Id = "{2661A0F8-80AF-4253-9ECC-2CB09B8628A8}";
        private const string Name = "Bios IQ Collector Plugin";
        private const string LogId = "BIOSIQ";
        private const string Description = "Collect Bios IQ data";
        private readonly Lazy<IBiosIqRetriever> _retriever;
        private IEventListener _suspendResumeListener;

        internal const string ErrorMessage = "Failure during the collection of Bios IQ data.";
        private const string RegistryKeyName = "BiosIqGenericEventLastCollectionTime";
        private readonly DateTimePersistentStore _dateTimePersistentStore;
        
        private readonly DatatypeId _biosIqGenericEventDatatypeId = new BiosIqGenericEvent().Metadata.DatatypeId;

        /// <summary>
        /// Bios IQ Collector constructor
        /// </summary>
        /// <param name="agent"></param>
        public BiosIqCollectorPlugin(IAgent agent) : base(LogId)
        {
            _log.Trace("BiosIqCollectorPlugin constructor");

            // Creating the retriever is deferred to first use because the platform services plugin
            // may not be loaded at construction. If creation throws, the exception is not cached
            // and a later collection retries the lookup.
            _retriever = new Lazy<IBiosIqRetriever>(
                                              () =>
                                              {
                                                  // There is no '_retriever' available until the CPS is found and initialized
                                                  var cps = _agent.PluginManager.FindPluginsByType<ICommonPlatformServices>(PluginResolution.AllowAll).FirstOrDefault();
                                                  if (cps == null)
                                                  {
                                                      // Thrown from inside the Lazy factory, so it
                                                      // surfaces on the first collection call, not in the
                                                      // constructor.
                                                      throw new UnavailablePluginDependencyException("CollectData is not ready - the CPS cannot be resolved.");
                                                  }

                                                  return new BiosIqRetriever(_log, cps);
                                              }, LazyThreadSafetyMode.PublicationOnly);

            _dateTimePersistentStore = new DateTimePersistentStore(_log, new PersistentStore(_log));  
        }

        /// <summary>
        /// This method will be called by the plugin framework whenever the plugin ready to start monitoring.  
        /// Implementations should focus on registering to receive notifications of changes or perform periodic 
        /// monitoring within this method.   
        /// </summary>
        public override void OnStart()
        {
            using (DebugEx.TraceEntryAndExit("BiosIqCollectorPlugin.OnStart"))
            {
                try
                {
                    // The lookup needs the plugin manager, so it is done here rather than in the
                    // constructor.
                    var systemNotificationSupport = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>();
                    if (systemNotificationSupport == null)
                    {
                        // Caught just below, so the plugin still starts without a resume listener
                        // and only logs the failure.
                        throw new PluginNotReadyException("plugin of ISystemNotificationSupport is not found");
                    }

                    
                    _suspendResumeListener = systemNotificationSupport.GetEventListener<SuspendResumeNotificationEvent>(OnSuspendResumeChanged);
                    // The 20 second delay lets the system settle after a wake before the handler
                    // runs.
                    _suspendResumeListener.SetDelayInterval(TimeSpan.FromSeconds(20));
                    _suspendResumeListener.RunAsync();
                }
                catch (Exception ex)
                {
                    _log.Error($"{nameof(BiosIqCollectorPlugin)}: failed to register SuspendResumeNotificationEvent").Debug(ex);
                }
            }
        }

        /// <summary>
        /// This is called by the hosting platform shortly before unloading the plugin
        /// </summary>
        public override void OnStop()
        {
            try
            {
                // The listener is null if OnStart failed or never ran, hence the null-conditional
                // call.
                _suspendResumeListener?.Dispose();  // to cancel the subscription if any
            }
            catch (Exception ex)
            {
                _log.Error("failed to unsubscribe SuspendResumeNotificationEvent").Debug(ex);
            }
        }

        private void OnSuspendResumeChanged(SuspendResumeNotificationEvent e)
        {
            // Suspend notifications are ignored; only a resume prompts fresh collection.
            if (e.Type != SuspendResumeNotificationEvent.SuspendResumeType.Resume)
            {
                return;
            }


            // Asks the host to recollect every generic event instance. The EC status datatypes are
            // not signalled here.
            OnDatatypeValueChanged(
                                   new DatatypeValueChangedArg(
                                                               time: e.OccurrenceTime,
                                                               datatypeId: _biosIqGenericEventDatatypeId,
                                                               ItemId.All));
        }


        #region Data collection methods
        /// <summary>
        /// A method that is referred by DatatypeId for collection of preboot BiosIq scenarios. 
        /// </summary>
        [CollectionMethod()]
        private List<CollectionDatatypeItem<BiosIqGenericEvent>> CollectPrebootBiosIqScenarios(ItemId itemId, CancellationToken cancellationToken)
        {
            // Retrieve the last collection time
            DateTime lastCollectionTime = _dateTimePersistentStore.GetTimeInfo(RegistryKeyName);
            // The stored time bounds the events read, so each collection only covers the period
            // since the previous successful one.
            var prebootBiosIq = _retriever.Value.GetPrebootBiosIq(lastCollectionTime);
            // Cancellation is checked only after the read. The stored time is left unchanged, so
            // the next run covers the same period again.
            if (cancellationToken.IsCancellationRequested)
            {
                _log.Error($"{nameof(BiosIqGenericEvent)}: The current collection task has been canceled");
                return new List<CollectionDatatypeItem<BiosIqGenericEvent>>();
            }

            // Update the last collection time
            _dateTimePersistentStore.SetTimeInfo(RegistryKeyName, DateTime.UtcNow);
            // The time is saved before the null check, so a run that returns nothing still moves
            // the window forward.
            if (prebootBiosIq == null)
            {
                return new List<CollectionDatatypeItem<BiosIqGenericEvent>>();
            }

            if (itemId.IsAll)
            {
                // Each record's Data is cast to the datatype; a record holding a different message
                // type makes this throw InvalidCastException.
                return prebootBiosIq.Select(a => new CollectionDatatypeItem<BiosIqGenericEvent>((BiosIqGenericEvent)a.Data, new ItemId(a.InstanceId), a.CollectionTime)).ToList();
            }

            // Filtering keeps every record whose instance id matches, so duplicate ids return more
            // than one item.
            var data = prebootBiosIq.Select(record => new {record, instanceItemId = new ItemId(record.InstanceId) }).Where(entry => entry.instanceItemId == itemId).Select(entry => new CollectionDatatypeItem<BiosIqGenericEvent>((BiosIqGenericEvent)entry.record.Data, entry.instanceItemId, entry.record.CollectionTime )).ToList();
            if (!data.Any())
            {
                // An unknown id throws instead of returning an empty list, which is returned only
                // when the retriever gives null.
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return data;
        }


        /// <summary>
        /// A method that is referred by DatatypeId for collection of EC Mmio <see cref="BiosIqMmioEcProchotStatus"/>.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BiosIqMmioEcProchotStatus>> CollectEcMmioBiosIqProchotStatus(ItemId itemId, CancellationToken cancellationToken)
        {
            return CollectEcMmioBiosIqScenario<BiosIqMmioEcProchotStatus>(itemId, cancellationToken);
        }

        /// <summary>
        /// A method that is referred by DatatypeId for collection of EC Mmio <see cref="BiosIqMmioEcPlxStatus"/>.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BiosIqMmioEcPlxStatus>> CollectEcMmioBiosIqPlxStatus(ItemId itemId, CancellationToken cancellationToken)
        {
            return CollectEcMmioBiosIqScenario<BiosIqMmioEcPlxStatus>(itemId, cancellationToken);
        }

        /// <summary>
        /// A method that is referred by DatatypeId for collection of EC Mmio <see cref="BiosIqMmioEcKbBacklight"/>.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BiosIqMmioEcKbBacklight>> CollectEcMmioBiosIqKbBacklight(ItemId itemId, CancellationToken cancellationToken)
        {
            return CollectEcMmioBiosIqScenario<BiosIqMmioEcKbBacklight>(itemId, cancellationToken);
        }
        /// <summary>
        /// A method that is referred by DatatypeId for collection of EC Mmio <see cref="BiosIqMmioEcNonTorritixBattStatus"/>.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BiosIqMmioEcNonTorritixBattStatus>> CollectEcMmioBiosIqNonTorritixBattStatus(ItemId itemId, CancellationToken cancellationToken)
        {
            return CollectEcMmioBiosIqScenario<BiosIqMmioEcNonTorritixBattStatus>(itemId, cancellationToken);
        }
        /// <summary>
        /// A method that is referred by DatatypeId for collection of EC Mmio <see cref="BiosIqMmioEcBootflags"/>.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BiosIqMmioEcBootflags>> CollectEcMmioBiosIqEcBootflags(ItemId itemId, CancellationToken cancellationToken)
        {
            return CollectEcMmioBiosIqScenario<BiosIqMmioEcBootflags>(itemId, cancellationToken);
        }
        /// <summary>
        /// A method that is referred by DatatypeId for collection of EC Mmio <see cref="BiosIqMmioEcAcpiWakeupSource"/>.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BiosIqMmioEcAcpiWakeupSource>> CollectEcMmioBiosIqAcpiWakeupSource(ItemId itemId, CancellationToken cancellationToken)
        {
            return CollectEcMmioBiosIqScenario<BiosIqMmioEcAcpiWakeupSource>(itemId, cancellationToken);
        }
        /// <summary>
        /// A method that is referred by DatatypeId for collection of EC Mmio <see cref="BiosIqMmioEcPowerData"/>.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BiosIqMmioEcPowerData>> CollectEcMmioBiosIqMmioEcPowerData(ItemId itemId, CancellationToken cancellationToken)
        {
            return CollectEcMmioBiosIqScenario<BiosIqMmioEcPowerData>(itemId, cancellationToken);
        }
        /// <summary>
        /// A method that is referred by DatatypeId for collection of EC Mmio <see cref="BiosIqMmioEcRtcData"/>.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BiosIqMmioEcRtcData>> CollectEcMmioBiosIqRtcData(ItemId itemId, CancellationToken cancellationToken)
        {
            return CollectEcMmioBiosIqScenario<BiosIqMmioEcRtcData>(itemId, cancellationToken);
        }
        /// <summary>
        /// A method that is referred by DatatypeId for collection of EC Mmio <see cref="BiosIqMmioEcCableOcp"/>.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BiosIqMmioEcCableOcp>> CollectEcMmioBiosIqMmioEcCableOcp(ItemId itemId, CancellationToken cancellationToken)
        {
            return CollectEcMmioBiosIqScenario<BiosIqMmioEcCableOcp>(itemId, cancellationToken);
        }
        /// <summary>
        /// A method that is referred by DatatypeId for collection of EC Mmio <see cref="BiosIqMmioEcGetTypeCTotalPortNum"/>.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BiosIqMmioEcGetTypeCTotalPortNum>> CollectEcMmioBiosIqMmioEcGetTypeCTotalPortNum(ItemId itemId, CancellationToken cancellationToken)
        {
            return CollectEcMmioBiosIqScenario<BiosIqMmioEcGetTypeCTotalPortNum>(itemId, cancellationToken);
        }

        /// <summary>
        /// A method that is referred by DatatypeId for collection of EC Mmio <see cref="BiosIqMmioEcTorritixDiagAcId"/>.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BiosIqMmioEcTorritixDiagAcId>> CollectEcMmioBiosIqMmioEcTorritixDiagAcId(ItemId itemId, CancellationToken cancellationToken)
        {
            return CollectEcMmioBiosIqScenario<BiosIqMmioEcTorritixDiagAcId>(itemId, cancellationToken);
        }

        /// <summary>
        /// Shared by every EC status collector. The requested message type selects which reading
        /// the retriever returns. Unlike the preboot collector, no last collection time is read or
        /// stored, and the cancellation token is not checked.
        /// </summary>
        private List<CollectionDatatypeItem<T>> CollectEcMmioBiosIqScenario<T>(ItemId itemId, CancellationToken cancellationToken)
             where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new()
        {
            // Null means no data for this type and yields an empty list; an id lookup on an empty,
            // non-null result throws.
            var ecMmioBiosIq = _retriever.Value.GetEcMmioBiosIq(typeof(T));
            if(ecMmioBiosIq == null)
            {
                return new List<CollectionDatatypeItem<T>>();
            }

            if (itemId.IsAll)
            {
                return ecMmioBiosIq.Select(a => new CollectionDatatypeItem<T>((T)a.Data, new ItemId(a.InstanceId), a.CollectionTime)).ToList();
            }

            var data = ecMmioBiosIq.Select(record => new { record, instanceItemId = new ItemId(record.InstanceId) }).Where(entry => entry.instanceItemId == itemId).Select(entry => new CollectionDatatypeItem<T>((T)entry.record.Data, entry.instanceItemId, entry.record.CollectionTime)).ToList();
            if (!data.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return data;
        }
        #endregion
    }
}
