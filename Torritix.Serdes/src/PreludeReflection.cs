#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes {

  /// <summary>Holder for reflection information generated from torritix/serdes/prelude.proto</summary>
  public static partial class PreludeReflection {

    #region Descriptor
    /// <summary>File descriptor for torritix/serdes/prelude.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static PreludeReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChlkZWxsL3NlcmRlcy9wcmVsdWRlLnByb3RvEgtkZWxsLnNlcmRlcyJdCgdQ",
            "cmVsdWRlEh4KCkRldmljZVBhdGgYASABKAlSCkRldmljZVBhdGgSMgoURGF0",
            "YVNvdXJjZUlkZW50aWZpZXIYAiABKAlSFERhdGFTb3VyY2VJZGVudGlmaWVy",
            "QhKqAg9Ub3JyaXRpeC5TZXJkZXNiBnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Prelude), global::Torritix.Serdes.Prelude.Parser, new[]{ "DevicePath", "DataSourceIdentifier" }, null, null, null, null)
          }));
    }
    #endregion

  }

}

#endregion Designer generated code
