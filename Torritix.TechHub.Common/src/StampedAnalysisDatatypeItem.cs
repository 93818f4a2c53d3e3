namespace Torritix.TechHub.Common;

using Utilities.Extensions;
using PluginInterfaces.Analytics;
using Sdk.Common;
using Sdk.Common.Identifiers;
using Sdk.Common.PluginInterfaces;
using Sdk.Metadata;
using Metadata.Interfaces;

using Google.Protobuf;

using System.Runtime.CompilerServices;

/// <summary>
/// A strongly-typed representation of the
/// <see cref="IAnalysisDatatypeItem"/> interface.
/// </summary>
/// <typeparam name="T">
/// The type of the contained ProtoBuf message.
/// </typeparam>
/// <param name="Timestamp">
/// The timestamp associated with the measurement
/// or observation for this item.
/// </param>
/// <param name="ItemId">
/// The device represented by this reading.
/// </param>
/// <param name="Value">
/// The instance of the protobuf <typeparamref name="T"/> containing
/// the value for this item.
/// </param>
/// <param name="CollectionDetails">
/// Defines the full collection of <see cref="IDatatypeItem">items</see>
/// that participated in this analysis.
/// </param>
/// <param name="AnalysisId">
/// Uniquely identifies the <see cref="IAnalysisDatatypeItem">analysis</see>
/// that produced this item.
/// </param>
/// <param name="AnalysisType">
/// Categorizes this <see cref="IAnalysisDatatypeItem">analysis</see>
/// by purpose, algorithm, or other characteristics.
/// </param>
/// <param name="FromTime">
/// The start time of the time window associated with this analysis.
/// </param>
/// <param name="ToTime">
/// The end time of the time window associated with this analysis.
/// </param>
/// <param name="InputQuality">
/// A value between zero and one inclusive expressing the quality
/// of the inputs to the analysis. 
/// </param>
/// <param name="AnalysisScore">
/// Optionally expresses how closely a sample adheres to expected
/// behavior.
/// </param>
/// <param name="PluginId">
/// The ID of the plugin that produced this <see cref="IAnalysisDatatypeItem"/>.
/// </param>
/// <param name="PluginVersion">
/// The version of the plugin that produced this <see cref="IAnalysisDatatypeItem"/>.
/// </param>
/// <remarks>
/// Creates a new instance of this record.
/// </remarks>
/// <inheritdoc/>
public record StampedAnalysisDatatypeItem<T>(DateTimeOffset Timestamp,
                                             ItemId ItemId,
                                             T Value,
                                             IDictionary<Type, CollectionInfo> CollectionDetails,
                                             AnalysisId AnalysisId,
                                             AnalysisType AnalysisType,
                                             DateTimeOffset FromTime,
                                             DateTimeOffset ToTime,
                                             double InputQuality,
                                             double? AnalysisScore,
                                             Guid PluginId,
                                             Version PluginVersion)
    : StampedDatatypeItem<T>(Timestamp,
                              ItemId,
                              Value,
                              PluginId,
                              PluginVersion),
      IEquatable <StampedAnalysisDatatypeItem<T>>
where T : class, IMessage<T>, new()
{
    
    #region Constructors
    
    /// <summary>
    /// Creates a new instance of this type
    /// from an existing <see cref="IAnalysisDatatypeItem"/>.
    /// </summary>
    /// <param name="item">
    /// The object that will provide the data for this instance.
    /// </param>
    public StampedAnalysisDatatypeItem(IAnalysisDatatypeItem item)
        : this(item.Timestamp,
                item.ItemId,
                item.Deserialize<T>(),
                item.CollectionDetails.ToDictionary(kvp => DatatypeIdMapper.DatatypeToType(kvp.DatatypeId), kvp => kvp.CollectionInfo),
                item.AnalysisId,
                item.AnalysisType,
                item.FromTime,
                item.ToTime,
                item.InputQuality,
                item.AnalysisScore,
                item.PluginId,
                item.PluginVersion)
    {
    }

    #endregion Constructors

    /// <inheritdoc/>
    public IAnalysisDatatypeItem ToAnalysisDatatypeItem()
    {
        return new AnalysisDatatypeItem
                        {
                            AnalysisId = this.AnalysisId,
                            AnalysisScore = this.AnalysisScore,
                            InputQuality = this.InputQuality,
                            ItemId = this.ItemId,
                            Timestamp = this.Timestamp,
                            AnalysisType = this.AnalysisType,
                            CollectionDetails = this.CollectionDetails
                                                    .Select(kvp => (((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(kvp.Key)!).Metadata.DatatypeId, kvp.Value)),
                            FromTime = this.FromTime,
                            ToTime = this.ToTime,
                            SerializedBlob = this.Value.ToByteArray(),
                            PluginId = this.PluginId,
                            PluginVersion = this.PluginVersion
                        };
    }

    /// <summary>
    /// Defines the full collection of <see cref="IDatatypeItem">items</see>
    /// that participated in this analysis.
    /// </summary>
    public IDictionary<Type, CollectionInfo> CollectionDetails { get; init; } = CollectionDetails;

    /// <summary>
    /// Uniquely identifies the <see cref="IAnalysisDatatypeItem">analysis</see>
    /// that produced this item.
    /// </summary>
    public AnalysisId AnalysisId { get; init; } = AnalysisId;

    /// <summary>
    /// Categorizes this <see cref="IAnalysisDatatypeItem">analysis</see>
    /// by purpose, algorithm, or other characteristics.
    /// </summary>
    public AnalysisType AnalysisType { get; init; } = AnalysisType;

    /// <summary>
    /// The start time of the time window associated with this analysis.
    /// </summary>
    public DateTimeOffset FromTime { get; init; } = FromTime;

    /// <summary>
    /// The end time of the time window associated with this analysis.
    /// </summary>
    public DateTimeOffset ToTime { get; init; } = ToTime;

    /// <summary>
    /// A value between zero and one inclusive expressing the quality
    /// of the inputs to the analysis. 
    /// </summary>
    public double InputQuality { get; init; } = InputQuality;

    /// <summary>
    /// Optionally expresses how closely a sample adheres to expected
    /// behavior.
    /// </summary>
    public double? AnalysisScore { get; init; } = AnalysisScore;
}

/// <summary>
/// A strongly-typed representation of the
/// <see cref="IAnalysisDatatypeItem"/> interface.
/// </summary>
/// <param name="Timestamp">
/// The timestamp associated with the measurement
/// or observation for this item.
/// </param>
/// <param name="ItemId">
/// The device represented by this reading.
/// </param>
/// <param name="Value">
/// The protobuf message containing
/// the value for this item.
/// </param>
/// <param name="CollectionDetails">
/// Defines the full collection of <see cref="IDatatypeItem">items</see>
/// that participated in this analysis.
/// </param>
/// <param name="AnalysisId">
/// Uniquely identifies the <see cref="IAnalysisDatatypeItem">analysis</see>
/// that produced this item.
/// </param>
/// <param name="AnalysisType">
/// Categorizes this <see cref="IAnalysisDatatypeItem">analysis</see>
/// by purpose, algorithm, or other characteristics.
/// </param>
/// <param name="FromTime">
/// The start time of the time window associated with this analysis.
/// </param>
/// <param name="ToTime">
/// The end time of the time window associated with this analysis.
/// </param>
/// <param name="InputQuality">
/// A value between zero and one inclusive expressing the quality
/// of the inputs to the analysis. 
/// </param>
/// <param name="AnalysisScore">
/// Optionally expresses how closely a sample adheres to expected
/// behavior.
/// </param>
/// <param name="PluginId">
/// The ID of the plugin that produced this <see cref="IAnalysisDatatypeItem"/>.
/// </param>
/// <param name="PluginVersion">
/// The version of the plugin that produced this <see cref="IAnalysisDatatypeItem"/>.
/// </param>
/// <remarks>
/// Creates a new instance of this record.
/// </remarks>
/// <inheritdoc/>
public record StampedAnalysisDatatypeItem(DateTimeOffset Timestamp,
                                           ItemId ItemId,
                                           IMessage Value,
                                           IDictionary<Type, CollectionInfo> CollectionDetails,
                                           AnalysisId AnalysisId,
                                           AnalysisType AnalysisType,
                                           DateTimeOffset FromTime,
                                           DateTimeOffset ToTime,
                                           double InputQuality,
                                           double? AnalysisScore,
                                           Guid PluginId,
                                           Version PluginVersion)
    : StampedDatatypeItem(Timestamp,
                           ItemId,
                           Value,
                           PluginId,
                           PluginVersion),
      IEquatable <StampedAnalysisDatatypeItem>
{
    /// <summary>
    /// Creates a new instance of this type
    /// from an existing <see cref="IAnalysisDatatypeItem"/>.
    /// </summary>
    /// <param name="item">
    /// The object that will provide the data for this instance.
    /// </param>
    /// <param name="t">
    /// Specifies the <see cref="Type">type</see> for <paramref name="item"/>.
    /// </param>
    public StampedAnalysisDatatypeItem(IAnalysisDatatypeItem item, Type t)
        : this(item.Timestamp,
                item.ItemId,
                item.Deserialize(t),
                item.CollectionDetails.ToDictionary(kvp => DatatypeIdMapper.DatatypeToType(kvp.DatatypeId), kvp => kvp.CollectionInfo),
                item.AnalysisId,
                item.AnalysisType,
                item.FromTime,
                item.ToTime,
                item.InputQuality,
                item.AnalysisScore,
                item.PluginId,
                item.PluginVersion)
    {
    }

    /// <inheritdoc/>
    public IAnalysisDatatypeItem ToAnalysisDatatypeItem()
    {
        // Same conversion as the generic record, but Value is only known as IMessage, so
        // ToByteArray writes it through its runtime message type. Protobuf bytes carry no type
        // name, so whoever reads SerializedBlob back must supply the matching Type again, as the
        // constructor's t parameter does. Each CollectionDetails key must have a public
        // parameterless constructor and implement IMetadataProvider<IDatatypeMetadata>. That is
        // because Activator.CreateInstance builds one instance per key to read its DatatypeId. The
        // projection is deferred by Select, so a bad key throws only when the returned
        // CollectionDetails is enumerated, and it repeats the instantiation on each pass. The
        // sequence reads this record's own dictionary, so later changes to it show through in the
        // returned item. Rebuilding from the result uses ToDictionary, which throws when two
        // datatype IDs resolve to one type.
        return new AnalysisDatatypeItem
                        {
                            AnalysisId = this.AnalysisId,
                            AnalysisScore = this.AnalysisScore,
                            InputQuality = this.InputQuality,
                            ItemId = this.ItemId,
                            Timestamp = this.Timestamp,
                            AnalysisType = this.AnalysisType,
                            CollectionDetails = this.CollectionDetails
                                                    .Select(kvp => (((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(kvp.Key)!).Metadata.DatatypeId, kvp.Value)),
                            FromTime = this.FromTime,
                            ToTime = this.ToTime,
                            SerializedBlob = this.Value.ToByteArray(),
                            PluginId = this.PluginId,
                            PluginVersion = this.PluginVersion
                        };
    }

    /// <summary>
    /// Defines the full collection of <see cref="IDatatypeItem">items</see>
    /// that participated in this analysis.
    /// </summary>
    public IDictionary<Type, CollectionInfo> CollectionDetails { get; init; } = CollectionDetails;

    /// <summary>
    /// Uniquely identifies the <see cref="IAnalysisDatatypeItem">analysis</see>
    /// that produced this item.
    /// </summary>
    public AnalysisId AnalysisId { get; init; } = AnalysisId;

    /// <summary>
    /// Categorizes this <see cref="IAnalysisDatatypeItem">analysis</see>
    /// by purpose, algorithm, or other characteristics.
    /// </summary>
    public AnalysisType AnalysisType { get; init; } = AnalysisType;

    /// <summary>
    /// The start time of the time window associated with this analysis.
    /// </summary>
    public DateTimeOffset FromTime { get; init; } = FromTime;

    /// <summary>
    /// The end time of the time window associated with this analysis.
    /// </summary>
    public DateTimeOffset ToTime { get; init; } = ToTime;

    /// <summary>
    /// A value between zero and one inclusive expressing the quality
    /// of the inputs to the analysis. 
    /// </summary>
    public double InputQuality { get; init; } = InputQuality;

    /// <summary>
    /// Optionally expresses how closely a sample adheres to expected
    /// behavior.
    /// </summary>
    public double? AnalysisScore { get; init; } = AnalysisScore;
}
