#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes {

  /// <summary>Holder for reflection information generated from torritix/serdes/gugid.proto</summary>
  public static partial class GugidReflection {

    #region Descriptor
    /// <summary>File descriptor for torritix/serdes/gugid.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static GugidReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdkZWxsL3NlcmRlcy9ndWdpZC5wcm90bxILZGVsbC5zZXJkZXMiGwoFR3Vn",
            "aWQSEgoEZ2FzaBgBIAEoDFIEZ2FzaEISqgIPVG9ycml0aXguU2VyZGVzYgZw",
            "cm90bzM="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Gugid), global::Torritix.Serdes.Gugid.Parser, new[]{ "Gash" }, null, null, null, null)
          }));
    }
    #endregion

  }

}

#endregion Designer generated code
