/*
 * Builds the protobuf file descriptor for the NvidiaGraphicDynamicInfo message once and exposes it
 * through a read-only property. The static constructor decodes an embedded base64 blob into
 * serialized descriptor bytes. It then links those bytes to the wrapper-types descriptor they
 * depend on, and to the CLR message type, its parser and its property names. Callers reach the
 * result only through Descriptor, and C# runs the static constructor before that first access.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common;
using Google.Protobuf.Reflection;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Torritix.TechHub.Datatypes;

/// <summary>
/// Holder for reflection information generated from NvidiaGraphicDynamicInfo.proto
/// </summary>
public static class NvidiaGraphicDynamicInfoReflection {

  #region Descriptor
  /// <summary>File descriptor for NvidiaGraphicDynamicInfo.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    // Because C# runs the static constructor before any static member is read, this returns the
    // descriptor built below rather than an unset field.
    get { return descriptor; }
  }
  /// <summary>
  /// Assigned only inside the static constructor; no other code in this class writes it.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  static NvidiaGraphicDynamicInfoReflection() {
    // The pieces are joined in order and then decoded, and FromBase64String throws FormatException
    // if the joined text is not valid base64. Changing any piece changes the decoded bytes, which
    // must remain a valid serialized descriptor.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "Ch5OdmlkaWFHcmFwaGljRHluYW1pY0luZm8ucHJvdG8SFkRlbGwuVGVjaEh1",
          "Yi5EYXRhdHlwZXMaHmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90byKJ",
          "BgoYTnZpZGlhR3JhcGhpY0R5bmFtaWNJbmZvEjcKEUF2YWlsYWJsZU1lbW9y",
          "eU1iGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEjMKDVRv",
          "dGFsTWVtb3J5TWIYAiABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFs",
          "dWUSNAoOR3B1VXRpbGl6YXRpb24YAyABKAsyHC5nb29nbGUucHJvdG9idWYu",
          "VUludDMyVmFsdWUSNAoOTWVtVXRpbGl6YXRpb24YBCABKAsyHC5nb29nbGUu",
          "cHJvdG9idWYuVUludDMyVmFsdWUSNwoRRW5naW5lVXRpbGl6YXRpb24YBSAB",
          "KAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSNAoOQnVzVXRpbGl6",
          "YXRpb24YBiABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSNQoP",
          "RmFuU3BlZWRQZXJjZW50GAcgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQz",
          "MlZhbHVlEj4KGEN1cnJlbnRHcHVGcmVxdWVuY3lJbktoehgIIAEoCzIcLmdv",
          "b2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRI7ChVCYXNlR3B1RnJlcXVlbmN5",
          "SW5LaHoYCSABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSQQob",
          "Q3VycmVudE1lbW9yeUZyZXF1ZW5jeUluS2h6GAogASgLMhwuZ29vZ2xlLnBy",
          "b3RvYnVmLlVJbnQzMlZhbHVlEj4KGEJhc2VNZW1vcnlGcmVxdWVuY3lJbkto",
          "ehgLIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRI3ChJUZW1w",
          "ZXJhdHVyZUNlbHNpdXMYDCABKAsyGy5nb29nbGUucHJvdG9idWYuSW50MzJW",
          "YWx1ZRI0Cg9HcHVQb3dlckluV2F0dHMYDSABKAsyGy5nb29nbGUucHJvdG9i",
          "dWYuRmxvYXRWYWx1ZWIGcHJvdG8z"));
    // The dependency array supplies the wrapper-types descriptor used to resolve the field types.
    // The 13 property names are matched to the descriptor's fields by position, so their order
    // must follow the field order. The nulls register no oneofs, enums, extensions or nested
    // types.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.NvidiaGraphicDynamicInfo), global::Torritix.TechHub.Datatypes.NvidiaGraphicDynamicInfo.Parser, new[]{ "AvailableMemoryMb", "TotalMemoryMb", "GpuUtilization", "MemUtilization", "EngineUtilization", "BusUtilization", "FanSpeedPercent", "CurrentGpuFrequencyInKhz", "BaseGpuFrequencyInKhz", "CurrentMemoryFrequencyInKhz", "BaseMemoryFrequencyInKhz", "TemperatureCelsius", "GpuPowerInWatts" }, null, null, null, null)
        }));
  }
  #endregion
}
