/*
 * Builds the protobuf file descriptor for the battery analytics message once, in the static
 * constructor, from embedded serialized bytes, and exposes it through Descriptor, linking the
 * BatteryAnalyticsData type, its parser and its Analytics and RawAnalytics properties.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes
{
  /// <summary>Holder for reflection information generated from BatteryAnalyticsData.proto</summary>
  public static class BatteryAnalyticsDataReflection {
    #region Descriptor
    /// <summary>File descriptor for BatteryAnalyticsData.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static BatteryAnalyticsDataReflection() {
      // The Base64 chunks are joined before decoding; a malformed chunk would make
      // FromBase64String throw and fail the class's type initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChpCYXR0ZXJ5QW5hbHl0aWNzRGF0YS5wcm90bxIWRGVsbC5UZWNoSHViLkRh",
            "dGF0eXBlcxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvInkKFEJh",
            "dHRlcnlBbmFseXRpY3NEYXRhEi4KCUFuYWx5dGljcxgBIAEoCzIbLmdvb2ds",
            "ZS5wcm90b2J1Zi5CeXRlc1ZhbHVlEjEKDFJhd0FuYWx5dGljcxgCIAEoCzIb",
            "Lmdvb2dsZS5wcm90b2J1Zi5CeXRlc1ZhbHVlYgZwcm90bzM="));
      // The wrappers descriptor is passed as a dependency because the message's fields use its
      // types, and the property names map in order onto the message's fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BatteryAnalyticsData), global::Torritix.TechHub.Datatypes.BatteryAnalyticsData.Parser, new[]{ "Analytics", "RawAnalytics" }, null, null, null, null)
          }));
    }
    #endregion
  }
}
#endregion Designer generated code
