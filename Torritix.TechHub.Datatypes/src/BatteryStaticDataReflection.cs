/*
 * Builds the protobuf file descriptor for BatteryStaticData.proto once, when the class is first
 * used, and exposes it through a static property. The static constructor decodes an embedded
 * base64 serialized descriptor into bytes. It passes them to FileDescriptor.FromGeneratedCode
 * along with the wrappers and timestamp well-known-type descriptors the proto imports. It also
 * binds the BatteryStaticData message class, its parser, its 22 property names and its nested
 * BatteryLocation enum to the descriptor, so protobuf reflection can map fields to CLR members.
 * Warnings about missing XML docs and obsolete members are suppressed for the whole file.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from BatteryStaticData.proto</summary>
  public static partial class BatteryStaticDataReflection {

    #region Descriptor
    /// <summary>File descriptor for BatteryStaticData.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // C# runs the static constructor before this getter first executes, so callers get the built
      // descriptor. If construction throws, every access fails with a TypeInitializationException
      // instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only by the static constructor and read only through Descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs at most once, before the first access to any static member of this class.
    /// </summary>
    static BatteryStaticDataReflection() {
      // The string chunks concatenate into one base64 text, which decodes to the serialized
      // descriptor bytes. Malformed input would make FromBase64String throw a FormatException
      // during type initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdCYXR0ZXJ5U3RhdGljRGF0YS5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0",
            "eXBlcxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvGh9nb29nbGUv",
            "cHJvdG9idWYvdGltZXN0YW1wLnByb3RvIrgLChFCYXR0ZXJ5U3RhdGljRGF0",
            "YRI0Cg5Mb2NhdGlvbkluVGV4dBgBIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5T",
            "dHJpbmdWYWx1ZRJLCghMb2NhdGlvbhgCIAEoDjI5LkRlbGwuVGVjaEh1Yi5E",
            "YXRhdHlwZXMuQmF0dGVyeVN0YXRpY0RhdGEuQmF0dGVyeUxvY2F0aW9uEjAK",
            "CkNhcGFiaWxpdHkYAyADKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSPAoXRnVsbENoYXJnZUNhcGFjaXR5SW5tQWgYBCABKAsyGy5nb29nbGUu",
            "cHJvdG9idWYuSW50MzJWYWx1ZRI8ChdGdWxsQ2hhcmdlQ2FwYWNpdHlJbm1X",
            "aBgFIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQzMlZhbHVlEjgKE0Rlc2ln",
            "bkNhcGFjaXR5SW5tQWgYBiABKAsyGy5nb29nbGUucHJvdG9idWYuSW50MzJW",
            "YWx1ZRI4ChNEZXNpZ25DYXBhY2l0eUlubVdoGAcgASgLMhsuZ29vZ2xlLnBy",
            "b3RvYnVmLkludDMyVmFsdWUSNgoRRGVzaWduVm9sdGFnZUlubVYYCCABKAsy",
            "Gy5nb29nbGUucHJvdG9idWYuSW50MzJWYWx1ZRIxCgxTZXJpYWxOdW1iZXIY",
            "CSABKAsyGy5nb29nbGUucHJvdG9idWYuSW50MzJWYWx1ZRI2ChFCYXR0bWFu",
            "Q2FwYWJpbGl0eRgKIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQzMlZhbHVl",
            "EjMKD01hbnVmYWN0dXJlRGF0ZRgLIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5U",
            "aW1lc3RhbXASNwoRU3BlY2lmaWNhdGlvbkluZm8YDCABKAsyHC5nb29nbGUu",
            "cHJvdG9idWYuVUludDMyVmFsdWUSLAoHVmVyc2lvbhgNIAEoCzIbLmdvb2ds",
            "ZS5wcm90b2J1Zi5JbnQzMlZhbHVlEi0KCFJldmlzaW9uGA4gASgLMhsuZ29v",
            "Z2xlLnByb3RvYnVmLkludDMyVmFsdWUSMgoMTWFudWZhY3R1cmVyGA8gASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEioKBE5hbWUYECABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSLwoJQ2hlbWlzdHJ5GBEg",
            "ASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEisKBUVwcGlkGBIg",
            "ASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjEKC0Rlc2NyaXB0",
            "aW9uGBMgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEkkKI01h",
            "eGltdW1FcnJvclBlcmNlbnRhZ2VJbkJhdHRlcnlEYXRhGBQgASgLMhwuZ29v",
            "Z2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEj4KGERlc2lnbkNhcGFjaXR5TXVs",
            "dGlwbGllchgVIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRI7",
            "ChdJc1BvcnRhYmxlQmF0dGVyeUFjdGl2ZRgWIAEoCzIaLmdvb2dsZS5wcm90",
            "b2J1Zi5Cb29sVmFsdWUi1gEKD0JhdHRlcnlMb2NhdGlvbhITCg9JbnZhbGlk",
            "TG9jYXRpb24QABISCg5MZWZ0QmF5QmF0dGVyeRABEhMKD1JpZ2h0QmF5QmF0",
            "dGVyeRACEhIKDlByaW1hcnlCYXR0ZXJ5EAMSFAoQU2Vjb25kYXJ5QmF0dGVy",
            "eRAEEhMKD0RvY2tMZWZ0QmF0dGVyeRAREhQKEERvY2tSaWdodEJhdHRlcnkQ",
            "EhIWChJEb2NrUHJpbWFyeUJhdHRlcnkQExIYChREb2NrU2Vjb25kYXJ5QmF0",
            "dGVyeRAUYgZwcm90bzM="));
      // The dependency array must hold the descriptors of the files the proto imports, or building
      // the descriptor fails. The names in the property list follow the descriptor's field order,
      // so reflection pairs the first name with the first field, the second with the second, and
      // so on.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BatteryStaticData), global::Torritix.TechHub.Datatypes.BatteryStaticData.Parser, new[]{ "LocationInText", "Location", "Capability", "FullChargeCapacityInmAh", "FullChargeCapacityInmWh", "DesignCapacityInmAh", "DesignCapacityInmWh", "DesignVoltageInmV", "SerialNumber", "BattmanCapability", "ManufactureDate", "SpecificationInfo", "Version", "Revision", "Manufacturer", "Name", "Chemistry", "Eppid", "Description", "MaximumErrorPercentageInBatteryData", "DesignCapacityMultiplier", "IsPortableBatteryActive" }, null, new[]{ typeof(global::Torritix.TechHub.Datatypes.BatteryStaticData.Types.BatteryLocation) }, null, null)
          }));
    }
    #endregion

  }
}
#endregion
