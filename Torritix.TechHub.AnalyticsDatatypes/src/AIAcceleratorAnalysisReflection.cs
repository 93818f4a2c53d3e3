/*
 * Builds the reflection descriptor for the AIAcceleratorAnalysis message and exposes it through a
 * static property. The static constructor decodes an embedded serialized descriptor and links it
 * to the descriptors it depends on: the protobuf wrapper types and AIAcceleratorStaticInfo. It
 * also binds the message's CLR type, parser and property names. The result is cached in one static
 * field that later reads only return.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  /// <summary>Holder for reflection information generated from AIAcceleratorAnalysis.proto</summary>
  public static partial class AIAcceleratorAnalysisReflection {

    #region Descriptor
    /// <summary>File descriptor for AIAcceleratorAnalysis.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The C# runtime runs the static constructor before this first access, so callers always get
      // the descriptor built there.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only by the static constructor and never changed after that.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs at most once per type. If decoding or descriptor building throws here, every later use
    /// of this class raises TypeInitializationException.
    /// </summary>
    static AIAcceleratorAnalysisReflection() {
      // The serialized descriptor is kept as Base64 text split over concatenated literals.
      // Malformed text would make FromBase64String throw FormatException.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChtBSUFjY2VsZXJhdG9yQW5hbHlzaXMucHJvdG8SH0RlbGwuVGVjaEh1Yi5B",
            "bmFseXRpY3NEYXRhdHlwZXMaHmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5w",
            "cm90bxodQUlBY2NlbGVyYXRvclN0YXRpY0luZm8ucHJvdG8i9gcKFUFJQWNj",
            "ZWxlcmF0b3JBbmFseXNpcxI2ChBEZXZpY2VJbnN0YW5jZUlkGAEgASgLMhwu",
            "Z29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEkAKD0FjY2VsZXJhdG9yVHlw",
            "ZRgCIAEoDjInLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuQWNjZWxlcmF0b3JU",
            "eXBlEj0KGEF2Z1V0aWxpemF0aW9uUGVyY2VudGFnZRgDIAEoCzIbLmdvb2ds",
            "ZS5wcm90b2J1Zi5GbG9hdFZhbHVlEj0KGE1heFV0aWxpemF0aW9uUGVyY2Vu",
            "dGFnZRgEIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5GbG9hdFZhbHVlEj0KGFV0",
            "aWxpemF0aW9uMEluUGVyY2VudGFnZRgFIAEoCzIbLmdvb2dsZS5wcm90b2J1",
            "Zi5GbG9hdFZhbHVlEkEKHFV0aWxpemF0aW9uMVRvMTBJblBlcmNlbnRhZ2UY",
            "BiABKAsyGy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRJCCh1VdGlsaXph",
            "dGlvbjExVG8yMEluUGVyY2VudGFnZRgHIAEoCzIbLmdvb2dsZS5wcm90b2J1",
            "Zi5GbG9hdFZhbHVlEkIKHVV0aWxpemF0aW9uMjFUbzMwSW5QZXJjZW50YWdl",
            "GAggASgLMhsuZ29vZ2xlLnByb3RvYnVmLkZsb2F0VmFsdWUSQgodVXRpbGl6",
            "YXRpb24zMVRvNDBJblBlcmNlbnRhZ2UYCSABKAsyGy5nb29nbGUucHJvdG9i",
            "dWYuRmxvYXRWYWx1ZRJCCh1VdGlsaXphdGlvbjQxVG81MEluUGVyY2VudGFn",
            "ZRgKIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5GbG9hdFZhbHVlEkIKHVV0aWxp",
            "emF0aW9uNTFUbzYwSW5QZXJjZW50YWdlGAsgASgLMhsuZ29vZ2xlLnByb3Rv",
            "YnVmLkZsb2F0VmFsdWUSQgodVXRpbGl6YXRpb242MVRvNzBJblBlcmNlbnRh",
            "Z2UYDCABKAsyGy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRJCCh1VdGls",
            "aXphdGlvbjcxVG84MEluUGVyY2VudGFnZRgNIAEoCzIbLmdvb2dsZS5wcm90",
            "b2J1Zi5GbG9hdFZhbHVlEkIKHVV0aWxpemF0aW9uODFUbzkwSW5QZXJjZW50",
            "YWdlGA4gASgLMhsuZ29vZ2xlLnByb3RvYnVmLkZsb2F0VmFsdWUSQwoeVXRp",
            "bGl6YXRpb245MVRvMTAwSW5QZXJjZW50YWdlGA8gASgLMhsuZ29vZ2xlLnBy",
            "b3RvYnVmLkZsb2F0VmFsdWViBnByb3RvMw=="));
      // The dependency array names the wrapper-types and AIAcceleratorStaticInfo descriptors, and
      // reading them starts their own initialization first. The fifteen property names are matched
      // to the message's fields by position, so their order must follow field declaration order.
      // The null arguments mean no top-level enums or extensions, and no oneofs or nested types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Torritix.TechHub.Datatypes.AIAcceleratorStaticInfoReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.AIAcceleratorAnalysis), global::Torritix.TechHub.AnalyticsDatatypes.AIAcceleratorAnalysis.Parser, new[]{ "DeviceInstanceId", "AcceleratorType", "AvgUtilizationPercentage", "MaxUtilizationPercentage", "Utilization0InPercentage", "Utilization1To10InPercentage", "Utilization11To20InPercentage", "Utilization21To30InPercentage", "Utilization31To40InPercentage", "Utilization41To50InPercentage", "Utilization51To60InPercentage", "Utilization61To70InPercentage", "Utilization71To80InPercentage", "Utilization81To90InPercentage", "Utilization91To100InPercentage" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
