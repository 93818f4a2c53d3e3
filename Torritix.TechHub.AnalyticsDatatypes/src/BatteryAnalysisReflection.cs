#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  /// <summary>Holder for reflection information generated from BatteryAnalysis.proto</summary>
  public static class BatteryAnalysisReflection {

    #region Descriptor
    /// <summary>File descriptor for BatteryAnalysis.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property first runs the static constructor if it has not yet run, so the
      // value returned is always the fully built descriptor. If construction threw, every access
      // fails with TypeInitializationException instead of yielding null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once, by the static constructor, and shared by every caller afterward; nothing else
    /// in the class writes it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per application domain, before the first use of Descriptor. Order matters here:
    /// the bytes are decoded before FromGeneratedCode consumes them. Reading the two dependency
    /// Descriptor properties inside that call triggers their own static initialization first, so
    /// message fields that refer to types in those files can be resolved.
    /// </summary>
    static BatteryAnalysisReflection() {
      // string.Concat joins the chunks with no separators, so they decode as one continuous Base64
      // string. Editing a single chunk on its own shifts or corrupts the resulting bytes. A
      // malformed string makes FromBase64String throw FormatException, which surfaces to callers
      // as a type-initialization failure.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChVCYXR0ZXJ5QW5hbHlzaXMucHJvdG8SH0RlbGwuVGVjaEh1Yi5BbmFseXRp",
            "Y3NEYXRhdHlwZXMaHmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90bxoZ",
            "TnVtZXJpY2FsU3RhdGlzdGljcy5wcm90byKKBQoVQmF0dGVyeUNoYXJnZUFu",
            "YWx5c2lzEjgKE0NoYXJnZVRpbWVJbk1pbnV0ZXMYASABKAsyGy5nb29nbGUu",
            "cHJvdG9idWYuRmxvYXRWYWx1ZRI9ChdGdWxsQ2hhcmdlU2Vzc2lvbk51bWJl",
            "chgCIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRJAChpQYXJ0",
            "aWFsQ2hhcmdlU2Vzc2lvbk51bWJlchgDIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5VSW50MzJWYWx1ZRJWChhDaGFyZ2VUZW1wZXJhdHVySW5LZWx2aW4YBCAB",
            "KAsyNC5EZWxsLlRlY2hIdWIuQW5hbHl0aWNzRGF0YXR5cGVzLk51bWVyaWNh",
            "bFN0YXRpc3RpY3MSSwoNQ2hhcmdlQ3VycmVudBgFIAEoCzI0LkRlbGwuVGVj",
            "aEh1Yi5BbmFseXRpY3NEYXRhdHlwZXMuTnVtZXJpY2FsU3RhdGlzdGljcxJL",
            "Cg1DaGFyZ2VWb2x0YWdlGAYgASgLMjQuRGVsbC5UZWNoSHViLkFuYWx5dGlj",
            "c0RhdGF0eXBlcy5OdW1lcmljYWxTdGF0aXN0aWNzEl4KIENoYXJnZVBvd2Vy",
            "V2hlblJTT0NHcmVhdGVyVGhhbjYwGAcgASgLMjQuRGVsbC5UZWNoSHViLkFu",
            "YWx5dGljc0RhdGF0eXBlcy5OdW1lcmljYWxTdGF0aXN0aWNzEmQKJkNoYXJn",
            "ZVBvd2VyV2hlblJTT0NMZXNzVGhhbk9yRXF1YWxUbzYwGAggASgLMjQuRGVs",
            "bC5UZWNoSHViLkFuYWx5dGljc0RhdGF0eXBlcy5OdW1lcmljYWxTdGF0aXN0",
            "aWNzIuIBChRCYXR0ZXJ5RHdlbGxBbmFseXNpcxI3ChJEd2VsbFRpbWVJbk1p",
            "bnV0ZXMYASABKAsyGy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRI6ChVE",
            "d2VsbFJTT0NMZXZlbEF2ZXJhZ2UYAiABKAsyGy5nb29nbGUucHJvdG9idWYu",
            "RmxvYXRWYWx1ZRJVChdEd2VsbFRlbXBlcmF0dXJJbktlbHZpbhgDIAEoCzI0",
            "LkRlbGwuVGVjaEh1Yi5BbmFseXRpY3NEYXRhdHlwZXMuTnVtZXJpY2FsU3Rh",
            "dGlzdGljcyKdEQoYQmF0dGVyeURpc2NoYXJnZUFuYWx5c2lzEjsKFkRpc2No",
            "YXJnZVRpbWVJbk1pbnV0ZXMYASABKAsyGy5nb29nbGUucHJvdG9idWYuRmxv",
            "YXRWYWx1ZRJZChtEaXNjaGFyZ2VUZW1wZXJhdHVySW5LZWx2aW4YAiABKAsy",
            "NC5EZWxsLlRlY2hIdWIuQW5hbHl0aWNzRGF0YXR5cGVzLk51bWVyaWNhbFN0",
            "YXRpc3RpY3MSTgoQRGlzY2hhcmdlQ3VycmVudBgDIAEoCzI0LkRlbGwuVGVj",
            "aEh1Yi5BbmFseXRpY3NEYXRhdHlwZXMuTnVtZXJpY2FsU3RhdGlzdGljcxJO",
            "ChBEaXNjaGFyZ2VWb2x0YWdlGAQgASgLMjQuRGVsbC5UZWNoSHViLkFuYWx5",
            "dGljc0RhdGF0eXBlcy5OdW1lcmljYWxTdGF0aXN0aWNzEkwKDkRpc2NoYXJn",
            "ZVBvd2VyGAUgASgLMjQuRGVsbC5UZWNoSHViLkFuYWx5dGljc0RhdGF0eXBl",
            "cy5OdW1lcmljYWxTdGF0aXN0aWNzEj8KGURpc2NoYXJnZURlcHRoU2Vzc2lv",
            "bkd0ODAYBiABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSQQob",
            "RGlzY2hhcmdlRGVwdGhTZXNzaW9uNjB0bzgwGAcgASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLlVJbnQzMlZhbHVlEkEKG0Rpc2NoYXJnZURlcHRoU2Vzc2lvbjQw",
            "dG82MBgIIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRJBChtE",
            "aXNjaGFyZ2VEZXB0aFNlc3Npb24yMHRvNDAYCSABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuVUludDMyVmFsdWUSQQobRGlzY2hhcmdlRGVwdGhTZXNzaW9uMTB0",
            "bzIwGAogASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEkAKGkRp",
            "c2NoYXJnZURlcHRoU2Vzc2lvbjV0bzEwGAsgASgLMhwuZ29vZ2xlLnByb3Rv",
            "YnVmLlVJbnQzMlZhbHVlEj4KGERpc2NoYXJnZURlcHRoU2Vzc2lvbkxlNRgM",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRJECh5EaXNjaGFy",
            "Z2VTdGFydExldmVsU2Vzc2lvbkd0OTQYDSABKAsyHC5nb29nbGUucHJvdG9i",
            "dWYuVUludDMyVmFsdWUSSAoiRGlzY2hhcmdlU3RhcnRMZXZlbFNlc3Npb25H",
            "dDcwdG85NBgOIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRJI",
            "CiJEaXNjaGFyZ2VTdGFydExldmVsU2Vzc2lvbkd0NTB0bzcwGA8gASgLMhwu",
            "Z29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEkgKIkRpc2NoYXJnZVN0YXJ0",
            "TGV2ZWxTZXNzaW9uR3QzMHRvNTAYECABKAsyHC5nb29nbGUucHJvdG9idWYu",
            "VUludDMyVmFsdWUSSAoiRGlzY2hhcmdlU3RhcnRMZXZlbFNlc3Npb25HdDEw",
            "dG8zMBgRIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRJECh5E",
            "aXNjaGFyZ2VTdGFydExldmVsU2Vzc2lvbkxlMTAYEiABKAsyHC5nb29nbGUu",
            "cHJvdG9idWYuVUludDMyVmFsdWUSRAoeRGlzY2hhcmdlRW5kTGV2ZWxTZXNz",
            "aW9uMTB0bzE1GBMgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVl",
            "EkMKHURpc2NoYXJnZUVuZExldmVsU2Vzc2lvbjV0bzEwGBQgASgLMhwuZ29v",
            "Z2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEkEKG0Rpc2NoYXJnZUVuZExldmVs",
            "U2Vzc2lvbkx0NRgVIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1",
            "ZRJBChxEaXNjaGFyZ2VQb3dlclBlcmNlbnRhZ2VHZTYwGBYgASgLMhsuZ29v",
            "Z2xlLnByb3RvYnVmLkZsb2F0VmFsdWUSQwoeRGlzY2hhcmdlUG93ZXJQZXJj",
            "ZW50YWdlNTB0bzYwGBcgASgLMhsuZ29vZ2xlLnByb3RvYnVmLkZsb2F0VmFs",
            "dWUSQwoeRGlzY2hhcmdlUG93ZXJQZXJjZW50YWdlNDB0bzUwGBggASgLMhsu",
            "Z29vZ2xlLnByb3RvYnVmLkZsb2F0VmFsdWUSQwoeRGlzY2hhcmdlUG93ZXJQ",
            "ZXJjZW50YWdlMzB0bzQwGBkgASgLMhsuZ29vZ2xlLnByb3RvYnVmLkZsb2F0",
            "VmFsdWUSQwoeRGlzY2hhcmdlUG93ZXJQZXJjZW50YWdlMjV0bzMwGBogASgL",
            "MhsuZ29vZ2xlLnByb3RvYnVmLkZsb2F0VmFsdWUSQwoeRGlzY2hhcmdlUG93",
            "ZXJQZXJjZW50YWdlMjB0bzI1GBsgASgLMhsuZ29vZ2xlLnByb3RvYnVmLkZs",
            "b2F0VmFsdWUSQwoeRGlzY2hhcmdlUG93ZXJQZXJjZW50YWdlMTV0bzIwGBwg",
            "ASgLMhsuZ29vZ2xlLnByb3RvYnVmLkZsb2F0VmFsdWUSQwoeRGlzY2hhcmdl",
            "UG93ZXJQZXJjZW50YWdlMTB0bzE1GB0gASgLMhsuZ29vZ2xlLnByb3RvYnVm",
            "LkZsb2F0VmFsdWUSQgodRGlzY2hhcmdlUG93ZXJQZXJjZW50YWdlNXRvMTAY",
            "HiABKAsyGy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRJAChtEaXNjaGFy",
            "Z2VQb3dlclBlcmNlbnRhZ2VMdDUYHyABKAsyGy5nb29nbGUucHJvdG9idWYu",
            "RmxvYXRWYWx1ZSKqAgoPQmF0dGVyeUFuYWx5c2lzEkoKCkNoYXJnZURhdGEY",
            "ASABKAsyNi5EZWxsLlRlY2hIdWIuQW5hbHl0aWNzRGF0YXR5cGVzLkJhdHRl",
            "cnlDaGFyZ2VBbmFseXNpcxJICglEd2VsbERhdGEYAiABKAsyNS5EZWxsLlRl",
            "Y2hIdWIuQW5hbHl0aWNzRGF0YXR5cGVzLkJhdHRlcnlEd2VsbEFuYWx5c2lz",
            "ElAKDURpc2NoYXJnZURhdGEYAyABKAsyOS5EZWxsLlRlY2hIdWIuQW5hbHl0",
            "aWNzRGF0YXR5cGVzLkJhdHRlcnlEaXNjaGFyZ2VBbmFseXNpcxIvCgpDeWNs",
            "ZUNvdW50GAQgASgLMhsuZ29vZ2xlLnByb3RvYnVmLkludDMyVmFsdWViBnBy",
            "b3RvMw=="));
      // FromGeneratedCode parses the bytes, cross-links them with the dependency descriptors given
      // as its second argument, and matches each message entry to a CLR type. The outer
      // GeneratedClrTypeInfo passes null for file-level enums and extensions. Each inner entry
      // supplies the class, its static Parser, and its property names in field order, with null
      // for oneofs, nested enums, extensions and nested types. The name arrays must line up with
      // the descriptor's fields. For example, BatteryAnalysis lists four names, ChargeData through
      // CycleCount, so reordering or dropping one would bind reflection accessors to the wrong
      // properties or fail to find them.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatisticsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.BatteryChargeAnalysis), global::Torritix.TechHub.AnalyticsDatatypes.BatteryChargeAnalysis.Parser, new[]{ "ChargeTimeInMinutes", "FullChargeSessionNumber", "PartialChargeSessionNumber", "ChargeTemperaturInKelvin", "ChargeCurrent", "ChargeVoltage", "ChargePowerWhenRSOCGreaterThan60", "ChargePowerWhenRSOCLessThanOrEqualTo60" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.BatteryDwellAnalysis), global::Torritix.TechHub.AnalyticsDatatypes.BatteryDwellAnalysis.Parser, new[]{ "DwellTimeInMinutes", "DwellRSOCLevelAverage", "DwellTemperaturInKelvin" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.BatteryDischargeAnalysis), global::Torritix.TechHub.AnalyticsDatatypes.BatteryDischargeAnalysis.Parser, new[]{ "DischargeTimeInMinutes", "DischargeTemperaturInKelvin", "DischargeCurrent", "DischargeVoltage", "DischargePower", "DischargeDepthSessionGt80", "DischargeDepthSession60To80", "DischargeDepthSession40To60", "DischargeDepthSession20To40", "DischargeDepthSession10To20", "DischargeDepthSession5To10", "DischargeDepthSessionLe5", "DischargeStartLevelSessionGt94", "DischargeStartLevelSessionGt70To94", "DischargeStartLevelSessionGt50To70", "DischargeStartLevelSessionGt30To50", "DischargeStartLevelSessionGt10To30", "DischargeStartLevelSessionLe10", "DischargeEndLevelSession10To15", "DischargeEndLevelSession5To10", "DischargeEndLevelSessionLt5", "DischargePowerPercentageGe60", "DischargePowerPercentage50To60", "DischargePowerPercentage40To50", "DischargePowerPercentage30To40", "DischargePowerPercentage25To30", "DischargePowerPercentage20To25", "DischargePowerPercentage15To20", "DischargePowerPercentage10To15", "DischargePowerPercentage5To10", "DischargePowerPercentageLt5" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.BatteryAnalysis), global::Torritix.TechHub.AnalyticsDatatypes.BatteryAnalysis.Parser, new[]{ "ChargeData", "DwellData", "DischargeData", "CycleCount" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
