namespace Torritix.TechHub.Common.PluginInterfaces.Analytics;

using System;
using System.Collections.Generic;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Metadata.Interfaces;

/// <summary>
/// Par of Alert producer plugin to work as alert datatype item.
/// </summary>
public interface IAlertDatatypeItem : IDatatypeItem, ICloneable
{
    /// <summary>
    /// Gets or set input quality. The reliaiblity of collections/analyses used in alert to (A) have data and (B) have non-altered data.
    /// </summary>
    public double InputQuality { get; set; }

    /// <summary>
    /// Gets alert score.
    /// </summary>
    public double? AlertScore { get; }

    /// <summary>
    /// Gets or set Alert ID. ClientAppId, SessionId, AlertType has to be unique for table schema Alert_Item.
    /// </summary>
    public AlertId AlertId { get; set; }

    /// <summary>
    /// Gets or set type of Alert, SingleCollection or MultiCollection or MultiAnalysis or MultiCollectionMultiAnalysis.
    /// </summary>
    public AlertType AlertType { get; set; }

    /// <summary>
    /// Gets or set alert computing type, custom, daily or weekly or monthly (monthly is somewhat useless, because of needing weeks to determine if patterns start to emerge).
    /// </summary>
    public ComputedAlertType ComputedAlertType { get; set; }

    /// <summary>
    /// Gets or sets custom or default analysis parameters.
    /// </summary>
    public AlertParameterType AlertParameterType { get; set; }

    /// <summary>
    /// Gets or set time stamp from when onwards to analyze. ClientAppId, SessionId, StartTime, AlertType has to be unique for table schema Alert_Item.
    /// </summary>
    public DateTimeOffset? FromTime { get; set; }

    /// <summary>
    /// Gets or set time stamp until when to analyze.
    /// </summary>
    public DateTimeOffset? ToTime { get; set; }

    /// <summary>
    /// Gets collections used for the computation of this alert item (datatype and corr. id).
    /// </summary>
    public IEnumerable<(
        DatatypeId DatatypeId,
        CollectionInfo CollectionInfo
        )> CollectionDetails { get; set; }

    /// <summary>
    /// Gets analyses used for the computation of this alert item (datatype and corr. id).
    /// </summary>
    public IEnumerable<(
        DatatypeId DatatypeId,
        AnalysisInfo AnalysisInfo
        )> AnalysisDetails { get; set; }
}
