/*
 * Builds, once per process, the file-level protobuf descriptor that declares the message types
 * Dossier and Lore, and exposes it through Descriptor. The static constructor decodes an embedded
 * serialized descriptor and links it to six dependency descriptors from other reflection classes.
 * It also binds each declared message to its CLR type, parser and property names, which is what
 * lets reflection-based tools such as JsonFormatter walk those messages.
 */
namespace Torritix.Serdes.Nvme
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::Google.Protobuf;
    using global::Google.Protobuf.Reflection;
    using global::Google.Protobuf.Collections;
    using pb = global::Google.Protobuf;
    using pbc = global::Google.Protobuf.Collections;
    using pbr = global::Google.Protobuf.Reflection;

    /// <summary>
    ///  General Atomic NVMe related messages.
    ///
    ///  Serdes Domain: nvme
    /// </summary>
    public static class NvmeReflection {
      #region Descriptor
      /// <summary>
      /// Returns the descriptor assigned in the static constructor; the runtime runs that
      /// constructor before the first access, so callers never see it unset.
      /// </summary>
      public static pbr::FileDescriptor Descriptor {
        get { return descriptor; }
      }
      private static pbr::FileDescriptor descriptor;

      /// <summary>
      /// The runtime runs a static constructor at most once and blocks other threads until it
      /// finishes, so every caller shares one fully built descriptor.
      /// </summary>
      static NvmeReflection() {
        // The Base64 text decodes to the serialized descriptor bytes; the message names and field
        // order in it must agree with the type-info list passed below, or building the descriptor
        // fails.
        byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
          "ChZkZWxsL3NlcmRlcy9udm1lLnByb3RvEhBkZWxsLnNlcmRlcy5udm1lGi1k",
          "ZWxsL3NlcmRlcy9udm1lL2ZlYXR1cmVzL2hvc3RfbWV0YWRhdGEucHJvdG8a",
          "L2RlbGwvc2VyZGVzL252bWUvaWRlbnRpZnkvY29udHJvbGxlcl9kYXRhLnBy",
          "b3RvGjZkZWxsL3NlcmRlcy9udm1lL2xvZ19wYWdlL2N1c3RvbWl6ZWRfaGVh",
          "bHRoX2luZm8ucHJvdG8aK2RlbGwvc2VyZGVzL252bWUvbG9nX3BhZ2UvaGVh",
          "bHRoX2luZm8ucHJvdG8aMGRlbGwvc2VyZGVzL252bWUvbG9nX3BhZ2UvcGVy",
          "c2lzdGVudF9ldmVudC5wcm90bxoZZGVsbC9zZXJkZXMvcHJlbHVkZS5wcm90",
          "byLNAgoHRG9zc2llchJKChhpZGVudGlmeV9jb250cm9sbGVyX2RhdGEYASAB",
          "KAsyKC5kZWxsLnNlcmRlcy5udm1lLklkZW50aWZ5Q29udHJvbGxlckRhdGES",
          "MQoLaGVhbHRoX2luZm8YAiABKAsyHC5kZWxsLnNlcmRlcy5udm1lLkhlYWx0",
          "aEluZm8SRgoWY3VzdG9taXplZF9oZWFsdGhfaW5mbxgDIAEoCzImLmRlbGwu",
          "c2VyZGVzLm52bWUuQ3VzdG9taXplZEhlYWx0aEluZm8SNQoNaG9zdF9tZXRh",
          "ZGF0YRgEIAEoCzIeLmRlbGwuc2VyZGVzLm52bWUuSG9zdE1ldGFkYXRhEkQK",
          "FXBlcnNpc3RlbnRfZXZlbnRfbmV3cxgFIAEoCzIlLmRlbGwuc2VyZGVzLm52",
          "bWUuUGVyc2lzdGVudEV2ZW50TmV3cyLvAgoETG9yZRIlCgdwcmVsdWRlGAEg",
          "ASgLMhQuZGVsbC5zZXJkZXMuUHJlbHVkZRJKChhpZGVudGlmeV9jb250cm9s",
          "bGVyX2RhdGEYAiABKAsyKC5kZWxsLnNlcmRlcy5udm1lLklkZW50aWZ5Q29u",
          "dHJvbGxlckRhdGESMQoLaGVhbHRoX2luZm8YAyABKAsyHC5kZWxsLnNlcmRl",
          "cy5udm1lLkhlYWx0aEluZm8SRgoWY3VzdG9taXplZF9oZWFsdGhfaW5mbxgE",
          "IAEoCzImLmRlbGwuc2VyZGVzLm52bWUuQ3VzdG9taXplZEhlYWx0aEluZm8S",
          "NQoNaG9zdF9tZXRhZGF0YRgFIAEoCzIeLmRlbGwuc2VyZGVzLm52bWUuSG9z",
          "dE1ldGFkYXRhEkIKFHBlcnNpc3RlbnRfZXZlbnRfbG9nGAYgASgLMiQuZGVs",
          "bC5zZXJkZXMubnZtZS5QZXJzaXN0ZW50RXZlbnRMb2dCE6oCEERlbGwuU2Vy",
          "ZGVzLk52bWViBnByb3RvMw=="));
        // Reading each dependency's Descriptor forces that reflection class to initialize first,
        // and the order of the array must match the imports recorded in the bytes. The
        // property-name arrays are matched to fields by position. The null arguments supply no
        // enums, extensions, oneofs or nested types.
        descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
            new pbr::FileDescriptor[] { global::Torritix.Serdes.Nvme.HostMetadataReflection.Descriptor, global::Torritix.Serdes.Nvme.ControllerDataReflection.Descriptor, global::Torritix.Serdes.Nvme.CustomizedHealthInfoReflection.Descriptor, global::Torritix.Serdes.Nvme.HealthInfoReflection.Descriptor, global::Torritix.Serdes.Nvme.PersistentEventReflection.Descriptor, global::Torritix.Serdes.PreludeReflection.Descriptor, },
            new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.Dossier), global::Torritix.Serdes.Nvme.Dossier.Parser, new[]{ "IdentifyControllerData", "HealthInfo", "CustomizedHealthInfo", "HostMetadata", "PersistentEventNews" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.Lore), global::Torritix.Serdes.Nvme.Lore.Parser, new[]{ "Prelude", "IdentifyControllerData", "HealthInfo", "CustomizedHealthInfo", "HostMetadata", "PersistentEventLog" }, null, null, null, null)
            }));
      }
      #endregion

    }
}
