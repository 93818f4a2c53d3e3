/*
 * Builds and exposes the protobuf file descriptor for the PowerStatus enum. The static constructor
 * decodes an embedded Base64 descriptor, builds it with no dependency files, and registers
 * PowerStatus as its only enum type, with no messages.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  public static partial class PowerStatusReflection {

    #region Descriptor
    /// <summary>
    /// Reading this property runs the static constructor first, so callers get a descriptor that is
    /// already built.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static PowerStatusReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
              "ChFQb3dlclN0YXR1cy5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0eXBlcypK",
              "CgtQb3dlclN0YXR1cxIWChJVbmtub3duUG93ZXJTdGF0dXMQABIUChBBZGFw",
              "dGVyQ29ubmVjdGVkEAESDQoJT25CYXR0ZXJ5EAJiBnByb3RvMw=="));
      // The null arguments mean no extensions and no message types are bound to this descriptor.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Torritix.TechHub.Datatypes.PowerStatus), }, null, null));
    }
    #endregion

  }
}

#endregion Designer generated code
