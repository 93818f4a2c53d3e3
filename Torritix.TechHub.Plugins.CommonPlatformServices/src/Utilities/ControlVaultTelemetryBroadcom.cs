/*
 * Wraps the Broadcom Control Vault telemetry library behind IControlVaultTelemetry. The
 * constructor checks the signature of the library in the system directory, initializes it, and
 * reads the firmware version. From that version it derives two flags: whether telemetry is
 * supported at all, and whether the larger CV3+ log buffer applies. Every public operation except
 * GetControlVaultVendorName and IsSupported takes one static lock shared by all instances, throws
 * NotSupportedException when the support flag is false, and hands pinned managed buffers to the
 * native API. ReadTelemetryData splits the returned log into 16-byte records, decodes a header and
 * a per-type payload, and converts fingerprint records through TelemetryExtensionMethods.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    using Version = System.Version;

    /// <summary>
    /// Support and CV3+ status are decided once in the constructor and never change afterwards;
    /// only the started flag changes, through StartTelemetryLogs and StopTelemetryLogs.
    /// </summary>
    internal class ControlVaultTelemetryBroadcom : IControlVaultTelemetry
    {
        // Broadcom Dll Name
        private const string ControlVaultBroadcomLibraryName = "bcmBIPDll.dll";

        // Lock object used to serialize access to the Control Vault Telemetry library. Only one caller may make calls into the ControlVaultTelemetry implementation at a time.
        private static readonly object _methodLock = new object();
        /// <summary>
        /// Created in the constructor and released only by the finalizer through Uninitialize.
        /// </summary>
        private readonly IControlVaultTelemetryBroadcomApi _cvTelemetry;
        private readonly IDtpLog _log;

        /// <summary>
        /// Header at the start of each 16-byte log record. Tag is read from bytes 0-1 and
        /// DateAndTime from bytes 1-4, so both fields include byte 1. RecordType uses only the low
        /// six bits of byte 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 6)]
        public struct cv_telemetry_data_fields
        {
            // Little endian - FwTag
            [FieldOffset(0)]
            public ushort Tag;

            // Little endian
            [FieldOffset(1)]
            public uint DateAndTime;

            /// <summary>
            /// Six bits give 0-63, but only 0-7 have named members in TELEMETRY_RECORD_TYPES.
            /// </summary>
            public readonly byte RecordType => (byte)(Tag & 0x3F); // bits  0-5

            public readonly byte Day => (byte)(DateAndTime & 0x1F); // bits  0-4

            /// <summary>
            /// Four bits allow 0-15, so the values 0 and 13-15 are rejected when ReadTelemetryData
            /// builds the timestamp.
            /// </summary>
            public readonly byte Month => (byte)((DateAndTime >> 5) & 0xF); // bits  5-8

            /// <summary>
            /// Six bits cover the years 2000-2063; for example, a field value of 24 gives 2024.
            /// </summary>
            public readonly int Year => (int)((DateAndTime >> 9) & 0x3F) + 2000; // bits  9-14

            /// <summary>
            /// Five bits allow 0-31; values above 23 are rejected when the timestamp is built.
            /// </summary>
            public readonly byte Hour => (byte)((DateAndTime >> 15) & 0x1F); // bits 15-19

            /// <summary>
            /// Six bits allow 0-63; values above 59 are rejected when the timestamp is built.
            /// </summary>
            public readonly byte Minute => (byte)((DateAndTime >> 20) & 0x3F); // bits 20-25

            public readonly int Second => (int)((DateAndTime >> 26) & 0x3F) * 2; // bits 26-31 - measured in 2 seconds so it needs to be multiplied by 2
        }

        /*
           Current telemetry record type(New type can be added later on)
           For DTP, only FP type telemetry data are needed.
        */
        public enum TELEMETRY_RECORD_TYPES : byte
        {
            CV_RECTYPE_FEATURES_ENABLED = 0,
            CV_RECTYPE_HEALTH_STATUS = 1,
            CV_RECTYPE_FW_VERSION = 2,
            /// <summary>
            /// These numbers match RecordType; ReadTelemetryData decodes payloads only for values
            /// 3, 4 and 5.
            /// </summary>
            CV_RECTYPE_FP_ENROLL = 3,
            CV_RECTYPE_FP_AUTH_RESULT = 4,
            CV_RECTYPE_FP_AUTH_PERFORMANCE = 5,
            CV_RECTYPE_CTSC_USAGE = 6,
            CV_RECTYPE_CLSC_USAGE = 7
        };

        /// <summary>
        /// Payload that starts at byte 5 of an auth-result record: the sensor type, then the
        /// result.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 2)]
        public struct cv_telemetry_data_fp_auth
        {
            [FieldOffset(0)]
            public TELEMETRY_FP_TYPES SensorType;
            [FieldOffset(1)]
            public TELEMETRY_FP_AUTH_RESULT AuthResult;
        };

        /// <summary>
        /// Payload that starts at byte 5 of a performance record; its 10 bytes end at byte 14,
        /// inside the 16-byte record.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 10)]
        public struct cv_telemetry_data_fp_performance
        {
            // FP type, matcher/SEN1/SEN2
            [FieldOffset(0)]
            public TELEMETRY_FP_TYPES SensorType;
            // Number of fingerprints matched during the current fingertouch
            [FieldOffset(1)]
            public byte NoFingersMatched;
            // Time(in ms) to read finger from sensor during the current fingertouch
            [FieldOffset(2)]
            public ushort TimeToReadFinger;
            // Time(in ms) to process finger in the hardware during the current fingertouch
            [FieldOffset(4)]
            public ushort TimeToProcessSample;
            // Time(in ms) to match sample against all template from the current fingertouch
            [FieldOffset(6)]
            public uint TimeToMatchSampleAgainstAllTemplates;
        };

        /*
           td_cv_telemetry_data_fp_enroll is the data structure of the telemetry 'cv_telemetry_data_fp_enroll'
           the data structure definition comes from the telemetry SPEC
        */
        [StructLayout(LayoutKind.Explicit, Size = 7)]
        public struct td_cv_telemetry_data_fp_enroll
        {
            /// <summary>
            /// The offsets follow the record bytes, so TemplateSize sits at the unaligned offset 1;
            /// the payload spans record bytes 5-11.
            /// </summary>
            [FieldOffset(0)]
            public TELEMETRY_FP_TYPES SensorType;
            [FieldOffset(1)]
            public uint TemplateSize;
            [FieldOffset(5)]
            public byte FingerCountDuringEnrollment;
            [FieldOffset(6)]
            public TELEMETRY_FP_ENROLL_RESULT EnrollStatus;
        };

        /// <summary>
        /// True only after this instance's own start call succeeded and no successful stop has
        /// followed.
        /// </summary>
        public bool telemetryLoggingStartedByDtp => _telemetryLoggingStartedByDtp;

        private bool _telemetryLoggingStartedByDtp = false;

        /// <summary>
        /// Stays false when the signature check, the initialization or the version read fails. That
        /// makes every guarded public operation throw NotSupportedException.
        /// </summary>
        private readonly bool _isSupported = false;

        /// <summary>
        /// Chooses the larger log buffer in ReadTelemetryData.
        /// </summary>
        private readonly bool _isCV3Plus = false;

        public ControlVaultVendorName GetControlVaultVendorName()
        {
            return ControlVaultVendorName.Broadcom;
        }

        private readonly Version _minimumSupportedFirmwareVersion = new Version(5, 13, 10, 0);
        private readonly Version _minimumCv3PlusFirmwareVersion = new Version(6, 0, 0, 0);
        /// <summary>
        /// Runs without taking the lock. Each early return leaves both flags false. A DtpException
        /// from the version read is logged rather than rethrown, so construction does not fail on
        /// that path.
        /// </summary>
        public ControlVaultTelemetryBroadcom(IDtpLog log)
        {
            _log = log;

            _cvTelemetry = new ControlVaultTelemetryBroadcomApi(_log);

            if (!InitializeBroadcomLibrary())
            {
                return;
            }

            Version? cvFirmwareVersion;
            try
            {
                cvFirmwareVersion = GetControlVaultFirmwareVersionInternal();
            }
            catch (DtpException e)
            {
                _log.Error(e, "failed to read the firmware version");
                return;
            }
            if (cvFirmwareVersion == null)
            {
                _log.Error("failed to read the firmware version");
                return;
            }

            _isSupported = CheckMinimumSupport(cvFirmwareVersion);
            _isCV3Plus = IsCv3Plus(cvFirmwareVersion);

        }


        /// <summary>
        /// Calls Uninitialize on collection, whether or not Initialize succeeded in the
        /// constructor.
        /// </summary>
        ~ControlVaultTelemetryBroadcom()
        {
            _cvTelemetry.Uninitialize();
        }

        private bool InitializeBroadcomLibrary()
        {
            try
            {
                // Any exception from the signature check makes initialization fail, leaving only a
                // debug log.
                SignatureValidator.ValidateAnySignature(Path.Combine(Environment.SystemDirectory, ControlVaultBroadcomLibraryName));
            }
            catch (Exception e)
            {
                _log.Debug("validate the signature failed: " + e.Message);
                return false;
            }

            // Native initialization runs only after the signature check has passed.
            if (!_cvTelemetry.Initialize())
            {
                _log.Debug("Failed to initialize the Broadcom Control Vault Telemetry library");
                return false;
            }

            return true;
        }


        private bool CheckMinimumSupport(Version? version)
        {
            return version >= _minimumSupportedFirmwareVersion;
        }

        private bool IsCv3Plus(Version? version)
        {
            return version >= _minimumCv3PlusFirmwareVersion;
        }

        public bool IsSupported()
        {
            return _isSupported;
        }

        public string GetControlVaultFirmwareVersion()
        {
            // The firmware is queried again on each call instead of reusing the value read in the
            // constructor.
            lock (_methodLock)
            {
                if (!IsSupported())
                {
                    throw new NotSupportedException($"Control Vault Telemetry ({GetControlVaultVendorName()}) is not supported on this platform");
                }

                var version = GetControlVaultFirmwareVersionInternal();

                // A version string that cannot be parsed yields an empty string instead of an
                // exception; a native failure still throws DtpException.
                return version?.ToString() ?? string.Empty;
            }
        }

        private Version? GetControlVaultFirmwareVersionInternal()
        {
            const int FwVersionBufferSize = 128;

            var FwVersionBuffer = new byte[FwVersionBufferSize];
            // Pinned so the native call can write through a raw address; the finally block frees
            // the handle even when the call fails or throws.
            var pinnedFwVersionBuffer = GCHandle.Alloc(FwVersionBuffer, GCHandleType.Pinned);

            // Bytes after the first zero are ignored; if the buffer holds no zero, all 128 bytes
            // become the string.
            var fwString = string.Empty;

            try
            {
                if (!_cvTelemetry.GetControlVaultFirmwareVersion(FwVersionBufferSize, pinnedFwVersionBuffer.AddrOfPinnedObject()))
                {
                    throw new DtpException("GetControlVaultFirmwareVersion failed");
                }

                // extract the string from the buffer
                fwString = System.Text.Encoding.ASCII.GetString(FwVersionBuffer.TakeWhile(x => x != 0).ToArray());

                _log.Debug($"Control Vault firmware version ({GetControlVaultVendorName()}): {fwString}");

                try
                {
                    // Version needs two to four dot-separated numbers. For example, "5.13.10"
                    // parses, while "5.13.10a" is logged and yields null.
                    return new Version(fwString);
                }
                catch (Exception e)
                {
                    _log.Error(e, "invalid version string : " + fwString);
                    return null;
                }

            }
            finally
            {
                pinnedFwVersionBuffer.Free();
            }

        }

        public (List<ControlVaultTelemetryData>, bool) ReadTelemetryData()
        {
            lock (_methodLock)
            {
                if (!IsSupported())
                {
                    throw new NotSupportedException($"Control Vault Telemetry ({GetControlVaultVendorName()}) is not supported on this platform");
                }

                //Allocation recommendation by documentation
                var controlVaultTelemetryLogBufferSize = _isCV3Plus ? 106496 : 0x19000; //106.5KB ; 100KB for CV2+
                // Example: on CV3+ the buffer is 106496 bytes (104 KiB); otherwise it is 0x19000 =
                // 102400 bytes (100 KiB).
                var tpmLogBuffer = new byte[controlVaultTelemetryLogBufferSize];

                // Setting up the pinned data
                var cvTelemetryDataBuffer = GCHandle.Alloc(tpmLogBuffer, GCHandleType.Pinned);

                // The native call sets this nonzero to flag an overflow; it is returned as the
                // second tuple item.
                var logBufferOverflow = (byte)0;
                // Passed in as the buffer capacity; after the native call it is read as the number
                // of bytes returned.
                var logDataSize = (uint)controlVaultTelemetryLogBufferSize;

                var cvTelemetryDataList = new List<ControlVaultTelemetryData>();
                try
                {
                    // now read the CV tpm telemetry data
                    if (!_cvTelemetry.ReadTelemetryData(cvTelemetryDataBuffer.AddrOfPinnedObject(), ref logDataSize, ref logBufferOverflow))
                    {
                        throw new DtpException("ReadTelemetryData failed");
                    }

                    // Integer division drops a trailing partial record; for example, 100 bytes
                    // give 6 records and the last 4 bytes are ignored.
                    var numRecords = logDataSize / 16; //Each record in the log is 16Bytes long;

                    _log.Trace($"Start reading Telemetry logs. Read Data Length: {logDataSize}\tIs Buffer Overflown: {logBufferOverflow}, Total Records: {numRecords}");

                    for (uint recIndex = 0; recIndex < numRecords; recIndex++)
                    {
                        var recordOffset = ((int)recIndex) * 16;
                        // The type-specific payload begins 5 bytes into the record, after the
                        // header; for example, record 2 starts at byte 32 and its payload at byte
                        // 37.
                        var extRecordOffset = recordOffset + 0x5;

                        // Reading through the raw address stays valid because the handle is freed
                        // only after the loop ends.
                        var record = Marshal.PtrToStructure<cv_telemetry_data_fields>(IntPtr.Add(cvTelemetryDataBuffer.AddrOfPinnedObject(), recordOffset));

                        // RecordType is formatted as a decimal string and then parsed back into
                        // the enum.
                        if (!Enum.TryParse<TELEMETRY_RECORD_TYPES>(Convert.ToString(record.RecordType), out var tpmRecordType))
                        {
                            _log.Error($"Record# {recIndex}: ***** INVALID LOG ***** ! type value = {tpmRecordType}\n");
                            continue;
                        }

                        // Seconds are dropped. A day, month or hour out of range, such as month 0,
                        // makes this constructor throw, and the record is skipped like one of invalid type.
                        DateTimeOffset timestamp;
                        try
                        {
                            timestamp = new DateTimeOffset(record.Year, record.Month, record.Day, record.Hour, record.Minute, 0, TimeSpan.Zero);
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            _log.Error($"Record# {recIndex}: ***** INVALID LOG ***** ! date value = {record.DateAndTime}\n");
                            continue;
                        }

                        // Only the three fingerprint types produce output. Other types, and
                        // records skipped above, are logged and dropped, so the list can be
                        // shorter than numRecords.
                        switch (tpmRecordType)
                        {
                            case TELEMETRY_RECORD_TYPES.CV_RECTYPE_FP_ENROLL:
                                {
                                    // Each branch reads the payload bytes as the matching struct
                                    // and converts it with ToRecord from
                                    // TelemetryExtensionMethods.
                                    var extRecord = Marshal.PtrToStructure<td_cv_telemetry_data_fp_enroll>(IntPtr.Add(cvTelemetryDataBuffer.AddrOfPinnedObject(), extRecordOffset));

                                    _log.Trace($"Record# {recIndex}: FP ENROLL: Time: {timestamp}, fpSensorType: {extRecord.SensorType}," +
                                                     $" templateSize: {extRecord.TemplateSize}, fingerCountDuringEnrollment: {extRecord.FingerCountDuringEnrollment}, enrollStatus: {extRecord.EnrollStatus}");

                                    cvTelemetryDataList.Add(extRecord.ToRecord(timestamp));
                                    break;
                                }
                            case TELEMETRY_RECORD_TYPES.CV_RECTYPE_FP_AUTH_RESULT:
                                {
                                    var extRecord = Marshal.PtrToStructure<cv_telemetry_data_fp_auth>(IntPtr.Add(cvTelemetryDataBuffer.AddrOfPinnedObject(), extRecordOffset));

                                    _log.Trace($"Record# {recIndex}: FP AUTH: Time: {timestamp}, fpSensorType: {extRecord.SensorType}, " +
                                                $"fpAuthResult: {extRecord.AuthResult}");

                                    cvTelemetryDataList.Add(extRecord.ToRecord(timestamp));
                                    break;
                                }

                            case TELEMETRY_RECORD_TYPES.CV_RECTYPE_FP_AUTH_PERFORMANCE:
                                {
                                    var extRecord = Marshal.PtrToStructure<cv_telemetry_data_fp_performance>(IntPtr.Add(cvTelemetryDataBuffer.AddrOfPinnedObject(), extRecordOffset));

                                    _log.Trace($"Record# {recIndex}:  FP PERF: Time: {timestamp}, fpSensorType: {extRecord.SensorType}, " +
                                                     $"noFingersMatched: {extRecord.NoFingersMatched}, timeToReadFinger: {extRecord.TimeToReadFinger}, timeToProcessSample: {extRecord.TimeToProcessSample}, " +
                                                     $"timeToMatchSampleAgainstAllTemplates: {extRecord.TimeToMatchSampleAgainstAllTemplates}");

                                    cvTelemetryDataList.Add(extRecord.ToRecord(timestamp));
                                    break;
                                }
                            default:
                                {
                                    _log.Error($"Record# {recIndex}: ***** record type is not supported by DTP. Type value = {tpmRecordType}");
                                    break;
                                }
                        }
                    }
                }
                finally
                {
                    cvTelemetryDataBuffer.Free();
                }

                // The overflow flag goes back with the records, so callers can see whether the
                // native side reported an overflow.
                return (cvTelemetryDataList, logBufferOverflow != 0);
            }
        }

        public void StartTelemetryLogs()
        {
            lock (_methodLock)
            {
                if (!IsSupported())
                {
                    throw new NotSupportedException($"Control Vault Telemetry ({GetControlVaultVendorName()}) is not supported on this platform");
                }

                // A repeated start is only logged; the native start still runs, and its result
                // replaces the flag.
                if (_telemetryLoggingStartedByDtp)
                {
                    _log.Error($"StartTelemetryLogs: Control Vault Telemetry is already started by DTP");
                }

                _telemetryLoggingStartedByDtp = _cvTelemetry.StartTelemetryLogs();

                if (!_telemetryLoggingStartedByDtp)
                {
                    // The flag is already false at this point, so a failed start leaves the
                    // instance marked as not started.
                    throw new DtpException("StartTelemetryLogs failed");
                }
            }
        }

        public void StopTelemetryLogs()
        {
            lock (_methodLock)
            {
                if (!IsSupported())
                {
                    throw new NotSupportedException($"Control Vault Telemetry ({GetControlVaultVendorName()}) is not supported on this platform");
                }

                // Stopping without a prior start is only logged; the native stop still runs.
                if (!_telemetryLoggingStartedByDtp)
                {
                    _log.Error($"StopTelemetryLogs: Control Vault Telemetry is not started by DTP");
                }

                if (!_cvTelemetry.StopTelemetryLogs())
                {
                    throw new DtpException("StopTelemetryLogs failed");
                }
                // Cleared only after the native stop succeeds; when it fails, the exception leaves
                // the flag set.
                _telemetryLoggingStartedByDtp = false;
            }
        }
    }
}
