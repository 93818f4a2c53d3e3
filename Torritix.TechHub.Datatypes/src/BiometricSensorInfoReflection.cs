/*
 * Builds the protobuf file descriptor for the biometric sensor info message and its sensor subtype
 * enum, and exposes it through Descriptor. The static constructor decodes an embedded base64 blob
 * into descriptor bytes and passes them to FromGeneratedCode together with the wrapper and
 * timestamp descriptors it depends on. That call links the CLR enum and message types to the
 * parsed schema. The runtime runs the static constructor before the first static access, so
 * Descriptor is already set when read.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from BiometricSensorInfo.proto</summary>
  public static class BiometricSensorInfoReflection {
    #region Descriptor
    /// <summary>File descriptor for BiometricSensorInfo.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field filled by the static constructor; nothing is built lazily here.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only once, in the static constructor; no other member of this class writes it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// If decoding or descriptor building throws here, the type initializer fails, and every later
    /// access to this class throws TypeInitializationException.
    /// </summary>
    static BiometricSensorInfoReflection() {
      // The string pieces are joined before decoding, so they must stay one contiguous, valid
      // base64 text; FromBase64String throws FormatException otherwise.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChlCaW9tZXRyaWNTZW5zb3JJbmZvLnByb3RvEhZEZWxsLlRlY2hIdWIuRGF0",
            "YXR5cGVzGh5nb29nbGUvcHJvdG9idWYvd3JhcHBlcnMucHJvdG8aH2dvb2ds",
            "ZS9wcm90b2J1Zi90aW1lc3RhbXAucHJvdG8isgcKE0Jpb21ldHJpY1NlbnNv",
            "ckluZm8SKgoETmFtZRgBIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
            "YWx1ZRIvCglDbGFzc0d1aWQYAiABKAsyHC5nb29nbGUucHJvdG9idWYuU3Ry",
            "aW5nVmFsdWUSMAoKSGFyZHdhcmVJZBgDIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5TdHJpbmdWYWx1ZRI2ChBEZXZpY2VJbnN0YW5jZUlkGAQgASgLMhwuZ29v",
            "Z2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEi4KCFBOUENsYXNzGAUgASgLMhwu",
            "Z29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEi0KCUlzUHJlc2VudBgGIAEo",
            "CzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSLQoHU2VydmljZRgHIAEo",
            "CzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIzCg1Ecml2ZXJWZXJz",
            "aW9uGAggASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEi0KB0lu",
            "Zk5hbWUYCSABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSNAoO",
            "RHJpdmVyUHJvdmlkZXIYCiABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5n",
            "VmFsdWUSLgoKRHJpdmVyRGF0ZRgLIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5U",
            "aW1lc3RhbXASMQoMV2luQmlvVW5pdElEGAwgASgLMhsuZ29vZ2xlLnByb3Rv",
            "YnVmLkludDMyVmFsdWUSSwoTQmlvbWV0cmljU2Vuc29yVHlwZRgNIAEoDjIu",
            "LkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuQmlvbWV0cmljU2Vuc29yU3ViVHlw",
            "ZRIxCgtEZXZpY2VCdXNJRBgOIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJp",
            "bmdWYWx1ZRIwCgpEcml2ZXJOYW1lGA8gASgLMhwuZ29vZ2xlLnByb3RvYnVm",
            "LlN0cmluZ1ZhbHVlEjIKDE1hbnVmYWN0dXJlchgQIAEoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5TdHJpbmdWYWx1ZRIwCgpDYXBhYmlsaXR5GBEgAygLMhwuZ29v",
            "Z2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjEKC0Rlc2NyaXB0aW9uGBIgASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlKm8KFkJpb21ldHJpY1Nl",
            "bnNvclN1YlR5cGUSFQoRU2Vuc29yVHlwZVVua25vd24QABIeChpGaW5nZXJw",
            "cmludFNlbnNvclR5cGVTd2lwZRABEh4KGkZpbmdlcnByaW50U2Vuc29yVHlw",
            "ZVRvdWNoEAJiBnByb3RvMw=="));
      // The dependency array lets field types that refer to wrapper and timestamp messages
      // resolve. The eighteen property names are matched by position to the message's fields, so
      // their order must follow the schema.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Torritix.TechHub.Datatypes.BiometricSensorSubType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiometricSensorInfo), global::Torritix.TechHub.Datatypes.BiometricSensorInfo.Parser, new[]{ "Name", "ClassGuid", "HardwareId", "DeviceInstanceId", "PNPClass", "IsPresent", "Service", "DriverVersion", "InfName", "DriverProvider", "DriverDate", "WinBioUnitID", "BiometricSensorType", "DeviceBusID", "DriverName", "Manufacturer", "Capability", "Description" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
