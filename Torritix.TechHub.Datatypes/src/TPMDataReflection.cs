/*
 * Builds, once per process, the protobuf reflection descriptor for the TpmData message and exposes
 * it through Descriptor. The static constructor decodes an embedded serialized file descriptor and
 * passes it to FromGeneratedCode. That call also receives the wrapper and timestamp descriptors it
 * depends on, and links the message to the TpmData CLR type, its parser and its property names.
 * The runtime runs the static constructor before any static member is first used, so Descriptor is
 * already built when a caller reads it.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using pb = Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Torritix.TechHub.Datatypes {

    /// <summary>Holder for reflection information generated from TPMData.proto</summary>
    public static class TPMDataReflection {
        #region Descriptor
        /// <summary>File descriptor for TPMData.proto</summary>
        public static pbr::FileDescriptor Descriptor {
            get { return descriptor; }
        }
        /// <summary>
        /// Written only by the static constructor and read through Descriptor, so after type
        /// initialization it holds the single shared descriptor for TpmData.proto.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        /// <summary>
        /// Runs once per AppDomain before the first access to any static member. If decoding or
        /// building the descriptor throws here, the type becomes unusable and later accesses raise
        /// TypeInitializationException.
        /// </summary>
        static TPMDataReflection() {
            // The descriptor bytes are stored as Base64 text split into fragments. Concat joins
            // them back before decoding, so no fragment may be edited, reordered or dropped on its
            // own.
            byte[] descriptorData = global::System.Convert.FromBase64String(
                string.Concat(
              "Cg1UUE1EYXRhLnByb3RvEhZEZWxsLlRlY2hIdWIuRGF0YXR5cGVzGh5nb29n",
              "bGUvcHJvdG9idWYvd3JhcHBlcnMucHJvdG8aH2dvb2dsZS9wcm90b2J1Zi90",
              "aW1lc3RhbXAucHJvdG8ipAkKB1RwbURhdGESMgoMTWFudWZhY3R1cmVyGAEg",
              "ASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEiwKBkZhbWlseRgC",
              "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIqCgVMZXZlbBgD",
              "IAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQzMlZhbHVlEjUKD0Zpcm13YXJl",
              "VmVyc2lvbhgEIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRI9",
              "ChdNYW51ZmFjdHVyZXJWZXJzaW9uSW5mbxgFIAEoCzIcLmdvb2dsZS5wcm90",
              "b2J1Zi5TdHJpbmdWYWx1ZRI0Cg5NYW51ZmFjdHVyZXJJZBgGIAEoCzIcLmdv",
              "b2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRI7ChVTcGVjaWZpY2F0aW9uUmV2",
              "aXNpb24YByABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSOQoV",
              "SXNFbmFibGVkSW5pdGlhbFZhbHVlGAggASgLMhouZ29vZ2xlLnByb3RvYnVm",
              "LkJvb2xWYWx1ZRI3ChNJc093bmVkSW5pdGlhbFZhbHVlGAkgASgLMhouZ29v",
              "Z2xlLnByb3RvYnVmLkJvb2xWYWx1ZRIqCgROYW1lGAogASgLMhwuZ29vZ2xl",
              "LnByb3RvYnVmLlN0cmluZ1ZhbHVlEi8KCUNsYXNzR3VpZBgLIAEoCzIcLmdv",
              "b2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIwCgpIYXJkd2FyZUlkGAwgASgL",
              "MhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjYKEERldmljZUluc3Rh",
              "bmNlSWQYDSABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMAoK",
              "VmVuZG9yTmFtZRgOIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1",
              "ZRIuCghQTlBDbGFzcxgPIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
              "YWx1ZRItCglJc1ByZXNlbnQYECABKAsyGi5nb29nbGUucHJvdG9idWYuQm9v",
              "bFZhbHVlEi0KB1NlcnZpY2UYESABKAsyHC5nb29nbGUucHJvdG9idWYuU3Ry",
              "aW5nVmFsdWUSMwoNRHJpdmVyVmVyc2lvbhgSIAEoCzIcLmdvb2dsZS5wcm90",
              "b2J1Zi5TdHJpbmdWYWx1ZRItCgdJbmZOYW1lGBMgASgLMhwuZ29vZ2xlLnBy",
              "b3RvYnVmLlN0cmluZ1ZhbHVlEjQKDkRyaXZlclByb3ZpZGVyGBQgASgLMhwu",
              "Z29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEigKBERhdGUYFSABKAsyGi5n",
              "b29nbGUucHJvdG9idWYuVGltZXN0YW1wEjEKC0RldmljZUJ1c0lEGBYgASgL",
              "MhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjAKCkNhcGFiaWxpdHkY",
              "FyADKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWViBnByb3RvMw=="));
          // The dependency array supplies the StringValue, Int32Value, UInt32Value, BoolValue and
          // Timestamp messages that the fields refer to, and those field types cannot be resolved
          // without it. Each name in the property list is paired with the field at the same
          // position in the descriptor. Adding, removing or reordering a field therefore means
          // changing both the serialized bytes and this list in step.
          descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
              new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
              new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
                new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.TpmData), global::Torritix.TechHub.Datatypes.TpmData.Parser, new[]{ "Manufacturer", "Family", "Level", "FirmwareVersion", "ManufacturerVersionInfo", "ManufacturerId", "SpecificationRevision", "IsEnabledInitialValue", "IsOwnedInitialValue", "Name", "ClassGuid", "HardwareId", "DeviceInstanceId", "VendorName", "PNPClass", "IsPresent", "Service", "DriverVersion", "InfName", "DriverProvider", "Date", "DeviceBusID", "Capability" }, null, null, null, null)
              }));
        }
        #endregion
    
  }
}
