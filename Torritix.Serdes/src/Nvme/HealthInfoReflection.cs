#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  /// <summary>Holder for reflection information generated from torritix/serdes/nvme/log_page/health_info.proto</summary>
  public static partial class HealthInfoReflection {

    #region Descriptor
    /// <summary>File descriptor for torritix/serdes/nvme/log_page/health_info.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static HealthInfoReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CitkZWxsL3NlcmRlcy9udm1lL2xvZ19wYWdlL2hlYWx0aF9pbmZvLnByb3Rv",
            "EhBkZWxsLnNlcmRlcy5udm1lGhlkZWxsL3NlcmRlcy9wcmVsdWRlLnByb3Rv",
            "IgwKCkhlYWx0aEluZm8iewoKSGVhbHRoTG9yZRIuCgdwcmVsdWRlGAEgASgL",
            "MhQuZGVsbC5zZXJkZXMuUHJlbHVkZVIHcHJlbHVkZRI9CgtoZWFsdGhfaW5m",
            "bxgCIAEoCzIcLmRlbGwuc2VyZGVzLm52bWUuSGVhbHRoSW5mb1IKaGVhbHRo",
            "SW5mbyI/CgtIZWFsdGhDcmF0ZRIwCgRsb3JlGAEgAygLMhwuZGVsbC5zZXJk",
            "ZXMubnZtZS5IZWFsdGhMb3JlUgRsb3JlQheqAhRUb3JyaXRpeC5TZXJkZXMu",
            "TnZtZWIGcHJvdG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Torritix.Serdes.PreludeReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.HealthInfo), global::Torritix.Serdes.Nvme.HealthInfo.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.HealthLore), global::Torritix.Serdes.Nvme.HealthLore.Parser, new[]{ "Prelude", "HealthInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.HealthCrate), global::Torritix.Serdes.Nvme.HealthCrate.Parser, new[]{ "Lore" }, null, null, null, null)
          }));
    }
    #endregion

  }

}

#endregion Designer generated code
