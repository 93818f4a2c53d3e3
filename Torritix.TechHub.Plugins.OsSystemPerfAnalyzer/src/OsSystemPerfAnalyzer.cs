/*
 * Builds one OS/system performance summary from collected samples. The analysis method throws when
 * the dependency data is missing or empty. Otherwise it keeps the samples whose timestamp falls
 * inside the inclusive from–to window and splits them into a processor queue length series and a
 * thread count series, reading missing values as zero. The queue length series yields minimum,
 * maximum and average plus a percentage breakdown by length bucket, and the thread series yields
 * minimum, maximum, average and standard deviation. Both end up in a single result item stamped
 * with the current UTC time.
 */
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

namespace Torritix.TechHub.Plugins;

/// <summary>
///     To analyze OS/System Performance data
/// </summary>
[DtpPlugin("{e109505b-6186-4fd6-94e9-0b44eedc1bcb}", Name, Description)]
public class OsSystemPerfAnalyzer : BaseAnalyzerPlugin
{
	private const string Id = "{e109505b-6186-4fd6-94e9-0b44eedc1bcb}";
	private const string Name = "OsSystemPerf Analyzer";
	private const string LogId = "OPrfAnlz";
	private const string Description = "Analyze the data related to OS and system";
	/// <summary>
	/// Item id given to the single returned result, independent of the itemId passed in.
	/// </summary>
	private const string AnalysisResultItemId = "OsSystemPerfAnalyzer";

	/// <summary>
	///     Constructor
	/// </summary>
	public OsSystemPerfAnalyzer(IAgent agent)
		: base(LogId)
	{
	}

	/// <summary>
	///     The method to analyse OsSystemPerf data
	/// </summary>
	/// <exception cref="InsufficientAnalyticsDependenciesException"></exception>
	[AnalysisMethod]
	private List<AnalysisDatatypeItem<OsSystemPerfAnalysis>> RunOsSystemPerfAnalysis(ItemId itemId,
		DateTimeOffset fromTime, DateTimeOffset toTime, OsSystemPerfAnalyzerDependencies? dependencies,
		CancellationToken ct)
	{
		// Null dependencies make the left side null and an empty sequence makes it false, so both
		// reach the throw; only a non-empty sequence goes on.
		if (dependencies?.OSSystemPerf.Any() != true)
		{
			throw new InsufficientAnalyticsDependenciesException("Lack of OSSystemPerf dependency data");
		}

		_log.Trace($"{nameof(RunOsSystemPerfAnalysis)}: " +
				   $"Analyze collection data with itemID = \"{itemId}\", " +
				   $"fromTime = {fromTime}, toTime = {toTime}");

		//get data between from time and to time
		var samples = dependencies.OSSystemPerf.Where(x => x.Timestamp >= fromTime && x.Timestamp <= toTime).ToList();
		// Index i in this list and in threadCounts holds the values from the i-th sample inside
		// the window.
		var pql = new List<ulong>();
		var threadCounts = new List<ulong>();

		foreach (var sample in samples)
		{
			// A missing queue length counts as 0, so it lands in the zero bucket and lowers the
			// average instead of being skipped.
			pql.Add(sample.Data.ProcessorQueueLength ?? 0);
			threadCounts.Add(sample.Data.Threads ?? 0);
		}

		// If no sample falls inside the window, both lists are empty and each generator returns a
		// default object, so a result is still produced.
		var analysis = new OsSystemPerfAnalysis
		               {
			               PQL = GenerateProcessQueueLengthAnalysis(pql),
			               ThreadCount = GenerateThreadCountAnalysis(threadCounts)
		               };


		// Always exactly one item, stamped with the time the analysis runs rather than with
		// fromTime or toTime.
		return [
			new(analysis, new ItemId(AnalysisResultItemId), DateTimeOffset.UtcNow)
		];
	}

	//calculate pql analysis
	private ProcessQueueLength GenerateProcessQueueLengthAnalysis(IEnumerable<ulong> samples)
	{
		//if no data, return null value object
		if (!samples.Any())
		{
			_log.Error("No pql data, abort the pql analysis");
			// Returned with default values so the caller can still build the analysis object.
			return new ProcessQueueLength();
		}

		// get the statistics
		// ComputerStatistics function does not support ulong, have to convert it into int
		var stat = NumericalMeasureHelper.ComputeStatistics(samples.Select(s => (int)s));
		// Denominator for every percentage below; it counts all samples, including missing values
		// that became 0.
		var total = samples.Count();

		// Each bucket is its count times 100 divided by total. For example, 3 zero-length samples
		// out of 12 give Length0InPct = 300 / 12 = 25. A length absent from the distribution gives
		// 0.
		ProcessQueueLength pqlAnalysis = new()
		                                 {
			                                 Statistics = new NumericalStatistics
			                                              {
				                                              Maximum = stat.Max,
				                                              Minimum = stat.Min,
				                                              Average = (float?)stat.Average
			                                              },

			                                 Length0InPct =
				                                 stat.Distribution.ContainsKey(0) ? (stat.Distribution[0] * 100f) / total : 0.0f,
			                                 Length1InPct =
				                                 stat.Distribution.ContainsKey(1) ? (stat.Distribution[1] * 100f) / total : 0.0f,
			                                 Length2InPct =
				                                 stat.Distribution.ContainsKey(2) ? (stat.Distribution[2] * 100f) / total : 0.0f,
			                                 Length3InPct =
				                                 stat.Distribution.ContainsKey(3) ? (stat.Distribution[3] * 100f) / total : 0.0f,
			                                 Length4InPct =
				                                 stat.Distribution.ContainsKey(4) ? (stat.Distribution[4] * 100f) / total : 0.0f,
			                                 Length5InPct =
				                                 stat.Distribution.ContainsKey(5) ? (stat.Distribution[5] * 100f) / total : 0.0f,
			                                 Length6To10InPct =
				                                 (NumericalMeasureHelper.SumInRange(stat.Distribution, 6, 10, true, true) * 100f) / total,
			                                 Length11To20InPct =
				                                 (NumericalMeasureHelper.SumInRange(stat.Distribution, 11, 20, true, true) * 100f) / total,
			                                 LengthGT20InPct =
				                                 (NumericalMeasureHelper.SumOverRange(stat.Distribution, 20) * 100f) / total //greater than 20
		                                 };

		return pqlAnalysis;
	}

	//calculate thread count analysis
	private ThreadCount GenerateThreadCountAnalysis(IEnumerable<ulong> samples)
	{
		if (!samples.Any())
		{
			_log.Error("No thread count data, abort the thread count analysis");
			// Default object mirrors the queue length case, so an empty window still yields a
			// complete analysis.
			return new ThreadCount();
		}

		// Uses the same int conversion as the queue length path; no per-value buckets are read
		// here, but the standard deviation is kept.
		var stat = NumericalMeasureHelper.ComputeStatistics(samples.Select(s => (int)s));

		ThreadCount tcAnalysis = new()
		                         {
			                         Statistics = new NumericalStatistics
			                                      {
				                                      Minimum = stat.Min,
				                                      Maximum = stat.Max,
				                                      Average = (float?)stat.Average
			                                      },
			                         StandardDeviation = stat.StandardDeviation
		                         };

		return tcAnalysis;
	}

	#region Internal Classes

	private record IntervalDataBound<T>(T LowerBound, T UpperBound);

	/// <summary>
	/// Its single property carries the collection samples that RunOsSystemPerfAnalysis checks for
	/// emptiness and then filters by timestamp.
	/// </summary>
	[AnalysisDependencies]
	private record OsSystemPerfAnalyzerDependencies(
		IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<OSSystemPerf>>
			OSSystemPerf);

	#endregion Internal Classes
}
