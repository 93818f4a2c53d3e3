/*
 * Reads fingerprint-chip telemetry through an IControlVaultTelemetry instance and maps it to the
 * datatype messages the collector plugin returns. Static data is one message holding the vendor
 * and firmware version. Dynamic data comes from a single read that returns a list of raw records
 * plus an overflow flag. Each record goes through GenerateFingerprintData, which relies on the two
 * static conversion methods to turn chip enum values into datatype enums. The only state is the
 * logger and telemetry instance, both fixed at construction, so repeated calls each do a fresh
 * read.
 */
using System;
using System.Collections.Generic;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins
{
  /// <summary>
  /// Reads chip telemetry and maps it to datatype messages; both methods return null on failure
  /// instead of throwing.
  /// </summary>
  public interface IControlVaultDataRetriever
  {
    ControlVaultStaticData GetControlVaultStaticData();
    List<ControlVaultFingerprintDynamicData> GetFingerprintDynamicData();      
  }

  /// <summary>
  /// Errors are logged through the injected logger rather than thrown, so a collection call gets
  /// null back and decides for itself what to return.
  /// </summary>
  public class ControlVaultDataRetriever : IControlVaultDataRetriever
  {
    private readonly IDtpLog _log;
    private readonly IControlVaultTelemetry _cvTelemetry;

    /// <summary>
    /// No null check is made here; the collector's lazy factory throws before reaching this
    /// constructor when the telemetry instance is missing.
    /// </summary>
    public ControlVaultDataRetriever(IDtpLog log, IControlVaultTelemetry cvTelemetry)
    {
      _cvTelemetry = cvTelemetry;
      _log         = log;
    }

    
    /// <summary>
    /// Builds a new message on every call with no caching, so each collection reflects the chip's
    /// current vendor and firmware values.
    /// </summary>
    public ControlVaultStaticData GetControlVaultStaticData()
    {
      try
      {
        ControlVaultStaticData cvStaticData = new ControlVaultStaticData();
        // The cast from the vendor name call sits inside the try, so a failing read lands in the
        // catch and returns null instead of partial data.
        cvStaticData.ControlVaultVendor = (Datatypes.ControlVaultVendorName)(_cvTelemetry?.GetControlVaultVendorName()!);
        // The null-conditional call leaves the firmware version null when there is no telemetry
        // instance, rather than throwing at this step.
        cvStaticData.ControlVaultFirmwareVersion = _cvTelemetry?.GetControlVaultFirmwareVersion();
        return cvStaticData;
      }
      catch (Exception e)
      {
        _log.Error(e);
      }
      // Reached only after an exception; callers treat null as "unable to retrieve".
      return null;
    }
    
    
    /// <summary>
    /// Returns null when the read throws or there is no telemetry instance. It returns an empty
    /// list when the read succeeds but yields no records of a known type.
    /// </summary>
    public List<ControlVaultFingerprintDynamicData> GetFingerprintDynamicData()
    {
      (List<ControlVaultTelemetryData>? telemetryData, bool overflowStatus) = (null, false);

      // Without a telemetry instance the fallback tuple is used, giving null data and no overflow.
      // If the read throws, both variables keep their defaults, so an exception is never reported
      // as an overflow.
      try
      {
        (telemetryData, overflowStatus) = _cvTelemetry?.ReadTelemetryData() ?? (null, false);
      }
      catch (Exception e)
      {
        _log.Error(e);
      }

      // An overflow is logged but the records that were read are still converted and returned.
      if (overflowStatus)
      {
        _log.Error("Telemetry fingerprint data buffer was overflowed, data will be incomplete");
      }

      // Null here means the read failed or was skipped. This differs from an empty list read from
      // the chip, which passes through and gives an empty result.
      if (telemetryData == null)
      {
        return null;
      }

      var cvFpDynData = new List<ControlVaultFingerprintDynamicData>();

      // Records of unrecognised types convert to null and are dropped, so the result can be
      // shorter than the input or empty.
      foreach (var data in telemetryData)
      {
        var cvFpData = GenerateFingerprintData(data);
        if (cvFpData != null)
        {
          cvFpDynData.Add(cvFpData);
        }
      }
      return cvFpDynData;
    }
    
    /// <summary>
    /// Maps one raw record to a dynamic data message with exactly one payload set: enrollment,
    /// authentication result or performance. Unknown record types give null.
    /// </summary>
    private static ControlVaultFingerprintDynamicData? GenerateFingerprintData(ControlVaultTelemetryData data)
    {
      // Each case uses GetData with the payload type that belongs to the record type in its label.
      // Reading a record as a different type is never attempted.
      switch (data.Type)
      {
        case ControlVaultTelemetryRecordType.FingerprintEnroll:
          var enrollmentData = data.GetData<FingerprintEnrollData>();

          // EnrollmentSuccess is true only for the success status; every other status code,
          // including ones this enum gains later, counts as a failure.
          var newFpEnrollment = new FingerprintEnrollment() {
                                                              EnrollmentSuccess = enrollmentData.EnrollStatus == TELEMETRY_FP_ENROLL_RESULT.TELEMETRY_FP_ENROLL_RESULT_SUCCESS,
                                                              NumberOfPlacements = enrollmentData.FingerCountDuringEnrollment,
                                                              TemplateSize = enrollmentData.TemplateSize
                                                            };

          // The sensor vendor is converted per record, so records in one batch can carry different
          // vendors.
          return new ControlVaultFingerprintDynamicData() {
                                                                            Timestamp = enrollmentData.Timestamp.ToTimestamp(),
                                                                            FingerprintSensorVendor = ConvertToDatatypeVendorName(enrollmentData.FingerprintSensorType),
                                                                            FingerPrintEnrollment = newFpEnrollment
                                                                          };

        case ControlVaultTelemetryRecordType.AuthenticationResult:
          // The chip's authentication result type and the datatype one share a name, so both are
          // written with their namespace to keep them apart.
          var authenticationData = data.GetData<CommonPlatformServices.Interfaces.FingerprintAuthenticationResult>();
          var newAuthenticationResult = new Datatypes.FingerprintAuthenticationResult() {AuthenticationResult = ConvertToDatatypeAuthenticationResult(authenticationData.AuthenticationResult)};
          var fpAuthenticationResult = new ControlVaultFingerprintDynamicData() {
                                                                            Timestamp = authenticationData.Timestamp.ToTimestamp(),
                                                                            FingerprintSensorVendor = ConvertToDatatypeVendorName(authenticationData.FingerprintSensorType),
                                                                            FingerprintAuthenticationResult = newAuthenticationResult
                                                                          };

          return fpAuthenticationResult;
        
        case ControlVaultTelemetryRecordType.AuthenticationPerformance:
          var perfData = data.GetData<CommonPlatformServices.Interfaces.FingerprintAuthenticationPerformance>();

          // Chip timings are read as milliseconds and wrapped as protobuf Durations. For example,
          // a TimeToReadFinger of 250 becomes a Duration of 0.25 seconds.
          var authenticationPerformance = new Datatypes.FingerprintAuthenticationPerformance() {
                                                                                                 NumberOfEnrolledFingerprintCountBeforeMatch = perfData.NoFingersMatched, 
                                                                                                 TimeToProcessSample = TimeSpan.FromMilliseconds(perfData.TimeToProcessSample).ToDuration(),
                                                                                                 TimeToMatchSampleAgainstAllTemplates = TimeSpan.FromMilliseconds((int)perfData.TimeToMatchSampleAgainstAllTemplates).ToDuration(),
                                                                                                 TimeToReadFingerprint = TimeSpan.FromMilliseconds(perfData.TimeToReadFinger).ToDuration()
                                                                                               };

          var fpPerformanceData = new ControlVaultFingerprintDynamicData() {
                                                                             Timestamp = perfData.Timestamp.ToTimestamp(),
                                                                             FingerprintSensorVendor = ConvertToDatatypeVendorName(perfData.FingerprintSensorType),
                                                                             FingerprintAuthenticationPerformance = authenticationPerformance
                                                                           };

          return fpPerformanceData;
        // Returning null instead of throwing lets one unknown record be skipped without losing the
        // rest of the batch.
        default:
          return null;
      }
    }

    /// <summary>
    /// Unlisted sensor types map to the undefined vendor instead of failing.
    /// </summary>
    public static FingerprintSensorVendorName ConvertToDatatypeVendorName(TELEMETRY_FP_TYPES name)
    {
      FingerprintSensorVendorName fpSensorVendorName;
      // For example, TELEMETRY_FP_TYPE_GOODIX maps to Goodix. Any value not listed here, including
      // one added to the chip enum later, gives UnknownFingerprintVendor.
      switch (name)
      {
        case TELEMETRY_FP_TYPES.TELEMETRY_FP_TYPE_SYNAPTICS:
          fpSensorVendorName = FingerprintSensorVendorName.Synaptics;
          break;
        case TELEMETRY_FP_TYPES.TELEMETRY_FP_TYPE_ELAN:
          fpSensorVendorName = FingerprintSensorVendorName.Elan;
          break;
        case TELEMETRY_FP_TYPES.TELEMETRY_FP_TYPE_GOODIX:
          fpSensorVendorName = FingerprintSensorVendorName.Goodix;
          break;
        case TELEMETRY_FP_TYPES.TELEMETRY_FP_TYPE_CROSSMATCH:
          fpSensorVendorName = FingerprintSensorVendorName.Crossmatch;
          break;
        case TELEMETRY_FP_TYPES.TELEMETRY_FP_TYPE_FPC:
          fpSensorVendorName = FingerprintSensorVendorName.Fpc;
          break;
        default:
          fpSensorVendorName = FingerprintSensorVendorName.UnknownFingerprintVendor;
          break;
      }

      return fpSensorVendorName;
    }

    /// <summary>
    /// Unlisted results map to the undefined value, so new chip result codes are kept but lose
    /// their meaning.
    /// </summary>
    public static AuthenticationResult ConvertToDatatypeAuthenticationResult(TELEMETRY_FP_AUTH_RESULT result)
    {
      AuthenticationResult authenticationResult;
      // For example, TELEMETRY_FP_AUTH_RESULT_NOT_MATCHED maps to Unmatched, not to a value
      // spelled NotMatched, so the names in the two enums do not line up one to one.
      switch (result)
      {
        case TELEMETRY_FP_AUTH_RESULT.TELEMETRY_FP_AUTH_RESULT_MATCHED:
          authenticationResult = AuthenticationResult.Matched;
          break;
        case TELEMETRY_FP_AUTH_RESULT.TELEMETRY_FP_AUTH_RESULT_NOT_MATCHED:
          authenticationResult = AuthenticationResult.Unmatched;
          break;
        case TELEMETRY_FP_AUTH_RESULT.TELEMETRY_FP_AUTH_RESULT_BAD_SCAN:
          authenticationResult = AuthenticationResult.BadScan;
          break;
        default:
          authenticationResult = AuthenticationResult.Undefined;
          break;
      }

      return authenticationResult;
    }
  }
}
