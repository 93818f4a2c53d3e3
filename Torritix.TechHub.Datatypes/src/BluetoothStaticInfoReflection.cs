/*
 * Builds and exposes the Protocol Buffers descriptor for the BluetoothStaticInfo message. A static
 * constructor decodes an embedded serialized descriptor, links it to the wrapper and timestamp
 * descriptors it depends on, and binds the message to its CLR class, parser and property names.
 * The runtime runs that constructor before Descriptor is first read, so no setup call is needed.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from BluetoothStaticInfo.proto</summary>
  public static class BluetoothStaticInfoReflection {
    /// <summary>
    /// Assigned only by the static constructor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Reflection-based code reads field metadata for the message through this.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// If decoding or building throws here, every later use of this class raises
    /// TypeInitializationException.
    /// </summary>
    static BluetoothStaticInfoReflection() {
      // The chunks join into one base64 string; dropping or reordering any chunk corrupts the
      // serialized descriptor.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChlCbHVldG9vdGhTdGF0aWNJbmZvLnByb3RvEhZEZWxsLlRlY2hIdWIuRGF0",
            "YXR5cGVzGh5nb29nbGUvcHJvdG9idWYvd3JhcHBlcnMucHJvdG8aH2dvb2ds",
            "ZS9wcm90b2J1Zi90aW1lc3RhbXAucHJvdG8i8gYKE0JsdWV0b290aFN0YXRp",
            "Y0luZm8SKgoETmFtZRgBIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
            "YWx1ZRIxCgtEZXNjcmlwdGlvbhgCIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5T",
            "dHJpbmdWYWx1ZRIxCgtIYXJkd2FyZUlkcxgDIAEoCzIcLmdvb2dsZS5wcm90",
            "b2J1Zi5TdHJpbmdWYWx1ZRIyCgxNYW51ZmFjdHVyZXIYBCABKAsyHC5nb29n",
            "bGUucHJvdG9idWYuU3RyaW5nVmFsdWUSLwoJQ2xhc3NHdWlkGAUgASgLMhwu",
            "Z29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjYKEUNvbXBhbnlJZGVudGlm",
            "aWVyGAYgASgLMhsuZ29vZ2xlLnByb3RvYnVmLkludDY0VmFsdWUSMwoNRHJp",
            "dmVyVmVyc2lvbhgHIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1",
            "ZRItCgdJbmZOYW1lGAggASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1Zh",
            "bHVlEjQKDkRyaXZlclByb3ZpZGVyGAkgASgLMhwuZ29vZ2xlLnByb3RvYnVm",
            "LlN0cmluZ1ZhbHVlEi4KCFZlbmRvcklkGAogASgLMhwuZ29vZ2xlLnByb3Rv",
            "YnVmLlN0cmluZ1ZhbHVlEjYKEERldmljZUluc3RhbmNlSWQYCyABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSLwoJUHJvZHVjdElkGAwgASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEi4KCkRyaXZlckRhdGUY",
            "DSABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1wEi0KB1NlcnZpY2UY",
            "DiABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMAoKRHJpdmVy",
            "TmFtZRgPIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRI2ChBC",
            "dGhQb3J0NjRBZGRyZXNzGBAgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQ2",
            "NFZhbHVlEjAKCk1hY0FkZHJlc3MYESABKAsyHC5nb29nbGUucHJvdG9idWYu",
            "U3RyaW5nVmFsdWViBnByb3RvMw=="));
      // The dependency descriptors must be listed because the embedded descriptor imports them;
      // the seventeen property names must follow the message's field order, one per field.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BluetoothStaticInfo), global::Torritix.TechHub.Datatypes.BluetoothStaticInfo.Parser, new[]{ "Name", "Description", "HardwareIds", "Manufacturer", "ClassGuid", "CompanyIdentifier", "DriverVersion", "InfName", "DriverProvider", "VendorId", "DeviceInstanceId", "ProductId", "DriverDate", "Service", "DriverName", "BthPort64Address", "MacAddress" }, null, null, null, null)
          }));
    }
  }
}

#endregion Designer generated code
