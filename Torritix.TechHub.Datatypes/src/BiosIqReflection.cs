#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from BiosIq.proto</summary>
  public static class BiosIqReflection {
    #region Descriptor
    /// <summary>File descriptor for BiosIq.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field with no lazy setup or null check, because the runtime runs the static
      // constructor before this getter can execute. After the constructor has finished normally,
      // the value is never null. If the constructor threw, this access and every later one raises
      // TypeInitializationException instead of returning.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only once, in the static constructor, and never reassigned afterwards. Every caller
    /// of Descriptor therefore shares the same FileDescriptor instance for the lifetime of the
    /// application domain.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime guarantees that a static constructor runs at most once, even when several
    /// threads touch the class at the same moment. So the descriptor is built exactly once, without
    /// any explicit locking. The work is ordered: first the bytes are decoded, then the dependency
    /// descriptors are read, then the type table is checked against the decoded descriptor. If any
    /// step fails, the whole class becomes unusable.
    /// </summary>
    static BiosIqReflection() {
      // The fragments are joined into one Base64 string and decoded into the serialized descriptor
      // bytes that FromGeneratedCode expects. The split into short literals only keeps the source
      // lines narrow and has no effect on the bytes. Any change to a fragment, even a single
      // character, changes the descriptor. Invalid Base64 throws FormatException here, which then
      // surfaces as a type-initialization failure.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgxCaW9zSXEucHJvdG8SFkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMaHmdvb2ds",
            "ZS9wcm90b2J1Zi93cmFwcGVycy5wcm90bxofZ29vZ2xlL3Byb3RvYnVmL3Rp",
            "bWVzdGFtcC5wcm90byLyBgoSQmlvc0lxR2VuZXJpY0V2ZW50Ei8KCUV2ZW50",
            "TmFtZRgBIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRJCCgRU",
            "eXBlGAIgASgOMjQuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5CaW9zSXFHZW5l",
            "cmljRXZlbnQuRXZlbnRUeXBlEjIKDFNjZW5hcmlvTmFtZRgDIAEoCzIcLmdv",
            "b2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIsCgZTb3VyY2UYBCABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSRAoDQ2F0GAUgASgOMjcuRGVs",
            "bC5UZWNoSHViLkRhdGF0eXBlcy5CaW9zSXFHZW5lcmljRXZlbnQuQ2F0ZWdv",
            "cnlUeXBlEkkKCFByaW9yaXR5GAYgASgOMjcuRGVsbC5UZWNoSHViLkRhdGF0",
            "eXBlcy5CaW9zSXFHZW5lcmljRXZlbnQuUHJpb3JpdHlUeXBlEjYKEE9CU09M",
            "RVRFX0xvZ1RpbWUYByABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSMgoOSXNNZmdUZWxlbWV0cnkYCCABKAsyGi5nb29nbGUucHJvdG9idWYu",
            "Qm9vbFZhbHVlEjUKBERhdGEYCSADKAsyJy5EZWxsLlRlY2hIdWIuRGF0YXR5",
            "cGVzLlNjZW5hcmlvRGF0YU1hcBIrCgdMb2dUaW1lGAogASgLMhouZ29vZ2xl",
            "LnByb3RvYnVmLlRpbWVzdGFtcBI2ChJJc0xvZ1RpbWVHZW5lcmF0ZWQYCyAB",
            "KAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEjQKEERhdGFNYXBUaW1l",
            "c3RhbXAYDCABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1wEjYKEklz",
            "RnJvbUVzcFBhcnRpdGlvbhgNIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29s",
            "VmFsdWUiFwoJRXZlbnRUeXBlEgoKBkFjdGlvbhAAIisKDENhdGVnb3J5VHlw",
            "ZRIICgRJbmZvEAASCAoEV2FybhABEgcKA0VychACIjgKDFByaW9yaXR5VHlw",
            "ZRIHCgNMb3cQABIHCgNNZWQQARIICgRIaWdoEAISDAoIQ3JpdGljYWwQAyKI",
            "AQoPU2NlbmFyaW9EYXRhTWFwEkUKB0RhdGFNYXAYASADKAsyNC5EZWxsLlRl",
            "Y2hIdWIuRGF0YXR5cGVzLlNjZW5hcmlvRGF0YU1hcC5EYXRhTWFwRW50cnka",
            "LgoMRGF0YU1hcEVudHJ5EgsKA2tleRgBIAEoCRINCgV2YWx1ZRgCIAEoCToC",
            "OAEi4wQKGUJpb3NJcU1taW9FY1Byb2Nob3RTdGF0dXMSMQoNQnBjY1N1cHBv",
            "cnRlZBgBIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSMQoNQnBj",
            "Y1RyaWdnZXJlZBgCIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUS",
            "MQoNSXBjY1N1cHBvcnRlZBgDIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29s",
            "VmFsdWUSMQoNSXBjY1RyaWdnZXJlZBgEIAEoCzIaLmdvb2dsZS5wcm90b2J1",
            "Zi5Cb29sVmFsdWUSNwoTUG93ZXJHdWFyZFN1cHBvcnRlZBgFIAEoCzIaLmdv",
            "b2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSNwoTUG93ZXJHdWFyZFRyaWdnZXJl",
            "ZBgGIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSMQoNRHB0Y1N1",
            "cHBvcnRlZBgHIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSMQoN",
            "RHB0Y1RyaWdnZXJlZBgIIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFs",
            "dWUSNAoQQ2hhcmdlclN1cHBvcnRlZBgJIAEoCzIaLmdvb2dsZS5wcm90b2J1",
            "Zi5Cb29sVmFsdWUSNAoQQ2hhcmdlclRyaWdnZXJlZBgKIAEoCzIaLmdvb2ds",
            "ZS5wcm90b2J1Zi5Cb29sVmFsdWUSNgoRVG90YWxUcmlnZ2VyQ291bnQYCyAB",
            "KAsyGy5nb29nbGUucHJvdG9idWYuSW50MzJWYWx1ZSLiAwoVQmlvc0lxTW1p",
            "b0VjUGx4U3RhdHVzEigKBElQQ0MYASABKAsyGi5nb29nbGUucHJvdG9idWYu",
            "Qm9vbFZhbHVlEigKBEJQQ0MYAiABKAsyGi5nb29nbGUucHJvdG9idWYuQm9v",
            "bFZhbHVlEi8KC0hpZ2hUaGVybWFsGAMgASgLMhouZ29vZ2xlLnByb3RvYnVm",
            "LkJvb2xWYWx1ZRIyCg5CYXR0ZXJ5VGhlcm1hbBgEIAEoCzIaLmdvb2dsZS5w",
            "cm90b2J1Zi5Cb29sVmFsdWUSNgoSQmF0dGVyeUF1dGhGYWlsdXJlGAUgASgL",
            "MhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRI8ChhCYXR0ZXJ5Q3JpdGlj",
            "YWxDb25kaXRpb24YBiABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVl",
            "EjIKDlVua25vd25BZGFwdGVyGAcgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJv",
            "b2xWYWx1ZRIuCgpQb3dlckd1YXJkGAggASgLMhouZ29vZ2xlLnByb3RvYnVm",
            "LkJvb2xWYWx1ZRI2ChFUb3RhbFRyaWdnZXJDb3VudBgJIAEoCzIbLmdvb2ds",
            "ZS5wcm90b2J1Zi5JbnQzMlZhbHVlIk0KF0Jpb3NJcU1taW9FY0tiQmFja2xp",
            "Z2h0EjIKDUhvdGtleUNvdW50ZXIYASABKAsyGy5nb29nbGUucHJvdG9idWYu",
            "SW50MzJWYWx1ZSKjAgodQmlvc0lxTW1pb0VjTm9uRGVsbEJhdHRTdGF0dXMS",
            "OwoXUHJpbWFyeUJhdHRlcnlTdXBwb3J0ZWQYASABKAsyGi5nb29nbGUucHJv",
            "dG9idWYuQm9vbFZhbHVlEj0KGVNlY29uZGFyeUJhdHRlcnlTdXBwb3J0ZWQY",
            "AiABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEkEKHFByaW1hcnlC",
            "YXR0ZXJ5RGV0ZWN0aW9uQ291bnQYAyABKAsyGy5nb29nbGUucHJvdG9idWYu",
            "SW50MzJWYWx1ZRJDCh5TZWNvbmRhcnlCYXR0ZXJ5RGV0ZWN0aW9uQ291bnQY",
            "BCABKAsyGy5nb29nbGUucHJvdG9idWYuSW50MzJWYWx1ZSKtAwoVQmlvc0lx",
            "TW1pb0VjQm9vdGZsYWdzEjQKEFF1aWNrYm9vdEVuYWJsZWQYASABKAsyGi5n",
            "b29nbGUucHJvdG9idWYuQm9vbFZhbHVlEjEKDUVkaWFnc0VuYWJsZWQYAiAB",
            "KAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEjEKDVNwbGFzaEVuYWJs",
            "ZWQYAyABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEjMKD1dha2VG",
            "cm9tRG9ja0xhbhgEIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUS",
            "LgoKUnRjUG93ZXJPbhgFIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFs",
            "dWUSLwoLQmlvc0ZsYXNoZWQYBiABKAsyGi5nb29nbGUucHJvdG9idWYuQm9v",
            "bFZhbHVlEi8KC1dha2VGcm9tTGFuGAcgASgLMhouZ29vZ2xlLnByb3RvYnVm",
            "LkJvb2xWYWx1ZRIxCg1GbGFzaFJlY292ZXJ5GAggASgLMhouZ29vZ2xlLnBy",
            "b3RvYnVmLkJvb2xWYWx1ZSLsAQocQmlvc0lxTW1pb0VjQWNwaVdha2V1cFNv",
            "dXJjZRIoCgRQV1JCGAEgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1",
            "ZRInCgNMSUQYAiABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEicK",
            "A1VTQhgDIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSJwoDUE1F",
            "GAQgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRInCgNSVEMYBSAB",
            "KAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlIuEDChVCaW9zSXFNbWlv",
            "RWNQb3dlckRhdGESLAoHUGVjaVBsMRgBIAEoCzIbLmdvb2dsZS5wcm90b2J1",
            "Zi5JbnQzMlZhbHVlEiwKB1BlY2lQbDIYAiABKAsyGy5nb29nbGUucHJvdG9i",
            "dWYuSW50MzJWYWx1ZRIwCgtQZWNpUHN5c1BsMhgDIAEoCzIbLmdvb2dsZS5w",
            "cm90b2J1Zi5JbnQzMlZhbHVlEiwKB1BlY2lQbDMYBCABKAsyGy5nb29nbGUu",
            "cHJvdG9idWYuSW50MzJWYWx1ZRIsCgdQZWNpUGw0GAUgASgLMhsuZ29vZ2xl",
            "LnByb3RvYnVmLkludDMyVmFsdWUSKQoEUG1vbhgGIAEoCzIbLmdvb2dsZS5w",
            "cm90b2J1Zi5JbnQzMlZhbHVlEigKA1JvcBgHIAEoCzIbLmdvb2dsZS5wcm90",
            "b2J1Zi5JbnQzMlZhbHVlEikKBERncHUYCCABKAsyGy5nb29nbGUucHJvdG9i",
            "dWYuSW50MzJWYWx1ZRIoCgNQZG8YCSABKAsyGy5nb29nbGUucHJvdG9idWYu",
            "SW50MzJWYWx1ZRI0Cg9Qb3dlclNoaWZ0Q291bnQYCiABKAsyGy5nb29nbGUu",
            "cHJvdG9idWYuSW50MzJWYWx1ZSKKAQoTQmlvc0lxTW1pb0VjUnRjRGF0YRI2",
            "ChFBdXRvUnRjUmVzZXRDb3VudBgBIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5J",
            "bnQzMlZhbHVlEjsKFkF1dG9SdGNQb3dlclJlc2V0Q291bnQYAiABKAsyGy5n",
            "b29nbGUucHJvdG9idWYuSW50MzJWYWx1ZSKuAwoUQmlvc0lxTW1pb0VjQ2Fi",
            "bGVPY3ASNAoQQ2FibGUxT2NwU3VwcG9ydBgBIAEoCzIaLmdvb2dsZS5wcm90",
            "b2J1Zi5Cb29sVmFsdWUSNAoQQ2FibGUyT2NwU3VwcG9ydBgCIAEoCzIaLmdv",
            "b2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSPAoYQ2FibGUxQ3VycmVudE9jcERl",
            "dGVjdGVkGAMgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRI8ChhD",
            "YWJsZTJDdXJyZW50T2NwRGV0ZWN0ZWQYBCABKAsyGi5nb29nbGUucHJvdG9i",
            "dWYuQm9vbFZhbHVlEj0KGUNhYmxlMVByZXZpb3VzT2NwRGV0ZWN0ZWQYBSAB",
            "KAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEj0KGUNhYmxlMlByZXZp",
            "b3VzT2NwRGV0ZWN0ZWQYBiABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZh",
            "bHVlEjAKC1RvdGFsQ291bnRzGAcgASgLMhsuZ29vZ2xlLnByb3RvYnVmLklu",
            "dDMyVmFsdWUiVAogQmlvc0lxTW1pb0VjR2V0VHlwZUNUb3RhbFBvcnROdW0S",
            "MAoLVG90YWxDb3VudHMYASABKAsyGy5nb29nbGUucHJvdG9idWYuSW50MzJW",
            "YWx1ZSLXAQocQmlvc0lxTW1pb0VjR2V0VHlwZUNQZFN0YXR1cxIwCgxVc2Iy",
            "VXNiM01vZGUYASABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEioK",
            "BkRwTW9kZRgCIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSKwoH",
            "VGJ0TW9kZRgDIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSLAoI",
            "VXNiNE1vZGUYBCABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlIqoB",
            "ChhCaW9zSXFNbWlvRWNEZWxsRGlhZ0FjSWQSMQoMQWRhcHRlclBvd2VyGAEg",
            "ASgLMhsuZ29vZ2xlLnByb3RvYnVmLkludDMyVmFsdWUSLQoJQWNQcmVzZW50",
            "GAIgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRIsCghQc2lkUmVh",
            "ZBgDIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWViBnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosIqGenericEvent), global::Torritix.TechHub.Datatypes.BiosIqGenericEvent.Parser, new[]{ "EventName", "Type", "ScenarioName", "Source", "Cat", "Priority", "OBSOLETELogTime", "IsMfgTelemetry", "Data", "LogTime", "IsLogTimeGenerated", "DataMapTimestamp", "IsFromEspPartition" }, null, new[]{ typeof(global::Torritix.TechHub.Datatypes.BiosIqGenericEvent.Types.EventType), typeof(global::Torritix.TechHub.Datatypes.BiosIqGenericEvent.Types.CategoryType), typeof(global::Torritix.TechHub.Datatypes.BiosIqGenericEvent.Types.PriorityType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.ScenarioDataMap), global::Torritix.TechHub.Datatypes.ScenarioDataMap.Parser, new[]{ "DataMap" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosIqMmioEcProchotStatus), global::Torritix.TechHub.Datatypes.BiosIqMmioEcProchotStatus.Parser, new[]{ "BpccSupported", "BpccTriggered", "IpccSupported", "IpccTriggered", "PowerGuardSupported", "PowerGuardTriggered", "DptcSupported", "DptcTriggered", "ChargerSupported", "ChargerTriggered", "TotalTriggerCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosIqMmioEcPlxStatus), global::Torritix.TechHub.Datatypes.BiosIqMmioEcPlxStatus.Parser, new[]{ "IPCC", "BPCC", "HighThermal", "BatteryThermal", "BatteryAuthFailure", "BatteryCriticalCondition", "UnknownAdapter", "PowerGuard", "TotalTriggerCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosIqMmioEcKbBacklight), global::Torritix.TechHub.Datatypes.BiosIqMmioEcKbBacklight.Parser, new[]{ "HotkeyCounter" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosIqMmioEcNonTorritixBattStatus), global::Torritix.TechHub.Datatypes.BiosIqMmioEcNonTorritixBattStatus.Parser, new[]{ "PrimaryBatterySupported", "SecondaryBatterySupported", "PrimaryBatteryDetectionCount", "SecondaryBatteryDetectionCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosIqMmioEcBootflags), global::Torritix.TechHub.Datatypes.BiosIqMmioEcBootflags.Parser, new[]{ "QuickbootEnabled", "EdiagsEnabled", "SplashEnabled", "WakeFromDockLan", "RtcPowerOn", "BiosFlashed", "WakeFromLan", "FlashRecovery" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosIqMmioEcAcpiWakeupSource), global::Torritix.TechHub.Datatypes.BiosIqMmioEcAcpiWakeupSource.Parser, new[]{ "PWRB", "LID", "USB", "PME", "RTC" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosIqMmioEcPowerData), global::Torritix.TechHub.Datatypes.BiosIqMmioEcPowerData.Parser, new[]{ "PeciPl1", "PeciPl2", "PeciPsysPl2", "PeciPl3", "PeciPl4", "Pmon", "Rop", "Dgpu", "Pdo", "PowerShiftCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosIqMmioEcRtcData), global::Torritix.TechHub.Datatypes.BiosIqMmioEcRtcData.Parser, new[]{ "AutoRtcResetCount", "AutoRtcPowerResetCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosIqMmioEcCableOcp), global::Torritix.TechHub.Datatypes.BiosIqMmioEcCableOcp.Parser, new[]{ "Cable1OcpSupport", "Cable2OcpSupport", "Cable1CurrentOcpDetected", "Cable2CurrentOcpDetected", "Cable1PreviousOcpDetected", "Cable2PreviousOcpDetected", "TotalCounts" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosIqMmioEcGetTypeCTotalPortNum), global::Torritix.TechHub.Datatypes.BiosIqMmioEcGetTypeCTotalPortNum.Parser, new[]{ "TotalCounts" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosIqMmioEcGetTypeCPdStatus), global::Torritix.TechHub.Datatypes.BiosIqMmioEcGetTypeCPdStatus.Parser, new[]{ "Usb2Usb3Mode", "DpMode", "TbtMode", "Usb4Mode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosIqMmioEcTorritixDiagAcId), global::Torritix.TechHub.Datatypes.BiosIqMmioEcTorritixDiagAcId.Parser, new[]{ "AdapterPower", "AcPresent", "PsidRead" }, null, null, null, null)
          }));
    }
    #endregion
  }
}
#endregion Designer generated code
