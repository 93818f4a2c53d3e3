/*
 * Builds and exposes the protobuf file descriptor for the ChargerDynamicInfo message. The static
 * constructor decodes an embedded Base64 descriptor, links it to the well-known wrapper types
 * descriptor, and registers the ChargerDynamicInfo type with its parser and three property names,
 * so Descriptor is ready before any member is first used.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from ChargerDynamicInfo.proto</summary>
  public static class ChargerDynamicInfoReflection {
    #region Descriptor
    /// <summary>File descriptor for ChargerDynamicInfo.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The runtime runs the static constructor before this getter's first call, so it never
      // returns an unset value.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static ChargerDynamicInfoReflection() {
      // Decoding throws FormatException if any chunk stops being valid Base64.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChhDaGFyZ2VyRHluYW1pY0luZm8ucHJvdG8SFkRlbGwuVGVjaEh1Yi5EYXRh",
            "dHlwZXMaHmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90byLGAQoSQ2hh",
            "cmdlckR5bmFtaWNJbmZvEi8KC0lzQWNQcmVzZW50GAEgASgLMhouZ29vZ2xl",
            "LnByb3RvYnVmLkJvb2xWYWx1ZRI/ChtDaGFyZ2VyU3RhdHVzQWNQb3dlclBy",
            "ZXNlbnQYAiABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEj4KGURl",
            "c2lnblBvd2VyRHluYW1pY0luV2F0dHMYAyABKAsyGy5nb29nbGUucHJvdG9i",
            "dWYuSW50MzJWYWx1ZWIGcHJvdG8z"));
      // The wrappers descriptor is listed as a dependency so that the message's field types from
      // that file can be resolved while building.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.ChargerDynamicInfo), global::Torritix.TechHub.Datatypes.ChargerDynamicInfo.Parser, new[]{ "IsAcPresent", "ChargerStatusAcPowerPresent", "DesignPowerDynamicInWatts" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
