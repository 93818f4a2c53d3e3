/*
 * Turns the fingerprint payload structs decoded by ControlVaultTelemetryBroadcom.ReadTelemetryData
 * into ControlVaultTelemetryData records. Each overload copies the struct fields and the timestamp
 * built from the record header into a typed payload object. It then pairs that object with the
 * matching record-type tag: enroll, authentication result or authentication performance.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using static Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.ControlVaultTelemetryBroadcom;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    internal static class TelemetryExtensionMethods
    {
        /// <summary>
        /// Fields are copied one-to-one; the timestamp comes from the record header, not from the
        /// payload bytes.
        /// </summary>
        public static ControlVaultTelemetryData ToRecord(this td_cv_telemetry_data_fp_enroll data, DateTimeOffset timestamp)
        {
            var extensionData = new FingerprintEnrollData
            {
                Timestamp = timestamp,
                FingerprintSensorType = data.SensorType,
                TemplateSize = data.TemplateSize,
                FingerCountDuringEnrollment = data.FingerCountDuringEnrollment,
                EnrollStatus = data.EnrollStatus
            };

            // The target-typed new builds the same kind of ControlVaultTelemetryData as the other
            // overloads.
            return new(ControlVaultTelemetryRecordType.FingerprintEnroll, extensionData);

        }

        /// <summary>
        /// Auth result records are tagged AuthenticationResult; consumers
        /// must match on that value.
        /// </summary>
        public static ControlVaultTelemetryData ToRecord(this cv_telemetry_data_fp_auth data, DateTimeOffset timestamp)
        {
            var recordType = ControlVaultTelemetryRecordType.AuthenticationResult;

            var extensionData = new FingerprintAuthenticationResult()
            {
                Timestamp = timestamp,
                FingerprintSensorType = data.SensorType,
                AuthenticationResult = data.AuthResult
            };

            return new ControlVaultTelemetryData(recordType, extensionData);
        }

        /// <summary>
        /// Timings are passed on in the units stored in the record, with no conversion.
        /// </summary>
        public static ControlVaultTelemetryData ToRecord(this cv_telemetry_data_fp_performance data, DateTimeOffset timestamp)
        {
            var recordType = ControlVaultTelemetryRecordType.AuthenticationPerformance;

            var extensionData = new FingerprintAuthenticationPerformance()
            {
                Timestamp = timestamp,
                FingerprintSensorType = data.SensorType,
                NoFingersMatched = data.NoFingersMatched,
                TimeToReadFinger = data.TimeToReadFinger,
                TimeToProcessSample = data.TimeToProcessSample,
                TimeToMatchSampleAgainstAllTemplates = data.TimeToMatchSampleAgainstAllTemplates
            };

            return new ControlVaultTelemetryData(recordType, extensionData);
        }
    }
}
