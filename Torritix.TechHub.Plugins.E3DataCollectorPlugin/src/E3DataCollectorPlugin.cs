/*
 * Collects Energy Estimation Engine data as a plugin. Each collection first rejects unsupported
 * form factors. It then asks the retriever for data covering the time from the last persisted
 * collection time up to now, capped at 30 days. The end of that window is persisted as the next
 * start, and the returned file is wrapped in a secure filesystem item and reported as a single
 * collection item. The retriever receives this plugin's cancellation token in the constructor, and
 * OnStop cancels that token.
 */
using System.Collections.Generic;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using static Torritix.TechHub.Datatypes.SystemInformation.Types;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin(Id, Name, Description)]
    public class E3DataCollectorPlugin : BaseCollectorPlugin
    {
        private const string Id = "{708049cb-067d-4aca-b01a-4eaf6f1e742d}";
        private const string Name = "E3 Data Collector Plugin";
        private const string LogId = "E3Colle";
        private const string Description = "Collect E3(Energy Estimation Engine) data";
        private const string LastCollectingTimeKeyPostfix = "E3DataGeneratorLastCollectingTime";

        internal const string ErrorMessage = "Failure during the collection of E3 Data.";

        private readonly DateTimePersistentStore _dateTimePersistentStore;
        private IE3DataRetriever _retriever;

        [SystemGlobal(GlobalProperty.FormFactor)]
        private FormFactor FormFactor { get; set; }

        /// <summary>
        /// Throws only for the Invalid and ModularLandscape form factors, so collection proceeds
        /// on every other value.
        /// </summary>
        private void CheckFormFactorApplicability()
        {
            // Any form factor other than the two listed returns here and lets collection go on.
            if (FormFactor != FormFactor.Invalid && FormFactor != FormFactor.ModularLandscape)
            {
                return;
            }

            ThrowDatatypeNotApplicableOn(FormFactor.ToString());
        }
        private readonly IReadOnlyList<SystemChassisType> _e3supportChassisTypes = new List<SystemChassisType>
        {
            SystemChassisType.OtherChassisType,
            SystemChassisType.Portable,
            SystemChassisType.Laptop,
            SystemChassisType.Notebook,
            SystemChassisType.HandHeld,
            SystemChassisType.SubNotebook,
            SystemChassisType.Tablet,
            SystemChassisType.Convertible,
            SystemChassisType.Detachable
        };

        /// <summary>
        /// Stays an empty string, never null, unless a value is assigned.
        /// </summary>
        [SystemGlobal(GlobalProperty.ServiceTag)]
        private string ServiceTag { get; set; } = string.Empty;

        /// <summary>
        /// Field initializers run before the constructor body, so _cts already exists when its
        /// token is handed to the retriever here.
        /// </summary>
        public E3DataCollectorPlugin(IAgent agent) : base(LogId)
        {
            _dateTimePersistentStore = new DateTimePersistentStore(_log, new PersistentStore(_log));
            _retriever = new E3DataRetriever(_log, _cts.Token);
        }

        readonly System.Threading.CancellationTokenSource _cts = new System.Threading.CancellationTokenSource();

        public override void OnStop()
        {
            using (DebugEx.TraceEntryAndExit($"{nameof(E3DataCollectorPlugin)}.{nameof(OnStop)}"))
            {
                base.OnStop();
                // Cancelling after base.OnStop signals the token the retriever was built with, so
                // work it is doing can stop. Disposing right afterwards means the source is not
                // used again.
                _cts.Cancel();
                _cts.Dispose();
            }
        }

            [CollectionMethod]
            private List<CollectionDatatypeItem<EnergyEstimationEngineData>> CollectE3Info(ItemId itemId, System.Threading.CancellationToken cancellationToken)
            {
                // Caps the window at 30 days. If the stored time is 45 days before endTime, this
                // returns endTime minus 30 days. If it is 10 days before, the stored time is used
                // unchanged.
                System.DateTime GetStartTime(System.DateTime endTime)
                {
                    System.DateTime startTime = _dateTimePersistentStore.GetTimeInfo(LastCollectingTimeKeyPostfix);
                    if ((endTime - startTime).TotalDays > 30)
                    {
                        return endTime.Subtract(System.TimeSpan.FromDays(30));
                    }
                    return startTime;
                }

                // Called outside the try, so a not-applicable exception reaches the caller instead
                // of becoming an empty list.
                CheckFormFactorApplicability();

                try
                {
                    var endTime = System.DateTime.UtcNow;
                    var data = _retriever.GenerateE3DataFile(GetStartTime(endTime), endTime, ServiceTag);
                    // Saved before the null check, so a run that yields no data still advances the
                    // window. If the retriever throws, this line is skipped and the next run
                    // starts again from the old time.
                    _dateTimePersistentStore.SetTimeInfo(LastCollectingTimeKeyPostfix, endTime);

                    if (data == null)
                    {
                            return new List<CollectionDatatypeItem<EnergyEstimationEngineData>>();
                    }

                    // Replaces FileIdentifier with the new secure item's id, while the item itself
                    // keeps the file identifier it was given.
                    void StoreFileSecurely()
                    {
                        SecureFilesystemItem secureFilesystemItem = new (GuidIdentifier<SecureFileId>.New(), data.FileIdentifier);
                        data.FileIdentifier = secureFilesystemItem.Id.ToString();
                        data.SecureFilesystemItems = new []{ secureFilesystemItem };
                    }

                    StoreFileSecurely();
                    // The item id is "E3-" followed by the window end, so each collection gets its
                    // own id.
                    return new List<CollectionDatatypeItem<EnergyEstimationEngineData>>
                    {
                        new (data, new ItemId($"E3-{new System.DateTimeOffset(endTime)}"), System.DateTimeOffset.UtcNow)
                    };
                }
                catch (System.Exception ee)
                {
                    // Any failure during retrieval, persisting or wrapping is logged and turned
                    // into an empty result instead of propagating.
                    _log.Error(ErrorMessage);
                    _log.Debug(ee);
                    return new List<CollectionDatatypeItem<EnergyEstimationEngineData>>();
                }            
            }
    }
}
