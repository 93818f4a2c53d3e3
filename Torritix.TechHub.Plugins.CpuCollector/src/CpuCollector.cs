/*
 * Defines the CPU collector plugin's entry points and the state shared by its partial-class parts.
 * OnStart only prepares a Lazy. The first collection call runs InitializeOnStartOnce, which
 * resolves the common platform services and then runs each startup step in order, each guarded so
 * that one failure does not stop the rest. The [CollectionMethod] methods each kick that startup
 * first, then gather their datatype and filter it by ItemId. Most throw
 * ArgumentOutOfRangeException when a requested specific ID matches nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin(Id, Name, Description)]
    [PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0")]
    public partial class CpuCollector : BaseCollectorPlugin
    {
        private const string Id = "{84f09267-20fc-4db2-9423-b47f13676b39}";
        private const string Name = "Cpu Collector Plugin";
        private const string LogId = "CpuColl";
        private const string Description = "Collect CPU static and dynamic information";

        /// <summary>
        /// Shared error text; InitializeOnStartOnce logs it when the platform services cannot be
        /// resolved.
        /// </summary>
        internal const string ErrorMessage = "Failure during the collection of CPU information.";

        /// <summary>
        /// Set by the second startup step; CollectStaticInfo dereferences it on every call.
        /// </summary>
        private ICpuStaticInfoRetriever _staticRetriever;
        /// <summary>
        /// Set from the platform services during startup. It is null when they are missing, and
        /// then no per-core frequencies are reported.
        /// </summary>
        private IIntelIpfClient _ipfClient;

        /// <summary>
        /// Created by OnStart. The default Lazy mode runs InitializeOnStartOnce once and makes
        /// concurrent first callers wait for it.
        /// </summary>
        private Lazy<object?> _delayedOnStart;

        public CpuCollector(IAgent agent) : base(LogId)
        {
        }


        #region methods

        #region OnStart

        /// <summary>
        /// Runs the startup steps in a fixed order, platform services first, because the later
        /// steps use the cps captured here. Each step's exception is logged and the next step still
        /// runs, so, for example, a null cps does not stop the OSSystemPerf counters from being
        /// built. The returned object only marks completion for the Lazy.
        /// </summary>
        private object InitializeOnStartOnce()
        {
            ICommonPlatformServices? cps = null;

            // The lambdas share the cps local, so the value assigned by the first one is what the
            // later ones see.
            var actions = new Action[]
            {
                () =>
                {
                    // The first plugin found is used; cps stays null when the plugin manager or
                    // the match is missing.
                    var cpsPlugin = _agent.PluginManager
                    ?.FindPluginsByType<ICommonPlatformServices>(PluginResolution.DependenciesOnly).FirstOrDefault();
                    cps = cpsPlugin;

                    if (cps == null)
                    {
                        _log.Error(ErrorMessage).Debug("The Common Platform Services plugin could not be resolved.");
                    }
                },
                () =>
                {
                    _staticRetriever = new CpuStaticInfoRetriever(_log, cps);
                },
                () =>
                {
                    OnStart_IpfClient(cps);
                },
                () =>
                {
                    OnStart_CpuDynamicData();
                },
                () =>
                {
                    OnStart_OSSystemPerf();
                },
                () =>
                {
                    OnStart_CpuPowerData(cps);
                },
            };


            // protect the OnStart from exceptions (DRV-1668)
            foreach (var a in actions)
            {
                try
                {
                    // An exception ends only the current step.
                    a();
                }
                catch (Exception ex)
                {
                    _log.Error(ex);
                }
            }

            return new object();
        }

        public override void OnStart()
        {
            // No work happens here; initialization waits for the first collection call.
            _delayedOnStart = new Lazy<object?>(InitializeOnStartOnce);
        }

        private void KickDelayedOnStart()
        {
            // Before OnStart has run the Lazy is null, nothing is initialized, and the collect
            // methods work on empty state.
            _ = _delayedOnStart?.Value;
        }





        #endregion




        /// <summary>
        /// Root of the IPF per-core path read in GetAllCpuDynamicData.
        /// </summary>
        private const string IpfCpuPerfDomain = "Platform.CPU.Performance";
        private const string IpfCpuInfoDomain = "Platform.CPU.Info";

        #region method CollectDynamicData
        /// <summary>
        /// This method collect cpu usage informations. <see cref="BaseCollectorPlugin"/> contains special [CollectionMethod] 
        /// attribute, so that the function will be "overloaded", and dynamically parsed when message arrives
        /// Methods signature can be as follows:
        /// public / private / protected
        /// if the name ends with:
        /// DATA - the method will return the exact datatype
        /// LITE - will return the exact datatype version containing most important values (e.g. DisplayData and DisplayDataLite)
        /// private and protected works also, but the  [CollectionMethod] attribute must be present
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<CpuDynamicData>> CollectDynamicData(ItemId itemId, CancellationToken cancellationToken)
        {
            KickDelayedOnStart();

            DateTimeOffset now = DateTimeOffset.UtcNow;
            // GetAllCpuDynamicData runs once here. Only the filtering and wrapping are deferred,
            // so Any and ToList do not resample the counters, and all items share one timestamp.
            var items = GetAllCpuDynamicData()
                .Where(i => itemId.IsAll || itemId == new ItemId(i.Key))
                .Select(i => new CollectionDatatypeItem<CpuDynamicData>(i.Value, new ItemId(i.Key), now));
            // With IsAll, an empty result is returned as an empty list; only a specific ID with no
            // match throws.
            if (!itemId.IsAll && !items.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"'{itemId}' is not found");
            }

            return items.ToList();
        }


        #endregion

        [CollectionMethod]
        private List<CollectionDatatypeItem<CpuStaticInfo>> CollectStaticInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            KickDelayedOnStart();

            // With IsAll, the retriever's list is returned as it is; otherwise only items with an
            // equal ItemId are kept.
            var items = _staticRetriever.GetCpuInformation();
            if (itemId.IsAll)
            {
                return items;
            }

            var found = items.Where(item => item.ItemId == itemId);
            if (!found.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"ItemId {itemId} is not found");
            }

            return found.ToList();
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<CpuStaticPowerData>> CollectStaticPowerData(ItemId itemId, CancellationToken cancellationToken)
        {
            KickDelayedOnStart();

            // A specific ID without a matching socket throws; IsAll with no sockets returns an
            // empty list.
            var items = GetCpuStaticPowerData(itemId);
            if (itemId.IsSpecific && !items.Any())
            {
                throw new ArgumentOutOfRangeException(itemId.ToString());
            }

            // Each item is stamped with the UTC time at which it is wrapped.
            return items.Select(i => new CollectionDatatypeItem<CpuStaticPowerData>(i.Data, i.ItemId, DateTimeOffset.UtcNow)).ToList();
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<CpuDynamicPowerData>> CollectDynamicPowerData(ItemId itemId, CancellationToken cancellationToken)
        {
            KickDelayedOnStart();

            var items = GetCpuDynamicPowerData(itemId);
            if (itemId.IsSpecific && !items.Any())
            {
                throw new ArgumentOutOfRangeException(itemId.ToString());
            }

            return items.Select(i => new CollectionDatatypeItem<CpuDynamicPowerData>(i.Data, i.ItemId, DateTimeOffset.UtcNow)).ToList();
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<CpuDynamicPowerDataLite>> CollectDynamicPowerDataLite(ItemId itemId, CancellationToken cancellationToken)
        {
            KickDelayedOnStart();

            var items = GetCpuDynamicPowerDataLite(itemId);
            if (itemId.IsSpecific && !items.Any())
            {
                throw new ArgumentOutOfRangeException(itemId.ToString());
            }

            return items.Select(i => new CollectionDatatypeItem<CpuDynamicPowerDataLite>(i.Data, i.ItemId, DateTimeOffset.UtcNow)).ToList();
        }



        /// <summary>
        /// Milliseconds that BuildAllPerformanceCounters sleeps after its first sample.
        /// </summary>
        const int FirstSampleTime = 1000;

        /// <summary>
        /// Query for the per-processor counters. It is null when instance enumeration failed, which
        /// makes GetAllCpuDynamicData skip sampling.
        /// </summary>
        private IPdhQuery? _pcQuery;

        /// <summary>
        /// Positions in ProcessorMisc.Counters. They must match the order of counterNames in
        /// BuildAllPerformanceCounters, e.g. index 5 is "Parking Status".
        /// </summary>
        private const uint C1TimeCounterIndex = 0;
        private const uint C2TimeCounterIndex = 1;
        private const uint C3TimeCounterIndex = 2;
        private const uint IdleTimeCounterIndex = 3;
        private const uint ProcessorTimeCounterIndex = 4;
        private const uint CoreParkingCounterIndex = 5;
        private const uint InterruptsPerSecondCounterIndex = 6;
        private const uint InterruptTimeCounterIndex = 7;
        private const uint UtilizationCounterIndex = 8;
        private const uint PerformanceLimitCounterIndex = 9;
        private const uint ProcessorPerformanceCounterIndex = 10;

        /// <summary>
        /// Keyed by CPU item name such as Cpu_0 or Cpu_total; filled at startup and read on every
        /// CpuDynamicData collection.
        /// </summary>
        private Dictionary<string, CpuMisc> _cpuMiscDataMap = [];

        private void OnStart_IpfClient(ICommonPlatformServices? cps)
        {
            // Null when cps is null.
            _ipfClient = cps?.GetIntelIpfClient();
        }

        /// <summary>
        /// One PDH instance: its name, its numeric index (-1 when non-numeric) and eleven counters,
        /// any of which may be null.
        /// </summary>
        record ProcessorMisc(string Name, int ProcessorIndex, IPdhCounter?[] Counters);

        /// <summary>
        /// One CPU name: its index (-1 for the total), its WMI clock speed (null when no
        /// Win32_Processor matched) and its processors, sorted by index after startup.
        /// </summary>
        record CpuMisc(int CpuIndex, uint? CurrentClockSpeed, List<ProcessorMisc> Processors);

        #endregion
    }
}
