/*
 * Builds the protobuf file descriptor for the PlatinumEvent message once per process and exposes
 * it through a read-only static property. The static constructor decodes an embedded Base64
 * payload. It then binds the payload to the wrappers descriptor it depends on, to the
 * PlatinumEvent type with its parser and four property names, and to its nested PlatinumEventType
 * enum. First access to Descriptor runs the constructor, so the value is ready before it is read.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Torritix.TechHub.TransmissionDatatypes
{

    /// <summary>Holder for reflection information generated from PlatinumEvent.proto</summary>
    public static class PlatinumEventReflection
    {
        #region Descriptor

        /// <summary>File descriptor for PlatinumEvent.proto</summary>
        public static pbr::FileDescriptor Descriptor => descriptor;
        /// <summary>
        /// Set once by the static constructor and read through Descriptor; it is never reassigned
        /// afterwards.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        static PlatinumEventReflection()
        {
            // Decoding fails with an exception if the joined string is not valid Base64, and that
            // failure surfaces when the class is first used.
            byte[] descriptorData = global::System.Convert.FromBase64String(
                string.Concat(
                "ChNQbGF0aW51bUV2ZW50LnByb3RvEiJEZWxsLlRlY2hIdWIuVHJhbnNtaXNz",
                "aW9uRGF0YXR5cGVzGh5nb29nbGUvcHJvdG9idWYvd3JhcHBlcnMucHJvdG8i",
                "lwMKDVBsYXRpbnVtRXZlbnQSUAoDRVRUGAEgASgOMkMuRGVsbC5UZWNoSHVi",
                "LlRyYW5zbWlzc2lvbkRhdGF0eXBlcy5QbGF0aW51bUV2ZW50LlBsYXRpbnVt",
                "RXZlbnRUeXBlEigKAkVUGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmlu",
                "Z1ZhbHVlEigKAkVWGAMgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1Zh",
                "bHVlEkcKA0VWQxgEIAMoCzI6LkRlbGwuVGVjaEh1Yi5UcmFuc21pc3Npb25E",
                "YXRhdHlwZXMuUGxhdGludW1FdmVudC5FVkNFbnRyeRpICghFVkNFbnRyeRIL",
                "CgNrZXkYASABKAkSKwoFdmFsdWUYAiABKAsyHC5nb29nbGUucHJvdG9idWYu",
                "U3RyaW5nVmFsdWU6AjgBIk0KEVBsYXRpbnVtRXZlbnRUeXBlEggKBE5vbmUQ",
                "ABIMCghIYXJkd2FyZRABEgYKAlNXEAISBwoDU1dDEAMSBgoCSEIQBBIHCgNP",
                "VFAQBWIGcHJvdG8z"));
            // The names ETT, ET, EV and EVC map the message's fields to CLR properties in
            // declaration order; the enum array registers PlatinumEventType as the message's
            // nested enum.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
                new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.TransmissionDatatypes.PlatinumEvent), global::Torritix.TechHub.TransmissionDatatypes.PlatinumEvent.Parser, new[]{ "ETT", "ET", "EV", "EVC" }, null, new[]{ typeof(global::Torritix.TechHub.TransmissionDatatypes.PlatinumEvent.Types.PlatinumEventType) }, null, new pbr::GeneratedClrTypeInfo[] { null, })
                }));
        }

        #endregion

    }
}

#endregion Designer generated code
