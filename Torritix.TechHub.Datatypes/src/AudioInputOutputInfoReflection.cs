/*
 * Builds the protobuf file descriptor for the audio input/output message once from embedded
 * serialized bytes and exposes it through Descriptor. The static constructor decodes the data,
 * resolves it against the wrapper and timestamp descriptors it depends on, and binds the message
 * to its class, parser and property names so reflection and JSON formatting can reach its fields.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using wkt = global::Google.Protobuf.WellKnownTypes;
using st = global::System;
using sdm = global::System.Diagnostics;
using systext = global::System.Text;

using Torritix.Serdes;
using Newtonsoft.Json;

namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from AudioInputOutputInfo.proto</summary>
  public static class AudioInputOutputInfoReflection {

    #region Descriptor
    /// <summary>File descriptor for AudioInputOutputInfo.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Set by the static constructor before any access completes, so callers get the built
      // descriptor.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static AudioInputOutputInfoReflection() {
      // Joins the chunks into one Base64 string and decodes it into the serialized descriptor
      // bytes.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChpBdWRpb0lucHV0T3V0cHV0SW5mby5wcm90bxIWRGVsbC5UZWNoSHViLkRh",
            "dGF0eXBlcxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvGh9nb29n",
            "bGUvcHJvdG9idWYvdGltZXN0YW1wLnByb3RvIp8FChRBdWRpb0lucHV0T3V0",
            "cHV0SW5mbxIyCgxNYW51ZmFjdHVyZXIYASABKAsyHC5nb29nbGUucHJvdG9i",
            "dWYuU3RyaW5nVmFsdWUSKwoFTW9kZWwYAiABKAsyHC5nb29nbGUucHJvdG9i",
            "dWYuU3RyaW5nVmFsdWUSKgoETmFtZRgDIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5TdHJpbmdWYWx1ZRI2ChBEZXZpY2VJbnN0YW5jZUlkGAQgASgLMhwuZ29v",
            "Z2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEi8KCUNsYXNzR3VpZBgFIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIxCgtEZXNjcmlwdGlvbhgG",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIwCgpIYXJkd2Fy",
            "ZUlkGAcgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjAKCkRy",
            "aXZlck5hbWUYCCABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUS",
            "MwoNRHJpdmVyVmVyc2lvbhgJIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJp",
            "bmdWYWx1ZRItCgdJbmZOYW1lGAogASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0",
            "cmluZ1ZhbHVlEjQKDkRyaXZlclByb3ZpZGVyGAsgASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLlN0cmluZ1ZhbHVlEi4KCkRyaXZlckRhdGUYDCABKAsyGi5nb29n",
            "bGUucHJvdG9idWYuVGltZXN0YW1wEjAKCkNhcGFiaWxpdHkYDSADKAsyHC5n",
            "b29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWViBnByb3RvMw=="));
      // The dependency array must supply every descriptor the data imports; the 13 names map the
      // message's fields, in declaration order, to AudioInputOutputInfo properties, and its Parser
      // is registered for reflection-based parsing.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.AudioInputOutputInfo), global::Torritix.TechHub.Datatypes.AudioInputOutputInfo.Parser, new[]{ "Manufacturer", "Model", "Name", "DeviceInstanceId", "ClassGuid", "Description", "HardwareId", "DriverName", "DriverVersion", "InfName", "DriverProvider", "DriverDate", "Capability" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
