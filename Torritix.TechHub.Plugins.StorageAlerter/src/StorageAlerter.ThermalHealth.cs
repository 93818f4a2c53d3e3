/*
 * Raises storage alerts from collected SMART samples. Each alert method groups samples by item,
 * orders each group newest first, and emits one alert item stamped with the current UTC time for
 * each item that passes its test. The thermal check compares the oldest and newest NVMe health
 * records of an item. It rates the newest composite temperature and the share of power-on time
 * spent under thermal management as Green, Yellow or Red, and both Yellow and Red alert. An empty
 * sample set throws instead of returning no alerts.
 */
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using System.Linq;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Collections.Generic;
using System;
using System.Numerics;
using Google.Protobuf;

#pragma warning disable CA1822, IDE0060

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Storage Alerter
/// </summary>
public partial class StorageAlerter : BaseAlerterPlugin
{
    [AlertMethod]
    private List<AlertDatatypeItem<StorageSpinUpTimeCrossThresholdAlert>> EvaluateSpinUpTimeCrossThresholdAlert(ItemId itemId,
        SpinUpTimeCrossThresholdParameters parameters, SpinUpTimeCrossThresholdAlertDependencies dependencies,
        CancellationToken ct)
    {
        if (!dependencies.SmartDynamicInfo.Any())
        {
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.SmartDynamicInfo));
        }

        // Samples are ordered newest first, so ElementAt(0) tests only the latest sample's name.
        // An item is emitted when that name is SSD in any letter case.
        return dependencies.SmartDynamicInfo.GroupBy(sample => sample.ItemId)
            .ToDictionary(group => group.Key,
                group => group.ToList().OrderByDescending(sample => sample.Timestamp))
            .Where(pair => IsSSD(pair.Value.ElementAt(0).Data))
            .Select(pair => new AlertDatatypeItem<StorageSpinUpTimeCrossThresholdAlert>(
                new StorageSpinUpTimeCrossThresholdAlert(), pair.Key, DateTimeOffset.UtcNow)).ToList();
    }

    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="agent"></param>
    public StorageAlerter(IAgent agent) : base(LogId)
    {
    }

    #endregion

    #region Helper Functions

    //Determines if the given data is SSD.
    public static bool IsSSD(SmartDynamicInfo smartDynamicInfo)
    {
        // A null info, or a null or empty name, yields false rather than throwing.
        var smartDynamicInfoName = smartDynamicInfo?.Name;
        return !string.IsNullOrEmpty(smartDynamicInfoName) &&
               smartDynamicInfoName.Equals("SSD", StringComparison.OrdinalIgnoreCase);
    }

    //Evaluate whether thermal health status alerts should be triggered
    private static bool CrossAlertThreshold(NvmeHealthInfo infoDay1, NvmeHealthInfo infoDay7)
    {
        // Both Yellow and Red produce an alert; only Green does not.
        return EvaluateThermalHealthStatusLevel(infoDay1, infoDay7) >= HealthStatusLevel.Yellow;
    }

    //Calculates and returns the thermal health status level
    private static HealthStatusLevel EvaluateThermalHealthStatusLevel(NvmeHealthInfo infoDay1,
        NvmeHealthInfo infoDay7)
    {
        HealthStatusLevel status;

        // Temperatures are held in kelvin, and a missing value becomes 0 K, or -273 °C, which
        // falls to the last branch. For example, 358 K is 85 °C, which is Yellow unless the ratio
        // exceeds 0.5, while 360 K is 87 °C and Red regardless. Exactly 80 °C (353 K) also takes
        // the last branch.
        if (KelvinToCelsius(infoDay7.CompositeTemperature ?? 0) > 80 &&
            KelvinToCelsius(infoDay7.CompositeTemperature ?? 0) < 87)
            status = WeeklyTTTMTPercentage(infoDay1, infoDay7) > 0.5 ? HealthStatusLevel.Red : HealthStatusLevel.Yellow;
        else if (KelvinToCelsius(infoDay7.CompositeTemperature ?? 0) >= 87)
            status = HealthStatusLevel.Red;
        else
            status = WeeklyTTTMTPercentage(infoDay1, infoDay7) > 0.5 ? HealthStatusLevel.Red : HealthStatusLevel.Green;

        return status;
    }

    //Computes the percentage of time an SSD spends in Thermal Management Temperature (TTTMT) over a week, relative to the operational 
    //time during the same period. This helps assess SSD performance and workload intensity under thermal constraints.
    private static float WeeklyTTTMTPercentage(NvmeHealthInfo infoDay1, NvmeHealthInfo infoDay7)
    {
        var poh7 = ByteStringToBigInteger(infoDay7.PowerOnHours);
        var poh1 = ByteStringToBigInteger(infoDay1.PowerOnHours);

        // Power-on hours that did not increase mean no runtime, so 0 is returned. This also keeps
        // the divisor below from being zero.
        if (poh1 >= poh7)
        {
            return 0;
        }

        // The window's runtime is converted from hours to seconds before the counters are divided
        // by it.
        uint weeklyRuntimeInSeconds =
            (uint)(poh7 - poh1) * 3600;
        uint ttmt1 = (uint)(infoDay7.TotalTimeForThermalMgmtTemperature1 - infoDay1.TotalTimeForThermalMgmtTemperature1);
        uint ttmt2 = (uint)(infoDay7.TotalTimeForThermalMgmtTemperature2 - infoDay1.TotalTimeForThermalMgmtTemperature2);
        // The result is a ratio, not scaled by 100. For example, power-on hours of 100 and then
        // 268 give 604800 s, and counter increases of 300000 and 100000 give about 0.66, which is
        // above the 0.5 Red limit.
        return (ttmt1 + ttmt2) / (float)weeklyRuntimeInSeconds;
    }

    /// <summary>
    /// Subtracts 273 and drops the 0.15 offset, so 353 K gives 80 °C.
    /// </summary>
    private static int KelvinToCelsius(int degree)
    {
        return degree - 273;
    }

    private static BigInteger ByteStringToBigInteger(ByteString byteString)
    {
        // The bytes are read as an unsigned little-endian integer, and null gives 0.
        return byteString == null ? 0 : new BigInteger(byteString.ToArray(), true);
    }
    #endregion


    #region Thermal Health Status

    [AlertMethod]
    private List<AlertDatatypeItem<StorageThermalHealthStatusAlert>> EvaluateThermalHealthStatusAlert(ItemId itemId,
        ThermalHealthStatusAlertParameters parameters, ThermalHealthStatusAlertDependencies dependencies,
        CancellationToken ct)
    {
        if (!dependencies.SmartNvmeInfo.Any())
        {
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.SmartNvmeInfo));
        }


        // Each group is ordered newest first, so First() is the latest sample and Last() is the
        // oldest within the supplied window.
        IEnumerable<IOrderedEnumerable<CollectionSample<SmartNvmeInfo>>> groups = dependencies.SmartNvmeInfo
            .GroupBy(s => s.ItemId)
            .Select(group => group.OrderByDescending(smart => smart.Timestamp));

        // If this is a specific, get the specific examples
        if (itemId.IsSpecific)
        {
            // For a specific item, only the group belonging to that item is
            // kept.
            groups = groups.Where(group => group.First().ItemId.Equals(itemId));
        }

        // With a single sample, Before and After are the same record, so the ratio is 0 and only
        // the temperature can raise an alert.
        return groups.Select(group => new
        {
            After = group.First().Data.HealthInfo,
            Before = group.Last().Data.HealthInfo,
            ItemId = group.First().ItemId
        }).Where(healthInfo => CrossAlertThreshold(healthInfo.Before, healthInfo.After))
            .Select(healthInfo => new AlertDatatypeItem<StorageThermalHealthStatusAlert>(
                new StorageThermalHealthStatusAlert(), healthInfo.ItemId, DateTimeOffset.UtcNow)).ToList();
    }

    #endregion

    #region disk change detect

    /// <summary>
    /// Holds the static SMART samples supplied as dependencies for disk change detection.
    /// </summary>
    [AlertDependencies]
    private record DiskChangeDectectAlertDependencies(IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo);
    #endregion

}
