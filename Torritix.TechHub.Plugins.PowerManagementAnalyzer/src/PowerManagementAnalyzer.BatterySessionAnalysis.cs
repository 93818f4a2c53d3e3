using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    public partial class PowerManagementAnalyzer
    {
        /// <summary>
        /// Estimate the power on session for a given battery session.
        /// </summary>
        /// <param name="dependencies">
        /// Contains the dependencies for running this analysis, including OS boot information, OS restart/shutdown information, service status,
        /// power source, and power event data.
        /// </param>
        /// <param name="fromTime">The start time for the time range to be analyzed.</param>
        /// <param name="toTime">The end time for the time range to be analyzed.</param>
        /// <param name="isAnyPowerSamples">
        /// Indicates whether any power samples are available for analysis.
        /// If false, <see cref="BatterySessionAnalysis.HoursOn"/> is the output while no other properties are listed due to lack of power events.
        /// </param>
        /// <returns>
        /// A <see cref="BatterySessionAnalysis"/> object containing computed statistics about the battery session within the specified time range.
        /// </returns>
        private BatterySessionAnalysis Analyze(BatterySessionAnalyzerDependencies dependencies, DateTimeOffset fromTime, DateTimeOffset toTime, bool isAnyPowerSamples)
        {
            TimeSpan interval = new ServiceStatus().Metadata.DefaultCollectionInterval;
            var samples = ConvertSamples(dependencies, fromTime, toTime);

            // The first context holds the "on" (AC) sessions and the second the "off" (battery)
            // sessions; teleState covers time seen only through service heartbeats.
            var (acContext, batteryContext, teleState) = StateTimeEstimationHelper.Estimate(fromTime, toTime, samples, interval, TraceEstimation);

            // Extending the active condition calculation to include the teleState duration
            var onAcHours = (float)acContext.Sessions.Sum(s => s.EstimatedLength.TotalHours);
            var onBattHours = (float)batteryContext.Sessions.Sum(s => s.EstimatedLength.TotalHours);
            var teleHours = (float)(teleState?.Sessions.Sum(s => s.EstimatedLength.TotalHours) ?? 0);
            // Total on-time adds AC, battery and heartbeat-only time, so it is still meaningful
            // when no power samples exist.
            var onHours = onAcHours + onBattHours + teleHours;

            // If there's a lack of power events. It's not proper to analyze time on AC/battery.
            if (!isAnyPowerSamples)
            {
                return new BatterySessionAnalysis()
                {
                    HoursOn = onHours
                };
            }

            // Only battery sessions are binned, floored to whole minutes; for example a
            // 59.9-minute session lands in the bin from 30 to 59 minutes.
            var statistics = NumericalMeasureHelper.ComputeStatistics(batteryContext.Sessions.Select(s => Math.Floor(s.EstimatedLength.TotalMinutes)));

            return new BatterySessionAnalysis()
            {
                HoursOn = onHours,
                HoursOnAc = onAcHours,
                HoursOnBattery = onBattHours,

                NumberOfAcInsertion = acContext.TransitionCount,
                NumberOfBatterySession = batteryContext.Sessions.Count(),
                BatterySession0To30Mins = NumericalMeasureHelper.SumInRange(statistics.Distribution, 0, 30 - 1),
                BatterySession31MinsTo1Hr = NumericalMeasureHelper.SumInRange(statistics.Distribution, 30, 60 - 1),
                BatterySession1HrTo2Hrs = NumericalMeasureHelper.SumInRange(statistics.Distribution, 60, 120 - 1),
                BatterySession2HrsTo3Hrs = NumericalMeasureHelper.SumInRange(statistics.Distribution, 120, 180 - 1),
                BatterySession3HrsTo4Hrs = NumericalMeasureHelper.SumInRange(statistics.Distribution, 180, 240 - 1),
                BatterySession4HrsTo6Hrs = NumericalMeasureHelper.SumInRange(statistics.Distribution, 240, 360 - 1),
                BatterySession6HrsTo8Hrs = NumericalMeasureHelper.SumInRange(statistics.Distribution, 360, 480 - 1),
                BatterySession8HrsTo12Hrs = NumericalMeasureHelper.SumInRange(statistics.Distribution, 480, 720 - 1),
                BatterySessionGreaterThanOrEqualTo12Hrs = NumericalMeasureHelper.SumOverRange(statistics.Distribution, 720 - 1),
            };
        }

        private void TraceEstimation(string s) => _log.Trace(s);
    }
}
