/*
 * Builds and holds the protobuf schema description for the message types listed in its static
 * constructor, and exposes it through Descriptor for reflection over those types. On first use of
 * the class, the static constructor decodes an embedded base64 blob into a serialized file
 * descriptor. It resolves that descriptor against the well-known Timestamp descriptor and ties
 * each schema message to a CLR type, its parser and its property names. The result is cached in
 * one private static field, so the work happens once and every later read returns the same object.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
namespace Torritix.Serdes.Wevt {

  /// <summary>Holder for reflection information generated from torritix/serdes/wevt/event.proto</summary>
  public static partial class EventReflection {
    #region Descriptor
    /// <summary>File descriptor for torritix/serdes/wevt/event.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this getter first runs the static constructor if the class is not yet initialized,
      // so callers never see the field before it is assigned. The getter needs no locking of its
      // own, because the runtime performs type initialization once per type.
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor writes this field, and it does so once. If that constructor
    /// throws, the field is never assigned, and every later access to EventReflection raises a
    /// TypeInitializationException instead of returning a value.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once, before the first access to any static member, and serializes
    /// concurrent first accesses, so the descriptor is built a single time even under threads. The
    /// order of steps matters: the bytes are decoded before FromGeneratedCode parses them.
    /// TimestampReflection.Descriptor is read while building the argument list, which initializes
    /// that class if needed, so the dependency exists before this descriptor is cross-linked to it.
    /// </summary>
    static EventReflection() {
      // The string pieces are joined with no separator, so the line breaks carry no meaning and
      // only the concatenated text is base64. FromBase64String throws a FormatException on
      // malformed base64, and that exception would abort type initialization. The decoded bytes
      // are a serialized descriptor in protobuf binary form and are not interpreted here. Changing
      // any chunk changes the schema, which must stay consistent with the type list passed below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChxkZWxsL3NlcmRlcy93ZXZ0L2V2ZW50LnByb3RvEhBkZWxsLnNlcmRlcy53",
            "ZXZ0Gh9nb29nbGUvcHJvdG9idWYvdGltZXN0YW1wLnByb3RvIjUKCERhdGFU",
            "eXBlEgwKBE5hbWUYASABKAkSDAoEVHlwZRgCIAEoCRINCgV2YWx1ZRgDIAEo",
            "CSJJCg9Db21wbGV4RGF0YVR5cGUSDAoETmFtZRgBIAEoCRIoCgREYXRhGAIg",
            "AygLMhouZGVsbC5zZXJkZXMud2V2dC5EYXRhVHlwZSKrAQoNRGVidWdEYXRh",
            "VHlwZRIWCg5TZXF1ZW5jZU51bWJlchgBIAEoDRIRCglGbGFnc05hbWUYAiAB",
            "KAkSEQoJTGV2ZWxOYW1lGAMgASgJEhEKCUNvbXBvbmVudBgEIAEoCRIUCgxT",
            "dWJDb21wb25lbnQYBSABKAkSEAoIRmlsZUxpbmUYBiABKAkSEAoIRnVuY3Rp",
            "b24YByABKAkSDwoHTWVzc2FnZRgIIAEoCSKPAQoNRXZlbnREYXRhVHlwZRIM",
            "CgROYW1lGAEgASgJEg4KBkJpbmFyeRgCIAEoDBIoCgREYXRhGAMgAygLMhou",
            "ZGVsbC5zZXJkZXMud2V2dC5EYXRhVHlwZRI2CgtDb21wbGV4RGF0YRgEIAMo",
            "CzIhLmRlbGwuc2VyZGVzLndldnQuQ29tcGxleERhdGFUeXBlIlgKF1Byb2Nl",
            "c3NpbmdFcnJvckRhdGFUeXBlEhEKCUVycm9yQ29kZRgBIAEoDRIUCgxEYXRh",
            "SXRlbU5hbWUYAiABKAkSFAoMRXZlbnRQYXlsb2FkGAMgASgMIuoBChFSZW5k",
            "ZXJpbmdJbmZvVHlwZRIPCgdDdWx0dXJlGAEgASgJEg8KB01lc3NhZ2UYAiAB",
            "KAkSDQoFTGV2ZWwYAyABKAkSDgoGT3Bjb2RlGAQgASgJEgwKBFRhc2sYBSAB",
            "KAkSDwoHQ2hhbm5lbBgGIAEoCRIQCghQcm92aWRlchgHIAEoCRJCCghrZXl3",
            "b3JkcxgIIAEoCzIwLmRlbGwuc2VyZGVzLndldnQuUmVuZGVyaW5nSW5mb1R5",
            "cGUuS2V5d29yZHNUeXBlGh8KDEtleXdvcmRzVHlwZRIPCgdLZXl3b3JkGAEg",
            "AygJIp8IChRTeXN0ZW1Qcm9wZXJ0aWVzVHlwZRJFCghQcm92aWRlchgBIAEo",
            "CzIzLmRlbGwuc2VyZGVzLndldnQuU3lzdGVtUHJvcGVydGllc1R5cGUuUHJv",
            "dmlkZXJUeXBlEkMKB0V2ZW50SUQYAiABKAsyMi5kZWxsLnNlcmRlcy53ZXZ0",
            "LlN5c3RlbVByb3BlcnRpZXNUeXBlLkV2ZW50SURUeXBlEg8KB1ZlcnNpb24Y",
            "AyABKA0SDQoFTGV2ZWwYBCABKA0SDAoEVGFzaxgFIAEoDRIOCgZPcGNvZGUY",
            "BiABKA0SEAoIS2V5d29yZHMYByABKAkSSwoLVGltZUNyZWF0ZWQYCCABKAsy",
            "Ni5kZWxsLnNlcmRlcy53ZXZ0LlN5c3RlbVByb3BlcnRpZXNUeXBlLlRpbWVD",
            "cmVhdGVkVHlwZRIVCg1FdmVudFJlY29yZElEGAkgASgDEksKC0NvcnJlbGF0",
            "aW9uGAogASgLMjYuZGVsbC5zZXJkZXMud2V2dC5TeXN0ZW1Qcm9wZXJ0aWVz",
            "VHlwZS5Db3JyZWxhdGlvblR5cGUSRwoJRXhlY3V0aW9uGAsgASgLMjQuZGVs",
            "bC5zZXJkZXMud2V2dC5TeXN0ZW1Qcm9wZXJ0aWVzVHlwZS5FeGVjdXRpb25U",
            "eXBlEg8KB0NoYW5uZWwYDCABKAkSEAoIQ29tcHV0ZXIYDSABKAkSRQoIU2Vj",
            "dXJpdHkYDiABKAsyMy5kZWxsLnNlcmRlcy53ZXZ0LlN5c3RlbVByb3BlcnRp",
            "ZXNUeXBlLlNlY3VyaXR5VHlwZRpDCgxQcm92aWRlclR5cGUSDAoETmFtZRgB",
            "IAEoCRIMCgRHdWlkGAIgASgJEhcKD0V2ZW50U291cmNlTmFtZRgDIAEoCRow",
            "CgtFdmVudElEVHlwZRISCgpRdWFsaWZpZXJzGAEgASgNEg0KBXZhbHVlGAIg",
            "ASgNGlIKD1RpbWVDcmVhdGVkVHlwZRIuCgpTeXN0ZW1UaW1lGAEgASgLMhou",
            "Z29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBIPCgdSYXdUaW1lGAIgASgEGkAK",
            "D0NvcnJlbGF0aW9uVHlwZRISCgpBY3Rpdml0eUlEGAEgASgJEhkKEVJlbGF0",
            "ZWRBY3Rpdml0eUlEGAIgASgJGpkBCg1FeGVjdXRpb25UeXBlEhEKCVByb2Nl",
            "c3NJRBgBIAEoDRIQCghUaHJlYWRJRBgCIAEoDRITCgtQcm9jZXNzb3JJRBgD",
            "IAEoDRIRCglTZXNzaW9uSUQYBCABKA0SEgoKS2VybmVsVGltZRgFIAEoDRIQ",
            "CghVc2VyVGltZRgGIAEoDRIVCg1Qcm9jZXNzb3JUaW1lGAcgASgNGh4KDFNl",
            "Y3VyaXR5VHlwZRIOCgZVc2VySUQYASABKAkiDgoMVXNlckRhdGFUeXBlIvoC",
            "CglFdmVudFR5cGUSNgoGU3lzdGVtGAEgASgLMiYuZGVsbC5zZXJkZXMud2V2",
            "dC5TeXN0ZW1Qcm9wZXJ0aWVzVHlwZRIyCglFdmVudERhdGEYAiABKAsyHy5k",
            "ZWxsLnNlcmRlcy53ZXZ0LkV2ZW50RGF0YVR5cGUSMAoIVXNlckRhdGEYAyAB",
            "KAsyHi5kZWxsLnNlcmRlcy53ZXZ0LlVzZXJEYXRhVHlwZRIyCglEZWJ1Z0Rh",
            "dGEYBCABKAsyHy5kZWxsLnNlcmRlcy53ZXZ0LkRlYnVnRGF0YVR5cGUSFwoP",
            "QmluYXJ5RXZlbnREYXRhGAUgASgMEkYKE1Byb2Nlc3NpbmdFcnJvckRhdGEY",
            "BiABKAsyKS5kZWxsLnNlcmRlcy53ZXZ0LlByb2Nlc3NpbmdFcnJvckRhdGFU",
            "eXBlEjoKDVJlbmRlcmluZ0luZm8YCyABKAsyIy5kZWxsLnNlcmRlcy53ZXZ0",
            "LlJlbmRlcmluZ0luZm9UeXBlIokEChFBcHBDcmFzaEV2ZW50VHlwZRI2CgZT",
            "eXN0ZW0YASABKAsyJi5kZWxsLnNlcmRlcy53ZXZ0LlN5c3RlbVByb3BlcnRp",
            "ZXNUeXBlEg8KB0FwcE5hbWUYAiABKAkSEgoKQXBwVmVyc2lvbhgDIAEoCRIw",
            "CgxBcHBUaW1lU3RhbXAYBCABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0",
            "YW1wEhIKCk1vZHVsZU5hbWUYBSABKAkSFQoNTW9kdWxlVmVyc2lvbhgGIAEo",
            "CRIzCg9Nb2R1bGVUaW1lU3RhbXAYByABKAsyGi5nb29nbGUucHJvdG9idWYu",
            "VGltZXN0YW1wEhUKDUV4Y2VwdGlvbkNvZGUYCCABKA0SFgoORmF1bHRpbmdP",
            "ZmZzZXQYCSABKAQSEQoJUHJvY2Vzc0lkGAogASgNEjcKE1Byb2Nlc3NDcmVh",
            "dGlvblRpbWUYCyABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1wEg8K",
            "B0FwcFBhdGgYDCABKAkSEgoKTW9kdWxlUGF0aBgNIAEoCRIaChJJbnRlZ3Jh",
            "dG9yUmVwb3J0SWQYDiABKAkSFwoPUGFja2FnZUZ1bGxOYW1lGA8gASgJEhwK",
            "FFBhY2thZ2VSZWxhdGl2ZUFwcElkGBAgASgJEhIKCm9jY3VycmVuY2UYESAB",
            "KA0iRQoOQXBwQ3Jhc2hFdmVudHMSMwoGZXZlbnRzGAEgAygLMiMuZGVsbC5z",
            "ZXJkZXMud2V2dC5BcHBDcmFzaEV2ZW50VHlwZSLOAgoQQXBwSGFuZ0V2ZW50",
            "VHlwZRI2CgZTeXN0ZW0YASABKAsyJi5kZWxsLnNlcmRlcy53ZXZ0LlN5c3Rl",
            "bVByb3BlcnRpZXNUeXBlEg8KB0FwcE5hbWUYAiABKAkSEgoKQXBwVmVyc2lv",
            "bhgDIAEoCRIRCglQcm9jZXNzSWQYBCABKA0SLQoJU3RhcnRUaW1lGAUgASgL",
            "MhouZ29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBIXCg9UZXJtaW5hdGlvblRp",
            "bWUYBiABKAkSEwoLRXhlRmlsZU5hbWUYByABKAkSEAoIUmVwb3J0SWQYCCAB",
            "KAkSFwoPUGFja2FnZUZ1bGxOYW1lGAkgASgJEhwKFFBhY2thZ2VSZWxhdGl2",
            "ZUFwcElkGAogASgJEhAKCEhhbmdUeXBlGAsgASgJEhIKCm9jY3VycmVuY2UY",
            "DCABKA0iQwoNQXBwSGFuZ0V2ZW50cxIyCgZldmVudHMYASADKAsyIi5kZWxs",
            "LnNlcmRlcy53ZXZ0LkFwcEhhbmdFdmVudFR5cGVCE6oCEERlbGwuU2VyZGVz",
            "LldldnRiBnByb3RvMw=="));
      // FromGeneratedCode parses the bytes and resolves imported names against the dependency
      // array, whose single entry is the Timestamp descriptor. It pairs each message in the
      // descriptor with the GeneratedClrTypeInfo at the same position, so entries must follow the
      // descriptor's message order. Nested types, such as KeywordsType and the six
      // SystemPropertiesType children, go in their parent's own array. Each property-name array
      // must match the CLR property names for reflection accessors to bind; UserDataType passes
      // null because it has no fields. The trailing nulls register no oneofs, nested enums or
      // extensions.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.DataType), global::Torritix.Serdes.Wevt.DataType.Parser, new[]{ "Name", "Type", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.ComplexDataType), global::Torritix.Serdes.Wevt.ComplexDataType.Parser, new[]{ "Name", "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.DebugDataType), global::Torritix.Serdes.Wevt.DebugDataType.Parser, new[]{ "SequenceNumber", "FlagsName", "LevelName", "Component", "SubComponent", "FileLine", "Function", "Message" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.EventDataType), global::Torritix.Serdes.Wevt.EventDataType.Parser, new[]{ "Name", "Binary", "Data", "ComplexData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.ProcessingErrorDataType), global::Torritix.Serdes.Wevt.ProcessingErrorDataType.Parser, new[]{ "ErrorCode", "DataItemName", "EventPayload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.RenderingInfoType), global::Torritix.Serdes.Wevt.RenderingInfoType.Parser, new[]{ "Culture", "Message", "Level", "Opcode", "Task", "Channel", "Provider", "Keywords" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.RenderingInfoType.Types.KeywordsType), global::Torritix.Serdes.Wevt.RenderingInfoType.Types.KeywordsType.Parser, new[]{ "Keyword" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.SystemPropertiesType), global::Torritix.Serdes.Wevt.SystemPropertiesType.Parser, new[]{ "Provider", "EventID", "Version", "Level", "Task", "Opcode", "Keywords", "TimeCreated", "EventRecordID", "Correlation", "Execution", "Channel", "Computer", "Security" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ProviderType), global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ProviderType.Parser, new[]{ "Name", "Guid", "EventSourceName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.EventIDType), global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.EventIDType.Parser, new[]{ "Qualifiers", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.TimeCreatedType), global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.TimeCreatedType.Parser, new[]{ "SystemTime", "RawTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.CorrelationType), global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.CorrelationType.Parser, new[]{ "ActivityID", "RelatedActivityID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ExecutionType), global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ExecutionType.Parser, new[]{ "ProcessID", "ThreadID", "ProcessorID", "SessionID", "KernelTime", "UserTime", "ProcessorTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.SecurityType), global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.SecurityType.Parser, new[]{ "UserID" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.UserDataType), global::Torritix.Serdes.Wevt.UserDataType.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.EventType), global::Torritix.Serdes.Wevt.EventType.Parser, new[]{ "System", "EventData", "UserData", "DebugData", "BinaryEventData", "ProcessingErrorData", "RenderingInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.AppCrashEventType), global::Torritix.Serdes.Wevt.AppCrashEventType.Parser, new[]{ "System", "AppName", "AppVersion", "AppTimeStamp", "ModuleName", "ModuleVersion", "ModuleTimeStamp", "ExceptionCode", "FaultingOffset", "ProcessId", "ProcessCreationTime", "AppPath", "ModulePath", "IntegratorReportId", "PackageFullName", "PackageRelativeAppId", "Occurrence" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.AppCrashEvents), global::Torritix.Serdes.Wevt.AppCrashEvents.Parser, new[]{ "Events" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.AppHangEventType), global::Torritix.Serdes.Wevt.AppHangEventType.Parser, new[]{ "System", "AppName", "AppVersion", "ProcessId", "StartTime", "TerminationTime", "ExeFileName", "ReportId", "PackageFullName", "PackageRelativeAppId", "HangType", "Occurrence" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Wevt.AppHangEvents), global::Torritix.Serdes.Wevt.AppHangEvents.Parser, new[]{ "Events" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
