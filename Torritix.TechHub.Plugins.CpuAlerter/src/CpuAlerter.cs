/*
 * Raises a CPU high-activity alert when a device has been on longer than a threshold and its total
 * CPU time in the 81–100% usage band meets a threshold. The alert method reads the newest usable
 * battery-session sample and the newest "Cpu_total" CPU sample from the dependencies record. It
 * throws if either sequence is empty or has no usable sample, and otherwise returns one alert or
 * an empty list. The constructor ignores the agent and passes only the log id to the base class.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin(Id, Name, Description)]
    public class CpuAlerter : BaseAlerterPlugin
    {
        private const string Id = "{657ff913-1e37-454e-9c5e-43126258e8ce}";
        private const string Name = "Cpu Alerter";
        private const string LogId = "Cpu_Alrt";
        private const string Description = "CPU Alerter";

        public CpuAlerter(IAgent agent) : base(LogId)
        {
        }

        [AlertMethod]
        private List<AlertDatatypeItem<CpuHighActivityAlert>> CpuHighActivityAlerter(ItemId itemId,
            CpuHighActivityAlertParameters parameters, CpuHighActivityDependencies dependencies,
            CancellationToken ct)
        {
            // An empty sequence is reported as a missing dependency. A sequence that has samples
            // but none with data throws DtpException further down instead.
            if (!dependencies.BatterySessionAnalysis.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(CpuHighActivityDependencies.BatterySessionAnalysis));
            }

            if (!dependencies.CpuAnalysis.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(CpuHighActivityDependencies.CpuAnalysis));
            }

            var latestBatterySessionAnalysis = dependencies.BatterySessionAnalysis
                .OrderByDescending(x => x.Timestamp)
                .FirstOrDefault(x => x.Data is not null);

            // Only samples whose item id reads "Cpu_total" are considered, and any other CPU
            // samples are skipped.
            var latestCpuAnalysis = dependencies.CpuAnalysis
                .OrderByDescending(x => x.Timestamp)
                .FirstOrDefault(x => x.ItemId.ToString() == "Cpu_total" && x.Data is not null);

            if (latestBatterySessionAnalysis == null)
            {
                throw new DtpException("Data for BatterySessionAnalysis is invalid");
            }

            if (latestCpuAnalysis == null)
            {
                throw new DtpException("Data for CpuAnalysis is invalid");
            }

            // HoursOn must strictly exceed its threshold, but usage only has to reach its
            // threshold. For example, HoursOn 10 with a threshold of 8 and usage 25 with a
            // threshold of 25 fires, while HoursOn 8 does not. A null HoursOn never fires, and a
            // missing TotalPhysicalProcessor counts as 0 usage.
            if (latestBatterySessionAnalysis.Data.HoursOn is not null
                && latestBatterySessionAnalysis.Data.HoursOn > parameters.HoursOnThreshold
                && (latestCpuAnalysis.Data.TotalPhysicalProcessor?.Usage81To100InPct ?? 0) >= parameters.Usage81To100InPctThreshold)
            {
                // The alert takes its item id from the CPU sample, but its timestamp is the
                // evaluation time rather than the sample's time.
                return new List<AlertDatatypeItem<CpuHighActivityAlert>>()
                {
                    new(value: new CpuHighActivityAlert()
                    {
                        HoursOn = latestBatterySessionAnalysis.Data.HoursOn,
                        Usage81To100InPct = latestCpuAnalysis.Data.TotalPhysicalProcessor.Usage81To100InPct
                    }, itemId: latestCpuAnalysis.ItemId, timestamp: DateTimeOffset.UtcNow)
                };
            }

            return new List<AlertDatatypeItem<CpuHighActivityAlert>>();
        }

        /// <summary>
        /// The samples may arrive in any order, because the alert method sorts each sequence by
        /// timestamp itself.
        /// </summary>
        [AlertDependencies]
        private record CpuHighActivityDependencies(
            IEnumerable<AnalysisSample<BatterySessionAnalysis>> BatterySessionAnalysis,
            IEnumerable<AnalysisSample<CpuAnalysis>> CpuAnalysis);
    }
}
