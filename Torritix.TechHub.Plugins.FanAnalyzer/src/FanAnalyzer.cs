/*
 * Analysis plugin that turns raw fan samples into one FanAnalysis per fan. AnalyzeFanData checks
 * its inputs and reads the chassis type from the first system-information sample. It keeps the fan
 * samples that match the requested item and time window and feeds them into one
 * FanAnalysisProcessor per ItemId. Each processor's Value then becomes one result item.
 */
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
using static Torritix.TechHub.Datatypes.SystemInformation.Types;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;


namespace Torritix.TechHub.Plugins;

[DtpPlugin("{5c0a4a08-4c5b-4d95-9ae5-e0d62e289c6f}", "Fan Analyzer", "Analyze the fan data")]
public class FanAnalyzer : BaseAnalyzerPlugin
{

    private const string Id = "{5c0a4a08-4c5b-4d95-9ae5-e0d62e289c6f}";
    private const string Name = "Fan Analyzer";
    private const string LogId = "FanAnlz";
    private const string Description = "Analyze the fan data";
    #region constructor
    public FanAnalyzer(IAgent l)
        : base(FanAnalyzer.LogId)
    {
    }

    #endregion constructor
    #region Analysis Methods

    [AnalysisMethod]
    private List<AnalysisDatatypeItem<FanAnalysis>> AnalyzeFanData(ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, FanAnalysisConsumingData dependencies, CancellationToken ct)
    {
        // A missing dependency record or an empty SysInfo list both fail with ArgumentException
        // before any fan data is read.
        if (dependencies == null)
        {
            throw new ArgumentException($"{nameof(dependencies)}: input data for analysis is null");
        }

        if (!dependencies.SysInfo.Any())
        {
            throw new ArgumentException("dependencies.SysInfo");
        }

        // The first system-information sample alone decides the chassis for every fan; other kinds
        // are rejected because the processor only has laptop and desktop buckets.
        SystemChassisCatalogue chassis = dependencies.SysInfo.ElementAt(0).Data.ChassisCatalogue;
        if (chassis != SystemChassisCatalogue.LaptopCatalogue && chassis != SystemChassisCatalogue.DesktopCatalogue)
        {
            throw new DtpException($"invalid chassis catalog: {chassis}");
        }

        Dictionary<ItemId, FanAnalysisProcessor> fanMap = new();
        // Keeps samples for the requested fan, or for every fan when itemId.IsAll, with a
        // non-null, non-negative RPM and a timestamp inside [fromTime, toTime], inclusive at both
        // ends; the null check is what keeps Process from throwing.
        dependencies.FanData
            .Where(sample => (itemId.IsAll || sample.ItemId == itemId)
                && sample.Data.CurrentSpeedInRPM is not null && sample.Data.CurrentSpeedInRPM >= 0
                && sample.Timestamp >= fromTime && sample.Timestamp <= toTime)
            .ForEach(sample =>
            {
                // The first sample for a fan creates its processor and is then also passed to
                // Process, since the constructor records no speed.
                if(!fanMap.TryGetValue(sample.ItemId, out FanAnalysisProcessor? fan))
                {
                    fanMap.Add(sample.ItemId, fan = new FanAnalysisProcessor(sample.Data, chassis));
                }
                fan.Process(sample.Data);
            });
        // Fans with no matching samples get no entry, so an empty window returns an empty list;
        // each item is stamped with the current UTC time, not with a sample time.
        return fanMap.Select(pair => new AnalysisDatatypeItem<FanAnalysis>(pair.Value.Value, pair.Key, DateTimeOffset.UtcNow)).ToList();
    }

    /// <summary>
    /// Declares the two inputs the method consumes: fan samples and system-information samples.
    /// </summary>
    [AnalysisDependencies]
    private record FanAnalysisConsumingData(
    IEnumerable<CollectionSample<FanData>> FanData,
    IEnumerable<CollectionSample<Datatypes.SystemInformation>> SysInfo);
    
    #endregion Analysis Methods
}
