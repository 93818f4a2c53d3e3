/*
 * Suppresses the missing XML documentation, obsolete member and CLS-compliance attribute warnings.
 * No matching restore appears here, so the suppression lasts to the end of the file.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  /// <summary>
  /// Holds the protobuf file descriptor for the MemoryInPct, MemoryPercentageRange and
  /// MemoryAnalysis messages. The descriptor is built once from embedded bytes when the type is
  /// first touched, then cached and handed out through Descriptor.
  /// </summary>
  public static class MemoryAnalysisReflection {

    #region Descriptor
    /// <summary>
    /// Set only by the static constructor. The runtime runs that constructor before any member is
    /// read, so callers never see it unassigned.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Returns the same cached instance on every call, so descriptor identity can be compared by
    /// reference.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }

    /// <summary>
    /// The runtime runs this once, before the first access to the class. If decoding or descriptor
    /// building throws, the exception surfaces as a TypeInitializationException, and later accesses
    /// keep failing the same way.
    /// </summary>
    static MemoryAnalysisReflection() {
      // The literals are joined in their written order into one Base64 string, then decoded into
      // serialized descriptor bytes. Reordering or editing any piece changes the decoded bytes.
      // The result must still parse as a descriptor that matches the type list passed below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRNZW1vcnlBbmFseXNpcy5wcm90bxIfRGVsbC5UZWNoSHViLkFuYWx5dGlj",
            "c0RhdGF0eXBlcxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvGhlO",
            "dW1lcmljYWxTdGF0aXN0aWNzLnByb3RvIvQGCgtNZW1vcnlJblBjdBI+Chlt",
            "ZW1vcnlfMF90b18yNTZfbWJfaW5fcGN0GAEgASgLMhsuZ29vZ2xlLnByb3Rv",
            "YnVmLkZsb2F0VmFsdWUSQAobbWVtb3J5XzI1Nl90b181MTJfbWJfaW5fcGN0",
            "GAIgASgLMhsuZ29vZ2xlLnByb3RvYnVmLkZsb2F0VmFsdWUSQAobbWVtb3J5",
            "XzUxMl90b183NjhfbWJfaW5fcGN0GAMgASgLMhsuZ29vZ2xlLnByb3RvYnVm",
            "LkZsb2F0VmFsdWUSQQocbWVtb3J5Xzc2OF90b18xMDI0X21iX2luX3BjdBgE",
            "IAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5GbG9hdFZhbHVlEkIKHW1lbW9yeV8x",
            "MDI0X3RvXzEyODBfbWJfaW5fcGN0GAUgASgLMhsuZ29vZ2xlLnByb3RvYnVm",
            "LkZsb2F0VmFsdWUSQgodbWVtb3J5XzEyODBfdG9fMTUzNl9tYl9pbl9wY3QY",
            "BiABKAsyGy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRJCCh1tZW1vcnlf",
            "MTUzNl90b18xNzkyX21iX2luX3BjdBgHIAEoCzIbLmdvb2dsZS5wcm90b2J1",
            "Zi5GbG9hdFZhbHVlEkIKHW1lbW9yeV8xNzkyX3RvXzIwNDhfbWJfaW5fcGN0",
            "GAggASgLMhsuZ29vZ2xlLnByb3RvYnVmLkZsb2F0VmFsdWUSQgodbWVtb3J5",
            "XzIwNDhfdG9fMjMwNF9tYl9pbl9wY3QYCSABKAsyGy5nb29nbGUucHJvdG9i",
            "dWYuRmxvYXRWYWx1ZRJCCh1tZW1vcnlfMjMwNF90b18yNTYwX21iX2luX3Bj",
            "dBgKIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5GbG9hdFZhbHVlEkIKHW1lbW9y",
            "eV8yNTYwX3RvXzI4MTZfbWJfaW5fcGN0GAsgASgLMhsuZ29vZ2xlLnByb3Rv",
            "YnVmLkZsb2F0VmFsdWUSQgodbWVtb3J5XzI4MTZfdG9fMzA3Ml9tYl9pbl9w",
            "Y3QYDCABKAsyGy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRI+ChltZW1v",
            "cnlfZ190XzMwNzJfbWJfaW5fcGN0GA0gASgLMhsuZ29vZ2xlLnByb3RvYnVm",
            "LkZsb2F0VmFsdWUinwQKFU1lbW9yeVBlcmNlbnRhZ2VSYW5nZRIxCgxmcm9t",
            "XzBfdG9fMTAYASABKAsyGy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRIy",
            "Cg1mcm9tXzEwX3RvXzIwGAIgASgLMhsuZ29vZ2xlLnByb3RvYnVmLkZsb2F0",
            "VmFsdWUSMgoNZnJvbV8yMF90b18zMBgDIAEoCzIbLmdvb2dsZS5wcm90b2J1",
            "Zi5GbG9hdFZhbHVlEjIKDWZyb21fMzBfdG9fNDAYBCABKAsyGy5nb29nbGUu",
            "cHJvdG9idWYuRmxvYXRWYWx1ZRIyCg1mcm9tXzQwX3RvXzUwGAUgASgLMhsu",
            "Z29vZ2xlLnByb3RvYnVmLkZsb2F0VmFsdWUSMgoNZnJvbV81MF90b182MBgG",
            "IAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5GbG9hdFZhbHVlEjIKDWZyb21fNjBf",
            "dG9fNzAYByABKAsyGy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRIyCg1m",
            "cm9tXzcwX3RvXzgwGAggASgLMhsuZ29vZ2xlLnByb3RvYnVmLkZsb2F0VmFs",
            "dWUSMgoNZnJvbV84MF90b185MBgJIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5G",
            "bG9hdFZhbHVlEjMKDmZyb21fOTBfdG9fMTAwGAogASgLMhsuZ29vZ2xlLnBy",
            "b3RvYnVmLkZsb2F0VmFsdWUixAMKDk1lbW9yeUFuYWx5c2lzEjoKBGZyZWUY",
            "ASABKAsyLC5EZWxsLlRlY2hIdWIuQW5hbHl0aWNzRGF0YXR5cGVzLk1lbW9y",
            "eUluUGN0Ej8KCWF2YWlsYWJsZRgCIAEoCzIsLkRlbGwuVGVjaEh1Yi5BbmFs",
            "eXRpY3NEYXRhdHlwZXMuTWVtb3J5SW5QY3QSTgoQcGFnZXNfcGVyX3NlY29u",
            "ZBgDIAEoCzI0LkRlbGwuVGVjaEh1Yi5BbmFseXRpY3NEYXRhdHlwZXMuTnVt",
            "ZXJpY2FsU3RhdGlzdGljcxI8ChdwYWdlc19wZXJfc2Vjb25kX2luX3BjdBgE",
            "IAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5GbG9hdFZhbHVlEkoKDHVzYWdlX2lu",
            "X3BjdBgFIAEoCzI0LkRlbGwuVGVjaEh1Yi5BbmFseXRpY3NEYXRhdHlwZXMu",
            "TnVtZXJpY2FsU3RhdGlzdGljcxJbChthdmFpbGFibGVfcGVyY2VudGFnZV9p",
            "bl9wY3QYBiABKAsyNi5EZWxsLlRlY2hIdWIuQW5hbHl0aWNzRGF0YXR5cGVz",
            "Lk1lbW9yeVBlcmNlbnRhZ2VSYW5nZWIGcHJvdG8z"));
      // FromGeneratedCode parses the bytes and links them to the two dependency descriptors passed
      // in. Reading those Descriptor properties first runs the static initializers of
      // WrappersReflection and NumericalStatisticsReflection. The GeneratedClrTypeInfo array maps
      // message definitions, in order, to their CLR types, parsers and property names. Each name
      // list must match its message's field count and order: thirteen for MemoryInPct, ten for
      // MemoryPercentageRange and six for MemoryAnalysis. The trailing nulls declare no oneofs,
      // nested enums, extensions or nested messages. The outer nulls declare no file-level enums
      // or extensions.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatisticsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.MemoryInPct), global::Torritix.TechHub.AnalyticsDatatypes.MemoryInPct.Parser, new[]{ "Memory0To256MbInPct", "Memory256To512MbInPct", "Memory512To768MbInPct", "Memory768To1024MbInPct", "Memory1024To1280MbInPct", "Memory1280To1536MbInPct", "Memory1536To1792MbInPct", "Memory1792To2048MbInPct", "Memory2048To2304MbInPct", "Memory2304To2560MbInPct", "Memory2560To2816MbInPct", "Memory2816To3072MbInPct", "MemoryGT3072MbInPct" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.MemoryPercentageRange), global::Torritix.TechHub.AnalyticsDatatypes.MemoryPercentageRange.Parser, new[]{ "From0To10", "From10To20", "From20To30", "From30To40", "From40To50", "From50To60", "From60To70", "From70To80", "From80To90", "From90To100" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.MemoryAnalysis), global::Torritix.TechHub.AnalyticsDatatypes.MemoryAnalysis.Parser, new[]{ "Free", "Available", "PagesPerSecond", "PagesPerSecondInPct", "UsageInPct", "AvailablePercentageInPct" }, null, null, null, null)
          }));
    }
    #endregion
  }
}
#endregion Designer generated code
