/*
 * Builds the reflection descriptor for FreefallSensorInfo.proto once, when the static holder class
 * is first used. It decodes the embedded serialized descriptor, links it to the standard wrapper
 * types, and maps the FreefallSensorState enum and the FreefallSensorInfo message to their CLR
 * types.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from FreefallSensorInfo.proto</summary>
  public static partial class FreefallSensorInfoReflection {

    #region Descriptor
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static FreefallSensorInfoReflection() {
      // The string parts are joined and Base64-decoded into the raw bytes of the serialized file
      // descriptor. The bytes are passed on as they are and are not interpreted here.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChhGcmVlZmFsbFNlbnNvckluZm8ucHJvdG8SFkRlbGwuVGVjaEh1Yi5EYXRh",
            "dHlwZXMaHmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90byKBAwoSRnJl",
            "ZWZhbGxTZW5zb3JJbmZvEjoKBVN0YXRlGAEgASgOMisuRGVsbC5UZWNoSHVi",
            "LkRhdGF0eXBlcy5GcmVlZmFsbFNlbnNvclN0YXRlEjIKDE1hbnVmYWN0dXJl",
            "chgCIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIrCgVNb2Rl",
            "bBgDIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRJICiJBY2Nl",
            "bGVyb21ldGVyT3V0cHV0RGF0YVJhdGVJbkhlcnR6GAQgASgLMhwuZ29vZ2xl",
            "LnByb3RvYnVmLlVJbnQzMlZhbHVlEj0KF1RocmVzaG9sZEluTWlsbGlncmF2",
            "aXR5GAUgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEkUKH0Nv",
            "bmZpZ3VyZWREdXJhdGlvbkluTWlsbGlzZWNvbmQYBiABKAsyHC5nb29nbGUu",
            "cHJvdG9idWYuVUludDMyVmFsdWUqYQoTRnJlZWZhbGxTZW5zb3JTdGF0ZRIZ",
            "ChVOb0ZyZWVmYWxsU2Vuc29yU3RhdGUQABIPCgtVbmF2YWlsYWJsZRABEg0K",
            "CUF2YWlsYWJsZRACEg8KC09wZXJhdGlvbmFsEANiBnByb3RvMw=="));
      // Declares the wrappers file as the only dependency, since the message's wrapped fields
      // resolve against it. The property names must match the descriptor's fields in count and
      // order, from State through ConfiguredDurationInMillisecond.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Torritix.TechHub.Datatypes.FreefallSensorState), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.FreefallSensorInfo), global::Torritix.TechHub.Datatypes.FreefallSensorInfo.Parser, new[]{ "State", "Manufacturer", "Model", "AccelerometerOutputDataRateInHertz", "ThresholdInMilligravity", "ConfiguredDurationInMillisecond" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
