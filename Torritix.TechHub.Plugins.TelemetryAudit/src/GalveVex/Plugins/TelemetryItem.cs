/*
 * Defines immutable telemetry records. The base record holds an item identifier, a timestamp and
 * an optional protobuf message or raw byte payload. The two derived records add a quality value, a
 * type and a time window, one for alerts and one for analyses. Each constructor passes the shared
 * fields to the base constructor and assigns its own, and the init-only setters still allow copies
 * made with `with`. Each derived Deconstruct returns both inherited and own fields in its
 * constructor's order.
 */
using System;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Google.Protobuf;
using Newtonsoft.Json;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Only the derived records define Deconstruct, so positional patterns work on them but not on
    /// this base type.
    /// </summary>
    [Serializable]
    internal record TelemetryDatatypeItem : IEquatable<TelemetryDatatypeItem>
    {
        public TelemetryDatatypeItem(ItemId itemId, DateTimeOffset timestamp, IMessage? PayloadData = null, byte[]? BinaryData = null)
        {
            ItemId = itemId;
            Timestamp = timestamp;
            this.PayloadData = PayloadData;
            this.BinaryData = BinaryData;
        }

        public ItemId ItemId { get; init; }

        public DateTimeOffset Timestamp { get; init; }

        /// <summary>
        /// A null message is left out of Newtonsoft JSON output instead of being written as null,
        /// so readers must treat a missing property as null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IMessage? PayloadData { get; init; }

        /// <summary>
        /// Record equality compares this array by reference, so two items holding equal bytes in
        /// separate arrays are not equal.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public byte[]? BinaryData { get; init; }
    }

    /// <summary>
    /// Generated record equality also checks the runtime type, so an alert never equals a plain
    /// base item with the same shared values.
    /// </summary>
    [Serializable]
    internal record TelemetryAlertDatatypeItem : TelemetryDatatypeItem, IEquatable<TelemetryAlertDatatypeItem>
    {
        /// <summary>
        /// Both window bounds are nullable here, so an alert may omit either one, while an analysis
        /// must supply both.
        /// </summary>
        public TelemetryAlertDatatypeItem(ItemId ItemId, DateTimeOffset Timestamp, double InputQuality, AlertType AlertType, DateTimeOffset? FromTime, DateTimeOffset? ToTime, IMessage? PayloadData = null, byte[]? BinaryData = null)
            : base(ItemId, Timestamp, PayloadData, BinaryData)
        {
            this.InputQuality = InputQuality;
            this.AlertType = AlertType;
            this.FromTime = FromTime;
            this.ToTime = ToTime;
        }

        public double InputQuality { get; init; }

        public AlertType AlertType { get; init; }

        public DateTimeOffset? FromTime { get; init; }

        public DateTimeOffset? ToTime { get; init; }

        /// <summary>
        /// Out parameters follow the constructor order, so `var (id, ts, q, type, from, to, msg,
        /// bytes) = alert` mirrors the call that built it.
        /// </summary>
        public void Deconstruct(out ItemId ItemId, out DateTimeOffset Timestamp, out double InputQuality, out AlertType AlertType, out DateTimeOffset? FromTime, out DateTimeOffset? ToTime, out IMessage? PayloadData, out byte[]? BinaryData)
        {
            ItemId = this.ItemId;
            Timestamp = this.Timestamp;
            InputQuality = this.InputQuality;
            AlertType = this.AlertType;
            FromTime = this.FromTime;
            ToTime = this.ToTime;
            PayloadData = this.PayloadData;
            BinaryData = this.BinaryData;
        }
    }
    [Serializable]
    internal record TelemetryAnalysisDatatypeItem : TelemetryDatatypeItem, IEquatable<TelemetryAnalysisDatatypeItem>
    {
        /// <summary>
        /// The parameter order differs from the alert record: window first, then type, then
        /// quality, so argument lists cannot be copied between the two.
        /// </summary>
        public TelemetryAnalysisDatatypeItem(ItemId ItemId, DateTimeOffset Timestamp, DateTimeOffset FromTime, DateTimeOffset ToTime, AnalysisType AnalysisType, double InputQuality, IMessage? PayloadData = null, byte[]? BinaryData = null)
            : base(ItemId, Timestamp, PayloadData, BinaryData)
        {
            this.FromTime = FromTime;
            this.ToTime = ToTime;
            this.AnalysisType = AnalysisType;
            this.InputQuality = InputQuality;
        }

        public DateTimeOffset FromTime { get; init; }

        public DateTimeOffset ToTime { get; init; }

        public AnalysisType AnalysisType { get; init; }

        public double InputQuality { get; init; }

        /// <summary>
        /// Follows this record's constructor order, not the alert record's.
        /// </summary>
        public void Deconstruct(out ItemId ItemId, out DateTimeOffset Timestamp, out DateTimeOffset FromTime, out DateTimeOffset ToTime, out AnalysisType AnalysisType, out double InputQuality, out IMessage? PayloadData, out byte[]? BinaryData)
        {
            ItemId = this.ItemId;
            Timestamp = this.Timestamp;
            FromTime = this.FromTime;
            ToTime = this.ToTime;
            AnalysisType = this.AnalysisType;
            InputQuality = this.InputQuality;
            PayloadData = this.PayloadData;
            BinaryData = this.BinaryData;
        }
    }
}
