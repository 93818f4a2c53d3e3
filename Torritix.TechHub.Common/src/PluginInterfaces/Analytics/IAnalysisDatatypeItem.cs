namespace Torritix.TechHub.Common.PluginInterfaces.Analytics;

using System;
using System.Collections.Generic;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Metadata.Interfaces;

/// <summary>
/// Part of Analytics plug-ins to work as datatype metadata interface.
/// </summary>
public interface IAnalysisDatatypeItem : IDatatypeItem, ICloneable
{
    /// <summary>
    /// Gets or set a CollectionInfos, used as support for client investigations.
    /// </summary>
    public IEnumerable<(DatatypeId DatatypeId, CollectionInfo CollectionInfo)> CollectionDetails { get; set; }

    /// <summary>
    /// Gets or sets the id of this analysis.
    /// </summary>
    /// <remarks>Clientid, sessionid, this, toptime, fromtime, AnalysisType has to be unique for the table AnalysisItem.</remarks>
    AnalysisId AnalysisId { get; set; }

    /// <summary>
    /// Gets or sets From time for the data being ready. Unique along with AnalysisType, ClientAppId, SessionId, ToTime.
    /// </summary>
    public DateTimeOffset FromTime { get; set; }

    /// <summary>
    /// Gets or sets To time for the data being ready. Unique along with AnalysisType, ClientAppId, SessionId, FromTime.
    /// </summary>
    public DateTimeOffset ToTime { get; set; }

    /// <summary>
    /// Gets or set Type of Analysis, SingleCollection or MultiCollection or MultiAnalysis or MultiCollectionMultiAnalysis.
    /// </summary>
    public AnalysisType AnalysisType { get; set; }

    /// <summary>
    /// Gets or set input quality. The reliaiblity of collections/analyses used in analysis to (A) have data and (B) have non-altered data.
    /// </summary>
    public double InputQuality { get; set; }

    /// <summary>
    /// Gets AnalysisScore.
    /// </summary>
    public double? AnalysisScore { get; }
}
