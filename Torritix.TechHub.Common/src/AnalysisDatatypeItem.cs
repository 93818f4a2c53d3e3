namespace Torritix.TechHub.Common;

using System.ComponentModel;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using Newtonsoft.Json;

/// <summary>
/// Type 2 Datatype item - Analysis.
/// </summary>
public class AnalysisDatatypeItem : DatatypeItem, IAnalysisDatatypeItem
{
    #region IDerivedDatatypeItem implementation

    public IEnumerable<(DatatypeId, CollectionInfo)>? CollectionDetails { get; set; }

    #endregion

    #region IAnalysisDatatypeItem implementation

    public AnalysisId AnalysisId { get; set; }

    /// <summary>
    /// The window bounds are not nullable, so a bound that is never set is DateTimeOffset.MinValue.
    /// </summary>
    public DateTimeOffset FromTime { get; set; }

    public DateTimeOffset ToTime { get; set; }

    public AnalysisType AnalysisType { get; set; }

    public double InputQuality { get; set; }

    /// <summary>
    /// This is init-only, so after construction only an object initializer such as the one in Clone
    /// can set it.
    /// </summary>
    public double? AnalysisScore { get; init; }

    #endregion

    #region IClonable

    /// <summary>
    /// Creates a new deep object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new deep object copy of this instance of <see cref="AnalysisDatatypeItem"/>.</returns>
    public new object Clone()
    {
        // Only SerializedBlob gets a new array, and CollectionDetails stays the same sequence as
        // in the source. SerializedBlob must not be null. A call made through a DatatypeItem
        // reference runs the base Clone, not this one.
        AnalysisDatatypeItem clonedItem = new()
                               {
                                   AnalysisId = this.AnalysisId,
                                   AnalysisScore = this.AnalysisScore,
                                   AnalysisType = this.AnalysisType,
                                   CollectionDetails = this.CollectionDetails,
                                   FromTime = this.FromTime,
                                   ToTime = this.ToTime,
                                   InputQuality = InputQuality,
                                   ItemId = this.ItemId,
                                   PluginId = this.PluginId,
                                   PluginVersion = this.PluginVersion,
                                   SerializedBlob = (byte[])this.SerializedBlob.Clone(),
                                   Timestamp = this.Timestamp,
                               };

        return clonedItem;
    }

    #endregion
}

/// <summary>
/// Type 2 Datatype item - Analysis.
/// </summary>
/// <typeparam name="T">Datatype of this Analysis data item. 
/// Must subclass <see cref="IMessage{T}">IMessage&lt;T&gt;</see>.</typeparam>
public class AnalysisDatatypeItem<T>
    : DatatypeItem<T>
    , IAnalysisDatatypeItem
    where T : class, IMessage<T>, IMetadataProvider<IAnalysisDatatypeMetadata>, new()
{
    /// <summary>
    /// Json.NET reads and writes the score through this field under the name "AnalysisScore",
    /// because the property is ignored and has only a private init setter.
    /// </summary>
    [JsonProperty(nameof(AnalysisScore))]
    private double? _analysisScore;

    /// <summary>
    /// Initializes a new instance of the <see cref="AnalysisDatatypeItem{T}"/> class.
    /// </summary>
    /// <param name="value">Datatype value to initialized to.</param>
    /// <param name="itemId">Item ID to associate to the new instance.</param>
    /// <param name="timestamp">Timestamp of the recorded event, as a local timestamp with GMT offset.</param>
    public AnalysisDatatypeItem(T value, ItemId itemId, DateTimeOffset timestamp)
        : this(value, itemId, timestamp, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AnalysisDatatypeItem{T}"/> class.
    /// </summary>
    /// <param name="value">Datatype value to initialized to.</param>
    /// <param name="itemId">Item ID to associate to the new instance.</param>
    /// <param name="timestamp">Timestamp of the recorded event, as a local timestamp with GMT offset.</param>
    /// <param name="analysisScore">0.0 - 1.0 Execution health of an analysis for the time window of the analysisFamily inputs.Analysis implementations should implement logic to compute a score, but as not all will not compute a score, a NaN is allowedfor this parameter. For an analysis to report a non-NaN score, it should first exercise all/most code paths against datatypes versions for various commodities, then, over many iterations againstall/most laptop models and configurations, be able to provide a score that is a combination of likelihood that data can bewithin its processing algorithms.</param>
    public AnalysisDatatypeItem(T value, ItemId itemId, DateTimeOffset timestamp, double? analysisScore) : base(value, itemId, timestamp)
    {
        // The three-argument constructor passes null, so an analysis with no computed score
        // carries null rather than NaN.
        this.AnalysisScore = analysisScore;
    }

    #region IDerivedDatatypeItem implementation

    public IEnumerable<(DatatypeId, CollectionInfo)>? CollectionDetails { get; set; }

    #endregion

    #region IAnalysisDatatypeItem implementation

    public AnalysisId AnalysisId { get; set; }

    public DateTimeOffset FromTime { get; set; }

    public DateTimeOffset ToTime { get; set; }

    public AnalysisType AnalysisType { get; set; }

    public double InputQuality { get; set; }

    /// <summary>
    /// The score is ignored here so that only the field carries it through JSON.
    /// </summary>
    [JsonIgnore]
    public double? AnalysisScore
    {
        get
        {
            return this._analysisScore;
        }

        // This private init lets Clone copy the score while outside code cannot change it after
        // construction.
        private init
        {
            this._analysisScore = value;
        }
    }

    #endregion

    // Parameterless constructor required for deserialization
    [JsonConstructor]
    [EditorBrowsable(EditorBrowsableState.Never)]
    private AnalysisDatatypeItem()
    {
        // Setting this Private for deserialization.
    }

    #region IClonable

    /// <summary>
    /// Creates a new deep object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new deep object copy of this instance of <see cref="AnalysisDatatypeItem{T}"/>.</returns>
    public new object Clone()
    {
        // The clone is built through the private parameterless constructor. CollectionDetails is
        // shared with the source, and SerializedBlob gets a new array.
        AnalysisDatatypeItem<T> clonedItem = new()
                               {
                                   AnalysisId = this.AnalysisId,
                                   AnalysisScore = this.AnalysisScore,
                                   AnalysisType = this.AnalysisType,
                                   CollectionDetails = this.CollectionDetails,
                                   FromTime = this.FromTime,
                                   ToTime = this.ToTime,
                                   InputQuality = InputQuality,
                                   ItemId = this.ItemId,
                                   PluginId = this.PluginId,
                                   PluginVersion = this.PluginVersion,
                                   SerializedBlob = (byte[])this.SerializedBlob.Clone(),
                                   Timestamp = this.Timestamp,
                               };

        return clonedItem;
    }

    #endregion
}
