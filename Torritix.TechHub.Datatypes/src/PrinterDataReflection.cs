/*
 * Builds and exposes the protobuf file descriptor for the PrinterData message. The static
 * constructor decodes an embedded Base64 descriptor and builds it against the well-known wrappers
 * descriptor, which it lists as a dependency. It then binds PrinterData's CLR type, its parser and
 * thirteen property names to the message described there, so reflection over PrinterData instances
 * goes through this descriptor.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  public static partial class PrinterDataReflection {

    #region Descriptor
    /// <summary>
    /// Accessing this property first triggers the static constructor, so the descriptor is built
    /// before it is returned.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static PrinterDataReflection() {
      // The pieces are joined by string.Concat before decoding, so all of them are needed, in this
      // order, to reproduce the serialized descriptor.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
              "ChFQcmludGVyRGF0YS5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0eXBlcxoe",
              "Z29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvIp0FCgtQcmludGVyRGF0",
              "YRIqCgROYW1lGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVl",
              "EjYKEERldmljZUluc3RhbmNlSWQYAiABKAsyHC5nb29nbGUucHJvdG9idWYu",
              "U3RyaW5nVmFsdWUSMQoLRGVzY3JpcHRpb24YAyABKAsyHC5nb29nbGUucHJv",
              "dG9idWYuU3RyaW5nVmFsdWUSNAoQSXNWaXJ0dWFsUHJpbnRlchgEIAEoCzIa",
              "Lmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSMQoLUHJpbnRlclBhdGgYBSAB",
              "KAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSLgoIUG9ydE5hbWUY",
              "BiABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSNAoQSXNEZWZh",
              "dWx0UHJpbnRlchgHIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUS",
              "NAoOUHJpbnRQcm9jZXNzb3IYCCABKAsyHC5nb29nbGUucHJvdG9idWYuU3Ry",
              "aW5nVmFsdWUSKwoFTW9kZWwYCSABKAsyHC5nb29nbGUucHJvdG9idWYuU3Ry",
              "aW5nVmFsdWUSLAoGRHJpdmVyGAogASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0",
              "cmluZ1ZhbHVlEjMKDURyaXZlclZlcnNpb24YCyABKAsyHC5nb29nbGUucHJv",
              "dG9idWYuU3RyaW5nVmFsdWUSMAoKRHJpdmVyTmFtZRgMIAEoCzIcLmdvb2ds",
              "ZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIwCgpDYXBhYmlsaXR5GA0gAygLMhwu",
              "Z29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlYgZwcm90bzM="));
      // The wrappers descriptor is passed so that references to its types in the serialized data
      // can be resolved. The property names are matched against the message's fields in order, so
      // their order must follow the field declarations. The four null arguments mean no oneofs,
      // nested enums, extensions or nested messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.PrinterData), global::Torritix.TechHub.Datatypes.PrinterData.Parser, new[]{ "Name", "DeviceInstanceId", "Description", "IsVirtualPrinter", "PrinterPath", "PortName", "IsDefaultPrinter", "PrintProcessor", "Model", "Driver", "DriverVersion", "DriverName", "Capability" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
