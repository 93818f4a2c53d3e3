/*
 * Evaluates two thermal alerts from analytics and log samples. The CPU-temperature check picks the
 * newest battery session and the newest SOC thermal sample. It adds up the share of time spent at
 * 90–100 °C and above 100 °C, and emits at most one alert when both hours-on and that share exceed
 * their thresholds. The thermal-trip check turns each BIOS log entry with one retrieval flag into
 * its own alert. Each check throws when its input collection is null and returns an empty list
 * when nothing qualifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Alert = Torritix.TechHub.AnalyticsDatatypes;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin("{045c9fe9-ad93-4a8c-9066-df2e377ba0c6}", "Thermal Alerter", "Thermal Alerter")]
    public class ThermalAlerter : BaseAlerterPlugin
    {
        private const string Id = "{045c9fe9-ad93-4a8c-9066-df2e377ba0c6}";
        private const string Name = "Thermal Alerter";
        private const string LogId = "ThrmAlrt";
        private const string Description = "Thermal Alerter";

        [AlertMethod]
        private List<AlertDatatypeItem<CpuHighTemperatureAlert>> EvaluateCpuHighTemperatureAlert(
            ItemId itemId,
            CpuHighTemperatureAlertParameters parameters,
            CpuHighTemperatureDependencies dependencies,
            CancellationToken ct)
        {
            // Only a null collection throws; an empty one falls through to the empty result below.
            if (dependencies.BatterySessionAnalysis == null)
                throw new InsufficientAnalyticsDependenciesException(
                    "Invalid BatterySessionAnalysis data");
            if (dependencies.ThermalAnalysis == null)
                throw new InsufficientAnalyticsDependenciesException(
                    "Invalid ThermalAnalysis data");

            // Samples with null Data are skipped, so HoursOn can be read below without a null
            // check.
            var currentBatterySession =
                dependencies
                    .BatterySessionAnalysis
                    .OrderByDescending(x => x.Timestamp)
                    .FirstOrDefault(x => x.Data != null);
            // Picks the newest sample measured at the SOC location. A sample with null Data is
            // skipped.
            var thermalData =
                dependencies
                    .ThermalAnalysis
                    .OrderByDescending(x => x.Timestamp)
                    .FirstOrDefault(x => x.Data != null && x.Data.Location == Torritix.TechHub.Datatypes.ThermalLocation.SOC);

            // Without both a battery session and an SOC reading there is nothing to compare, so no
            // alert is raised.
            if (currentBatterySession == null || thermalData == null)
                return new List<AlertDatatypeItem<Alert.CpuHighTemperatureAlert>>();
            // Missing band percentages count as 0. For example, 12.5 in the 90–100 band plus 3
            // above 100 gives 15.5.
            var temperatureAbove90Percentage = (thermalData.Data?.TemperatureInCelsius90To100Percentage ?? 0f)
                     + (thermalData.Data?.TemperatureInCelsiusGt100Percentage ?? 0f);

            // Both comparisons are strict. With HoursOn 10 against a threshold of 8 and 15.5
            // against 10, one alert is raised; a value equal to its threshold raises none. The
            // non-short-circuit & gives the same result here as && would.
            if (currentBatterySession.Data.HoursOn > parameters.HoursOnThreshold &
                temperatureAbove90Percentage > parameters.TemperatureAbove90CelsiusDegreesPctThreshold)
                return new List<AlertDatatypeItem<Alert.CpuHighTemperatureAlert>>
{
                    new(
                        new Alert.CpuHighTemperatureAlert
                        {
                            HoursOn = currentBatterySession.Data.HoursOn,
                            AlertThresholdHoursOn = parameters.HoursOnThreshold,
                            TemperatureInCelsiusGreaterThan90Percentage = temperatureAbove90Percentage,
                            AlertThresholdTemperatureInCelsiusGreaterThan90Percentage =
                                parameters.TemperatureAbove90CelsiusDegreesPctThreshold,
                        },
                        thermalData.ItemId,
                        DateTimeOffset.UtcNow)
                };

            return new List<AlertDatatypeItem<Alert.CpuHighTemperatureAlert>>();
        }
        /// <summary>
        /// The constructor only hands LogId to the base class.
        /// </summary>
        public ThermalAlerter(IAgent agent) :
            base(LogId)
        {
        }


        [AlertMethod]
        private List<AlertDatatypeItem<Alert.ThermalTripAlert>> EvaluateThermalTripAlert(
            ItemId itemId,
            Alert.ThermalTripAlertParameters parameters,
            ThermalAlertDependencies dependencies,
            CancellationToken ct)
        {
            // A null log collection throws, while an empty one simply yields an empty list.
            if (dependencies.ThermalBiosLog == null)
                throw new InsufficientAnalyticsDependenciesException(
                    "Invalid ThermalBiosLog data");

            // Entries with any other flag are dropped. Each kept entry yields its own alert,
            // carrying the log's timestamp, event code and item id, and stamped with the current
            // UTC time.
            return
                dependencies
                    .ThermalBiosLog
                    .Where(t => t.Flag == RetrievalOptions.ApplicationAndSystemLog)
                    .Select(x => new AlertDatatypeItem<Alert.ThermalTripAlert>(
                        new Alert.ThermalTripAlert
                        {
                            Timestamp = x.Data.Attributes.Timestamp,
                            EventCode = x.Data.EventCode,

                        }, x.ItemId, DateTimeOffset.UtcNow))
                    .ToList();
        }

        /// <summary>
        /// Each property holds the analysis samples that the CPU-temperature check reads and
        /// null-checks by name.
        /// </summary>
        [AlertDependencies]
        private record CpuHighTemperatureDependencies(
            IEnumerable<BaseAnalyticsMethodRegistration<AlertDatatypeMetadata>.AnalysisSample<Alert.BatterySessionAnalysis>> BatterySessionAnalysis,
            IEnumerable<BaseAnalyticsMethodRegistration<AlertDatatypeMetadata>.AnalysisSample<Alert.ThermalAnalysis>> ThermalAnalysis);

        /// <summary>
        /// The single property holds the BIOS log collection samples filtered by the thermal-trip
        /// check.
        /// </summary>
        [AlertDependencies]
        private record ThermalAlertDependencies(
            IEnumerable<BaseAnalyticsMethodRegistration<AlertDatatypeMetadata>.CollectionSample<Torritix.TechHub.Datatypes.ThermalBiosLog>> ThermalBiosLog);

    }
}
