#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

    /// <summary>Holder for reflection information generated from torritix/serdes/nvme/log_page/persistent_event.proto</summary>
    public static partial class PersistentEventReflection {
        #region Descriptor
        /// <summary>File descriptor for torritix/serdes/nvme/log_page/persistent_event.proto</summary>
        public static pbr::FileDescriptor Descriptor {
            // Reading this property runs the static constructor first if it has not run yet, so
            // callers only ever see the field after it was assigned. If that constructor threw,
            // this getter and any later use of the class throw TypeInitializationException instead
            // of returning null.
            get { return descriptor; }
        }
        /// <summary>
        /// Written only by the static constructor below and not replaced afterwards, so the one
        /// descriptor object is shared by every message type listed there. It holds the resolved
        /// file together with its links to the imported Gugid, HealthInfo, Prelude and Timestamp
        /// descriptors, which lets fields of those imported types be looked up from here.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        /// <summary>
        /// The runtime runs this once per application domain under its type-initialization lock, so
        /// concurrent first readers of Descriptor wait instead of seeing a half-built value.
        /// Reading the four dependency Descriptor properties inside it runs their own static
        /// constructors first, so the imported files are resolved before this one is built from
        /// them.
        /// </summary>
        static PersistentEventReflection() {
            // The string pieces are joined in order into one Base64 text and decoded into the
            // serialized descriptor bytes; splitting it into pieces has no effect on the result.
            // Convert.FromBase64String throws FormatException if the joined text is not valid
            // Base64, and here that would show up as a failed type initialization. Any change to
            // these characters changes the descriptor the runtime builds, and with it every
            // message type bound below.
            byte[] descriptorData = global::System.Convert.FromBase64String(
                string.Concat(
                  "CjBkZWxsL3NlcmRlcy9udm1lL2xvZ19wYWdlL3BlcnNpc3RlbnRfZXZlbnQu",
                  "cHJvdG8SEGRlbGwuc2VyZGVzLm52bWUaF2RlbGwvc2VyZGVzL2d1Z2lkLnBy",
                  "b3RvGitkZWxsL3NlcmRlcy9udm1lL2xvZ19wYWdlL2hlYWx0aF9pbmZvLnBy",
                  "b3RvGhlkZWxsL3NlcmRlcy9wcmVsdWRlLnByb3RvGh9nb29nbGUvcHJvdG9i",
                  "dWYvdGltZXN0YW1wLnByb3RvItgaCg9QZXJzaXN0ZW50RXZlbnQSVgoVaGVh",
                  "bHRoX3NuYXBzaG90X2V2ZW50GAEgASgLMjUuZGVsbC5zZXJkZXMubnZtZS5Q",
                  "ZXJzaXN0ZW50RXZlbnQuSGVhbHRoU25hcHNob3RFdmVudEgAElUKFGZpcm13",
                  "YXJlY29tbWl0X2V2ZW50GAIgASgLMjUuZGVsbC5zZXJkZXMubnZtZS5QZXJz",
                  "aXN0ZW50RXZlbnQuRmlybXdhcmVDb21taXRFdmVudEgAElgKFnRpbWVzdGFt",
                  "cF9jaGFuZ2VfZXZlbnQYAyABKAsyNi5kZWxsLnNlcmRlcy5udm1lLlBlcnNp",
                  "c3RlbnRFdmVudC5UaW1lc3RhbXBDaGFuZ2VFdmVudEgAElgKF3Bvd2VyX29u",
                  "X29yX3Jlc2V0X2V2ZW50GAQgASgLMjUuZGVsbC5zZXJkZXMubnZtZS5QZXJz",
                  "aXN0ZW50RXZlbnQuUG93ZXJPbk9yUmVzZXRFdmVudEgAElsKGG52bV9oYXJk",
                  "d2FyZV9lcnJvcl9ldmVudBgFIAEoCzI3LmRlbGwuc2VyZGVzLm52bWUuUGVy",
                  "c2lzdGVudEV2ZW50Lk52bUhhcmR3YXJlRXJyb3JFdmVudEgAGqgCCgZIZWFk",
                  "ZXISSQoKZXZlbnRfdHlwZRgBIAEoDjI1LmRlbGwuc2VyZGVzLm52bWUuUGVy",
                  "c2lzdGVudEV2ZW50LlBlcnNpc3RlbnRFdmVudFR5cGUSGwoTZXZlbnRfdHlw",
                  "ZV9yZXZpc2lvbhgCIAEoBRIbChNldmVudF9oZWFkZXJfbGVuZ3RoGAMgASgF",
                  "Eh0KFWNvbnRyb2xsZXJfaWRlbnRpZmllchgFIAEoBRIzCg9ldmVudF90aW1l",
                  "c3RhbXAYBiABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1wEiMKG3Zl",
                  "bmRvcl9zcGVjaWZpY19pbmZvX2xlbmd0aBgNIAEoBRIUCgxldmVudF9sZW5n",
                  "dGgYDiABKAVKBAgEEAVKBAgHEA0agQEKE0hlYWx0aFNuYXBzaG90RXZlbnQS",
                  "OAoGaGVhZGVyGAEgASgLMiguZGVsbC5zZXJkZXMubnZtZS5QZXJzaXN0ZW50",
                  "RXZlbnQuSGVhZGVyEjAKCmV2ZW50X2RhdGEYAiABKAsyHC5kZWxsLnNlcmRl",
                  "cy5udm1lLkhlYWx0aEluZm8arAIKE0Zpcm13YXJlQ29tbWl0RXZlbnQSOAoG",
                  "aGVhZGVyGAEgASgLMiguZGVsbC5zZXJkZXMubnZtZS5QZXJzaXN0ZW50RXZl",
                  "bnQuSGVhZGVyEh0KFW9sZF9maXJtd2FyZV9yZXZpc2lvbhgCIAEoCRIdChVu",
                  "ZXdfZmlybXdhcmVfcmV2aXNpb24YAyABKAkSHgoWZmlybXdhcmVfY29tbWl0",
                  "X2FjdGlvbhgEIAEoBRIVCg1maXJtd2FyZV9zbG90GAUgASgFEhgKEHN0YXR1",
                  "c19jb2RlX3R5cGUYBiABKAUSFwoPc3RhdHVzX3JldHVybmVkGAcgASgFEjMK",
                  "K3ZlbmRvcl9hc3NpZ25lZF9maXJtd2FyZV9jb21taXRfcmVzdWx0X2NvZGUY",
                  "CCABKAUaqgEKFFRpbWVzdGFtcENoYW5nZUV2ZW50EjgKBmhlYWRlchgBIAEo",
                  "CzIoLmRlbGwuc2VyZGVzLm52bWUuUGVyc2lzdGVudEV2ZW50LkhlYWRlchI2",
                  "ChJwcmV2aW91c190aW1lc3RhbXAYAiABKAsyGi5nb29nbGUucHJvdG9idWYu",
                  "VGltZXN0YW1wEiAKGG1pbGxpc2Vjb25kc19zaW5jZV9yZXNldBgDIAEoAxq+",
                  "AwoTUG93ZXJPbk9yUmVzZXRFdmVudBI4CgZoZWFkZXIYASABKAsyKC5kZWxs",
                  "LnNlcmRlcy5udm1lLlBlcnNpc3RlbnRFdmVudC5IZWFkZXISGQoRZmlybXdh",
                  "cmVfcmV2aXNpb24YAiABKAkSaAoVY29udHJvbGxlcl9yZXNldF9pbmZvGAMg",
                  "AygLMkkuZGVsbC5zZXJkZXMubnZtZS5QZXJzaXN0ZW50RXZlbnQuUG93ZXJP",
                  "bk9yUmVzZXRFdmVudC5Db250cm9sbGVyUmVzZXRJbmZvGucBChNDb250cm9s",
                  "bGVyUmVzZXRJbmZvEhUKDWNvbnRyb2xsZXJfaWQYASABKAUSGwoTZmlybXdh",
                  "cmVfYWN0aXZhdGlvbhgCIAEoBRIdChVvcGVyYXRpb25faW5fcHJvZ3Jlc3MY",
                  "AyABKAUSHgoWY29udHJvbGxlcl9wb3dlcl9jeWNsZRgQIAEoDRIdChVwb3dl",
                  "cl9vbl9taWxsaXNlY29uZHMYESABKAMSOAoUY29udHJvbGxlcl90aW1lc3Rh",
                  "bXAYEiABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1wSgQIBBAQGrAH",
                  "ChVOdm1IYXJkd2FyZUVycm9yRXZlbnQSOAoGaGVhZGVyGAEgASgLMiguZGVs",
                  "bC5zZXJkZXMubnZtZS5QZXJzaXN0ZW50RXZlbnQuSGVhZGVyEmUKCmV2ZW50",
                  "X2NvZGUYAiABKA4yUS5kZWxsLnNlcmRlcy5udm1lLlBlcnNpc3RlbnRFdmVu",
                  "dC5Odm1IYXJkd2FyZUVycm9yRXZlbnQuTnZtSGFyZHdhcmVFcnJvckV2ZW50",
                  "Q29kZRIZCg91bnNhZmVfc2h1dGRvd24YJiABKAxIACK4BQoZTnZtSGFyZHdh",
                  "cmVFcnJvckV2ZW50Q29kZRIpCiVOVk1fSEFSRFdBUkVfRVJST1JfRVZFTlRf",
                  "Q09ERV9VTktOT1dOEAASOAo0TlZNX0hBUkRXQVJFX0VSUk9SX0VWRU5UX0NP",
                  "REVfUENJRV9DT1JSRUNUQUJMRV9FUlJPUhABEkQKQE5WTV9IQVJEV0FSRV9F",
                  "UlJPUl9FVkVOVF9DT0RFX1BDSUVfVU5DT1JSRUNUQUJMRV9OT05fRkFUQUxf",
                  "RVJST1IQAhJACjxOVk1fSEFSRFdBUkVfRVJST1JfRVZFTlRfQ09ERV9QQ0lF",
                  "X1VOQ09SUkVDVEFCTEVfRkFUQUxfRVJST1IQAxI5CjVOVk1fSEFSRFdBUkVf",
                  "RVJST1JfRVZFTlRfQ09ERV9QQ0lFX0xJTktfU1RBVFVTX0NIQU5HRRAEEjYK",
                  "Mk5WTV9IQVJEV0FSRV9FUlJPUl9FVkVOVF9DT0RFX1BDSUVfTElOS19OT1Rf",
                  "QUNUSVZFEAUSPAo4TlZNX0hBUkRXQVJFX0VSUk9SX0VWRU5UX0NPREVfQ1JJ",
                  "VElDQUxfV0FSTklOR19DT05ESVRJT04QBhJMCkhOVk1fSEFSRFdBUkVfRVJS",
                  "T1JfRVZFTlRfQ09ERV9FTkRVUkFOQ0VfR1JPVVBfQ1JJVElDQUxfV0FSTklO",
                  "R19DT05ESVRJT04QBxIxCi1OVk1fSEFSRFdBUkVfRVJST1JfRVZFTlRfQ09E",
                  "RV9VTlNBRkVfU0hVVERPV04QCBI5CjVOVk1fSEFSRFdBUkVfRVJST1JfRVZF",
                  "TlRfQ09ERV9DT05UUk9MTEVSX0ZBVEFMX1NUQVRVUxAJEkEKPU5WTV9IQVJE",
                  "V0FSRV9FUlJPUl9FVkVOVF9DT0RFX01FRElBX0FORF9EQVRBX0lOVEVHUklU",
                  "WV9TVEFUVVMQCkIgCh5hZGRpdGlvbmFsX2hhcmR3YXJlX2Vycm9yX2luZm8i",
                  "/AQKE1BlcnNpc3RlbnRFdmVudFR5cGUSIQodUEVSU0lTVEVOVF9FVkVOVF9U",
                  "WVBFX1VOS05PV04QABIpCiVQRVJTSVNURU5UX0VWRU5UX1RZUEVfSEVBTFRI",
                  "X1NOQVBTSE9UEAESKQolUEVSU0lTVEVOVF9FVkVOVF9UWVBFX0ZJUk1XQVJF",
                  "X0NPTU1JVBACEioKJlBFUlNJU1RFTlRfRVZFTlRfVFlQRV9USU1FU1RBTVBf",
                  "Q0hBTkdFEAMSKwonUEVSU0lTVEVOVF9FVkVOVF9UWVBFX1BPV0VSX09OX09S",
                  "X1JFU0VUEAQSLAooUEVSU0lTVEVOVF9FVkVOVF9UWVBFX05WTV9IQVJEV0FS",
                  "RV9FUlJPUhAFEioKJlBFUlNJU1RFTlRfRVZFTlRfVFlQRV9DSEFOR0VfTkFN",
                  "RVNQQUNFEAYSKgomUEVSU0lTVEVOVF9FVkVOVF9UWVBFX0ZPUk1BVF9OVk1f",
                  "U1RBUlQQBxIvCitQRVJTSVNURU5UX0VWRU5UX1RZUEVfRk9STUFUX05WTV9D",
                  "T01QTEVUSU9OEAgSKAokUEVSU0lTVEVOVF9FVkVOVF9UWVBFX1NBTklUSVpF",
                  "X1NUQVJUEAkSLQopUEVSU0lTVEVOVF9FVkVOVF9UWVBFX1NBTklUSVpFX0NP",
                  "TVBMRVRJT04QChIlCiFQRVJTSVNURU5UX0VWRU5UX1RZUEVfU0VUX0ZFQVRV",
                  "UkUQCxIvCitQRVJTSVNURU5UX0VWRU5UX1RZUEVfVEVMRU1FVFJZX0xPR19D",
                  "UkVBVEVEEAwSKwonUEVSU0lTVEVOVF9FVkVOVF9UWVBFX1RIRVJNQUxfRVhD",
                  "VVJTSU9OEA1CBwoFZXZlbnQitgQKElBlcnNpc3RlbnRFdmVudExvZxI7CgZo",
                  "ZWFkZXIYASABKAsyKy5kZWxsLnNlcmRlcy5udm1lLlBlcnNpc3RlbnRFdmVu",
                  "dExvZy5IZWFkZXISMAoFZXZlbnQYAiADKAsyIS5kZWxsLnNlcmRlcy5udm1l",
                  "LlBlcnNpc3RlbnRFdmVudBqwAwoGSGVhZGVyEhYKDmxvZ19pZGVudGlmaWVy",
                  "GAEgASgFEh4KFnRvdGFsX251bWJlcl9vZl9ldmVudHMYBSABKA0SGAoQdG90",
                  "YWxfbG9nX2xlbmd0aBgGIAEoBBIUCgxsb2dfcmV2aXNpb24YByABKAUSGQoR",
                  "bG9nX2hlYWRlcl9sZW5ndGgYCSABKAUSLQoJdGltZXN0YW1wGAogASgLMhou",
                  "Z29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBIWCg5wb3dlcl9vbl9ob3VycxgL",
                  "IAEoDBIZChFwb3dlcl9jeWNsZV9jb3VudBgMIAEoBBIVCg1wY2lfdmVuZG9y",
                  "X2lkGA0gASgFEh8KF3BjaV9zdWJzeXN0ZW1fdmVuZG9yX2lkGA4gASgFEhUK",
                  "DXNlcmlhbF9udW1iZXIYDyABKAkSFAoMbW9kZWxfbnVtYmVyGBAgASgJEikK",
                  "IW52bV9zdWJzeXN0ZW1fbnZtZV9xdWFsaWZpZWRfbmFtZRgRIAEoCRIfChdz",
                  "dXBwb3J0ZWRfZXZlbnRzX2JpdG1hcBh+IAEoDEoECAIQBUoECAgQCUoECBIQ",
                  "fiKDAQoWUGVyc2lzdGVudEV2ZW50TG9nTG9yZRIlCgdwcmVsdWRlGAEgASgL",
                  "MhQuZGVsbC5zZXJkZXMuUHJlbHVkZRJCChRwZXJzaXN0ZW50X2V2ZW50X2xv",
                  "ZxgCIAEoCzIkLmRlbGwuc2VyZGVzLm52bWUuUGVyc2lzdGVudEV2ZW50TG9n",
                  "IlEKF1BlcnNpc3RlbnRFdmVudExvZ0NyYXRlEjYKBGxvcmUYASADKAsyKC5k",
                  "ZWxsLnNlcmRlcy5udm1lLlBlcnNpc3RlbnRFdmVudExvZ0xvcmUijQQKE1Bl",
                  "cnNpc3RlbnRFdmVudE5ld3MSQAoLcGFnZV9oZWFkZXIYASABKAsyKy5kZWxs",
                  "LnNlcmRlcy5udm1lLlBlcnNpc3RlbnRFdmVudExvZy5IZWFkZXISVAoVaGVh",
                  "bHRoX3NuYXBzaG90X2V2ZW50GB8gASgLMjUuZGVsbC5zZXJkZXMubnZtZS5Q",
                  "ZXJzaXN0ZW50RXZlbnQuSGVhbHRoU25hcHNob3RFdmVudBJTChRmaXJtd2Fy",
                  "ZWNvbW1pdF9ldmVudBggIAEoCzI1LmRlbGwuc2VyZGVzLm52bWUuUGVyc2lz",
                  "dGVudEV2ZW50LkZpcm13YXJlQ29tbWl0RXZlbnQSVgoWdGltZXN0YW1wX2No",
                  "YW5nZV9ldmVudBghIAEoCzI2LmRlbGwuc2VyZGVzLm52bWUuUGVyc2lzdGVu",
                  "dEV2ZW50LlRpbWVzdGFtcENoYW5nZUV2ZW50ElYKF3Bvd2VyX29uX29yX3Jl",
                  "c2V0X2V2ZW50GCIgASgLMjUuZGVsbC5zZXJkZXMubnZtZS5QZXJzaXN0ZW50",
                  "RXZlbnQuUG93ZXJPbk9yUmVzZXRFdmVudBJZChhudm1faGFyZHdhcmVfZXJy",
                  "b3JfZXZlbnQYIyABKAsyNy5kZWxsLnNlcmRlcy5udm1lLlBlcnNpc3RlbnRF",
                  "dmVudC5Odm1IYXJkd2FyZUVycm9yRXZlbnQicwoZUGVyc2lzdGVudEV2ZW50",
                  "TmV3c1NhbXBsZRIzCgRkYXRhGAEgASgLMiUuZGVsbC5zZXJkZXMubnZtZS5Q",
                  "ZXJzaXN0ZW50RXZlbnROZXdzEiEKBWd1Z2lkGAIgASgLMhIuZGVsbC5zZXJk",
                  "ZXMuR3VnaWQiWgoaUGVyc2lzdGVudEV2ZW50TmV3c1NhbXBsZXMSPAoHc2Ft",
                  "cGxlcxgBIAMoCzIrLmRlbGwuc2VyZGVzLm52bWUuUGVyc2lzdGVudEV2ZW50",
                  "TmV3c1NhbXBsZUITqgIQRGVsbC5TZXJkZXMuTnZtZWIGcHJvdG8z"));
            // FromGeneratedCode parses the bytes, resolves imports against the dependency array
            // and attaches the CLR mapping tree. The outer GeneratedClrTypeInfo passes null for
            // file-level enums and extensions and lists seven top-level messages. The runtime
            // pairs entries with described messages by position, and each property-name array with
            // fields in declaration order, so reordering any list binds accessors to the wrong
            // fields. For example, PersistentEvent names its oneof Event, nests the
            // PersistentEventType enum and six messages, among them NvmHardwareErrorEvent with
            // oneof AdditionalHardwareErrorInfo. PersistentEventNews lists the same five event
            // properties but passes null for oneofs.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { global::Torritix.Serdes.GugidReflection.Descriptor, global::Torritix.Serdes.Nvme.HealthInfoReflection.Descriptor, global::Torritix.Serdes.PreludeReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
                new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEvent), global::Torritix.Serdes.Nvme.PersistentEvent.Parser, new[]{ "HealthSnapshotEvent", "FirmwarecommitEvent", "TimestampChangeEvent", "PowerOnOrResetEvent", "NvmHardwareErrorEvent" }, new[]{ "Event" }, new[]{ typeof(global::Torritix.Serdes.Nvme.PersistentEvent.Types.PersistentEventType) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header), global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header.Parser, new[]{ "EventType", "EventTypeRevision", "EventHeaderLength", "ControllerIdentifier", "EventTimestamp", "VendorSpecificInfoLength", "EventLength" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent), global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent.Parser, new[]{ "Header", "EventData" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent), global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent.Parser, new[]{ "Header", "OldFirmwareRevision", "NewFirmwareRevision", "FirmwareCommitAction", "FirmwareSlot", "StatusCodeType", "StatusReturned", "VendorAssignedFirmwareCommitResultCode" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent), global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent.Parser, new[]{ "Header", "PreviousTimestamp", "MillisecondsSinceReset" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent), global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent.Parser, new[]{ "Header", "FirmwareRevision", "ControllerResetInfo" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent.Types.ControllerResetInfo), global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent.Types.ControllerResetInfo.Parser, new[]{ "ControllerId", "FirmwareActivation", "OperationInProgress", "ControllerPowerCycle", "PowerOnMilliseconds", "ControllerTimestamp" }, null, null, null, null)}),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent), global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent.Parser, new[]{ "Header", "EventCode", "UnsafeShutdown" }, new[]{ "AdditionalHardwareErrorInfo" }, new[]{ typeof(global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent.Types.NvmHardwareErrorEventCode) }, null, null)}),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEventLog), global::Torritix.Serdes.Nvme.PersistentEventLog.Parser, new[]{ "Header", "Event" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEventLog.Types.Header), global::Torritix.Serdes.Nvme.PersistentEventLog.Types.Header.Parser, new[]{ "LogIdentifier", "TotalNumberOfEvents", "TotalLogLength", "LogRevision", "LogHeaderLength", "Timestamp", "PowerOnHours", "PowerCycleCount", "PciVendorId", "PciSubsystemVendorId", "SerialNumber", "ModelNumber", "NvmSubsystemNvmeQualifiedName", "SupportedEventsBitmap" }, null, null, null, null)}),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEventLogLore), global::Torritix.Serdes.Nvme.PersistentEventLogLore.Parser, new[]{ "Prelude", "PersistentEventLog" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEventLogCrate), global::Torritix.Serdes.Nvme.PersistentEventLogCrate.Parser, new[]{ "Lore" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEventNews), global::Torritix.Serdes.Nvme.PersistentEventNews.Parser, new[]{ "PageHeader", "HealthSnapshotEvent", "FirmwarecommitEvent", "TimestampChangeEvent", "PowerOnOrResetEvent", "NvmHardwareErrorEvent" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEventNewsSample), global::Torritix.Serdes.Nvme.PersistentEventNewsSample.Parser, new[]{ "Data", "Gugid" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.Serdes.Nvme.PersistentEventNewsSamples), global::Torritix.Serdes.Nvme.PersistentEventNewsSamples.Parser, new[]{ "Samples" }, null, null, null, null)
                }));
        }
        #endregion

    }
}

#endregion Designer generated code
