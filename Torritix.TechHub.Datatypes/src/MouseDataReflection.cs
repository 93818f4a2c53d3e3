/*
 * Builds and exposes the protobuf reflection descriptor for the MouseData message. The static
 * constructor decodes embedded descriptor bytes, links them to the Wrappers and Timestamp
 * well-known descriptors, and registers the MouseData CLR type with its parser and its fifteen
 * property names. Callers just read Descriptor, because the runtime runs the static constructor
 * before first access.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from MouseData.proto</summary>
  public static class MouseDataReflection {

    #region Descriptor
    /// <summary>File descriptor for MouseData.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Callers never see null here, because the static constructor assigns the field first; if
      // that constructor throws, access fails with a TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// This is written only once, in the static constructor, so every later read returns that same
    /// instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static MouseDataReflection() {
      // Joining the string pieces yields one base64 text, so splitting it does not change the
      // bytes; invalid text makes FromBase64String throw a FormatException.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg9Nb3VzZURhdGEucHJvdG8SFkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMaHmdv",
            "b2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90bxofZ29vZ2xlL3Byb3RvYnVm",
            "L3RpbWVzdGFtcC5wcm90byL0BQoJTW91c2VEYXRhEioKBE5hbWUYASABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSLQoJSXNQcmVzZW50GAIg",
            "ASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRIuCghEZXZpY2VJRBgD",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIxCgtEZXNjcmlw",
            "dGlvbhgEIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIwCgpF",
            "bnVtZXJhdG9yGAUgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVl",
            "EjIKDE1hbnVmYWN0dXJlchgGIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJp",
            "bmdWYWx1ZRIpCgNQRE8YByABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5n",
            "VmFsdWUSLQoHU2VydmljZRgIIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJp",
            "bmdWYWx1ZRIuCghQblBDbGFzcxgJIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5T",
            "dHJpbmdWYWx1ZRIwCgpEcml2ZXJOYW1lGAogASgLMhwuZ29vZ2xlLnByb3Rv",
            "YnVmLlN0cmluZ1ZhbHVlEjMKDURyaXZlclZlcnNpb24YCyABKAsyHC5nb29n",
            "bGUucHJvdG9idWYuU3RyaW5nVmFsdWUSNwoTRHJpdmVyRGF0ZVRpbWVTdGFt",
            "cBgMIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASNAoORHJpdmVy",
            "UHJvdmlkZXIYDSABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUS",
            "MAoKQ2FwYWJpbGl0eRgOIAMoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
            "YWx1ZRIxCgtIYXJkd2FyZUlkcxgPIAMoCzIcLmdvb2dsZS5wcm90b2J1Zi5T",
            "dHJpbmdWYWx1ZWIGcHJvdG8z"));
      // The dependency array supplies the imported wrapper and timestamp descriptors so the
      // fields' types can resolve. The names must follow field order so each field maps to its
      // property, and null entries register no enums, extensions, oneofs or nested types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.MouseData), global::Torritix.TechHub.Datatypes.MouseData.Parser, new[]{ "Name", "IsPresent", "DeviceID", "Description", "Enumerator", "Manufacturer", "PDO", "Service", "PnPClass", "DriverName", "DriverVersion", "DriverDateTimeStamp", "DriverProvider", "Capability", "HardwareIds" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
