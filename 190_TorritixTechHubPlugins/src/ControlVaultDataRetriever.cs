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

  public class ControlVaultDataRetriever : IControlVaultDataRetriever
  {
    private readonly IDtpLog _log;
    private readonly IControlVaultTelemetry _cvTelemetry;

    public ControlVaultDataRetriever(IDtpLog log, IControlVaultTelemetry cvTelemetry)
    {
      _cvTelemetry = cvTelemetry;
      _log         = log;
    }

    
    public ControlVaultStaticData GetControlVaultStaticData()
    {
      try
      {
        ControlVaultStaticData cvStaticData = new ControlVaultStaticData();
        // The cast from the vendor name call sits inside the try, so a failing read lands in the
        // catch and returns null instead of partial data.
        cvStaticData.ControlVaultVendor = (ControlVaultVendorName)(_cvTelemetry?.GetControlVaultVendorName()!);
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
    
    
    public List<ControlVaultFingerprintDynamicData> GetFingerprintDynamicData()
    {
      (List<ControlVaultTelemetryData>? telemetryData, bool overflowStatus) = (null, false);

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
      switch (data.Type)
      {
        case ControlVaultTelemetryRecordType.FpEnroll:
          var enrollmentData = data.GetData<FingerprintEnrollData>();

          var newFpEnrollment = new FingerprintEnrollment() {
                                                              EnrollmentSuccess = enrollmentData.EnrollStatus == TELEMETRY_FP_ENROLL_RESULT.TELEMETRY_FP_ENROLL_RESULT_SUCCESS,
                                                              NumberOfPlacements = (uint)enrollmentData.FingerCountDuringEnrollment,
                                                              TemplateSize = enrollmentData.TemplateSize
                                                            };

          var fpEnrollmentData = new ControlVaultFingerprintDynamicData() {
                                                                            Timestamp = enrollmentData.Timestamp.ToTimestamp(),
                                                                            FingerprintSensorVendor = ConvertToDatatypeVendorName(enrollmentData.FingerprintSensorType),
                                                                            FingerPrintEnrollment = newFpEnrollment
                                                                          };
          return fpEnrollmentData;

        case ControlVaultTelemetryRecordType.FpAuth:
          var authenticationData = data.GetData<CommonPlatformServices.Interfaces.FingerprintAuthenticationResult>();
          var newAuthenticationResult = new Datatypes.FingerprintAuthenticationResult() {AuthenticationResult = ConvertToDatatypeAuthenticationResult(authenticationData.AuthenticationResult)};
          var fpAuthenticationResult = new ControlVaultFingerprintDynamicData() {
                                                                            Timestamp = authenticationData.Timestamp.ToTimestamp(),
                                                                            FingerprintSensorVendor = ConvertToDatatypeVendorName(authenticationData.FingerprintSensorType),
                                                                            FingerprintAuthenticationResult = newAuthenticationResult
                                                                          };

          return fpAuthenticationResult;
        
        case ControlVaultTelemetryRecordType.FpPerf:
          var perfData = data.GetData<CommonPlatformServices.Interfaces.FingerprintAuthenticationPerformance>();

          var authenticationPerformance = new Datatypes.FingerprintAuthenticationPerformance() {
                                                                                                 NumberOfEnrolledFingerprintCountBeforeMatch = (uint)perfData.NoFingersMatched, 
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
      switch (name)
      {
        case TELEMETRY_FP_TYPES.TELEMETRY_FP_TYPE_SYNAPTICS:
          fpSensorVendorName = FingerprintSensorVendorName.FingerprintSensorVendorNameSynaptics;
          break;
        case TELEMETRY_FP_TYPES.TELEMETRY_FP_TYPE_ELAN:
          fpSensorVendorName = FingerprintSensorVendorName.FingerprintSensorVendorNameElan;
          break;
        case TELEMETRY_FP_TYPES.TELEMETRY_FP_TYPE_GOODIX:
          fpSensorVendorName = FingerprintSensorVendorName.FingerprintSensorVendorNameGoodix;
          break;
        case TELEMETRY_FP_TYPES.TELEMETRY_FP_TYPE_LASER:
          fpSensorVendorName = FingerprintSensorVendorName.FingerprintSensorVendorNameLaser;
          break;
        case TELEMETRY_FP_TYPES.TELEMETRY_FP_TYPE_FIRST:
          fpSensorVendorName = FingerprintSensorVendorName.FingerprintSensorVendorNameFirst;
          break;
        default:
          fpSensorVendorName = FingerprintSensorVendorName.FingerprintSensorVendorNameUndefined;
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
      switch (result)
      {
        case TELEMETRY_FP_AUTH_RESULT.TELEMETRY_FP_AUTH_RESULT_SUCCESS:
          authenticationResult = AuthenticationResult.AuthenticationResultSuccess;
          break;
        case TELEMETRY_FP_AUTH_RESULT.TELEMETRY_FP_AUTH_RESULT_DISSIMILAR:
          authenticationResult = AuthenticationResult.AuthenticationResultDissimilar;
          break;
        case TELEMETRY_FP_AUTH_RESULT.TELEMETRY_FP_AUTH_RESULT_ERROR:
          authenticationResult = AuthenticationResult.AuthenticationResultError;
          break;
        default:
          authenticationResult = AuthenticationResult.AuthenticationResultUndefined;
          break;
      }

      return authenticationResult;
    }
  }
}
