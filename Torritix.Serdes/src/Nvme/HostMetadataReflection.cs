#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  /// <summary>Holder for reflection information generated from torritix/serdes/nvme/features/host_metadata.proto</summary>
  public static partial class HostMetadataReflection {

    #region Descriptor
    /// <summary>File descriptor for torritix/serdes/nvme/features/host_metadata.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static HostMetadataReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ci1kZWxsL3NlcmRlcy9udm1lL2ZlYXR1cmVzL2hvc3RfbWV0YWRhdGEucHJv",
            "dG8SEGRlbGwuc2VyZGVzLm52bWUaGWRlbGwvc2VyZGVzL3ByZWx1ZGUucHJv",
            "dG8iDgoMSG9zdE1ldGFkYXRhIocBChBIb3N0TWV0YWRhdGFMb3JlEi4KB3By",
            "ZWx1ZGUYASABKAsyFC5kZWxsLnNlcmRlcy5QcmVsdWRlUgdwcmVsdWRlEkMK",
            "DWhvc3RfbWV0YWRhdGEYAiABKAsyHi5kZWxsLnNlcmRlcy5udm1lLkhvc3RN",
            "ZXRhZGF0YVIMaG9zdE1ldGFkYXRhIksKEUhvc3RNZXRhZGF0YUNyYXRlEjYK",
            "BGxvcmUYASADKAsyIi5kZWxsLnNlcmRlcy5udm1lLkhvc3RNZXRhZGF0YUxv",
            "cmVSBGxvcmVCF6oCFFRvcnJpdGl4LlNlcmRlcy5Odm1lYgZwcm90bzM="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Torritix.Serdes.PreludeReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.HostMetadata), global::Torritix.Serdes.Nvme.HostMetadata.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.HostMetadataLore), global::Torritix.Serdes.Nvme.HostMetadataLore.Parser, new[]{ "Prelude", "HostMetadata" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.HostMetadataCrate), global::Torritix.Serdes.Nvme.HostMetadataCrate.Parser, new[]{ "Lore" }, null, null, null, null)
          }));
    }
    #endregion

  }

}

#endregion Designer generated code
