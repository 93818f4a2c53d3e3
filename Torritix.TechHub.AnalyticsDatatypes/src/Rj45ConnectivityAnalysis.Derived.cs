/*
 * Builds the protobuf file descriptor for the Rj45 connectivity analysis message once, in the
 * static constructor, from embedded serialized bytes. It links that descriptor to the Duration and
 * Rj45ConnectivityChangeEvent descriptors and maps the message to the Rj45ConnectivityAnalysis
 * type and its parser. Descriptor then hands out the cached result.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  /// <summary>Holder for reflection information generated from Rj45ConnectivityAnalysis.proto</summary>
  public static class Rj45ConnectivityAnalysisReflection {

    #region Descriptor
    /// <summary>File descriptor for Rj45ConnectivityAnalysis.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor runs before this first access, so the field is already set here.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static Rj45ConnectivityAnalysisReflection() {
      // A malformed Base64 string would throw FormatException here, and the type would then fail
      // to initialize.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch5SajQ1Q29ubmVjdGl2aXR5QW5hbHlzaXMucHJvdG8SH0RlbGwuVGVjaEh1",
            "Yi5BbmFseXRpY3NEYXRhdHlwZXMaHmdvb2dsZS9wcm90b2J1Zi9kdXJhdGlv",
            "bi5wcm90bxohUmo0NUNvbm5lY3Rpdml0eUNoYW5nZUV2ZW50LnByb3RvIsMB",
            "ChhSajQ1Q29ubmVjdGl2aXR5QW5hbHlzaXMSOgoEVHlwZRgBIAEoDjIsLkRl",
            "bGwuVGVjaEh1Yi5EYXRhdHlwZXMuUmo0NUNvbm5lY3Rpdml0eVR5cGUSNQoS",
            "VG90YWxVc2FnZUR1cmF0aW9uGAIgASgLMhkuZ29vZ2xlLnByb3RvYnVmLkR1",
            "cmF0aW9uEjQKEUVmZmVjdGl2ZUR1cmF0aW9uGAMgASgLMhkuZ29vZ2xlLnBy",
            "b3RvYnVmLkR1cmF0aW9uYgZwcm90bzM="));
      // The names Type, TotalUsageDuration and EffectiveDuration bind the message's fields to
      // properties of Rj45ConnectivityAnalysis in field order.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, global::Torritix.TechHub.Datatypes.Rj45ConnectivityChangeEventReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.Rj45ConnectivityAnalysis), global::Torritix.TechHub.AnalyticsDatatypes.Rj45ConnectivityAnalysis.Parser, new[]{ "Type", "TotalUsageDuration", "EffectiveDuration" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
