/*
 * Builds the protobuf file descriptor for the KeyboardData message once per process and exposes it
 * through a read-only property. The static constructor decodes an embedded base64 descriptor and
 * links it to the wrappers and timestamp descriptors it depends on. It also registers the
 * KeyboardData CLR type with its parser and sixteen property names. The CLR runs that constructor
 * before the property is first read.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from KeyboardData.proto</summary>
  public static partial class KeyboardDataReflection {

        #region Descriptor
        /// <summary>File descriptor for KeyboardData.proto</summary>
        public static pbr::FileDescriptor Descriptor {
        // Returns the field set by the static constructor, so callers never observe it before
        // initialization finishes.
        get { return descriptor; }
        }
        /// <summary>
        /// Assigned only in the static constructor below and never changed afterwards.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        /// <summary>
        /// If anything here throws, the type stays unusable and each later access raises a
        /// TypeInitializationException.
        /// </summary>
        static KeyboardDataReflection() {
          // The string pieces are joined into one base64 text before decoding; malformed text
          // makes FromBase64String throw a FormatException.
          byte[] descriptorData = global::System.Convert.FromBase64String(
              string.Concat(
                "ChJLZXlib2FyZERhdGEucHJvdG8SFkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMa",
                "Hmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90bxofZ29vZ2xlL3Byb3Rv",
                "YnVmL3RpbWVzdGFtcC5wcm90byKpBgoMS2V5Ym9hcmREYXRhEioKBE5hbWUY",
                "ASABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSLQoJSXNQcmVz",
                "ZW50GAIgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRIuCghEZXZp",
                "Y2VJRBgDIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIxCgtE",
                "ZXNjcmlwdGlvbhgEIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1",
                "ZRIwCgpFbnVtZXJhdG9yGAUgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmlu",
                "Z1ZhbHVlEjIKDE1hbnVmYWN0dXJlchgGIAEoCzIcLmdvb2dsZS5wcm90b2J1",
                "Zi5TdHJpbmdWYWx1ZRIpCgNQRE8YByABKAsyHC5nb29nbGUucHJvdG9idWYu",
                "U3RyaW5nVmFsdWUSLQoHU2VydmljZRgIIAEoCzIcLmdvb2dsZS5wcm90b2J1",
                "Zi5TdHJpbmdWYWx1ZRIuCghQblBDbGFzcxgJIAEoCzIcLmdvb2dsZS5wcm90",
                "b2J1Zi5TdHJpbmdWYWx1ZRIwCgpEcml2ZXJOYW1lGAogASgLMhwuZ29vZ2xl",
                "LnByb3RvYnVmLlN0cmluZ1ZhbHVlEjMKDURyaXZlclZlcnNpb24YCyABKAsy",
                "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSNwoTRHJpdmVyRGF0ZVRp",
                "bWVTdGFtcBgMIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASNAoO",
                "RHJpdmVyUHJvdmlkZXIYDSABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5n",
                "VmFsdWUSMAoKQ2FwYWJpbGl0eRgOIAMoCzIcLmdvb2dsZS5wcm90b2J1Zi5T",
                "dHJpbmdWYWx1ZRIxCgtIYXJkd2FyZUlkcxgPIAMoCzIcLmdvb2dsZS5wcm90",
                "b2J1Zi5TdHJpbmdWYWx1ZRIwCgxJc0ludGVncmF0ZWQYECABKAsyGi5nb29n",
                "bGUucHJvdG9idWYuQm9vbFZhbHVlYgZwcm90bzM="));
          // The dependency descriptors let field types in the decoded data resolve. The null
          // arguments mean no enums or oneofs, and property names match the message's fields by
          // position.
          descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
              new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
              new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
                new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.KeyboardData), global::Torritix.TechHub.Datatypes.KeyboardData.Parser, new[]{ "Name", "IsPresent", "DeviceID", "Description", "Enumerator", "Manufacturer", "PDO", "Service", "PnPClass", "DriverName", "DriverVersion", "DriverDateTimeStamp", "DriverProvider", "Capability", "HardwareIds", "IsIntegrated" }, null, null, null, null)
              }));
        }
        #endregion

    }
}
#endregion Designer generated code
