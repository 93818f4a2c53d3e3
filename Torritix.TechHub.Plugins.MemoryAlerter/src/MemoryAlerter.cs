/*
 * Raises memory alerts from sample sequences passed in as dependency records: changes in DIMM
 * serial number, changes in total memory capacity, and heavy paging after long uptime. The two
 * change methods split their samples per item with GroupSamplesByItemId, sort each group by
 * timestamp and emit one alert for every adjacent pair whose values differ. The paging method uses
 * only the newest sample with non-null data from each of its two sequences and returns at most one
 * alert. Each method throws InsufficientAnalyticsDependenciesException when a sequence it needs is
 * empty.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Memory Alerter main class
    /// </summary>
    [DtpPluginAttribute(Id, Name, Description)]
    public partial class MemoryAlerter : BaseAlerterPlugin
    {
        #region Constants 

        /// <summary>
        /// Id, Name and Description feed the DtpPluginAttribute on the class, while LogId is handed
        /// to the base constructor.
        /// </summary>
        private const string Id = "{180329b0-26a6-4ca0-9976-6090ba80da12}";
        private const string Name = "Memory Alerter";
        private const string LogId = "Mem_Alrt";
        private const string Description = "Memory Alerter";

        #endregion

        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryAlerter"/> class.
        /// </summary>
        /// <param name="agent"><see cref="IAgent"/> instance to be set.</param>
        public MemoryAlerter(IAgent agent) : base(LogId)
        {
        }

        #endregion

        #region MemoryDimmChange
        /// <summary>
        /// memory DIMM change alerter
        /// </summary>
        [AlertMethod]
        List<AlertDatatypeItem<MemoryDimmChangeAlert>> MemoryDimmChangeAlerter(ItemId itemId,
            MemoryDimmChangeAlertParameters parameters,
            MemoryDimmChangeDependencies dependencies,
            CancellationToken ct)
        {
            // An empty DimmInfo sequence is rejected before grouping, so the caller gets an
            // exception rather than an empty alert list.
            if (!dependencies.DimmInfo.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.DimmInfo));
            }

            // Group by itemId
            return GroupSamplesByItemId(dependencies.DimmInfo.ToList()).SelectMany(sample =>
            {
                // Sort the sample, by timestamp.  
                var orderedSample =
                    sample.Value.OrderBy(x => x.Timestamp).Select(x => x.Data.SerialNumber).ToArray();

                // Index i runs from 1 to Length-1 and compares each serial with the one before it,
                // so serials A, A, B give one alert (A to B), and a group with a single sample
                // gives Range(1, 0), which yields no alerts. Each alert carries the group key as
                // its item and the current UTC time rather than the sample's timestamp.
                return Enumerable.Range(1, orderedSample.Length - 1).Where(i =>
                        orderedSample[i - 1] != orderedSample[i])
                    .Select(i => new AlertDatatypeItem<MemoryDimmChangeAlert>(
                        new MemoryDimmChangeAlert
                        {
                            PreviousSerialNumber = orderedSample[i - 1],
                            CurrentSerialNumber = orderedSample[i]
                        },
                        sample.Key, DateTimeOffset.UtcNow));
            }).ToList();
        }
        #endregion
        #region MemorySizeChange
        /// <summary>
        /// memory size change alerter
        /// </summary>
        /// <exception cref="InsufficientAnalyticsDependenciesException"></exception>
        [AlertMethod]
        List<AlertDatatypeItem<MemorySizeChangeAlert>> MemorySizeChangeAlerter(ItemId itemId,
            MemorySizeChangeAlertParameters parameters,
            MemorySizeChangeDependencies dependencies,
            CancellationToken ct)
        {
            // Same guard as the DIMM check: an empty MemoryStaticInfo sequence throws before any
            // grouping happens.
            if (!dependencies.MemoryStaticInfo.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.MemoryStaticInfo));
            }

            // Group by itemId
            return GroupSamplesByItemId(dependencies.MemoryStaticInfo.ToList()).SelectMany(sample =>
            {
                // Sort the sample, by timestamp.
                var orderedSample = sample.Value.OrderBy(x => x.Timestamp)
                     .Select(x => x.Data.TotalCapacityInBytes)
                    .ToArray();

                // Consecutive comparison as in the DIMM check, within each item's samples.
                // Capacities 8G, 8G, 16G raise one alert, 8G→16G; one sample
                // raises none.
                return Enumerable.Range(1, orderedSample.Length - 1).Where(i =>
                        orderedSample[i - 1] != orderedSample[i])
                    .Select(i => new AlertDatatypeItem<MemorySizeChangeAlert>(
                    new MemorySizeChangeAlert
                    {
                        PreviousTotalCapacityInBytes = orderedSample[i - 1],
                        CurrentTotalCapacityInBytes = orderedSample[i]
                    },

                    sample.Key, DateTimeOffset.UtcNow));
            }).ToList();
        }
        #endregion

        #region PagingHighActivity
        /// <summary>
        /// paging high activity alerter
        /// </summary>
        /// <exception cref="InsufficientAnalyticsDependenciesException"></exception>
        /// <exception cref="DtpException"></exception>
        [AlertMethod]
        List<AlertDatatypeItem<PagingHighActivityAlert>> CpuHighActivityAlerter(ItemId itemId,
            PagingHighActivityAlertParameters parameters,
            MemoryHighActivityDependencies dependencies,
            CancellationToken ct)
        {
            // Both sequences must be non-empty, and battery data is checked first, so when both
            // are empty the exception names BatterySessionAnalysis.
            if (!dependencies.BatterySessionAnalysis.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.BatterySessionAnalysis));
            }

            if (!dependencies.MemoryAnalysis.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.MemoryAnalysis));
            }

            // Get the latest battery session analysis
            var batterySessionAnalysis =
                dependencies.BatterySessionAnalysis.OrderByDescending(x => x.Timestamp)
                    .FirstOrDefault(x => x.Data != null);

            // Get the latest memory analysis
            var memoryAnalysis =
                dependencies.MemoryAnalysis.OrderByDescending(x => x.Timestamp)
                    .FirstOrDefault(x => x.Data != null);

            // A non-empty sequence whose entries all have null Data makes FirstOrDefault return
            // null. This case raises DtpException instead of the insufficient-dependencies
            // exception.
            if (batterySessionAnalysis == null)
            {
                throw new DtpException("Data for BatterySessionAnalysis is invalid");
            }

            if (memoryAnalysis == null)
            {
                throw new DtpException("Data for MemoryAnalysis is invalid");
            }

            // HoursOn must strictly exceed its threshold, while the paging percentage only has to
            // reach its threshold. With thresholds of 8 hours and 50%, HoursOn 8 with 60% gives no
            // alert, while HoursOn 9 with 50% gives one.
            if (batterySessionAnalysis.Data.HoursOn > parameters.HoursOnThreshold)
            {
                if (memoryAnalysis.Data.PagesPerSecondInPct >= parameters.PagesPerSecondInPctThreshold)
                {
                    // The single alert is attributed to the ItemId of the latest memory analysis
                    // sample, not to the itemId argument, and it records both measured values.
                    return new List<AlertDatatypeItem<PagingHighActivityAlert>>
                    {
                        new AlertDatatypeItem<PagingHighActivityAlert>(new PagingHighActivityAlert
                            { HoursOn = batterySessionAnalysis.Data.HoursOn, PagesPerSecondInPct = memoryAnalysis.Data.PagesPerSecondInPct }, memoryAnalysis.ItemId, DateTimeOffset.UtcNow),
                    };
                }
            }

            // Failing either threshold returns an empty list rather than null, matching what the
            // change alerters return when nothing differs.
            return new List<AlertDatatypeItem<PagingHighActivityAlert>>();
        }
        #endregion
    }
}
