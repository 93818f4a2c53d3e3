#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes {

  /// <summary>Holder for reflection information generated from torritix/serdes/eppid.proto</summary>
  public static partial class EppidReflection {

    #region Descriptor
    /// <summary>File descriptor for torritix/serdes/eppid.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static EppidReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdkZWxsL3NlcmRlcy9lcHBpZC5wcm90bxILZGVsbC5zZXJkZXMiGQoFZVBw",
            "aWQSEAoDcmF3GAEgASgJUgNyYXdCEqoCD1RvcnJpdGl4LlNlcmRlc2IGcHJv",
            "dG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.ePpid), global::Torritix.Serdes.Nvme.ePpid.Parser, new[]{ "Raw" }, null, null, null, null)
          }));
    }
    #endregion

  }

}

#endregion Designer generated code
