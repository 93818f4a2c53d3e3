/*
 * Builds the protobuf file descriptor for the MonitorInfo message and its enums once, then keeps
 * it so the Google.Protobuf runtime can reflect over those types. The static constructor
 * base64-decodes an embedded blob of serialized descriptor bytes. It passes those bytes to
 * FileDescriptor.FromGeneratedCode, together with the well-known wrappers and timestamp
 * descriptors they depend on and the CLR types that back each declared enum and message. The
 * result is kept in one private static field that the Descriptor property reads, so callers need
 * no setup call before using it.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from monitor_info.proto</summary>
  public static class MonitorInfoReflection {

    #region Descriptor
    /// <summary>File descriptor for monitor_info.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // If decoding or building the descriptor fails in the static constructor, reading this
      // property throws TypeInitializationException instead of returning null, and the type stays
      // unusable for the rest of the process.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only by the static constructor; nothing else in the class writes it, so every
    /// reader gets the same instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this once, before the first access to any static member of the class, and
    /// blocks other threads until it finishes. Concurrent first readers of Descriptor therefore
    /// cannot see a half-built value.
    /// </summary>
    static MonitorInfoReflection() {
      // The string pieces are joined into one base64 text and decoded to the serialized file
      // descriptor bytes. If an edit to any piece breaks the base64 form, Convert.FromBase64String
      // throws FormatException here, and that surfaces to callers as a type initialization
      // failure.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChFNb25pdG9ySW5mby5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0eXBlcxoe",
            "Z29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvGh9nb29nbGUvcHJvdG9i",
            "dWYvdGltZXN0YW1wLnByb3RvIoATCgtNb25pdG9ySW5mbxIxCg1Jc0RlbGxN",
            "b25pdG9yGAEgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRIvCglN",
            "b2RlbE5hbWUYAiABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUS",
            "MgoMU2VyaWFsTnVtYmVyGAMgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmlu",
            "Z1ZhbHVlEjEKDUhhc1NlcnZpY2VUYWcYBCABKAsyGi5nb29nbGUucHJvdG9i",
            "dWYuQm9vbFZhbHVlEjgKElZlbmRvclNwZWNpZmljRGF0YRgFIAEoCzIcLmdv",
            "b2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIzCg1Ecml2ZXJWZXJzaW9uGAYg",
            "ASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjcKEldpZHRoSW5N",
            "aWxsaW1ldGVycxgHIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQzMlZhbHVl",
            "EjgKE0hlaWdodEluTWlsbGltZXRlcnMYCCABKAsyGy5nb29nbGUucHJvdG9i",
            "dWYuSW50MzJWYWx1ZRI2ChBEaWFnb25hbEluSW5jaGVzGAkgASgLMhwuZ29v",
            "Z2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEi8KCkdhbW1hVmFsdWUYCiABKAsy",
            "Gy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRIsCgdUZXh0RHBpGAsgASgL",
            "MhsuZ29vZ2xlLnByb3RvYnVmLkludDMyVmFsdWUSOgoUTWFudWZhY3R1cmVk",
            "V2Vla1llYXIYDCABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUS",
            "OQoTUHJlZmVycmVkVGltaW5nTW9kZRgNIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5TdHJpbmdWYWx1ZRI2CgpTaWduYWxUeXBlGA4gASgOMiIuRGVsbC5UZWNo",
            "SHViLkRhdGF0eXBlcy5TaWduYWxUeXBlEkYKEkR2aVN0YW5kYXJkU3VwcG9y",
            "dBgPIAEoDjIqLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRHZpU3RhbmRhcmRT",
            "dXBwb3J0EjwKDUNvbG9yQml0RGVwdGgYECABKA4yJS5EZWxsLlRlY2hIdWIu",
            "RGF0YXR5cGVzLkNvbG9yQml0RGVwdGgSSgoURGlzcGxheUZyZXF1ZW5jeVR5",
            "cGUYESABKA4yLC5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkRpc3BsYXlGcmVx",
            "dWVuY3lUeXBlElIKLklzUHJlZmVycmVkVGltaW5nTW9kZUluY2x1ZGVzTmF0",
            "aXZlSW5mb3JtYXRpb24YEiABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZh",
            "bHVlEjwKGElzU3RhbmRhcmRTUmdiQ29sb3JTcGFjZRgTIAEoCzIaLmdvb2ds",
            "ZS5wcm90b2J1Zi5Cb29sVmFsdWUSSAoTQ29sb3JFbmNvZGluZ0Zvcm1hdBgU",
            "IAEoDjIrLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuQ29sb3JFbmNvZGluZ0Zv",
            "cm1hdBI4ChRJc0FjdGl2ZU9mZlN1cHBvcnRlZBgVIAEoCzIaLmdvb2dsZS5w",
            "cm90b2J1Zi5Cb29sVmFsdWUSOgoWSXNTdXNwZW5kTW9kZVN1cHBvcnRlZBgW",
            "IAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSOgoWSXNTdGFuZGJ5",
            "TW9kZVN1cHBvcnRlZBgXIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFs",
            "dWUSMQoLRWRpZFZlcnNpb24YGCABKAsyHC5nb29nbGUucHJvdG9idWYuU3Ry",
            "aW5nVmFsdWUSMAoKRHJpdmVyUGF0aBgZIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5TdHJpbmdWYWx1ZRIuCgpEcml2ZXJEYXRlGBogASgLMhouZ29vZ2xlLnBy",
            "b3RvYnVmLlRpbWVzdGFtcBI0Cg5Ecml2ZXJQcm92aWRlchgbIAEoCzIcLmdv",
            "b2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIvCglEZXZpY2VLZXkYHCABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMAoKSGFyZHdhcmVJZBgd",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRI6ChRIb3Jpem9u",
            "dGFsUmVzb2x1dGlvbhgeIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJW",
            "YWx1ZRI4ChJWZXJ0aWNhbFJlc29sdXRpb24YHyABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuVUludDMyVmFsdWUSMgoMQml0c1BlclBpeGVsGCAgASgLMhwuZ29v",
            "Z2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEjoKFERpc3BsYXlGcmVxdWVuY3lJ",
            "bkh6GCEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEjAKCkNh",
            "cGFiaWxpdHkYIiADKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUS",
            "KgoETmFtZRgjIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIx",
            "CgtEZXNjcmlwdGlvbhgkIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
            "YWx1ZRIvCglNb25pdG9ySWQYJSABKAsyHC5nb29nbGUucHJvdG9idWYuU3Ry",
            "aW5nVmFsdWUSNgoQTWFudWZhY3R1cmVyTmFtZRgmIAEoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5TdHJpbmdWYWx1ZRI2ChBNYW51ZmFjdHVyZWRZZWFyGCcgASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEjYKEE1hbnVmYWN0dXJl",
            "ZFdlZWsYKCABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSMQoL",
            "UHJvZHVjdENvZGUYKSABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSNgoQVXNlckZyaWVuZGx5TmFtZRgqIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5TdHJpbmdWYWx1ZRI1ChFJc0ludGVybmFsTW9uaXRvchgrIAEoCzIaLmdv",
            "b2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUqPAoKU2lnbmFsVHlwZRIVChFTaWdu",
            "YWxUeXBlVW5rbm93bhAAEgoKBkFuYWxvZxABEgsKB0RpZ2l0YWwQAirvAQoT",
            "Q29sb3JFbmNvZGluZ0Zvcm1hdBIeChpDb2xvckVuY29kaW5nRm9ybWF0VW5r",
            "bm93bhAAEh4KGk1vbm9jaHJvbWVHcmF5c2NhbGVEaXNwbGF5EAESFQoRUkdC",
            "Q29sb3JlZERpc3BsYXkQAhIYChROb25SZ2JDb2xvcmVkRGlzcGxheRADEhgK",
            "FERpc3BsYXlUeXBlVW5kZWZpbmVkEAQSCgoGUkdCNDQ0EAsSEgoOUkdCNDQ0",
            "WUNyQ2I0NDQQDBIRCg1SR0I0NDRDckNiNDIyEA0SGgoWUkdCNDQ0WUNyQ2I0",
            "NDRZQ3JDYjQyMhAOKrsBChJEdmlTdGFuZGFyZFN1cHBvcnQSHQoZRHZpU3Rh",
            "bmRhcmRTdXBwb3J0VW5rbm93bhAAEhMKD0R2aUlzTm90RGVmaW5lZBABEhIK",
            "DkR2aUlzU3VwcG9ydGVkEAISFQoRSERNSV9hSXNTdXBwb3J0ZWQQAxIVChFI",
            "RE1JX2JJc1N1cHBvcnRlZBAEEhMKD01ERElJc1N1cHBvcnRlZBAFEhoKFkRp",
            "c3BsYXlQb3J0SXNTdXBwb3J0ZWQQBirxAQoNQ29sb3JCaXREZXB0aBIYChRD",
            "b2xvckJpdERlcHRoVW5rbm93bhAAEhAKDElzTm90RGVmaW5lZBABEhoKFlNp",
            "eEJpdHNQZXJQcmltYXJ5Q29sb3IQAhIcChhFaWdodEJpdHNQZXJQcmltYXJ5",
            "Q29sb3IQAxIaChZUZW5CaXRzUGVyUHJpbWFyeUNvbG9yEAQSHQoZVHdlbHZl",
            "Qml0c1BlclByaW1hcnlDb2xvchAFEh8KG0ZvdXJ0ZWVuQml0c1BlclByaW1h",
            "cnlDb2xvchAGEh4KGlNpeHRlZW5CaXRzUGVyUHJpbWFyeUNvbG9yEAcqWQoU",
            "RGlzcGxheUZyZXF1ZW5jeVR5cGUSHwobRGlzcGxheUZyZXF1ZW5jeVR5cGVV",
            "bmtub3duEAASEAoMTm9uQ29udGlub3VzEAESDgoKQ29udGludW91cxACYgZw",
            "cm90bzM="));
      // The dependency array supplies the wrappers and timestamp descriptors, which are already
      // built by their own static initializers, so that field types the blob refers to by name can
      // be resolved. In the type info, the first array lists the CLR enum types, which are matched
      // by position to the enums declared in the descriptor. The null that follows means no
      // extensions are registered. MonitorInfo is then paired with its Parser and a list of
      // property names that the runtime matches by position to the message fields, to find the
      // accessors it uses for reflection. Reordering either list, or renaming a property without
      // updating its string here, breaks that matching. The four trailing nulls declare no oneofs,
      // nested enums, extensions or nested message types for MonitorInfo.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Torritix.TechHub.Datatypes.SignalType), typeof(global::Torritix.TechHub.Datatypes.ColorEncodingFormat), typeof(global::Torritix.TechHub.Datatypes.DviStandardSupport), typeof(global::Torritix.TechHub.Datatypes.ColorBitDepth), typeof(global::Torritix.TechHub.Datatypes.DisplayFrequencyType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.MonitorInfo), global::Torritix.TechHub.Datatypes.MonitorInfo.Parser, new[]{ "IsTorritixMonitor", "ModelName", "SerialNumber", "HasServiceTag", "VendorSpecificData", "DriverVersion", "WidthInMillimeters", "HeightInMillimeters", "DiagonalInInches", "GammaValue", "TextDpi", "ManufacturedWeekYear", "PreferredTimingMode", "SignalType", "DviStandardSupport", "ColorBitDepth", "DisplayFrequencyType", "IsPreferredTimingModeIncludesNativeInformation", "IsStandardSRgbColorSpace", "ColorEncodingFormat", "IsActiveOffSupported", "IsSuspendModeSupported", "IsStandbyModeSupported", "EdidVersion", "DriverPath", "DriverDate", "DriverProvider", "DeviceKey", "HardwareId", "HorizontalResolution", "VerticalResolution", "BitsPerPixel", "DisplayFrequencyInHz", "Capability", "Name", "Description", "MonitorId", "ManufacturerName", "ManufacturedYear", "ManufacturedWeek", "ProductCode", "UserFriendlyName", "IsInternalMonitor" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
