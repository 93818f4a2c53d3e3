/*
 * Builds the protobuf file descriptor for the StandbyHibernateInfo message once per process, so
 * the Google.Protobuf runtime can reflect over its fields. The static constructor decodes an
 * embedded base64 byte array and links it to the well-known wrappers descriptor it depends on. It
 * then registers the generated StandbyHibernateInfo class with its parser and property names. The
 * Descriptor property returns that single shared instance.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from StandbyHibernateInfo.proto</summary>
  public static class StandbyHibernateInfoReflection {
    #region Descriptor
    /// <summary>File descriptor for StandbyHibernateInfo.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field set by the static constructor, which the runtime runs before this
      // getter's first use, so callers never see it unset.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only once, in the static constructor, and never reassigned afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this at most once per type, even when several threads touch the class at
    /// the same time.
    /// </summary>
    static StandbyHibernateInfoReflection() {
      // The string chunks join into one base64 text that decodes to the serialized descriptor
      // bytes. A bad chunk makes FromBase64String throw, and any later use of the class then fails
      // with a TypeInitializationException.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChpTdGFuZGJ5SGliZXJuYXRlSW5mby5wcm90bxIWRGVsbC5UZWNoSHViLkRh",
            "dGF0eXBlcxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvIsUKChRT",
            "dGFuZGJ5SGliZXJuYXRlSW5mbxI0ChBIaWJlcm5hdGVBbGxvd2VkGAEgASgL",
            "MhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRIyCg5TdGFuZGJ5QWxsb3dl",
            "ZBgCIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSOAoUTW9kZXJu",
            "U3RhbmRieUFsbG93ZWQYAyABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZh",
            "bHVlEjEKDVdha2V1cEFsbG93ZWQYBCABKAsyGi5nb29nbGUucHJvdG9idWYu",
            "Qm9vbFZhbHVlEjMKD1NodXRkb3duQWxsb3dlZBgFIAEoCzIaLmdvb2dsZS5w",
            "cm90b2J1Zi5Cb29sVmFsdWUSNgoSU2xlZXBCdXR0b25QcmVzZW50GAYgASgL",
            "MhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRI2ChJQb3dlckJ1dHRvblBy",
            "ZXNlbnQYByABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEjAKDFNs",
            "ZWVwU3RhdGVTMBgIIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUS",
            "MAoMU2xlZXBTdGF0ZVMxGAkgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xW",
            "YWx1ZRIwCgxTbGVlcFN0YXRlUzIYCiABKAsyGi5nb29nbGUucHJvdG9idWYu",
            "Qm9vbFZhbHVlEjAKDFNsZWVwU3RhdGVTMxgLIAEoCzIaLmdvb2dsZS5wcm90",
            "b2J1Zi5Cb29sVmFsdWUSMAoMU2xlZXBTdGF0ZVM0GAwgASgLMhouZ29vZ2xl",
            "LnByb3RvYnVmLkJvb2xWYWx1ZRIwCgxTbGVlcFN0YXRlUzUYDSABKAsyGi5n",
            "b29nbGUucHJvdG9idWYuQm9vbFZhbHVlEjIKDkFQTUJJT1NQcmVzZW50GA4g",
            "ASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRIuCgpVUFNQcmVzZW50",
            "GA8gASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRI4ChRIaWJlcm5h",
            "dGVGaWxlUHJlc2VudBgQIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFs",
            "dWUSOQoVVmlkZW9EaW1taW5nU3VwcG9ydGVkGBEgASgLMhouZ29vZ2xlLnBy",
            "b3RvYnVmLkJvb2xWYWx1ZRI5ChVUaGVybWFsWm9uZXNTdXBwb3J0ZWQYEiAB",
            "KAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEkAKHFByb2Nlc3NvclRo",
            "cm90dGxpbmdTdXBwb3J0ZWQYEyABKAsyGi5nb29nbGUucHJvdG9idWYuQm9v",
            "bFZhbHVlEi8KCVBvd2VyUGxhbhgUIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5T",
            "dHJpbmdWYWx1ZRI2ChBEaXNwbGF5U2xlZXBUaW1lGBUgASgLMhwuZ29vZ2xl",
            "LnByb3RvYnVmLlN0cmluZ1ZhbHVlEjUKD1N5c3RlbVNsZWVwVGltZRgWIAEo",
            "CzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIwCgpDYXBhYmlsaXR5",
            "GBcgAygLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEioKBE5hbWUY",
            "GCABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMQoLRGVzY3Jp",
            "cHRpb24YGSABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWViBnBy",
            "b3RvMw=="));
      // The dependency array lets references into the wrappers file resolve, and building fails
      // without it. The 25 property names must match the message's field order. The nulls declare
      // no top-level enums or extensions, and no oneofs, nested enums, extensions or nested
      // messages inside StandbyHibernateInfo.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.StandbyHibernateInfo), global::Torritix.TechHub.Datatypes.StandbyHibernateInfo.Parser, new[]{ "HibernateAllowed", "StandbyAllowed", "ModernStandbyAllowed", "WakeupAllowed", "ShutdownAllowed", "SleepButtonPresent", "PowerButtonPresent", "SleepStateS0", "SleepStateS1", "SleepStateS2", "SleepStateS3", "SleepStateS4", "SleepStateS5", "APMBIOSPresent", "UPSPresent", "HibernateFilePresent", "VideoDimmingSupported", "ThermalZonesSupported", "ProcessorThrottlingSupported", "PowerPlan", "DisplaySleepTime", "SystemSleepTime", "Capability", "Name", "Description" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
