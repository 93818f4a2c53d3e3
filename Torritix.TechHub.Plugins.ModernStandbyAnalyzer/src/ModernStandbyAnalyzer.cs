/*
 * Sorts Modern Standby sessions into Health or PowerDesign results. RunMsbAnalysis checks each
 * ModernStandbyData sample through a chain of filters, logs each rejected sample and skips it. The
 * filters reject short sessions, low software or hardware DRIPS percentages, and missing or zero
 * battery capacity. A sample that passes them all is compared against a per-hour threshold taken
 * from the battery's design capacity. The local PackAnalysisResult builds the result and adds
 * sleep study top offenders only to PowerDesign results.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Torritix.Client.Framework.Interfaces;
    using Torritix.TechHub.AnalyticsDatatypes;
    using Torritix.TechHub.Common;
    using Torritix.TechHub.Common.Attributes;
    using Torritix.TechHub.Common.Utilities.BaseClasses;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Exceptions;
    using Torritix.TechHub.Sdk.Common.Identifiers;

    [DtpPlugin(Id, Name, Description)]
    public class ModernStandbyAnalyzer : BaseAnalyzerPlugin
    {
        private const string Id = "{7513e809-8c8a-4a5e-8b74-91606e447336}";
        private const string Name = "MSB Analyzer";
        private const string LogId = "MsbAnlz";
        private const string Description = "Analyze the data related to Modern Standby";
        private const string AnalysisResultItemId = "ModernStandbyAnalyzer";
        /// <summary>
        /// Both DRIPS checks use this threshold, and 90 itself passes because they test with
        /// "&lt;".
        /// </summary>
        private const int AcceptableDripsPercentage = 90;

        /// <summary>
        /// Sessions must last at least 15 minutes; a session of exactly 15 minutes is kept.
        /// </summary>
        private TimeSpan ValidDuration = new TimeSpan(0, 15, 0);

        public ModernStandbyAnalyzer(IAgent agent)
            : base(LogId)
        {
        }

        /// <summary>
        /// Holds the four sample streams the analysis reads; only ModernStandbyData is required to
        /// be non-empty.
        /// </summary>
        [AnalysisDependencies]
        private record ModernStandbyAnalyzerDependencies(
            IEnumerable<CollectionSample<ModernStandbyData>> ModernStandbyData,
            IEnumerable<CollectionSample<BatteryStaticData>> BatteryStaticData,
            IEnumerable<CollectionSample<SleepStudyData>> SleepStudyData,
            IEnumerable<CollectionSample<EtwEnergyEstimationData>> EtwEnergyEstimationData);

        /// <summary>
        /// Returns one result per qualifying session; itemId, fromTime and toTime are only written
        /// to the trace log.
        /// </summary>
        [AnalysisMethod]
        private List<AnalysisDatatypeItem<ModernStandbyAnalysis>> RunMsbAnalysis(
            ItemId itemId,
            DateTimeOffset fromTime,
            DateTimeOffset toTime,
            ModernStandbyAnalyzerDependencies dependencies,
            CancellationToken ct)
        {
            // With no sessions at all, it throws rather than returning an empty list, so callers
            // can tell missing input from a clean run.
            if (!dependencies.ModernStandbyData.Any())
            {
                throw new InsufficientAnalyticsDependenciesException("Lack of ModernStandbyData data.");
            }

            _log.Trace($"{nameof(this.RunMsbAnalysis)}: Analyze MSB data with itemID = \"{itemId}\", fromTime = {fromTime}, toTime = {toTime}.");

            List<AnalysisDatatypeItem<ModernStandbyAnalysis>> analysisResults = new List<AnalysisDatatypeItem<ModernStandbyAnalysis>>();

            foreach (ModernStandbyData msbData in dependencies.ModernStandbyData.Select(msbData => msbData.Data))
            {
                if (msbData.SessionDuration.ToTimeSpan() < this.ValidDuration)
                {
                    _log.Debug($"Duration less then {this.ValidDuration.TotalMinutes} minutes : {msbData.SessionDuration.ToTimeSpan()}. Not a valid data for modern standby analysis");
                    continue;
                }

                if (msbData.SwDripsInPercentage < AcceptableDripsPercentage)
                {
                    _log.Debug($"Software Drip < {AcceptableDripsPercentage} : {msbData.SwDripsInPercentage}");
                    continue;
                }

                if (msbData.HwDripsInPercentage < AcceptableDripsPercentage)
                {
                    _log.Debug($"Hardware Drip < {AcceptableDripsPercentage} : {msbData.HwDripsInPercentage}");
                    continue;
                }

                // This check does not depend on the session, so an empty battery stream drops
                // every remaining sample one by one.
                if (!dependencies.BatteryStaticData.Any())
                {
                    _log.Debug($"No able to get design capacity of battery for following analysis.");
                    continue;
                }

                // Only the first battery sample is used, and integer division truncates: 50000 mWh
                // / 168 gives 297. A null capacity becomes 0.
                int acceptablePowerConsumptionPerHour = dependencies.BatteryStaticData.First().Data.DesignCapacityInmWh.GetValueOrDefault() / 168;
                // This is also hit when the design capacity is below 168, because the division
                // truncates to 0.
                if(acceptablePowerConsumptionPerHour == 0)
                {
                    _log.Error("AcceptablePowerConsumptionPerHour == 0 is not reasonable, battery data is corrupt or battery itself broken");
                    continue;
                }

                // A rate equal to the threshold counts as Health. With a threshold of 297, a rate
                // of 300 is reported as PowerDesign.
                if (msbData.EnergyChangeRate > acceptablePowerConsumptionPerHour)
                {
                    _log.Error($"MSB not health : Power Design Issues");
                    // The result id joins LogId and the scenario instance id, so two samples that
                    // share a scenario get the same id.
                    analysisResults.Add(new AnalysisDatatypeItem<ModernStandbyAnalysis>(PackAnalysisResult(msbData, MsbAlertType.PowerDesign), new ItemId($"{LogId}-{msbData.ScenarioInstanceId}"), DateTime.UtcNow));
                    continue;
                }

                analysisResults.Add(new AnalysisDatatypeItem<ModernStandbyAnalysis>(PackAnalysisResult(msbData, MsbAlertType.Health), new ItemId($"{LogId}-{msbData.ScenarioInstanceId}"), DateTime.UtcNow));
            }

            return analysisResults;

            ModernStandbyAnalysis? PackAnalysisResult(ModernStandbyData? msb, MsbAlertType type)
            {
                if(msb == null)
                {
                    return null;
                }

                ModernStandbyAnalysis analysis = new ModernStandbyAnalysis
                {
                    AlertType = type,
                    MsbData = msb,
                };

                // Health results return before any offender lookup, so their TopOffenderList stays
                // unfilled.
                if(type == MsbAlertType.Health)
                {
                    return analysis;
                }

                if (dependencies.SleepStudyData.Any())
                {
                    // The link between sleep study data and a session is the offender's
                    // CurrentSegmentSessionId matching the session's ScenarioInstanceId.
                    IEnumerable<TopOffender> topOffenders = dependencies.SleepStudyData.Select(ss => ss.Data.TopOffender).Where(to => to.CurrentSegmentSessionId == msb.ScenarioInstanceId);
                    if (topOffenders.Any())
                    {
                        // Offenders are listed in descending active time, so the most active
                        // process comes first.
                        analysis.TopOffenderList.AddRange(topOffenders.OrderByDescending(x => x.ActiveTimeInHundredNs));
                    }
                }

                return analysis;
            }
        }
    }
}
