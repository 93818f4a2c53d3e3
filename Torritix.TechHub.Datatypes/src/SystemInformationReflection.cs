/*
 * Builds the protobuf file descriptor for the SystemInformation message once, when the class is
 * first used, and exposes it through a static property. The static constructor decodes an embedded
 * serialized descriptor and links it to the protobuf wrapper and timestamp descriptors it imports.
 * It then binds the generated SystemInformation class, its parser, its thirteen property names and
 * its two nested enum types to that descriptor.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from SystemInformation.proto</summary>
  public static class SystemInformationReflection {

    #region Descriptor
    /// <summary>
    /// Callers never see an unset value, because the CLR runs the static constructor before the
    /// first access to any member of the class.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and not changed afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this once and guards it against concurrent first use; if it throws, later uses
    /// of the class fail with TypeInitializationException.
    /// </summary>
    static SystemInformationReflection() {
      // The Base64 fragments are joined and decoded into the serialized descriptor bytes. A
      // malformed fragment would raise FormatException here and leave the whole class unusable.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdTeXN0ZW1JbmZvcm1hdGlvbi5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0",
            "eXBlcxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvGh9nb29nbGUv",
            "cHJvdG9idWYvdGltZXN0YW1wLnByb3RvIoMMChFTeXN0ZW1JbmZvcm1hdGlv",
            "bhIxCgtCaW9zVmVyc2lvbhgBIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJp",
            "bmdWYWx1ZRJQCgtDaGFzc2lzVHlwZRgCIAEoDjI7LkRlbGwuVGVjaEh1Yi5E",
            "YXRhdHlwZXMuU3lzdGVtSW5mb3JtYXRpb24uU3lzdGVtQ2hhc3Npc1R5cGUS",
            "WgoQQ2hhc3Npc0NhdGFsb2d1ZRgDIAEoDjJALkRlbGwuVGVjaEh1Yi5EYXRh",
            "dHlwZXMuU3lzdGVtSW5mb3JtYXRpb24uU3lzdGVtQ2hhc3Npc0NhdGFsb2d1",
            "ZRIqCgROYW1lGAQgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVl",
            "EjAKClNlcnZpY2VUYWcYBSABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5n",
            "VmFsdWUSLgoIQXNzZXRUYWcYBiABKAsyHC5nb29nbGUucHJvdG9idWYuU3Ry",
            "aW5nVmFsdWUSMwoPTWFudWZhY3R1cmVEYXRlGAcgASgLMhouZ29vZ2xlLnBy",
            "b3RvYnVmLlRpbWVzdGFtcBIyCg5GaXJzdFBvd2VyRGF0ZRgIIAEoCzIaLmdv",
            "b2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASLgoISG9zdG5hbWUYCSABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMAoKQ2FwYWJpbGl0eRgKIAMo",
            "CzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIyCgxNYW51ZmFjdHVy",
            "ZXIYCyABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSOQoTVGlt",
            "ZXJSZXNvbHV0aW9uSW5OUxgMIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50",
            "MzJWYWx1ZRIvCglTa3VOdW1iZXIYDSABKAsyHC5nb29nbGUucHJvdG9idWYu",
            "U3RyaW5nVmFsdWUilAUKEVN5c3RlbUNoYXNzaXNUeXBlEhkKFUNoYXNzaXNU",
            "eXBlUmVzZXJ2ZWRJRBAAEhQKEE90aGVyQ2hhc3Npc1R5cGUQARIWChJVbmtu",
            "b3duQ2hhc3Npc1R5cGUQAhILCgdEZXNrdG9wEAMSFQoRTG93UHJvZmlsZURl",
            "c2t0b3AQBBIMCghQaXp6YUJveBAFEg0KCU1pbmlUb3dlchAGEgkKBVRvd2Vy",
            "EAcSDAoIUG9ydGFibGUQCBIKCgZMYXB0b3AQCRIMCghOb3RlYm9vaxAKEgwK",
            "CEhhbmRIZWxkEAsSEgoORG9ja2luZ1N0YXRpb24QDBIMCghBbGxJbk9uZRAN",
            "Eg8KC1N1Yk5vdGVib29rEA4SDwoLU3BhY2VTYXZpbmcQDxIMCghMdW5jaEJv",
            "eBAQEhUKEU1haW5TZXJ2ZXJDaGFzc2lzEBESFAoQRXhwYW5zaW9uQ2hhc3Np",
            "cxASEg4KClN1YkNoYXNzaXMQExIXChNCdXNFeHBhbnNpb25DaGFzc2lzEBQS",
            "FQoRUGVyaXBoZXJhbENoYXNzaXMQFRIPCgtSQUlEQ2hhc3NpcxAWEhQKEFJh",
            "Y2tNb3VudENoYXNzaXMQFxIQCgxTZWFsZWRDYXNlUEMQGBIWChJNdWx0aVN5",
            "c3RlbUNoYXNzaXMQGRIOCgpDb21wYWN0UENJEBoSDwoLQWR2YW5jZWRUQ0EQ",
            "GxIJCgVCbGFkZRAcEhIKDkJsYWRlRW5jbG9zdXJlEB0SCgoGVGFibGV0EB4S",
            "DwoLQ29udmVydGlibGUQHxIOCgpEZXRhY2hhYmxlECASDgoKSW9UR2F0ZXdh",
            "eRAhEg4KCkVtYmVkZGVkUEMQIhIKCgZNaW5pUEMQIxILCgdTdGlja1BDECQi",
            "fQoWU3lzdGVtQ2hhc3Npc0NhdGFsb2d1ZRIiCh5DaGFzc2lzVHlwZUNhdGFs",
            "b2d1ZVJlc2VydmVkSUQQABIUChBEZXNrdG9wQ2F0YWxvZ3VlEAESEwoPTGFw",
            "dG9wQ2F0YWxvZ3VlEAISFAoQVW5rbm93bkNhdGFsb2d1ZRADYgZwcm90bzM="));
      // The dependency array supplies the imported descriptors so that references to wrapper and
      // timestamp types can resolve. The outer nulls mean there are no file-level enums or
      // extensions. For the message, the property names are matched to fields by position, so
      // their order must follow the field order. The nulls around the enum array mean it has no
      // oneofs, extensions or nested messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.SystemInformation), global::Torritix.TechHub.Datatypes.SystemInformation.Parser, new[]{ "BiosVersion", "ChassisType", "ChassisCatalogue", "Name", "ServiceTag", "AssetTag", "ManufactureDate", "FirstPowerDate", "Hostname", "Capability", "Manufacturer", "TimerResolutionInNS", "SkuNumber" }, null, new[]{ typeof(global::Torritix.TechHub.Datatypes.SystemInformation.Types.SystemChassisType), typeof(global::Torritix.TechHub.Datatypes.SystemInformation.Types.SystemChassisCatalogue) }, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
