/*
 * Builds the protobuf file descriptor for the FileUpload message once per process and exposes it
 * through a read-only static property. The static constructor turns an embedded Base64 payload
 * into descriptor bytes. It then binds those bytes to the well-known wrappers descriptor they
 * depend on, and to the FileUpload CLR type, its parser and its property names. Reading Descriptor
 * triggers the constructor first, so the field is always set before it is returned.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Torritix.TechHub.TransmissionDatatypes
{

    /// <summary>Holder for reflection information generated from FileUpload.proto</summary>
    public static class FileUploadReflection
    {
        #region Descriptor

        /// <summary>File descriptor for FileUpload.proto</summary>
        public static pbr::FileDescriptor Descriptor => descriptor;
        /// <summary>
        /// Assigned only in the static constructor; the property returns it without any null check
        /// and relies on the runtime running the constructor before first access.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        static FileUploadReflection()
        {
            // The pieces join into one Base64 string; if it were malformed, FromBase64String would
            // throw and the class would fail to initialise on first use.
            byte[] descriptorData = global::System.Convert.FromBase64String(
                string.Concat(
                "ChBGaWxlVXBsb2FkLnByb3RvEiJEZWxsLlRlY2hIdWIuVHJhbnNtaXNzaW9u",
                "RGF0YXR5cGVzGh5nb29nbGUvcHJvdG9idWYvd3JhcHBlcnMucHJvdG8ijwQK",
                "CkZpbGVVcGxvYWQSKwoFVmFsdWUYASABKAsyHC5nb29nbGUucHJvdG9idWYu",
                "U3RyaW5nVmFsdWUSVAoLQXBwTWV0YWRhdGEYAiADKAsyPy5EZWxsLlRlY2hI",
                "dWIuVHJhbnNtaXNzaW9uRGF0YXR5cGVzLkZpbGVVcGxvYWQuQXBwTWV0YWRh",
                "dGFFbnRyeRIuCghDaGVja3N1bRgDIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5T",
                "dHJpbmdWYWx1ZRIuCghGaWxlVHlwZRgEIAEoCzIcLmdvb2dsZS5wcm90b2J1",
                "Zi5TdHJpbmdWYWx1ZRI1Cg9Db21wcmVzc2lvblR5cGUYBSABKAsyHC5nb29n",
                "bGUucHJvdG9idWYuU3RyaW5nVmFsdWUSNAoPRmlsZVNpemVJbkJ5dGVzGAYg",
                "ASgLMhsuZ29vZ2xlLnByb3RvYnVmLkludDY0VmFsdWUSLgoJVUZpbGVTaXpl",
                "GAcgASgLMhsuZ29vZ2xlLnByb3RvYnVmLkludDY0VmFsdWUSLwoJUmVxdWVz",
                "dElkGAggASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlGlAKEEFw",
                "cE1ldGFkYXRhRW50cnkSCwoDa2V5GAEgASgJEisKBXZhbHVlGAIgASgLMhwu",
                "Z29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlOgI4AWIGcHJvdG8z"));
            // Property names follow the message's field order, eight in all; the single null
            // nested entry is one nested type without its own CLR class, and the null oneof, enum
            // and extension slots mean none are declared.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
                new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.TransmissionDatatypes.FileUpload), global::Torritix.TechHub.TransmissionDatatypes.FileUpload.Parser, new[]{ "Value", "AppMetadata", "Checksum", "FileType", "CompressionType", "FileSizeInBytes", "UFileSize", "RequestId" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, })
                }));
        }

        #endregion

    }
}

#endregion Designer generated code
