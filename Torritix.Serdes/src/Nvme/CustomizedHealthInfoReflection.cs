#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  /// <summary>Holder for reflection information generated from torritix/serdes/nvme/log_page/customized_health_info.proto</summary>
  public static partial class CustomizedHealthInfoReflection {

    #region Descriptor
    /// <summary>File descriptor for torritix/serdes/nvme/log_page/customized_health_info.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static CustomizedHealthInfoReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjZkZWxsL3NlcmRlcy9udm1lL2xvZ19wYWdlL2N1c3RvbWl6ZWRfaGVhbHRo",
            "X2luZm8ucHJvdG8SEGRlbGwuc2VyZGVzLm52bWUaGWRlbGwvc2VyZGVzL3By",
            "ZWx1ZGUucHJvdG8ihggKFEN1c3RvbWl6ZWRIZWFsdGhJbmZvElMKJ3Byb2dy",
            "YW1fZmFpbF9jb3VudF93b3JzdF9jYXNlX2NvbXBvbmVudBgCIAEoBVIicHJv",
            "Z3JhbUZhaWxDb3VudFdvcnN0Q2FzZUNvbXBvbmVudBI+Chxwcm9ncmFtX2Zh",
            "aWxfY291bnRfc3NkX3RvdGFsGAMgASgFUhhwcm9ncmFtRmFpbENvdW50U3Nk",
            "VG90YWwSTwolZXJhc2VfZmFpbF9jb3VudF93b3JzdF9jYXNlX2NvbXBvbmVu",
            "dBgEIAEoBVIgZXJhc2VGYWlsQ291bnRXb3JzdENhc2VDb21wb25lbnQSOgoa",
            "ZXJhc2VfZmFpbF9jb3VudF9zc2RfdG90YWwYBSABKAVSFmVyYXNlRmFpbENv",
            "dW50U3NkVG90YWwSLgoTd2Vhcl9sZXZlbGluZ19jb3VudBgGIAEoBVIRd2Vh",
            "ckxldmVsaW5nQ291bnQSYAoudXNlZF9yZXNlcnZlZF9ibG9ja19jb3VudF93",
            "b3JzdF9jYXNlX2NvbXBvbmVudBgHIAEoBVIodXNlZFJlc2VydmVkQmxvY2tD",
            "b3VudFdvcnN0Q2FzZUNvbXBvbmVudBJLCiN1c2VkX3Jlc2VydmVkX2Jsb2Nr",
            "X2NvdW50X3NzZF90b3RhbBgIIAEoBVIedXNlZFJlc2VydmVkQmxvY2tDb3Vu",
            "dFNzZFRvdGFsEkIKHnJlc2VydmVkX2Jsb2NrX2NvdW50X3NzZF90b3RhbBgJ",
            "IAEoDVIacmVzZXJ2ZWRCbG9ja0NvdW50U3NkVG90YWwSLwoTbWluaW11bV90",
            "ZW1wZXJhdHVyZRgKIAEoBVISbWluaW11bVRlbXBlcmF0dXJlEi8KE21heGlt",
            "dW1fdGVtcGVyYXR1cmUYCyABKAVSEm1heGltdW1UZW1wZXJhdHVyZRJGCiB0",
            "b3RhbF9kYXRhX3dyaXR0ZW5fYnlfY29udHJvbGxlchgMIAEoDFIcdG90YWxE",
            "YXRhV3JpdHRlbkJ5Q29udHJvbGxlchJOCiRhY2N1bXVsYXRlZF9ob3N0X2Fj",
            "dGl2ZV9pZGxlX2NvdW50ZXIYDSABKA1SIGFjY3VtdWxhdGVkSG9zdEFjdGl2",
            "ZUlkbGVDb3VudGVyEmMKL2FjY3VtdWxhdGVkX25vbl9vcGVyYXRpb25hbF9w",
            "b3dlcl9zdGF0ZV9jb3VudGVyGA4gASgNUiphY2N1bXVsYXRlZE5vbk9wZXJh",
            "dGlvbmFsUG93ZXJTdGF0ZUNvdW50ZXISSgoiYWJub3JtYWxfaW5wdXRfdmNj",
            "X3ZvbHRhZ2VfY291bnRlchgPIAEoBVIeYWJub3JtYWxJbnB1dFZjY1ZvbHRh",
            "Z2VDb3VudGVyIqQBChRDdXN0b21pemVkSGVhbHRoTG9yZRIuCgdwcmVsdWRl",
            "GAEgASgLMhQuZGVsbC5zZXJkZXMuUHJlbHVkZVIHcHJlbHVkZRJcChZjdXN0",
            "b21pemVkX2hlYWx0aF9pbmZvGAIgASgLMiYuZGVsbC5zZXJkZXMubnZtZS5D",
            "dXN0b21pemVkSGVhbHRoSW5mb1IUY3VzdG9taXplZEhlYWx0aEluZm8iUwoV",
            "Q3VzdG9taXplZEhlYWx0aENyYXRlEjoKBGxvcmUYASADKAsyJi5kZWxsLnNl",
            "cmRlcy5udm1lLkN1c3RvbWl6ZWRIZWFsdGhMb3JlUgRsb3JlQheqAhRUb3Jy",
            "aXRpeC5TZXJkZXMuTnZtZWIGcHJvdG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Torritix.Serdes.PreludeReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.CustomizedHealthInfo), global::Torritix.Serdes.Nvme.CustomizedHealthInfo.Parser, new[]{ "ProgramFailCountWorstCaseComponent", "ProgramFailCountSsdTotal", "EraseFailCountWorstCaseComponent", "EraseFailCountSsdTotal", "WearLevelingCount", "UsedReservedBlockCountWorstCaseComponent", "UsedReservedBlockCountSsdTotal", "ReservedBlockCountSsdTotal", "MinimumTemperature", "MaximumTemperature", "TotalDataWrittenByController", "AccumulatedHostActiveIdleCounter", "AccumulatedNonOperationalPowerStateCounter", "AbnormalInputVccVoltageCounter" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.CustomizedHealthLore), global::Torritix.Serdes.Nvme.CustomizedHealthLore.Parser, new[]{ "Prelude", "CustomizedHealthInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.CustomizedHealthCrate), global::Torritix.Serdes.Nvme.CustomizedHealthCrate.Parser, new[]{ "Lore" }, null, null, null, null)
          }));
    }
    #endregion

  }

}

#endregion Designer generated code
