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
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using SdkUtilities = Torritix.TechHub.Sdk.Common.Utilities;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// BIOS log collector plugin
    /// - collect Bios Logs from local Bios
    /// - collect Bios Logs after coming back from suspended-resumed
    /// </summary>
    [DtpPlugin("{41d4f258-af6a-46c4-ba13-3369a578ba28}", "Bios Log Collector Plugin", "Collect Bios log data")]
    [PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0")]
    [PluginRequires(Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}", Version = "3.5.13.8973")]    
    public class BiosLogCollectorPlugin : BaseCollectorPlugin
    {
        private const string Id = "{41d4f258-af6a-46c4-ba13-3369a578ba28}";
        private const string Name = "Bios Log Collector Plugin";
        private const string LogId = "BIOSLOG";
        private const string LastCollectingTimeKeyPostfix = "LastCollectingTime";
        private const string PowerBiosLogKeyName = "PowerBiosLogLastCollectingTime";
        private const string ProgressBiosLogKeyName = "ProgressBiosLogLastCollectingTime";
        private const string ThermalBiosLogKeyName = "ThermalBiosLogLastCollectingTime";
        private const string BiosLedBiosLogKeyName = "BiosLedBiosLogLastCollectingTime";
        private const string Description = "Collect Bios log data";

        /// <summary>
        /// Created lazily so the common platform services plugin is looked up on first collection,
        /// not at construction; if it is missing, every collection call throws until it can be
        /// resolved.
        /// </summary>
        private readonly System.Lazy<IBiosLogRetriever> _retriever;
        private IEventListener _suspendResumeListener = null;
        internal const string ErrorMessage = "Failure during the collection of Bios log data.";

        /// <summary>
        /// Holds one last-collection time per datatype, each under its own key, so the four logs
        /// advance independently.
        /// </summary>
        private readonly DateTimePersistentStore _dateTimePersistentStore;
        /// <summary>
        /// One lock per datatype: the read, fetch and store of the last-collection time must not
        /// interleave for the same log, while different logs may collect in parallel.
        /// </summary>
        private readonly object _powerLock = new object();
        private readonly object _progressLock = new object();
        private readonly object _thermalLock = new object();
        private readonly object _biosLedLock = new object();

        private readonly DatatypeId _powerDatatypeId = new PowerBiosLog().Metadata.DatatypeId;
        private readonly DatatypeId _progressDatatypeId = new ProgressBiosLog().Metadata.DatatypeId;
        private readonly DatatypeId _thermalDatatypeId = new ThermalBiosLog().Metadata.DatatypeId;
        private readonly DatatypeId _ledDatatypeId = new BiosLedBiosLog().Metadata.DatatypeId;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public BiosLogCollectorPlugin(IAgent agent) : base(LogId)
        {
            _log.Trace("BiosLogCollectorPlugin constructor");
            _dateTimePersistentStore = new DateTimePersistentStore(_log, new PersistentStore(_log));
            _retriever = new System.Lazy<IBiosLogRetriever>(() =>
            {
                // SingleOrDefault throws if more than one enabled ICommonPlatformServices plugin
                // is found, and yields null if none is.
                var cps = _agent.PluginManager.FindPluginsByType<ICommonPlatformServices>(PluginResolution.NotEnabledPluginsAreExcluded).SingleOrDefault();

                if (cps == null)
                {
                    throw new UnavailablePluginDependencyException($"CollectData is not ready - the CPS cannot be resolved.");
                }

                // The exception above is not cached, since publication-only mode runs this
                // factory again on a later access until it returns a value.
                return new BiosLogRetriever(_log, cps);
            }, LazyThreadSafetyMode.PublicationOnly);
        }

        /// <summary>
        /// Called when plugin is starting
        /// </summary>
        public override void OnStart()
        {
            using var tracer = DebugEx.TraceEntryAndExit();

            try
            {
                // A missing notification plugin is logged below rather than failing start; the
                // plugin then collects only on request and never signals after resume.
                var suspendResumeSupport = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>();
                if (suspendResumeSupport == null)
                {
                    throw new PluginNotReadyException("plugin of ISystemNotificationSupport is not found");
                }

                _suspendResumeListener = suspendResumeSupport.GetEventListener<SuspendResumeNotificationEvent>(OnSuspendResumeChanged);
                // Events are delayed by 20 seconds, giving the firmware time after resume before
                // consumers are told to collect.
                _suspendResumeListener.SetDelayInterval(TimeSpan.FromSeconds(20));
                _suspendResumeListener.RunAsync();
            }
            catch (Exception ex)
            {
                _log.Error("BiosLogCollectorPlugin: failed to register SuspendResumeNotificationEvent").Debug(ex);
            }
        }

        /// <summary>
        /// Called when plugin is stopping
        /// </summary>
        public override void OnStop()
        {
            try
            {
                // Null when OnStart failed before the listener was created.
                _suspendResumeListener?.Dispose();
            }
            catch (Exception ex)
            {
                _log.Error("failed to unsubscribe SuspendResumeNotificationEvent").Debug(ex);
            }
        }

        /// <summary>
        /// SuspendResumeChanged callback
        /// </summary>
        private void OnSuspendResumeChanged(SuspendResumeNotificationEvent e)
        {
            // Suspend and any other event types are ignored; fresh firmware logs only matter once
            // the machine is running again.
            if (e.Type != SuspendResumeNotificationEvent.SuspendResumeType.Resume)
            {
                return;
            }

            // news DatatypeValueChangedArg after system resume
            // use ItemId.All since the datatype totally depends on the Bios and does not have instance information
            OnDatatypeValueChanged(new DatatypeValueChangedArg(e.OccurrenceTime, _powerDatatypeId, ItemId.All));
            OnDatatypeValueChanged(new DatatypeValueChangedArg(e.OccurrenceTime, _progressDatatypeId, ItemId.All));
            OnDatatypeValueChanged(new DatatypeValueChangedArg(e.OccurrenceTime, _thermalDatatypeId, ItemId.All));
            OnDatatypeValueChanged(new DatatypeValueChangedArg(e.OccurrenceTime, _ledDatatypeId, ItemId.All));
        }

        /// <summary>
        /// internal method to collect Platform Data
        /// </summary>
        /// <param name="itemId">
        /// An instance identifier that is used to indicate which data items should be returned from the collection
        /// operation. Currently, this must be ItemId.All (all data items are returned) as the datatype is independent
        /// of any particular item/instance.
        /// </param>
        /// <param name="cancellationToken">
        /// An optional cancellation token that may be used to request cancellation of the collection operation.
        /// </param>
        [CollectionMethod]
        private List<CollectionDatatypeItem<PowerBiosLog>> CollectPowerData(ItemId itemId, CancellationToken cancellationToken)
        {
            // Only ItemId.All is accepted; the entries carry their own instance ids, so a specific
            // one cannot be selected up front.
            if (itemId.IsSpecific)
            {
                throw new UnsupportedItemIdException($"Specifying a specific item identifier ({itemId}) is not supported for the {nameof(PowerBiosLog)} datatype");
            }

            lock (_powerLock)
            {
                // The lock is held across the firmware read, so a second caller waits and then
                // sees the time stored by the first, avoiding duplicate entries.
                var preTime = _dateTimePersistentStore.GetTimeInfo(PowerBiosLogKeyName);

                var biosLogs = _retriever.Value.GetPowerData(preTime);

                // A null result leaves the stored time unchanged, so the same window is tried
                // again next time; an empty result still advances it.
                if (biosLogs == null)
                {
                    return new List<CollectionDatatypeItem<PowerBiosLog>>();
                }

                // The time is taken after the fetch, so an entry logged between the fetch and this
                // line falls before the new mark and is not returned next time.
                _dateTimePersistentStore.SetTimeInfo(PowerBiosLogKeyName, DateTime.UtcNow);

                // Each entry's Data is cast to the datatype; an entry of another message type
                // throws InvalidCastException after the time has already been saved.
                return biosLogs.Select(a => new
                    CollectionDatatypeItem<PowerBiosLog>((PowerBiosLog)a.Data, new ItemId(a.InstanceId),
                        a.CollectionTime)).ToList();
            }
        }

        /// <summary>
        /// internal method to collect Platform Data
        /// </summary>
        /// <param name="itemId">
        /// An instance identifier that is used to indicate which data items should be returned from the collection
        /// operation. Currently, this must be ItemId.All (all data items are returned) as the datatype is independent
        /// of any particular item/instance.
        /// </param>
        /// <param name="cancellationToken">
        /// An optional cancellation token that may be used to request cancellation of the collection operation.
        /// </param>
        [CollectionMethod]
        private List<CollectionDatatypeItem<ProgressBiosLog>> CollectProgressData(ItemId itemId, CancellationToken cancellationToken)
        {
            if (itemId.IsSpecific)
            {
                throw new UnsupportedItemIdException($"Specifying a specific item identifier ({itemId}) is not supported for the {nameof(ProgressBiosLog)} datatype");
            }

            lock (_progressLock)
            {
                // Same rules as the power collection: the lock covers read, fetch and store of
                // this datatype's time.
                var preTime = _dateTimePersistentStore.GetTimeInfo(ProgressBiosLogKeyName);

                var biosLogs = _retriever.Value.GetProgressData(preTime);

                // Null keeps the old time so the window is retried; empty still advances it.
                if (biosLogs == null)
                {
                    return new List<CollectionDatatypeItem<ProgressBiosLog>>();
                }

                _dateTimePersistentStore.SetTimeInfo(ProgressBiosLogKeyName, DateTime.UtcNow);

                return biosLogs.Select(a => new
                    CollectionDatatypeItem<ProgressBiosLog>((ProgressBiosLog)a.Data, new ItemId(a.InstanceId),
                        a.CollectionTime)).ToList();
            }
        }

        /// <summary>
        /// internal method to collect Platform Data
        /// </summary>
        /// <param name="itemId">
        /// An instance identifier that is used to indicate which data items should be returned from the collection
        /// operation. Currently, this must be ItemId.All (all data items are returned) as the datatype is independent
        /// of any particular item/instance.
        /// </param>
        /// <param name="cancellationToken">
        /// An optional cancellation token that may be used to request cancellation of the collection operation.
        /// </param>
        [CollectionMethod]
        private List<CollectionDatatypeItem<ThermalBiosLog>> CollectThermalData(ItemId itemId, CancellationToken cancellationToken)
        {
            if (itemId.IsSpecific)
            {
                throw new UnsupportedItemIdException($"Specifying a specific item identifier ({itemId}) is not supported for the {nameof(ThermalBiosLog)} datatype");
            }

            lock (_thermalLock)
            {
                // Same rules as the power collection: the lock covers read, fetch and store of
                // this datatype's time.
                var preTime = _dateTimePersistentStore.GetTimeInfo(ThermalBiosLogKeyName);

                var biosLogs = _retriever.Value.GetThermalData(preTime);

                // Null keeps the old time so the window is retried; empty still advances it.
                if (biosLogs == null)
                {
                    return new List<CollectionDatatypeItem<ThermalBiosLog>>();
                }

                _dateTimePersistentStore.SetTimeInfo(ThermalBiosLogKeyName, DateTime.UtcNow);

                return biosLogs.Select(a => new
                    CollectionDatatypeItem<ThermalBiosLog>((ThermalBiosLog)a.Data, new ItemId(a.InstanceId),
                        a.CollectionTime)).ToList();
            }
        }

        /// <summary>
        /// internal method to collect Platform Data
        /// </summary>
        /// <param name="itemId">
        /// An instance identifier that is used to indicate which data items should be returned from the collection
        /// operation. Currently, this must be ItemId.All (all data items are returned) as the datatype is independent
        /// of any particular item/instance.
        /// </param>
        /// <param name="cancellationToken">
        /// An optional cancellation token that may be used to request cancellation of the collection operation.
        /// </param>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BiosLedBiosLog>> CollectBiosLedData(ItemId itemId, CancellationToken cancellationToken)
        {
            if (itemId.IsSpecific)
            {
                throw new UnsupportedItemIdException($"Specifying a specific item identifier ({itemId}) is not supported for the {nameof(BiosLedBiosLog)} datatype");
            }

            lock (_biosLedLock)
            {
                // Same rules as the power collection: the lock covers read, fetch and store of
                // this datatype's time.
                var preTime = _dateTimePersistentStore.GetTimeInfo(BiosLedBiosLogKeyName);

                var biosLogs = _retriever.Value.GetBiosLedData(preTime);

                // Null keeps the old time so the window is retried; empty still advances it.
                if (biosLogs == null)
                {
                    return new List<CollectionDatatypeItem<BiosLedBiosLog>>();
                }

                _dateTimePersistentStore.SetTimeInfo(BiosLedBiosLogKeyName, DateTime.UtcNow);

                return biosLogs.Select(a => new
                    CollectionDatatypeItem<BiosLedBiosLog>((BiosLedBiosLog)a.Data, new ItemId(a.InstanceId),
                        a.CollectionTime)).ToList();
            }
        }
    }
}
