#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes {

  /// <summary>Holder for reflection information generated from torritix/serdes/storage.proto</summary>
  public static partial class StorageReflection {

    #region Descriptor
    /// <summary>File descriptor for torritix/serdes/storage.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static StorageReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChlkZWxsL3NlcmRlcy9zdG9yYWdlLnByb3RvEgtkZWxsLnNlcmRlcxoXZGVs",
            "bC9zZXJkZXMvZ3VnaWQucHJvdG8aFmRlbGwvc2VyZGVzL252bWUucHJvdG8i",
            "+QEKB1N0b3JhZ2USUgoRYXV4aWxpYXJ5X3N0b3JhZ2UYASADKAsyJS5kZWxs",
            "LnNlcmRlcy5TdG9yYWdlLkF1eGlsaWFyeVN0b3JhZ2VSEGF1eGlsaWFyeVN0",
            "b3JhZ2UamQEKEEF1eGlsaWFyeVN0b3JhZ2USLAoSZGV2aWNlX2luc3RhbmNl",
            "X2lkGAEgASgJUhBkZXZpY2VJbnN0YW5jZUlkEigKBWd1Z2lkGAIgASgLMhIu",
            "ZGVsbC5zZXJkZXMuR3VnaWRSBWd1Z2lkEi0KBG52bWUYAyABKAsyGS5kZWxs",
            "LnNlcmRlcy5udm1lLkRvc3NpZXJSBG52bWVCEqoCD1RvcnJpdGl4LlNlcmRl",
            "c2IGcHJvdG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Torritix.Serdes.GugidReflection.Descriptor, global::Torritix.Serdes.Nvme.NvmeReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Storage), global::Torritix.Serdes.Storage.Parser, new[]{ "AuxiliaryStorage" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Storage.Types.AuxiliaryStorage), global::Torritix.Serdes.Storage.Types.AuxiliaryStorage.Parser, new[]{ "DeviceInstanceId", "Gugid", "Nvme" }, null, null, null, null)})
          }));
    }
    #endregion

  }

}

#endregion Designer generated code
