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
/// Alert datatype item.
/// </summary>
public class AlertDatatypeItem : DatatypeItem, IAlertDatatypeItem
{
    /// <summary>
    /// InputQuality sits outside the interface regions but is still copied by Clone.
    /// </summary>
    public double InputQuality { get; set; }

    #region IAlertDatatypeItem implementation

    /// <summary>
    /// This is init-only, so after construction only an object initializer such as the one in Clone
    /// can set it.
    /// </summary>
    public double? AlertScore { get; init; }

    public AlertId AlertId { get; set; }

    public AlertType AlertType { get; set; }

    public ComputedAlertType ComputedAlertType { get; set; }

    public AlertParameterType AlertParameterType { get; set; }

    /// <summary>
    /// The window bounds are nullable here, unlike the non-nullable bounds on analysis items.
    /// </summary>
    public DateTimeOffset? FromTime { get; set; }

    public DateTimeOffset? ToTime { get; set; }

    #endregion

    #region IDerivedDatatypeItem implementation

    public IEnumerable<(DatatypeId, CollectionInfo)>? CollectionDetails { get; set; }

    public IEnumerable<(DatatypeId, AnalysisInfo)>? AnalysisDetails { get; set; }

    #endregion

    #region IClonable

    /// <summary>
    /// Creates a new deep object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new deep object copy of this instance of <see cref="AlertDatatypeItem"/>.</returns>
    public new object Clone()
    {
        // Only SerializedBlob gets a new array. CollectionDetails and AnalysisDetails still refer
        // to the same sequences as the source, so changes to those sequences show in both items.
        // SerializedBlob must not be null, or the Clone call on it throws. Because this method is
        // declared with new, a call made through a DatatypeItem reference does not reach it.
        AlertDatatypeItem clonedItem = new()
                               {
                                   AlertId = this.AlertId,
                                   AlertScore = this.AlertScore,
                                   AlertType = this.AlertType,
                                   ComputedAlertType = this.ComputedAlertType,
                                   AlertParameterType = this.AlertParameterType,
                                   CollectionDetails = this.CollectionDetails,
                                   AnalysisDetails = this.AnalysisDetails,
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
/// Alert datatype item.
/// </summary>
/// <typeparam name="T">Datatype of this alert data item. 
/// Must subclass <see cref="IMessage{T}">IMessage&lt;T&gt;</see>.</typeparam>
public class AlertDatatypeItem<T>
    : DatatypeItem<T>
    , IAlertDatatypeItem
    where T : class, IMessage<T>, IMetadataProvider<IAlertDatatypeMetadata>, new()
{
    /// <summary>
    /// Json.NET reads and writes the score through this field under the name "AlertScore", because
    /// the property has a private init setter and is ignored.
    /// </summary>
    [JsonProperty(nameof(AlertScore))]
    private double? _alertScore;

    /// <summary>
    /// Initializes a new instance of the <see cref="AlertDatatypeItem{T}"/> class.
    /// </summary>
    /// <param name="value">Datatype value to initialized to.</param>
    /// <param name="itemId">Item ID to associate to the new instance.</param>
    /// <param name="timestamp">Timestamp of the recorded event, as a local timestamp with GMT offset.</param>
    public AlertDatatypeItem(T value, ItemId itemId, DateTimeOffset timestamp)
        : this(value, itemId, timestamp, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AlertDatatypeItem{T}"/> class.
    /// </summary>
    /// <param name="value">Datatype value to initialized to.</param>
    /// <param name="itemId">Item ID to associate to the new instance.</param>
    /// <param name="timestamp">Timestamp of the recorded event, as a local timestamp with GMT offset.</param>
    /// <param name="alertScore">0.0 - 1.0 A score generated by a plugin that can measure the intensity/magnitude of the Alert, and larger is worse. Use NaN if not calculated for your plugin.</param>
    public AlertDatatypeItem(T value, ItemId itemId, DateTimeOffset timestamp, double? alertScore) : base(value, itemId, timestamp)
    {
        // The three-argument constructor passes null here, so a missing score stays null rather
        // than NaN.
        this.AlertScore = alertScore;
    }

    public double InputQuality { get; set; }

    #region IAlertDatatypeItem implementation

    /// <summary>
    /// The score is ignored here so that it is not serialized twice, once through this property and
    /// once through the field.
    /// </summary>
    [JsonIgnore]
    public double? AlertScore
    {
        get
        {
            return this._alertScore;
        }

        // Only constructors and object initializers inside this class can set the score, which is
        // why Clone can copy it.
        private init
        {
            this._alertScore = value;
        }
    }

    public AlertId AlertId { get; set; }

    public AlertType AlertType { get; set; }

    /// <summary>
    /// Gets or sets the Computed Alert Type.
    /// </summary>
    public ComputedAlertType ComputedAlertType { get; set; }

    public AlertParameterType AlertParameterType { get; set; }

    public DateTimeOffset? FromTime { get; set; }

    public DateTimeOffset? ToTime { get; set; }

    #endregion

    #region IDerivedDatatypeItem implementation

    public IEnumerable<(DatatypeId, CollectionInfo)>? CollectionDetails { get; set; }

    public IEnumerable<(DatatypeId, AnalysisInfo)>? AnalysisDetails { get; set; }

    #endregion

    // Parameterless constructor required for deserialization
    [JsonConstructor]
    [EditorBrowsable(EditorBrowsableState.Never)]
    private AlertDatatypeItem()
    {
        // Setting this Private for deserialization.
    }

    #region IClonable

    /// <summary>
    /// Creates a new deep object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new deep object copy of this instance of <see cref="AlertDatatypeItem{T}"/>.</returns>
    public new object Clone()
    {
        // The clone is built through the private parameterless constructor. Like the non-generic
        // Clone, it shares both details sequences and gives only SerializedBlob a new array.
        AlertDatatypeItem<T> clonedItem = new()
                               {
                                   AlertId = this.AlertId,
                                   AlertScore = this.AlertScore,
                                   AlertType = this.AlertType,
                                   ComputedAlertType = this.ComputedAlertType,
                                   AlertParameterType = this.AlertParameterType,
                                   CollectionDetails = this.CollectionDetails,
                                   AnalysisDetails = this.AnalysisDetails,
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
