#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  /// <summary>Holder for reflection information generated from SuspendAndShutdownAnalysis.proto</summary>
  public static class SuspendAndShutdownAnalysisReflection {

    #region Descriptor
    /// <summary>File descriptor for SuspendAndShutdownAnalysis.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static SuspendAndShutdownAnalysisReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiBTdXNwZW5kQW5kU2h1dGRvd25BbmFseXNpcy5wcm90bxIfRGVsbC5UZWNo",
            "SHViLkFuYWx5dGljc0RhdGF0eXBlcxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBw",
            "ZXJzLnByb3RvGh5nb29nbGUvcHJvdG9idWYvZHVyYXRpb24ucHJvdG8iqgcK",
            "GlN1c3BlbmRBbmRTaHV0ZG93bkFuYWx5c2lzEjMKEFRvdGFsU3VzcGVuZFRp",
            "bWUYASABKAsyGS5nb29nbGUucHJvdG9idWYuRHVyYXRpb24SPAoWU3VzcGVu",
            "ZFJlcXVlc3RzQ291bnRlchgCIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50",
            "MzJWYWx1ZRI9ChdTaHV0ZG93blJlcXVlc3RzQ291bnRlchgDIAEoCzIcLmdv",
            "b2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRI+ChhTdXNwZW5kRXZlbnRCaW4w",
            "VG8zME1pbnMYBCABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUS",
            "PwoZU3VzcGVuZEV2ZW50QmluMzBUbzYwTWlucxgFIAEoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5VSW50MzJWYWx1ZRJAChpTdXNwZW5kRXZlbnRCaW42MFRvMTIw",
            "TWlucxgGIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRJBChtT",
            "dXNwZW5kRXZlbnRCaW4xMjBUbzI0ME1pbnMYByABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuVUludDMyVmFsdWUSQQobU3VzcGVuZEV2ZW50QmluMjQwVG80ODBN",
            "aW5zGAggASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEkEKG1N1",
            "c3BlbmRFdmVudEJpbjQ4MFRvOTYwTWlucxgJIAEoCzIcLmdvb2dsZS5wcm90",
            "b2J1Zi5VSW50MzJWYWx1ZRJQCipTdXNwZW5kRXZlbnRCaW5HcmVhdGVyVGhh",
            "bk9yRXF1YWxUbzk2ME1pbnMYCiABKAsyHC5nb29nbGUucHJvdG9idWYuVUlu",
            "dDMyVmFsdWUSQAoaTW9yZGVuU3RhbmRieVJlcXVlc3RzQ291bnQYCyABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSQAoaTGVnYWN5U3VzcGVu",
            "ZFJlcXVlc3RzQ291bnQYDCABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMy",
            "VmFsdWUSOgoUUmVzdGFydFJlcXVlc3RzQ291bnQYDSABKAsyHC5nb29nbGUu",
            "cHJvdG9idWYuVUludDMyVmFsdWUSPAoWSGliZXJuYXRlUmVxdWVzdHNDb3Vu",
            "dBgOIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZWIGcHJvdG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.SuspendAndShutdownAnalysis), global::Torritix.TechHub.AnalyticsDatatypes.SuspendAndShutdownAnalysis.Parser, new[]{ "TotalSuspendTime", "SuspendRequestsCounter", "ShutdownRequestsCounter", "SuspendEventBin0To30Mins", "SuspendEventBin30To60Mins", "SuspendEventBin60To120Mins", "SuspendEventBin120To240Mins", "SuspendEventBin240To480Mins", "SuspendEventBin480To960Mins", "SuspendEventBinGreaterThanOrEqualTo960Mins", "MordenStandbyRequestsCount", "LegacySuspendRequestsCount", "RestartRequestsCount", "HibernateRequestsCount" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
