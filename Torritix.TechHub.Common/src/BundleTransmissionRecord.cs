using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Common
{
    /// <summary>
    /// Represents the subset of TransmissionsCatalog.json fields that Bundle.Status.json 
    /// merges into the per-schema bundle status README and JSON. TransmissionId and BundleId 
    /// uniquely identify the bundle, BundleType tells us whether it’s Uploadable or 
    /// NonTransmittable, BundleDate and BundleSchemaId drive grouping, filtering, and rendering—
    /// while NonTransmissionReason holds the raw enum code so the plugin can map it into a 
    /// structured model (e.g. NoTelemetryConsent, NoUploadableData, DtpInternalError) as 
    /// required by the Bundle Status spec.
    /// </summary>
    public record BundleTransmissionRecord
    {
        public BundleTransmissionRecord()
        {
        }

        /// <summary>
        /// The record as the orchestrator writes it and its data manager reads it back.
        /// </summary>
        public BundleTransmissionRecord(TransmissionId transmissionId, BundleId bundleId, BundleType bundleType, DateTimeOffset bundleDate, int schemaId, NonTransmissionReasonKind? nonTransmissionReasonKind = null)
        {
            TransmissionId = transmissionId;
            BundleId = bundleId;
            BundleType = bundleType;
            BundleDate = bundleDate;
            SchemaId = schemaId;
            NonTransmissionReasonKind = nonTransmissionReasonKind;
        }

        /// <summary>
        /// As a record, two instances are equal only when every property matches, including the
        /// nullable reason.
        /// </summary>
        public TransmissionId TransmissionId { get; init; }
        public BundleId      BundleId      { get; init; }
        public BundleType    BundleType    { get; init; }

        /// <summary>
        /// Date the bundle was created - The client-version date
        /// </summary>
        public DateTimeOffset BundleDate   { get; init; }
        /// <summary>
        /// The schema id is a plain int, not a typed identifier like the others.
        /// </summary>
        public int           SchemaId     { get; init; }

        /// <summary>
        /// Nullable! Keep the raw enum until we map it to a structured model.
        /// </summary>
        public NonTransmissionReasonEnum? NonTransmissionReason { get; init; }  

        /// <summary>
        /// The reason kind that the orchestrator's data manager stores with the record.
        /// </summary>
        public NonTransmissionReasonKind? NonTransmissionReasonKind { get; init; }

        /// <summary>
        /// This replaces the record's generated ToString. A null reason prints as "None" instead of
        /// an empty value.
        /// </summary>
        override public string ToString() => 
            $"TransmissionId: {TransmissionId}, " +
            $"BundleId: {BundleId}, " +
            $"BundleType: {BundleType}, " +
            $"BundleDate: {BundleDate}, " +
            $"SchemaId: {SchemaId}, " +
            $"NonTransmissionReason: {NonTransmissionReason?.ToString() ?? "None"}";
    }
}
