/*
 * Builds the protobuf file descriptor for the DeviceState message once and exposes it, so
 * Google.Protobuf reflection and JSON formatting can describe that message. The descriptor is
 * decoded from embedded base64 bytes and linked against the Timestamp and wrapper well-known type
 * descriptors. It is then bound to the DeviceState class, its parser, thirteen property names and
 * three nested enum types.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from DeviceState.proto</summary>
  public static class DeviceStateReflection {
    #region Descriptor
    /// <summary>File descriptor for DeviceState.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this runs the static constructor first, so an unbuilt descriptor is never
      // returned.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only by the static constructor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, on the first static access to this class, such as reading Descriptor.
    /// </summary>
    static DeviceStateReflection() {
      // The pieces join into one base64 text, which decodes to the serialized descriptor bytes.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChFEZXZpY2VTdGF0ZS5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0eXBlcxof",
            "Z29vZ2xlL3Byb3RvYnVmL3RpbWVzdGFtcC5wcm90bxoeZ29vZ2xlL3Byb3Rv",
            "YnVmL3dyYXBwZXJzLnByb3RvIowICgtEZXZpY2VTdGF0ZRI7CgRUeXBlGAEg",
            "ASgOMi0uRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5EZXZpY2VTdGF0ZS5FdmVu",
            "dFR5cGUSNAoQVGltZU9mT2NjdXJyZW5jZRgCIAEoCzIaLmdvb2dsZS5wcm90",
            "b2J1Zi5UaW1lc3RhbXASMQoLRGV2aWNlQ2xhc3MYAyABKAsyHC5nb29nbGUu",
            "cHJvdG9idWYuU3RyaW5nVmFsdWUSMgoMTWFudWZhY3R1cmVyGAQgASgLMhwu",
            "Z29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEi0KB0NhcHRpb24YBSABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSLgoIRGV2aWNlSUQYBiAB",
            "KAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMQoLRGVzY3JpcHRp",
            "b24YByABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSLgoIUG5Q",
            "Q2xhc3MYCCABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMAoK",
            "Q2FwYWJpbGl0eRgJIAMoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1",
            "ZRItCglJc1ByZXNlbnQYCiABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZh",
            "bHVlEkwKDEZ1bmN0aW9uVHlwZRgLIAEoDjI2LkRlbGwuVGVjaEh1Yi5EYXRh",
            "dHlwZXMuRGV2aWNlU3RhdGUuRGV2aWNlRnVuY3Rpb25UeXBlElAKDkNvbm5l",
            "Y3Rpb25UeXBlGAwgASgOMjguRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5EZXZp",
            "Y2VTdGF0ZS5EZXZpY2VDb25uZWN0aW9uVHlwZRIvCgpQb3J0TnVtYmVyGA0g",
            "ASgLMhsuZ29vZ2xlLnByb3RvYnVmLkludDMyVmFsdWUiMQoJRXZlbnRUeXBl",
            "EggKBE5vbmUQABINCglJbnNlcnRpb24QARILCgdSZW1vdmFsEAIiiAEKEkRl",
            "dmljZUZ1bmN0aW9uVHlwZRIXChNVbmtub3duRnVuY3Rpb25UeXBlEAASCgoG",
            "Q2FtZXJhEAESCQoFTW91c2UQAhIUChBBdWRpb0lucHV0T3V0cHV0EAMSDAoI",
            "S2V5Ym9hcmQQBBILCgdNb25pdG9yEAUSEQoNU3RvcmFnZURldmljZRAGInEK",
            "FERldmljZUNvbm5lY3Rpb25UeXBlEhkKFVVua25vd25Db25uZWN0aW9uVHlw",
            "ZRAAEgcKA1VzYhABEg0KCUJsdWV0b290aBACEggKBEhkbWkQAxINCglBdWRp",
            "b0phY2sQBBINCglNZWRpYUNhcmQQBWIGcHJvdG8z"));
      // Both well-known descriptors are listed as dependencies because the message's fields refer
      // to those types. The property names must follow the descriptor's field order. The nulls
      // mean no oneof names, no extensions and no nested message types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.DeviceState), global::Torritix.TechHub.Datatypes.DeviceState.Parser, new[]{ "Type", "TimeOfOccurrence", "DeviceClass", "Manufacturer", "Caption", "DeviceID", "Description", "PnPClass", "Capability", "IsPresent", "FunctionType", "ConnectionType", "PortNumber" }, null, new[]{ typeof(global::Torritix.TechHub.Datatypes.DeviceState.Types.EventType), typeof(global::Torritix.TechHub.Datatypes.DeviceState.Types.DeviceFunctionType), typeof(global::Torritix.TechHub.Datatypes.DeviceState.Types.DeviceConnectionType) }, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
