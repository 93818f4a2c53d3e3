/*
 * Builds the protobuf file descriptor for the OSSystemPerf message once per process and exposes it
 * through a static property. The static constructor decodes an embedded base64 descriptor and
 * links it to the wrappers descriptor it depends on. It also registers the OSSystemPerf type with
 * its parser and eight property names, so reflection can map descriptor fields to members.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from OSSystemPerf.proto</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGenerated]
  public static partial class OSSystemPerfReflection {
    #region Descriptor

    /// <summary>File descriptor for OSSystemPerf.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property runs the static constructor first, so callers never see an unset
      // descriptor.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only by the static constructor below.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once before first use. If it throws, later uses of this type fail with
    /// TypeInitializationException.
    /// </summary>
    static OSSystemPerfReflection() {
      // FromBase64String throws FormatException if the concatenated text is not valid base64.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChJPU1N5c3RlbVBlcmYucHJvdG8SFkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMa",
            "Hmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90byLfAwoMT1NTeXN0ZW1Q",
            "ZXJmEjoKFFByb2Nlc3NvclF1ZXVlTGVuZ3RoGAEgASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLlVJbnQ2NFZhbHVlEi0KB1RocmVhZHMYAiABKAsyHC5nb29nbGUu",
            "cHJvdG9idWYuVUludDY0VmFsdWUSLwoJUHJvY2Vzc2VzGAMgASgLMhwuZ29v",
            "Z2xlLnByb3RvYnVmLlVJbnQ2NFZhbHVlEjsKFVN5c3RlbVVwVGltZUluU2Vj",
            "b25kcxgEIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50NjRWYWx1ZRI5ChNG",
            "aWxlUmVhZEJ5dGVzUGVyU2VjGAUgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJ",
            "bnQ2NFZhbHVlEj4KGEZpbGVSZWFkT3BlcmF0aW9uc1BlclNlYxgGIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5VSW50NjRWYWx1ZRI6ChRGaWxlV3JpdGVCeXRl",
            "c1BlclNlYxgHIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50NjRWYWx1ZRI/",
            "ChlGaWxlV3JpdGVPcGVyYXRpb25zUGVyU2VjGAggASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLlVJbnQ2NFZhbHVlYgZwcm90bzM="));
      // The wrappers descriptor is passed as a dependency so type references in the decoded data
      // can be resolved. The property names are paired with the message's fields by position, so
      // their order must match the field order.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.OSSystemPerf), global::Torritix.TechHub.Datatypes.OSSystemPerf.Parser, new[]{ "ProcessorQueueLength", "Threads", "Processes", "SystemUpTimeInSeconds", "FileReadBytesPerSec", "FileReadOperationsPerSec", "FileWriteBytesPerSec", "FileWriteOperationsPerSec" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
