#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from LogicalDrive.proto</summary>
  public static class LogicalDriveReflection {

    #region Descriptor
    /// <summary>
    /// Assigned only in the static constructor and never changed afterwards, so all readers share a
    /// single FileDescriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Reading this property triggers the type initializer on first use, so it returns the built
    /// descriptor rather than null; if initialization failed, every access throws
    /// TypeInitializationException instead.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Any failure here, such as a FormatException from malformed Base64 or an inconsistency found
    /// while building the descriptor, makes the whole type unusable for the rest of the process,
    /// because a failed type initializer is not retried.
    /// </summary>
    static LogicalDriveReflection() {
      // The Base64 text is split into short literals, and string.Concat joins them back in order
      // before decoding. Base64 groups run across the chunk boundaries, so reordering, trimming or
      // editing any chunk corrupts the decoded descriptor bytes.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChJMb2dpY2FsRHJpdmUucHJvdG8SFkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMa",
            "Hmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90byKKEwoWTG9naWNhbERy",
            "aXZlU3RhdGljSW5mbxIqCgROYW1lGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVm",
            "LlN0cmluZ1ZhbHVlEkYKBFR5cGUYAiABKA4yOC5EZWxsLlRlY2hIdWIuRGF0",
            "YXR5cGVzLkxvZ2ljYWxEcml2ZVN0YXRpY0luZm8uRHJpdmVUeXBlEjMKDVRv",
            "dGFsU2l6ZUluTUIYAyABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDY0VmFs",
            "dWUSMgoMU2VyaWFsTnVtYmVyGAQgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0",
            "cmluZ1ZhbHVlElgKEENvbnZlcnNpb25TdGF0dXMYBSABKA4yPi5EZWxsLlRl",
            "Y2hIdWIuRGF0YXR5cGVzLkxvZ2ljYWxEcml2ZVN0YXRpY0luZm8uQ29udmVy",
            "c2lvblN0YXRlElgKEFByb3RlY3Rpb25TdGF0dXMYBiABKA4yPi5EZWxsLlRl",
            "Y2hIdWIuRGF0YXR5cGVzLkxvZ2ljYWxEcml2ZVN0YXRpY0luZm8uUHJvdGVj",
            "dGlvblN0YXRlEjEKC0Rlc2NyaXB0aW9uGAcgASgLMhwuZ29vZ2xlLnByb3Rv",
            "YnVmLlN0cmluZ1ZhbHVlEjAKClZvbHVtZU5hbWUYCCABKAsyHC5nb29nbGUu",
            "cHJvdG9idWYuU3RyaW5nVmFsdWUSMAoMSXNDb21wcmVzc2VkGAkgASgLMhou",
            "Z29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRIsCgZBY2Nlc3MYCiABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSMAoKRmlsZVN5c3RlbRgLIAEo",
            "CzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRI0ChBJc1F1b3Rhc0Rp",
            "c2FibGVkGAwgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRI4ChJN",
            "YXhDb21wb25lbnRMZW5ndGgYDSABKAsyHC5nb29nbGUucHJvdG9idWYuVUlu",
            "dDMyVmFsdWUSUAoJTWVkaWFUeXBlGA4gASgOMj0uRGVsbC5UZWNoSHViLkRh",
            "dGF0eXBlcy5Mb2dpY2FsRHJpdmVTdGF0aWNJbmZvLk1lZGlhVHlwZVN0YXRl",
            "EjEKDUlzVm9sdW1lRGlydHkYDyABKAsyGi5nb29nbGUucHJvdG9idWYuQm9v",
            "bFZhbHVlEjEKC0RyaXZlTGV0dGVyGBAgASgLMhwuZ29vZ2xlLnByb3RvYnVm",
            "LlN0cmluZ1ZhbHVlEjAKCkNhcGFiaWxpdHkYESADKAsyHC5nb29nbGUucHJv",
            "dG9idWYuU3RyaW5nVmFsdWUipAEKCURyaXZlVHlwZRITCg9Ecml2ZVJlc2Vy",
            "dmVkSUQQABITCg9Ob1Jvb3REaXJlY3RvcnkQARIRCg1SZW1vdmFibGVEaXNr",
            "EAISDQoJTG9jYWxEaXNrEAMSEAoMTmV0d29ya0RyaXZlEAQSDwoLQ29tcGFj",
            "dERpc2sQBRILCgdSQU1EaXNrEAYSCQoFT3RoZXIQBxIQCgxVbmtub3duRHJp",
            "dmUQCCLKAQoPQ29udmVyc2lvblN0YXRlEhgKFENvbnZlcnNpb25SZXNlcnZl",
            "ZElEEAASEgoORnVsbHlEZWNyeXB0ZWQQARISCg5GdWxseUVuY3J5cHRlZBAC",
            "EhgKFEVuY3J5cHRpb25JblByb2dyZXNzEAMSGAoURGVjcnlwdGlvbkluUHJv",
            "Z3Jlc3MQBBIUChBFbmNyeXB0aW9uUGF1c2VkEAUSFAoQRGVjcnlwdGlvblBh",
            "dXNlZBAGEhUKEVVua25vd25Db252ZXJzaW9uEAciYgoPUHJvdGVjdGlvblN0",
            "YXRlEhgKFFByb3RlY3Rpb25SZXNlcnZlZElEEAASDwoLVW5wcm90ZWN0ZWQQ",
            "ARINCglQcm90ZWN0ZWQQAhIVChFVbmtub3duUHJvdGVjdGlvbhADIrUHCg5N",
            "ZWRpYVR5cGVTdGF0ZRIXChNNZWRpYVR5cGVSZXNlcnZlZElEEAASFAoQVW5r",
            "bm93bk1lZGlhVHlwZRABEicKI0Zsb3BweURpc2s1SW5jaDFQdDJNYjUxMkJ5",
            "dGVzU2VjdG9yEAISKAokRmxvcHB5RGlzazNJbmNoMVB0NDRNYjUxMkJ5dGVz",
            "U2VjdG9yEAMSKAokRmxvcHB5RGlzazNJbmNoMlB0ODhNYjUxMkJ5dGVzU2Vj",
            "dG9yEAQSKAokRmxvcHB5RGlzazNJbmNoMjBQdDhNYjUxMkJ5dGVzU2VjdG9y",
            "EAUSJgoiRmxvcHB5RGlzazNJbmNoNzIwS2I1MTJCeXRlc1NlY3RvchAGEiYK",
            "IkZsb3BweURpc2s1SW5jaDM2MEtiNTEyQnl0ZXNTZWN0b3IQBxImCiJGbG9w",
            "cHlEaXNrNUluY2gzMjBLYjUxMkJ5dGVzU2VjdG9yEAgSJwojRmxvcHB5RGlz",
            "azVJbmNoMzIwS2IxMDI0Qnl0ZXNTZWN0b3IQCRImCiJGbG9wcHlEaXNrNUlu",
            "Y2gxODBLYjUxMkJ5dGVzU2VjdG9yEAoSJgoiRmxvcHB5RGlzazVJbmNoMTYw",
            "S2I1MTJCeXRlc1NlY3RvchALEhIKDlJlbW92YWJsZU1lZGlhEAwSFgoSRml4",
            "ZWRIYXJkRGlza01lZGlhEA0SJgoiRmxvcHB5RGlzazNJbmNoMTIwTWI1MTJC",
            "eXRlc1NlY3RvchAOEiYKIkZsb3BweURpc2szSW5jaDY0MEtiNTEyQnl0ZXNT",
            "ZWN0b3IQDxImCiJGbG9wcHlEaXNrNUluY2g2NDBLYjUxMkJ5dGVzU2VjdG9y",
            "EBASJgoiRmxvcHB5RGlzazVJbmNoNzIwS2I1MTJCeXRlc1NlY3RvchAREicK",
            "I0Zsb3BweURpc2szSW5jaDFQdDJNYjUxMkJ5dGVzU2VjdG9yEBISKQolRmxv",
            "cHB5RGlzazNJbmNoMVB0MjNNYjEwMjRCeXRlc1NlY3RvchATEikKJUZsb3Bw",
            "eURpc2s1SW5jaDFQdDIzTWIxMDI0Qnl0ZXNTZWN0b3IQFBImCiJGbG9wcHlE",
            "aXNrM0luY2gxMjhNYjUxMkJ5dGVzU2VjdG9yEBUSJgoiRmxvcHB5RGlzazNJ",
            "bmNoMjMwTWI1MTJCeXRlc1NlY3RvchAWEiYKIkZsb3BweURpc2s4SW5jaDI1",
            "NktiMTI4Qnl0ZXNTZWN0b3IQFxIZChVFeHRlcm5hbEhhcmREaXNrTWVkaWEQ",
            "GCLDBwoXTG9naWNhbERyaXZlRHluYW1pY0luZm8SKgoETmFtZRgBIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIzCg1GcmVlU3BhY2VJbk1C",
            "GAIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQ2NFZhbHVlEjUKD1BlcmNl",
            "bnRJZGxlVGltZRgDIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1",
            "ZRI8ChZDdXJyZW50RGlza1F1ZXVlTGVuZ3RoGAQgASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLlVJbnQ2NFZhbHVlEkUKG09CU09MRVRFX0F2Z0Rpc2tRdWV1ZUxl",
            "bmd0aBgFIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50NjRWYWx1ZUICGAES",
            "SQofT0JTT0xFVEVfQXZnRGlza1JlYWRRdWV1ZUxlbmd0aBgGIAEoCzIcLmdv",
            "b2dsZS5wcm90b2J1Zi5VSW50NjRWYWx1ZUICGAESSgogT0JTT0xFVEVfQXZn",
            "RGlza1dyaXRlUXVldWVMZW5ndGgYByABKAsyHC5nb29nbGUucHJvdG9idWYu",
            "VUludDY0VmFsdWVCAhgBEkYKHE9CU09MRVRFX0Rpc2tSZWFkQnl0ZXNQZXJT",
            "ZWMYCCABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDY0VmFsdWVCAhgBEkcK",
            "HU9CU09MRVRFX0Rpc2tXcml0ZUJ5dGVzUGVyU2VjGAkgASgLMhwuZ29vZ2xl",
            "LnByb3RvYnVmLlVJbnQ2NFZhbHVlQgIYARI4ChJBdmdEaXNrUXVldWVMZW5n",
            "dGgYCiABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSPAoWQXZn",
            "RGlza1JlYWRRdWV1ZUxlbmd0aBgLIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5E",
            "b3VibGVWYWx1ZRI9ChdBdmdEaXNrV3JpdGVRdWV1ZUxlbmd0aBgMIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRI5ChNEaXNrUmVhZEJ5dGVz",
            "UGVyU2VjGA0gASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEjoK",
            "FERpc2tXcml0ZUJ5dGVzUGVyU2VjGA4gASgLMhwuZ29vZ2xlLnByb3RvYnVm",
            "LkRvdWJsZVZhbHVlEjUKD1BlcmNlbnRCdXN5VGltZRgPIAEoCzIcLmdvb2ds",
            "ZS5wcm90b2J1Zi5VSW50MzJWYWx1ZWIGcHJvdG8z"));
      // The dependency array must resolve every import named inside the descriptor bytes; here it
      // holds only the protobuf well-known wrappers descriptor. The outer GeneratedClrTypeInfo
      // passes null for file-level enums and extensions and lists the two message types. Each
      // inner entry takes the CLR type, its parser, the property names, the oneof names (null
      // here, so neither message has oneofs), the nested enum types, then extensions and nested
      // messages (both null). The property-name arrays must follow the field order in the
      // descriptor: the static message lists 17 names and its four nested enums, and the dynamic
      // message lists 15 names with no enums. If a name does not match a property on the CLR type,
      // building the descriptor fails during type initialization.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.LogicalDriveStaticInfo), global::Torritix.TechHub.Datatypes.LogicalDriveStaticInfo.Parser, new[]{ "Name", "Type", "TotalSizeInMB", "SerialNumber", "ConversionStatus", "ProtectionStatus", "Description", "VolumeName", "IsCompressed", "Access", "FileSystem", "IsQuotasDisabled", "MaxComponentLength", "MediaType", "IsVolumeDirty", "DriveLetter", "Capability" }, null, new[]{ typeof(global::Torritix.TechHub.Datatypes.LogicalDriveStaticInfo.Types.DriveType), typeof(global::Torritix.TechHub.Datatypes.LogicalDriveStaticInfo.Types.ConversionState), typeof(global::Torritix.TechHub.Datatypes.LogicalDriveStaticInfo.Types.ProtectionState), typeof(global::Torritix.TechHub.Datatypes.LogicalDriveStaticInfo.Types.MediaTypeState) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.LogicalDriveDynamicInfo), global::Torritix.TechHub.Datatypes.LogicalDriveDynamicInfo.Parser, new[]{ "Name", "FreeSpaceInMB", "PercentIdleTime", "CurrentDiskQueueLength", "OBSOLETEAvgDiskQueueLength", "OBSOLETEAvgDiskReadQueueLength", "OBSOLETEAvgDiskWriteQueueLength", "OBSOLETEDiskReadBytesPerSec", "OBSOLETEDiskWriteBytesPerSec", "AvgDiskQueueLength", "AvgDiskReadQueueLength", "AvgDiskWriteQueueLength", "DiskReadBytesPerSec", "DiskWriteBytesPerSec", "PercentBusyTime" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
