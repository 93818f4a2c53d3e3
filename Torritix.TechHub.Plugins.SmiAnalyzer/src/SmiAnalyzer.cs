using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins;

[DtpPlugin(
	// ReSharper disable once StringLiteralTypo
	id: "{fd295a26-204a-47a2-a27f-4088d78f55e3}",
	name: Name,
	description: Description)]
public class SmiAnalyzer : BaseAnalyzerPlugin
{
	/// <summary>
	///     The interface identifier string, a GUID associated with this plugin.
	/// </summary>
	private const string Id = "{fd295a26-204a-47a2-a27f-4088d78f55e3}";

	/// <summary>
	///     The human readable name of this plugin.
	/// </summary>
	private const string Name = "Software SMI Analyzer";

	/// <summary>
	///     The log identifier of this plugin, passed to the base analyzer.
	/// </summary>
	private const string LogId = "Smi_Anlz";

	/// <summary>
	///     A description of what this plugin does.
	/// </summary>
	private const string Description = "Report aggregated SMI duration information";

	/// <summary>
	///     Constructor, passes the log identifier to the parent constructor.
	/// </summary>
	/// <param name="agent">Interface to the agent</param>
	public SmiAnalyzer(IAgent agent) : base(LogId)
	{
	}

	[AnalysisMethod]
	private List<AnalysisDatatypeItem<SmiDurationAnalysis>> AnalyzeSmiOccurrences(ItemId itemId, DateTimeOffset fromTime,
		DateTimeOffset toTime, SmiOccurrenceDependencies dependencies, CancellationToken ct)
	{
		// An empty input is an error rather than an empty result, so the caller can tell missing
		// data apart from a device with no occurrences.
		if (!dependencies.Occurrences.Any())
			throw new InsufficientAnalyticsDependenciesException("Lack of SmiOccurrence data");

		/* Base data group all samples, by device, key and trigger, to be analyzed against each other later */
		var groups = dependencies.Occurrences.GroupBy(x => x.ItemId)
			.SelectMany(d => d.GroupBy(x => new SmiGrouping(x.Data.Key.Value, x.Data.Trigger))).ToList();

		/* Prepare the records to be returned */
		var resultList = new List<AnalysisDatatypeItem<SmiDurationAnalysis>>();

		/* Prepare the statistics computation. */
		SmiDurationAnalysis GetStatistics(IGrouping<SmiGrouping, CollectionSample<SmiOccurrence>> group)
		{
			// All samples in a group share key and trigger, so the first sample's signature stands
			// for the group.
			var signature = group.First().Data.Signature;

			var statisticsResult = NumericalMeasureHelper.ComputeStatistics(
				group.Select(x=>x.Data.Duration.ToTimeSpan().TotalMilliseconds), true, true, true, true, false, true);

			// Every statistic that feeds the result must be present; a missing one fails the whole
			// group instead of leaving a field unset.
			if (statisticsResult is { Max: null } or { Min: null } or { Average: null } or { StandardDeviation: null }
			    or { Quartiles: null })
			{
                throw new DtpException($"Failed while computing the statistics for {signature.Key}");
			}

			return new SmiDurationAnalysis
			{
				Signature = signature,
				AverageDuration = MillisecondsToDuration(statisticsResult.Average.Value),
				MaximumDuration = MillisecondsToDuration(statisticsResult.Max.Value),
				MinimumDuration = MillisecondsToDuration(statisticsResult.Min.Value),
				DurationStandardDeviation = MillisecondsToDuration(statisticsResult.StandardDeviation.Value),
				Quartile1 = MillisecondsToDuration(statisticsResult.Quartiles.Q1),
				Median = MillisecondsToDuration(statisticsResult.Quartiles.Q2),
				Quartile3 = MillisecondsToDuration(statisticsResult.Quartiles.Q3),
				Count = (ulong?)group.Count()
			};
		}

		// Statistics are computed in milliseconds and converted back, e.g. 1.5 becomes a Duration
		// of 1.5 ms.
		Duration MillisecondsToDuration(double milliseconds)
		{
			return Duration.FromTimeSpan(TimeSpan.FromMilliseconds(milliseconds));
		}

		if (itemId.IsSpecific)
		{
			try
			{
				// Groups are keyed by device, interrupt key and trigger, so this picks every group
				// belonging to the requested device and reports statistics for each of them.
				var relevantGroups = groups.Where(x => x.FirstOrDefault() is { } first && Equals(first.ItemId, itemId)).ToList();
				if (relevantGroups is not { } || !relevantGroups.Any())
				{
					/* No value to this device */
					return Enumerable.Empty<AnalysisDatatypeItem<SmiDurationAnalysis>>().ToList();
				}

				return relevantGroups.Select(g => new AnalysisDatatypeItem<SmiDurationAnalysis>(GetStatistics(g), g.First().ItemId, DateTimeOffset.UtcNow)).ToList();
			}
			catch (Exception e)
			{
				// For a single device the failure is logged and rethrown, so the caller gets no
				// partial result.
				_log.Error($"Failed to compute analysis for {itemId}: {e}");
				throw;
			}
		}

		foreach (var g in groups)
		{
			try
			{
				// Groups from GroupBy always hold at least one sample, so this check only guards
				// the First call below.
				if (g is not { } || !g.Any())
				{
					continue;
				}

				var stats = GetStatistics(g);
				resultList.Add(new AnalysisDatatypeItem<SmiDurationAnalysis>(stats, g.First().ItemId, DateTimeOffset.UtcNow));
			}
			catch (Exception e)
			{
				// In the all-devices path a failing group is logged as a warning and skipped, so
				// the remaining groups are still reported.
				_log.Warning($"Failed to compute analysis{(g.FirstOrDefault() is { } it ? $" for {it.ItemId}" : "")}: {e}");
			}
		}

		return resultList;
	}

	/// <summary>
	/// The analysis framework supplies the occurrence samples through this record.
	/// </summary>
	[AnalysisDependencies]
	private record SmiOccurrenceDependencies(IEnumerable<CollectionSample<SmiOccurrence>> Occurrences);

	// ReSharper disable InconsistentNaming
	private record SmiGrouping(int Key, SmiTrigger Trigger);
}
