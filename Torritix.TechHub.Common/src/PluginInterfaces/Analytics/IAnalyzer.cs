namespace Torritix.TechHub.Common.PluginInterfaces.Analytics;

using System;
using System.Collections.Generic;
using System.Threading;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Metadata.Interfaces;

/// <summary>
/// Interface for implementation of Analysis Producer Plugins to serves as a template.
/// </summary>
public interface IAnalyzer : IMetadataProducer<IAnalysisDatatypeMetadata>
{
    /// <summary>
    /// Computes and returns analysis.
    /// </summary>
    /// <param name="datatypeId">DatatypeId for analysis datatype.</param>
    /// <param name="itemId">Analysis item id.</param>
    /// <param name="fromTime">Start of analysis window.</param>
    /// <param name="toTime">End of analysis window.</param>
    /// <param name="dependencies">CollectionDatatypeItems being used for the calculations.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>AnalysisDatatypeItems that represents the calculated analysis.</returns>
    IEnumerable<IAnalysisDatatypeItem> RunAnalysis(DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, Dictionary<Type, IEnumerable<SampleData>> dependencies, CancellationToken ct);
}
