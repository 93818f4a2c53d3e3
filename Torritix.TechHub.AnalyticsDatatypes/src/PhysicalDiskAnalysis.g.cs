#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  /// <summary>Holder for reflection information of the physical disk analysis message</summary>
  public static class PhysicalDiskAnalysisReflection {

    #region Descriptor
    /// <summary>File descriptor of the physical disk analysis message</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static PhysicalDiskAnalysisReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChpQaHlzaWNhbERpc2tBbmFseXNpcy5wcm90bxIfRGVsbC5UZWNoSHViLkFu",
            "YWx5dGljc0RhdGF0eXBlcxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnBy",
            "b3RvIqsDChRQaHlzaWNhbERpc2tBbmFseXNpcxI6ChVJZGxlVGltZVBlcmNl",
            "bnRhZ2VBdmcYASABKAsyGy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRI6",
            "ChVSZWFkVGltZVBlcmNlbnRhZ2VBdmcYAiABKAsyGy5nb29nbGUucHJvdG9i",
            "dWYuRmxvYXRWYWx1ZRI7ChZXcml0ZVRpbWVQZXJjZW50YWdlQXZnGAMgASgL",
            "MhsuZ29vZ2xlLnByb3RvYnVmLkZsb2F0VmFsdWUSNgoRVG90YWxCeXRlUmVh",
            "ZEluTUIYBCABKAsyGy5nb29nbGUucHJvdG9idWYuSW50NjRWYWx1ZRI3ChJU",
            "b3RhbEJ5dGVXcml0ZUluTUIYBSABKAsyGy5nb29nbGUucHJvdG9idWYuSW50",
            "NjRWYWx1ZRI1ChBBdmdEaXNrTVNQZXJSZWFkGAYgASgLMhsuZ29vZ2xlLnBy",
            "b3RvYnVmLkZsb2F0VmFsdWUSNgoRQXZnRGlza01TUGVyV3JpdGUYByABKAsy",
            "Gy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZWIGcHJvdG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.PhysicalDiskAnalysis), global::Torritix.TechHub.AnalyticsDatatypes.PhysicalDiskAnalysis.Parser, new[]{ "IdleTimePercentageAvg", "ReadTimePercentageAvg", "WriteTimePercentageAvg", "TotalByteReadInMB", "TotalByteWriteInMB", "AvgDiskMSPerRead", "AvgDiskMSPerWrite" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
