/*
 * Pairs a record type tag with a telemetry payload, and GetData<T> casts that payload back to its
 * concrete class. The subclasses hold the fields for fingerprint enrollment, authentication
 * results and authentication timing. Their properties are init-only, so they are fixed once the
 * object is built.
 */
using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces {
    public class ControlVaultTelemetryData : IControlVaultTelemetryData {
        private readonly BaseControlVaultTelemetryData _data;

        public ControlVaultTelemetryRecordType Type { get; }

        /// <summary>
        /// The tag and the payload are stored separately, and nothing checks that the record type
        /// matches the payload's runtime class.
        /// </summary>
        public ControlVaultTelemetryData(ControlVaultTelemetryRecordType type, BaseControlVaultTelemetryData data)
        {
            _data = data;
            Type = type;
        }

        public T GetData<T>() where T : BaseControlVaultTelemetryData
        {
            // This is an explicit cast, so it throws InvalidCastException unless T is the
            // payload's runtime class or one of its bases; a null payload comes back as null.
            return (T)_data;
        }
    }
    public class BaseControlVaultTelemetryData
    {
        public ControlVaultVendorName Name;
        public DateTimeOffset Timestamp;
    }

    public class FingerprintEnrollData : BaseControlVaultTelemetryData
    {
        public TELEMETRY_FP_TYPES FingerprintSensorType { get; init; }
        public uint TemplateSize { get; init; }
        public byte FingerCountDuringEnrollment { get; init; }
        public TELEMETRY_FP_ENROLL_RESULT EnrollStatus { get; init; }
    }
    public class FingerprintAuthenticationResult : BaseControlVaultTelemetryData
    {
        public TELEMETRY_FP_TYPES FingerprintSensorType { get; init; }
        public TELEMETRY_FP_AUTH_RESULT AuthenticationResult { get; init; }
    }
    public class FingerprintAuthenticationPerformance : BaseControlVaultTelemetryData
    {
        public TELEMETRY_FP_TYPES FingerprintSensorType { get; init; }
        public byte NoFingersMatched { get; init; }
        public ushort TimeToReadFinger { get; init; }
        public ushort TimeToProcessSample { get; init; }
        public uint TimeToMatchSampleAgainstAllTemplates { get; init; }
    }
}
