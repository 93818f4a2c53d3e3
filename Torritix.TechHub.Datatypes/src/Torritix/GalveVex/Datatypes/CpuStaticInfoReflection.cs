#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from CpuStaticInfo.proto</summary>
  public static class CpuStaticInfoReflection {

    #region Descriptor
    /// <summary>File descriptor for CpuStaticInfo.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property first runs the static constructor, so callers get the built
      // descriptor; if building it threw, the read raises TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once, in the static constructor, and not changed afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once per application domain, before any static member of the class is
    /// first used.
    /// </summary>
    static CpuStaticInfoReflection() {
      // The joined pieces must stay an exact Base64 encoding of the serialized descriptor, since
      // altering any piece changes the bytes parsed below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChNDcHVTdGF0aWNJbmZvLnByb3RvEhZEZWxsLlRlY2hIdWIuRGF0YXR5cGVz",
            "Gh5nb29nbGUvcHJvdG9idWYvd3JhcHBlcnMucHJvdG8ioAkKDUNwdVN0YXRp",
            "Y0luZm8SMgoMTWFudWZhY3R1cmVyGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVm",
            "LlN0cmluZ1ZhbHVlEioKBE5hbWUYAiABKAsyHC5nb29nbGUucHJvdG9idWYu",
            "U3RyaW5nVmFsdWUSNwoRU29ja2V0RGVzaWduYXRpb24YAyABKAsyHC5nb29n",
            "bGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMQoLUHJvY2Vzc29ySWQYBCABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSNgoQTWF4Q2xvY2tTcGVl",
            "ZE1IehgFIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRIzCg1O",
            "dW1iZXJPZkNvcmVzGAYgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZh",
            "bHVlEjoKFE51bWJlck9mRW5hYmxlZENvcmVzGAcgASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLlVJbnQzMlZhbHVlEj8KGU51bWJlck9mTG9naWNhbFByb2Nlc3Nv",
            "cnMYCCABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSMAoKR2Vu",
            "ZXJhdGlvbhgJIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRIb",
            "ChNMZXZlbDFDYWNoZVNpemVJbktiGAogAygNEjkKE0xldmVsMkNhY2hlU2l6",
            "ZUluS2IYCyABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSOQoT",
            "TGV2ZWwzQ2FjaGVTaXplSW5LYhgMIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5V",
            "SW50MzJWYWx1ZRI7ChVOdW1iZXJPZkV4dGVuZGVkQ29yZXMYDSABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSQgocTnVtYmVyT2ZFbmFibGVk",
            "RXh0ZW5kZWRDb3JlcxgOIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJW",
            "YWx1ZRJHCiFOdW1iZXJPZkV4dGVuZGVkTG9naWNhbFByb2Nlc3NvcnMYDyAB",
            "KAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSMAoKQ2FwYWJpbGl0",
            "eRgQIAMoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRI7ChVCaW9z",
            "TWljcm9jb2RlUmV2aXNpb24YESABKAsyHC5nb29nbGUucHJvdG9idWYuVUlu",
            "dDMyVmFsdWUSPgoYQ3VycmVudE1pY3JvY29kZVJldmlzaW9uGBIgASgLMhwu",
            "Z29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEjEKC0Rlc2NyaXB0aW9uGBMg",
            "ASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjIKDkNQVVZQcm9T",
            "dXBwb3J0GBQgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRI0Cg5i",
            "YXNlX2ZyZXF1ZW5jeRgVIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJW",
            "YWx1ZWIGcHJvdG8z"));
      // The two leading nulls mark the file level, which has no message type or parser of its own.
      // The 21 names must follow the message's field order, because the runtime pairs each field
      // with a property by position.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.CpuStaticInfo), global::Torritix.TechHub.Datatypes.CpuStaticInfo.Parser, new[]{ "Manufacturer", "Name", "SocketDesignation", "ProcessorId", "MaxClockSpeedMHz", "NumberOfCores", "NumberOfEnabledCores", "NumberOfLogicalProcessors", "Generation", "Level1CacheSizeInKb", "Level2CacheSizeInKb", "Level3CacheSizeInKb", "NumberOfExtendedCores", "NumberOfEnabledExtendedCores", "NumberOfExtendedLogicalProcessors", "Capability", "BiosMicrocodeRevision", "CurrentMicrocodeRevision", "Description", "CPUVProSupport", "BaseFrequency" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
