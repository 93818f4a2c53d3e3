using Torritix.TechHub.Common.NonTransmissionReasons;

namespace Torritix.TechHub.Common
{
    /// <summary>
    /// Provides mapping utilities between <see cref="NonTransmissionReasonEnum"/> and its corresponding
    /// <see cref="NonTransmissionReason"/> models used in the Torritix.TechHub.Common.NonTransmissionReasons model.
    /// 
    /// This class encapsulates the conversion logic so that non-transmission reason codes can be safely
    /// transformed into their canonical model representations for serialization, JSON embedding, or downstream
    /// processing.
    /// </summary>
    public static class NonTransmissionReasonMapper
    {
        /// <summary>
        /// Authoritative mapping from enum values to structured NonTransmissionReason models.
        /// </summary>
        private static readonly Dictionary<NonTransmissionReasonEnum, NonTransmissionReason> _mapping =
            new()
            {
                { NonTransmissionReasonEnum.NoTelemetryConsent, new NoTelemetryConsent() },
                { NonTransmissionReasonEnum.NoUploadableData, new NoUploadableData() },
                { NonTransmissionReasonEnum.DtpInternalError, new DtpInternalError() },
            };

        /// <summary>
        /// Converts a raw enum code into its corresponding structured <see cref="NonTransmissionReason"/> model.
        /// 
        /// This is the primary lookup point for normalizing non-transmission reason data. The returned model
        /// <see cref="NonTransmissionReason"/> represents a deterministic, well-defined form of the reason
        /// suitable for serialization, CSV export, JSON embedding, or downstream analytics.
        /// 
        /// If the enum value has no defined structured reason, or the value is undefined, this method returns null.
        /// </summary>
        /// <param name="enumValue">
        /// The non-transmission reason enum code extracted from a bundle row (e.g., <c>NoTelemetryConsent</c>).
        /// </param>
        /// <returns>
        /// A structured instance of <see cref="NonTransmissionReason"/> if one is mapped;  
        /// otherwise, <c>null</c>.
        /// </returns>
        public static NonTransmissionReason? GetNonTransmissionReason(NonTransmissionReasonEnum enumValue)
        {
            // Every call returns the same instance held in the table, so all callers share one
            // object for each reason. Any change made to it would be seen by every later lookup.
            if (!_mapping.TryGetValue(enumValue, out var model))
            {
                // Enum values with no entry in the table give null. This includes undefined
                // numbers cast to the enum type.
                return null;
            }

            return model;
        }

        /// <summary>
        /// Maps a reason stored by its name (empty when the data was transmitted) to its model; a
        /// name with no model gives null.
        /// </summary>
        public static NonTransmissionReason? FromString(string? reason)
            => Enum.TryParse<NonTransmissionReasonEnum>(reason, out var value) ? GetNonTransmissionReason(value) : null;
    }
}
