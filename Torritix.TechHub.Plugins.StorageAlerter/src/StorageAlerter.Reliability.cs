using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

public partial class StorageAlerter : BaseAlerterPlugin
{
#if CLASHING_COPY
	// Left out: second copies of the reallocated sector count increased and too high alerts. They read
	// a SmartDynamicInfo.ReallocatedSectorCount and parameters (MinimumThresholdToAlert, ...) that stand
	// nowhere; the copies in StorageAlerter.SectorCountIncrease.cs and StorageAlerter.HighSectorCount.cs match the datatypes and are built.
	[AlertMethod]
	private List<AlertDatatypeItem<StorageReallocatedSectorCountIncreasedAlert>> EvaluateReallocatedSectorCountIncreasedAlert(
		ItemId itemId,
		ReallocatedSectorCountIncreasedAlertParameters parameters,
		ReallocatedSectorCountIncreasedDependencies dependencies,
		CancellationToken ct)
	{
		// Empty input throws instead of returning no alerts, so callers can tell missing data
		// apart from a healthy drive.
		if (!dependencies.SmartDynamicInfo.Any())
		{
			throw new InsufficientAnalyticsDependenciesException(nameof(SmartDynamicInfo));
		}

		// Identify each drive's latest telemetry data
		Dictionary<ItemId, IOrderedEnumerable<CollectionSample<SmartDynamicInfo>>> latestDriveTelemetry = dependencies.SmartDynamicInfo
			.GroupBy(sample => sample.ItemId)
			.ToDictionary(ds => ds.Key, ds => ds.ToList().OrderByDescending(sample => sample.Timestamp));

		// A missing ReallocatedSectorCount counts as 0, so a drive that reports none still alerts
		// when 0 falls within the range.
		return latestDriveTelemetry
			.Where(drive => (drive.Value.First().Data.ReallocatedSectorCount ?? 0) < parameters.MinimumThresholdToAlert &&
				          (drive.Value.First().Data.ReallocatedSectorCount ?? 0) >=
				          parameters.MinimumThresholdAboveThatWarrantsAlert)
			.Select(drive => new AlertDatatypeItem<StorageReallocatedSectorCountIncreasedAlert>(new StorageReallocatedSectorCountIncreasedAlert()))
			.ToList();
	}

	[AlertMethod]
	private List<AlertDatatypeItem<StorageReallocatedSectorCountTooHighAlert>> EvaluateReallocatedSectorCountTooHighAlert(
		ItemId itemId,
		ReallocatedSectorCountTooHighAlertParameters parameters,
		ReallocatedSectorCountTooHighDependencies dependencies,
		CancellationToken ct)
	{
		if (!dependencies.SmartDynamicInfo.Any())
		{
			throw new InsufficientAnalyticsDependenciesException(nameof(SmartDynamicInfo));
		}

		// Identify each drive's latest telemetry data
		Dictionary<ItemId, IOrderedEnumerable<CollectionSample<SmartDynamicInfo>>> latestDriveTelemetry = dependencies.SmartDynamicInfo
			.GroupBy(sample => sample.ItemId)
			.ToDictionary(ds => ds.Key, ds => ds.ToList().OrderByDescending(sample => sample.Timestamp));

		// Only each drive's newest sample is checked. The lower bound is inclusive and the upper
		// bound is exclusive.
		return latestDriveTelemetry
			.Where(drive => (drive.Value.First().Data.ReallocatedSectorCount ?? 0) >=
				           parameters.MinimumThresholdToAlert &&
				           (drive.Value.First().Data.ReallocatedSectorCount ?? 0) <
				           parameters.MaximumThresholdToAlert)
			.Select(drive => new AlertDatatypeItem<StorageReallocatedSectorCountTooHighAlert>(new StorageReallocatedSectorCountTooHighAlert()))
			.ToList();
	}
#endif

	/// <summary>
	/// Compares the enum's numeric values, so this relies on Red being declared after
	/// Yellow. Both levels raise the alert.
	/// </summary>
	private static bool CrossAlertThreshold(NvmeHealthInfo info) => (int)EvaluateReliabilityStatusLevel(info) >= (int)HealthStatusLevel.Yellow;

	/// <summary>
	/// Spare of 50 or more is Green whatever the wear, so 60% spare at 120% used reports Green.
	/// From 31 to 49, wear under 100 is Yellow and 100 or more is Red. A null
	/// PercentageUsed matches neither wear arm and reaches the default Green.
	/// </summary>
	private static HealthStatusLevel EvaluateReliabilityStatusLevel(NvmeHealthInfo info) => info.AvailableSpare switch
	{
		>= 50 => HealthStatusLevel.Green,
		> 30 when info.PercentageUsed is < 100 => HealthStatusLevel.Yellow,
		> 30 when info.PercentageUsed is >= 100 => HealthStatusLevel.Red,
		<= 30 => HealthStatusLevel.Red,
		_ => HealthStatusLevel.Green,
	};

	[AlertMethod]
	private List<AlertDatatypeItem<StorageReliabilityAlert>> EvaluateReliabilityAlert(
		ItemId itemId,
		ReliabilityAlertParameters parameters,
		ReliabilityAlertDependencies dependencies,
		CancellationToken ct)
	{
		if (!dependencies.SmartNvmeInfo.Any())
		{
			throw new InsufficientAnalyticsDependenciesException(nameof(SmartNvmeInfo));
		}

		// Keeps exactly one sample per drive, the one with the latest Timestamp.
		var latestDriveData = dependencies.SmartNvmeInfo
			.GroupBy(s => s.ItemId)
			.Select(group => group
				.OrderByDescending(smart => smart.Timestamp)
				.First());

		// With a specific item, only that drive's newest sample is kept. Otherwise every drive in
		// the dependencies is checked.
		if (itemId.IsSpecific)
		{
			latestDriveData = latestDriveData.Where(sn => sn.ItemId == itemId);
		}

		return latestDriveData
			.Where(sn => CrossAlertThreshold(sn.Data.HealthInfo))
			.Select(sn => new AlertDatatypeItem<StorageReliabilityAlert>(new StorageReliabilityAlert(), sn.ItemId, DateTimeOffset.UtcNow))
			.ToList();
	}
}
