#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from CpuPowerData.proto</summary>
  public static class CpuPowerDataReflection {

    #region Descriptor
    /// <summary>File descriptor for CpuPowerData.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field filled by the static constructor. The runtime runs that constructor
      // before the first access to any static member, so callers never see the field before
      // assignment. If the constructor threw, every access here throws TypeInitializationException
      // instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and never reassigned, so all callers share the same
    /// descriptor instance for the life of the AppDomain.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this type initializer exactly once and holds other threads that touch the
    /// class until it finishes, so the descriptor is built without explicit locking. The order
    /// inside it matters: the bytes must exist before FromGeneratedCode can parse them, and the
    /// dependency descriptor is read during that call.
    /// </summary>
    static CpuPowerDataReflection() {
      // string.Concat first joins the chunks into one base64 text, and Convert.FromBase64String
      // then turns it into the serialized descriptor bytes. The chunks must stay byte-for-byte
      // intact and in this order. A change that breaks base64 padding or the alphabet throws
      // FormatException, and a valid but different payload parses into descriptors that no longer
      // line up with the type table passed below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChJDcHVQb3dlckRhdGEucHJvdG8SFkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMa",
            "Hmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90byK9AgoSQ3B1U3RhdGlj",
            "UG93ZXJEYXRhEjcKElBhY2thZ2VQb3dlckxpbWl0MRgBIAEoCzIbLmdvb2ds",
            "ZS5wcm90b2J1Zi5GbG9hdFZhbHVlEjcKElBhY2thZ2VQb3dlckxpbWl0MhgC",
            "IAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5GbG9hdFZhbHVlEjcKElBhY2thZ2VQ",
            "b3dlckxpbWl0NBgDIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5GbG9hdFZhbHVl",
            "Ej0KGVBhY2thZ2VQb3dlckxpbWl0MUVuYWJsZWQYBCABKAsyGi5nb29nbGUu",
            "cHJvdG9idWYuQm9vbFZhbHVlEj0KGVBhY2thZ2VQb3dlckxpbWl0MkVuYWJs",
            "ZWQYBSABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlIswBCg1CbG9j",
            "a0NhdGVnb3J5EjAKCmh5c3RlcmVzaXMYASABKAsyHC5nb29nbGUucHJvdG9i",
            "dWYuRG91YmxlVmFsdWUSLQoHaXBfYnVzeRgCIAEoCzIcLmdvb2dsZS5wcm90",
            "b2J1Zi5Eb3VibGVWYWx1ZRItCgdsYXRlbmN5GAMgASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLkRvdWJsZVZhbHVlEisKBXRpbWVyGAQgASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLkRvdWJsZVZhbHVlIpQBChBCbG9ja2VkUmVzaWRlbmN5EikKA3Bj",
            "NhgBIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRIpCgNwYzgY",
            "AiABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSKgoEcGMxMBgD",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZSLeAQoJUmVzaWRl",
            "bmN5EigKAmMyGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVl",
            "EigKAmMzGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEigK",
            "AmM2GAMgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEigKAmM4",
            "GAQgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEikKA2MxMBgF",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZSKeAgoQRGV2aWNl",
            "QmxvY2tDYXVzZRIqCgRjb3JlGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRv",
            "dWJsZVZhbHVlEiwKBm1lbW9yeRgCIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5E",
            "b3VibGVWYWx1ZRIpCgNwY2gYAyABKAsyHC5nb29nbGUucHJvdG9idWYuRG91",
            "YmxlVmFsdWUSKQoDcGVnGAQgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJs",
            "ZVZhbHVlEisKBXB1bml0GAUgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJs",
            "ZVZhbHVlEi0KB3Vua25vd24YBiABKAsyHC5nb29nbGUucHJvdG9idWYuRG91",
            "YmxlVmFsdWUimAEKEExhdGVuY3lUb2xlcmFuY2USLQoHZGlzcGxheRgBIAEo",
            "CzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRIpCgNwY2gYAiABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSKgoEcGNpZRgDIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZSKkAwoKV2FrZVNvdXJjZRIq",
            "CgRjb3JlGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEikK",
            "A2RmeBgCIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRItCgdk",
            "aXNwbGF5GAMgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEikK",
            "A2lvcBgEIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRIuCghu",
            "b25zbm9vcBgFIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRIt",
            "CgdwZWdfZG1pGAYgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVl",
            "EioKBHJpbmcYByABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUS",
            "LQoHcmluZ19jZhgIIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1",
            "ZRIrCgV0aW1lchgJIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1",
            "ZSLDAwoGQ1N0YXRlEj0KDmJsb2NrX2NhdGVnb3J5GAEgASgLMiUuRGVsbC5U",
            "ZWNoSHViLkRhdGF0eXBlcy5CbG9ja0NhdGVnb3J5EkMKEWJsb2NrZWRfcmVz",
            "aWRlbmN5GAIgASgLMiguRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5CbG9ja2Vk",
            "UmVzaWRlbmN5EjQKCXJlc2lkZW5jeRgDIAEoCzIhLkRlbGwuVGVjaEh1Yi5E",
            "YXRhdHlwZXMuUmVzaWRlbmN5EkQKEmRldmljZV9ibG9ja19jYXVzZRgEIAEo",
            "CzIoLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRGV2aWNlQmxvY2tDYXVzZRI7",
            "ChVsbGNfZmx1c2hlZF9yZXNpZGVuY3kYBSABKAsyHC5nb29nbGUucHJvdG9i",
            "dWYuRG91YmxlVmFsdWUSQwoRbGF0ZW5jeV90b2xlcmFuY2UYBiABKAsyKC5E",
            "ZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkxhdGVuY3lUb2xlcmFuY2USNwoLd2Fr",
            "ZV9zb3VyY2UYByABKAsyIi5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLldha2VT",
            "b3VyY2UisQwKE0NwdUR5bmFtaWNQb3dlckRhdGESXQoUQ29yZVBlcmZMaW1p",
            "dFJlYXNvbnMYASADKA4yPy5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkNwdUR5",
            "bmFtaWNQb3dlckRhdGEuQ29yZVBlcmZMaW1pdFJlYXNvbhJHCh9CZWxvd01h",
            "eGltdW1FZmZpY2llbmN5RnJlcXVlbmN5GAIgASgLMhouZ29vZ2xlLnByb3Rv",
            "YnVmLkJvb2xWYWx1ZUICGAESMgoNUGxhdGZvcm1Qb3dlchgDIAEoCzIbLmdv",
            "b2dsZS5wcm90b2J1Zi5GbG9hdFZhbHVlEjAKC0lBQ29yZVBvd2VyGAQgASgL",
            "MhsuZ29vZ2xlLnByb3RvYnVmLkZsb2F0VmFsdWUSMAoLR1RDb3JlUG93ZXIY",
            "BSABKAsyGy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRIxCgxQYWNrYWdl",
            "UG93ZXIYBiABKAsyGy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRI+ChlN",
            "aW5pbXVtUGFja2FnZVBvd2VyTGV2ZWwxGAcgASgLMhsuZ29vZ2xlLnByb3Rv",
            "YnVmLkZsb2F0VmFsdWUSPgoZTWF4aW11bVBhY2thZ2VQb3dlckxldmVsMRgI",
            "IAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5GbG9hdFZhbHVlEjoKFUNvbmZpZ3Vy",
            "YWJsZVRkcExldmVsMRgJIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5GbG9hdFZh",
            "bHVlEjkKE1RkcFJhdGlvTGV2ZWwxSW5NSHoYCiABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuVUludDMyVmFsdWUSPgoZTWluaW11bVBhY2thZ2VQb3dlckxldmVs",
            "MhgLIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5GbG9hdFZhbHVlEj4KGU1heGlt",
            "dW1QYWNrYWdlUG93ZXJMZXZlbDIYDCABKAsyGy5nb29nbGUucHJvdG9idWYu",
            "RmxvYXRWYWx1ZRI6ChVDb25maWd1cmFibGVUZHBMZXZlbDIYDSABKAsyGy5n",
            "b29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRI5ChNUZHBSYXRpb0xldmVsMklu",
            "TUh6GA4gASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEjcKElBh",
            "Y2thZ2VQb3dlckxpbWl0MRgPIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5GbG9h",
            "dFZhbHVlEjcKElBhY2thZ2VQb3dlckxpbWl0MhgQIAEoCzIbLmdvb2dsZS5w",
            "cm90b2J1Zi5GbG9hdFZhbHVlEj0KGVBhY2thZ2VQb3dlckxpbWl0MUVuYWJs",
            "ZWQYESABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEj0KGVBhY2th",
            "Z2VQb3dlckxpbWl0MkVuYWJsZWQYEiABKAsyGi5nb29nbGUucHJvdG9idWYu",
            "Qm9vbFZhbHVlEi8KB2Nfc3RhdGUYEyABKAsyHi5EZWxsLlRlY2hIdWIuRGF0",
            "YXR5cGVzLkNTdGF0ZSKXAwoTQ29yZVBlcmZMaW1pdFJlYXNvbhIQCgxOb3RT",
            "cGVjaWZpZWQQABILCgdQUk9DSE9UEAESEAoMVGhlcm1hbEV2ZW50EAISDgoK",
            "UGFja2FnZVBMMRADEg4KClBhY2thZ2VQTDIQBBIZChFDb3JlUG93ZXJMaW1p",
            "dGluZxAFGgIIARIQCgxWUlRoZXJtQWxlcnQQBhIRCg1NYXhUdXJib0xpbWl0",
            "EAcSHQoVRWxlY3RyaWNhbERlc2lnblBvaW50EAgaAggBEh4KGlR1cmJvVHJh",
            "bnNpdGlvbkF0dGVudWF0aW9uEAkSHAoYUmVzaWRlbmN5U3RhdGVSZWd1bGF0",
            "aW9uEAoSHgoaUnVubmluZ0F2ZXJhZ2VUaGVybWFsTGltaXQQCxIYChRWUlRo",
            "ZXJtRGVzaWduQ3VycmVudBAMEjUKMUZ1bGx5SW50ZWdyYXRlZFZvbHRhZ2VS",
            "ZWd1bGF0b3JUaGVybURlc2lnbkN1cnJlbnQQDRIWChJUdXJib1ZlbG9jaXR5",
            "Qm9vc3QQDhIJCgVPdGhlchAPYgZwcm90bzM="));
      // FromGeneratedCode parses the bytes and resolves their imports against the dependency
      // array, which here holds only WrappersReflection.Descriptor. It then pairs each message
      // descriptor with a GeneratedClrTypeInfo by position. The outer info passes null for
      // file-level enums and extensions and lists nine message entries in the order they appear in
      // the bytes. Each entry's name array is matched field by field to build the reflection
      // accessors, so CpuDynamicPowerData needs exactly 19 names, from CorePerfLimitReasons to
      // CState. That entry alone registers a nested enum, CorePerfLimitReason, in its fifth
      // argument. Every entry passes null for oneofs, extensions and nested messages. Reordering
      // entries or names binds reflection to the wrong property or fails the build.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.CpuStaticPowerData), global::Torritix.TechHub.Datatypes.CpuStaticPowerData.Parser, new[]{ "PackagePowerLimit1", "PackagePowerLimit2", "PackagePowerLimit4", "PackagePowerLimit1Enabled", "PackagePowerLimit2Enabled" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BlockCategory), global::Torritix.TechHub.Datatypes.BlockCategory.Parser, new[]{ "Hysteresis", "IpBusy", "Latency", "Timer" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BlockedResidency), global::Torritix.TechHub.Datatypes.BlockedResidency.Parser, new[]{ "Pc6", "Pc8", "Pc10" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.Residency), global::Torritix.TechHub.Datatypes.Residency.Parser, new[]{ "C2", "C3", "C6", "C8", "C10" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.DeviceBlockCause), global::Torritix.TechHub.Datatypes.DeviceBlockCause.Parser, new[]{ "Core", "Memory", "Pch", "Peg", "Punit", "Unknown" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.LatencyTolerance), global::Torritix.TechHub.Datatypes.LatencyTolerance.Parser, new[]{ "Display", "Pch", "Pcie" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.WakeSource), global::Torritix.TechHub.Datatypes.WakeSource.Parser, new[]{ "Core", "Dfx", "Display", "Iop", "Nonsnoop", "PegDmi", "Ring", "RingCf", "Timer" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.CState), global::Torritix.TechHub.Datatypes.CState.Parser, new[]{ "BlockCategory", "BlockedResidency", "Residency", "DeviceBlockCause", "LlcFlushedResidency", "LatencyTolerance", "WakeSource" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.CpuDynamicPowerData), global::Torritix.TechHub.Datatypes.CpuDynamicPowerData.Parser, new[]{ "CorePerfLimitReasons", "BelowMaximumEfficiencyFrequency", "PlatformPower", "IACorePower", "GTCorePower", "PackagePower", "MinimumPackagePowerLevel1", "MaximumPackagePowerLevel1", "ConfigurableTdpLevel1", "TdpRatioLevel1InMHz", "MinimumPackagePowerLevel2", "MaximumPackagePowerLevel2", "ConfigurableTdpLevel2", "TdpRatioLevel2InMHz", "PackagePowerLimit1", "PackagePowerLimit2", "PackagePowerLimit1Enabled", "PackagePowerLimit2Enabled", "CState" }, null, new[]{ typeof(global::Torritix.TechHub.Datatypes.CpuDynamicPowerData.Types.CorePerfLimitReason) }, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
