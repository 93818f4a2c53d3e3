/*
 * Builds the protocol-buffer file descriptor for the PagingFileInfo message once and exposes it
 * through Descriptor. The static constructor decodes an embedded serialized descriptor, links it
 * to the standard wrappers descriptor it depends on, and binds the message to the PagingFileInfo
 * class, its parser and five named properties.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using global::System;
using global::System.Collections;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics;
using global::Torritix.TechHub.Sdk.Metadata;
using global::Torritix.TechHub.Sdk.Common.Identifiers;
using global::System.Collections.Generic;
using global::Google.Protobuf.WellKnownTypes;
using global::Torritix.TechHub.Metadata;

namespace Torritix.TechHub.Datatypes {
  /// <summary>Holder for reflection information generated from PagingFileInfo.proto</summary>
  public static class PagingFileInfoReflection {

    #region Descriptor
    /// <summary>File descriptor for PagingFileInfo.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs before the class is first used, so Descriptor is never read before descriptor has been
    /// assigned.
    /// </summary>
    static PagingFileInfoReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRQYWdpbmdGaWxlSW5mby5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0eXBl",
            "cxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvIp8CCg5QYWdpbmdG",
            "aWxlSW5mbxI0Cg9Vc2FnZVBlcmNlbnRhZ2UYASABKAsyGy5nb29nbGUucHJv",
            "dG9idWYuRmxvYXRWYWx1ZRJCChxBbGxvY2F0ZWRCYXNlU2l6ZUluTWVnYWJ5",
            "dGVzGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEi4KCExv",
            "Y2F0aW9uGAMgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjEK",
            "C0Rlc2NyaXB0aW9uGAQgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1Zh",
            "bHVlEjAKCkNhcGFiaWxpdHkYBSADKAsyHC5nb29nbGUucHJvdG9idWYuU3Ry",
            "aW5nVmFsdWViBnByb3RvMw=="));
      // The name array maps the descriptor's fields, in order, to the CLR properties
      // UsagePercentage through Capability, so its order must match the field order inside the
      // embedded descriptor.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.PagingFileInfo), global::Torritix.TechHub.Datatypes.PagingFileInfo.Parser, new[]{ "UsagePercentage", "AllocatedBaseSizeInMegabytes", "Location", "Description", "Capability" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
