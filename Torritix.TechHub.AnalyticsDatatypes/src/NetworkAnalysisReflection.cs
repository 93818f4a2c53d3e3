/*
 * Builds the protobuf file descriptor for the NetworkAnalysis message once and exposes it through
 * the static Descriptor property. The static constructor decodes embedded descriptor bytes from
 * Base64. It then links them with the descriptors they depend on: Duration, the wrapper types and
 * two other descriptor files. Last, it binds the descriptor's one message to the NetworkAnalysis
 * type, its parser and its property names, so protobuf reflection can reach them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {
#region Messages
/// <summary>
///Reflection information for NetworkAnalysis.proto
/// </summary>
public static class NetworkAnalysisReflection {

  #region Descriptor
  /// <summary>File descriptor for NetworkAnalysis.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    // The runtime runs the static constructor before the first access, so this getter always
    // returns the descriptor built there.
    get { return descriptor; }
  }
  /// <summary>
  /// Assigned in exactly one place, the static constructor.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// The runtime runs this once, before any static member is first used.
  /// </summary>
  static NetworkAnalysisReflection() {
    // The Base64 text is split into chunks and joined with string.Concat. Malformed text would
    // make FromBase64String throw a FormatException, so type initialization would fail.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "ChVOZXR3b3JrQW5hbHlzaXMucHJvdG8SH0RlbGwuVGVjaEh1Yi5BbmFseXRp",
          "Y3NEYXRhdHlwZXMaHmdvb2dsZS9wcm90b2J1Zi9kdXJhdGlvbi5wcm90bxoe",
          "Z29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvGhpOZXR3b3JrRGF0YVVz",
          "YWdlSW5mby5wcm90bxoXTmV0d29ya1N0YXRpY0luZm8ucHJvdG8i8gUKD05l",
          "dHdvcmtBbmFseXNpcxIxCgtNQUNfYWRkcmVzcxgBIAEoCzIcLmdvb2dsZS5w",
          "cm90b2J1Zi5TdHJpbmdWYWx1ZRIyCgxhZGFwdGVyX25hbWUYAiABKAsyHC5n",
          "b29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSPwoPcGh5c2ljYWxfbWVkaXVt",
          "GAMgASgOMiYuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5QaHlzaWNhbE1lZGl1",
          "bRIrCgVtb2RlbBgEIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1",
          "ZRIwCgtJTUVJX251bWJlchgFIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQ2",
          "NFZhbHVlEjgKEmRldmljZV9pbnN0YW5jZV9pZBgGIAEoCzIcLmdvb2dsZS5w",
          "cm90b2J1Zi5TdHJpbmdWYWx1ZRI2ChN0b3RhbF9hY3Rpdml0eV90aW1lGAcg",
          "ASgLMhkuZ29vZ2xlLnByb3RvYnVmLkR1cmF0aW9uEhkKEXNlbnRfcGFja2V0",
          "X2NvdW50GAggASgDEh0KFXJlY2VpdmVkX3BhY2tldF9jb3VudBgJIAEoAxIn",
          "Ch9kaXNjYXJkZWRfb3V0Z29pbmdfcGFja2V0X2NvdW50GAogASgDEicKH2Vy",
          "cm9uZW91c19vdXRnb2luZ19wYWNrZXRfY291bnQYCyABKAMSJwofZGlzY2Fy",
          "ZGVkX2luY29taW5nX3BhY2tldF9jb3VudBgMIAEoAxInCh9lcnJvbmVvdXNf",
          "aW5jb21pbmdfcGFja2V0X2NvdW50GA0gASgDEhwKFHRvdGFsX2J5dGVzX3Jl",
          "Y2VpdmVkGA4gASgEEhgKEHRvdGFsX2J5dGVzX3NlbnQYDyABKAQSUAoPYXBw",
          "c19kYXRhX3VzYWdlGBAgAygLMjcuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5B",
          "cHBsaWNhdGlvbkluZm9XaXRoTmV0d29ya1VzYWdlYgZwcm90bzM="));
    // Reading each dependency's Descriptor runs that type's own initialization first, so types
    // named in the decoded bytes can resolve. The two leading nulls mean no top-level enums or
    // extensions. The single nested entry lists sixteen property names, which must match the
    // message's fields in order.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Torritix.TechHub.Datatypes.NetworkDataUsageInfoReflection.Descriptor, global::Torritix.TechHub.Datatypes.NetworkStaticInfoReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.NetworkAnalysis), global::Torritix.TechHub.AnalyticsDatatypes.NetworkAnalysis.Parser, new[]{ "MACAddress", "AdapterName", "PhysicalMedium", "Model", "IMEINumber", "DeviceInstanceId", "TotalActivityTime", "SentPacketCount", "ReceivedPacketCount", "DiscardedOutgoingPacketCount", "ErroneousOutgoingPacketCount", "DiscardedIncomingPacketCount", "ErroneousIncomingPacketCount", "TotalBytesReceived", "TotalBytesSent", "AppsDataUsage" }, null, null, null, null)
        }));
  }
  #endregion

}
#endregion
}

#endregion Designer generated code
