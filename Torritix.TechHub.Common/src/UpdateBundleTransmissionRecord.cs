/*
 * Immutable record pairing a schema number with a transmission identifier, with a compact string
 * form for display.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Common
{
    public record UpdateBundleTransmissionRecord(int SchemaId, TransmissionId TransmissionId)
    {
        /// <summary>
        /// Replaces the record's default braces format, e.g. "SchemaId: 3, TransmissionId: …".
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(SchemaId)}: {SchemaId}, {nameof(TransmissionId)}: {TransmissionId}";
        }
    }
}
