/*
 * Builds a single protobuf file descriptor and shares it through a read-only static property. The
 * descriptor covers seven message types: DockInfo, DockPortInfo, DockComponentInfo,
 * DockTelemetryData, DockSession, DockCounterData and DockStateEvent. The static constructor
 * decodes a serialized descriptor from text and links it against the wrapper and timestamp
 * descriptors. It pairs each message with its C# class, parser and property names, and stores the
 * result in the one static field that every reader of Descriptor sees. The runtime runs that
 * constructor before the first access, so no caller has to make any setup call.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from DockInfo.proto</summary>
  public static class DockInfoReflection {
    #region Descriptor

    /// <summary>
    /// Holds the built descriptor. It is written only once, by the static constructor, and is never
    /// reassigned. Because the runtime finishes the type initializer before any outside code can
    /// read it, callers never see it unset. If initialization throws, the class stays unusable for
    /// the rest of the application domain.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Gives every caller the same FileDescriptor instance. Reflection-based tools such as JSON
    /// formatting, type registries and descriptor lookups by name can start from this object. Its
    /// MessageTypes list holds the seven messages in the order they are registered below.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // No locking is needed here. The runtime runs the static constructor exactly once and blocks
      // other threads until it completes, so this plain read always returns the finished
      // descriptor.
      get { return descriptor; }
    }
    /// <summary>
    /// Runs once, on first use of any static member, and does all the work in two steps: decode the
    /// bytes, then build and cross-link the descriptor. Any exception thrown here is wrapped in a
    /// TypeInitializationException. That same exception is rethrown on every later access to
    /// Descriptor, so a corrupt string or mismatched registration breaks every use of these
    /// messages rather than just one call.
    /// </summary>
    static DockInfoReflection() {
      // The pieces are joined into one string before decoding, so where each piece ends has no
      // effect on the resulting bytes. A character outside the base64 alphabet, a total length
      // that is not a multiple of four, or padding anywhere but the very end makes
      // FromBase64String throw FormatException. Editing any single piece changes the serialized
      // descriptor, and that must stay consistent with the registrations passed in the next step.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg5Eb2NrSW5mby5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0eXBlcxoeZ29v",
            "Z2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvGh9nb29nbGUvcHJvdG9idWYv",
            "dGltZXN0YW1wLnByb3RvItkRCghEb2NrSW5mbxIxCgtEZXNjcmlwdGlvbhgB",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIwCgpTZXJ2aWNl",
            "VGFnGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjMKDU1h",
            "cmtldGluZ05hbWUYAyABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSMAoKQ2FwYWJpbGl0eRgEIAMoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJp",
            "bmdWYWx1ZRI1Cg9GaXJtd2FyZVZlcnNpb24YBSABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuU3RyaW5nVmFsdWUSMAoKRGV2aWNlUGF0aBgGIAEoCzIcLmdvb2ds",
            "ZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIwCgpNb2R1bGVUeXBlGAcgASgLMhwu",
            "Z29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEjQKDk1vZHVsZVR5cGVOYW1l",
            "GAggASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEkcKIUVtYmVk",
            "ZGVkQ29udHJvbGxlckZpcm13YXJlVmVyc2lvbhgJIAEoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5TdHJpbmdWYWx1ZRJJCiNNdWx0aVN0cmVhbVRyYW5zcG9ydEZp",
            "cm13YXJlVmVyc2lvbhgKIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
            "YWx1ZRI8ChZVc2JHZW4xRmlybXdhcmVWZXJzaW9uGAsgASgLMhwuZ29vZ2xl",
            "LnByb3RvYnVmLlN0cmluZ1ZhbHVlEkAKGlRodW5kZXJib2x0RmlybXdhcmVW",
            "ZXJzaW9uGAwgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEi8K",
            "ClBvcnRTdGF0dXMYDSABKAsyGy5nb29nbGUucHJvdG9idWYuSW50MzJWYWx1",
            "ZRI2ChBQb3J0U3RhdHVzU3RyaW5nGA4gASgLMhwuZ29vZ2xlLnByb3RvYnVm",
            "LlN0cmluZ1ZhbHVlEjsKDVBvcnRJbmZvSXRlbXMYDyADKAsyJC5EZWxsLlRl",
            "Y2hIdWIuRGF0YXR5cGVzLkRvY2tQb3J0SW5mbxI/ChlEZWxsVXNiSGlkUHJv",
            "dG9jb2xWZXJzaW9uGBAgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZh",
            "bHVlEi4KCERvY2tUeXBlGBEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQz",
            "MlZhbHVlEjgKElBvd2VyU3VwcGx5V2F0dGFnZRgSIAEoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5VSW50MzJWYWx1ZRI0Cg5Eb2NrTW9kdWxlVHlwZRgTIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRItCgdCb2FyZElkGBQgASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEjkKE1Vwc3RyZWFtUG9y",
            "dDBTdGF0dXMYFSABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUS",
            "OQoTVXBzdHJlYW1Qb3J0MVN0YXR1cxgWIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5VSW50MzJWYWx1ZRI8ChZGaXJtd2FyZVBhY2thZ2VWZXJzaW9uGBcgASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjgKEk1vZHVsZVNlcmlh",
            "bE51bWJlchgYIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50NjRWYWx1ZRJA",
            "ChpPcmlnaW5hbE1vZHVsZVNlcmlhbE51bWJlchgZIAEoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5VSW50NjRWYWx1ZRIvCglEb2NrRXJyb3IYGiABKAsyHC5nb29n",
            "bGUucHJvdG9idWYuVUludDMyVmFsdWUSMgoMTW9kdWxlU3RhdHVzGBsgASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEjEKC01vZHVsZUVycm9y",
            "GBwgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEjIKDERvY2tS",
            "ZXNlcnZlZBgdIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRIw",
            "CgpEb2NrU3RhdHVzGB4gASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZh",
            "bHVlEi8KCURvY2tTdGF0ZRgfIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50",
            "MzJWYWx1ZRIwCgpEb2NrQ29uZmlnGCAgASgLMhwuZ29vZ2xlLnByb3RvYnVm",
            "LlVJbnQzMlZhbHVlEjYKEExhbk5pY01BQ0FkZHJlc3MYISABKAsyHC5nb29n",
            "bGUucHJvdG9idWYuU3RyaW5nVmFsdWUSNgoQRG9ja0NhcGFiaWxpdGllcxgi",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRIwCgpEb2NrUG9s",
            "aWN5GCMgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEkAKGklu",
            "dGVybmFsVGVtcGVyYXR1cmVDZWxzaXVzGCQgASgLMhwuZ29vZ2xlLnByb3Rv",
            "YnVmLlVJbnQzMlZhbHVlEjEKC0ZhblNwZWVkUlBNGCUgASgLMhwuZ29vZ2xl",
            "LnByb3RvYnVmLlVJbnQzMlZhbHVlEjUKD1VQRlBvd2VyV2F0dGFnZRgmIAEo",
            "CzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRJFChJDb21wb25lbnRJ",
            "bmZvSXRlbXMYJyADKAsyKS5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkRvY2tD",
            "b21wb25lbnRJbmZvEkAKDVRlbGVtZXRyeURhdGEYKCABKAsyKS5EZWxsLlRl",
            "Y2hIdWIuRGF0YXR5cGVzLkRvY2tUZWxlbWV0cnlEYXRhIvYCCgxEb2NrUG9y",
            "dEluZm8SKgoETmFtZRgBIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
            "YWx1ZRItCglJc1ByZXNlbnQYAiABKAsyGi5nb29nbGUucHJvdG9idWYuQm9v",
            "bFZhbHVlEjcKE0lzRW51bWVyYXRpb25GYWlsZWQYAyABKAsyGi5nb29nbGUu",
            "cHJvdG9idWYuQm9vbFZhbHVlEjUKEUlzRGV2aWNlQ29ubmVjdGVkGAQgASgL",
            "MhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRI5ChNDb25uZWN0ZWREZXZp",
            "Y2VOYW1lGAUgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEi0K",
            "CUlzV2FybmluZxgGIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUS",
            "MQoLV2FybmluZ1R5cGUYByABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDY0",
            "VmFsdWUitwUKEURvY2tDb21wb25lbnRJbmZvEjQKDkNvbXBvbmVudEluZGV4",
            "GAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEjcKEUNvbXBv",
            "bmVudFR5cGVOYW1lGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1Zh",
            "bHVlEjAKCkRldmljZVR5cGUYAyABKAsyHC5nb29nbGUucHJvdG9idWYuVUlu",
            "dDMyVmFsdWUSNAoORGV2aWNlVHlwZU5hbWUYBCABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuU3RyaW5nVmFsdWUSMwoNRGV2aWNlU3ViVHlwZRgFIAEoCzIcLmdv",
            "b2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRI3ChFEZXZpY2VTdWJUeXBlTmFt",
            "ZRgGIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIvCglBcmd1",
            "bWVudDAYByABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSNQoP",
            "QXJndW1lbnQwU3RyaW5nGAggASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmlu",
            "Z1ZhbHVlEi4KCEluc3RhbmNlGAkgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJ",
            "bnQzMlZhbHVlEjIKDEluc3RhbmNlTmFtZRgKIAEoCzIcLmdvb2dsZS5wcm90",
            "b2J1Zi5TdHJpbmdWYWx1ZRIuCghMb2NhdGlvbhgLIAEoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5VSW50MzJWYWx1ZRIyCgxMb2NhdGlvbk5hbWUYDCABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSLQoHVmVyc2lvbhgNIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZSLBGwoRRG9ja1RlbGVtZXRy",
            "eURhdGESPgoRUG93ZXJPblRpbWVBY3RpdmUYASABKAsyIy5EZWxsLlRlY2hI",
            "dWIuRGF0YXR5cGVzLkRvY2tTZXNzaW9uEj0KEFBvd2VyT25UaW1lVG90YWwY",
            "AiABKAsyIy5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkRvY2tTZXNzaW9uEkoK",
            "HUZhbk9uVGltZUF0VGhlcm1hbFpvbmUwQWN0aXZlGAMgASgLMiMuRGVsbC5U",
            "ZWNoSHViLkRhdGF0eXBlcy5Eb2NrU2Vzc2lvbhJKCh1GYW5PblRpbWVBdFRo",
            "ZXJtYWxab25lMUFjdGl2ZRgEIAEoCzIjLkRlbGwuVGVjaEh1Yi5EYXRhdHlw",
            "ZXMuRG9ja1Nlc3Npb24SSgodRmFuT25UaW1lQXRUaGVybWFsWm9uZTJBY3Rp",
            "dmUYBSABKAsyIy5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkRvY2tTZXNzaW9u",
            "EkoKHUZhbk9uVGltZUF0VGhlcm1hbFpvbmUzQWN0aXZlGAYgASgLMiMuRGVs",
            "bC5UZWNoSHViLkRhdGF0eXBlcy5Eb2NrU2Vzc2lvbhJKCh1GYW5PblRpbWVB",
            "dFRoZXJtYWxab25lNEFjdGl2ZRgHIAEoCzIjLkRlbGwuVGVjaEh1Yi5EYXRh",
            "dHlwZXMuRG9ja1Nlc3Npb24SSQocRmFuT25UaW1lQXRUaGVybWFsWm9uZTBU",
            "b3RhbBgIIAEoCzIjLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRG9ja1Nlc3Np",
            "b24SSQocRmFuT25UaW1lQXRUaGVybWFsWm9uZTFUb3RhbBgJIAEoCzIjLkRl",
            "bGwuVGVjaEh1Yi5EYXRhdHlwZXMuRG9ja1Nlc3Npb24SSQocRmFuT25UaW1l",
            "QXRUaGVybWFsWm9uZTJUb3RhbBgKIAEoCzIjLkRlbGwuVGVjaEh1Yi5EYXRh",
            "dHlwZXMuRG9ja1Nlc3Npb24SSQocRmFuT25UaW1lQXRUaGVybWFsWm9uZTNU",
            "b3RhbBgLIAEoCzIjLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRG9ja1Nlc3Np",
            "b24SSQocRmFuT25UaW1lQXRUaGVybWFsWm9uZTRUb3RhbBgMIAEoCzIjLkRl",
            "bGwuVGVjaEh1Yi5EYXRhdHlwZXMuRG9ja1Nlc3Npb24STAofUG93ZXJPblRp",
            "bWVBdFRoZXJtYWxab25lMEFjdGl2ZRgNIAEoCzIjLkRlbGwuVGVjaEh1Yi5E",
            "YXRhdHlwZXMuRG9ja1Nlc3Npb24STAofUG93ZXJPblRpbWVBdFRoZXJtYWxa",
            "b25lMUFjdGl2ZRgOIAEoCzIjLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRG9j",
            "a1Nlc3Npb24STAofUG93ZXJPblRpbWVBdFRoZXJtYWxab25lMkFjdGl2ZRgP",
            "IAEoCzIjLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRG9ja1Nlc3Npb24STAof",
            "UG93ZXJPblRpbWVBdFRoZXJtYWxab25lM0FjdGl2ZRgQIAEoCzIjLkRlbGwu",
            "VGVjaEh1Yi5EYXRhdHlwZXMuRG9ja1Nlc3Npb24STAofUG93ZXJPblRpbWVB",
            "dFRoZXJtYWxab25lNEFjdGl2ZRgRIAEoCzIjLkRlbGwuVGVjaEh1Yi5EYXRh",
            "dHlwZXMuRG9ja1Nlc3Npb24SSwoeUG93ZXJPblRpbWVBdFRoZXJtYWxab25l",
            "MFRvdGFsGBIgASgLMiMuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5Eb2NrU2Vz",
            "c2lvbhJLCh5Qb3dlck9uVGltZUF0VGhlcm1hbFpvbmUxVG90YWwYEyABKAsy",
            "Iy5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkRvY2tTZXNzaW9uEksKHlBvd2Vy",
            "T25UaW1lQXRUaGVybWFsWm9uZTJUb3RhbBgUIAEoCzIjLkRlbGwuVGVjaEh1",
            "Yi5EYXRhdHlwZXMuRG9ja1Nlc3Npb24SSwoeUG93ZXJPblRpbWVBdFRoZXJt",
            "YWxab25lM1RvdGFsGBUgASgLMiMuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5E",
            "b2NrU2Vzc2lvbhJLCh5Qb3dlck9uVGltZUF0VGhlcm1hbFpvbmU0VG90YWwY",
            "FiABKAsyIy5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkRvY2tTZXNzaW9uEjMK",
            "DVVGUFBvcnRTdGF0dXMYFyABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDY0",
            "VmFsdWUSVgolSGlnaGVzdEZhblNwZWVkUlBNRm9yT2xkZXN0Q29ubmVjdGlv",
            "bhgYIAEoCzInLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRG9ja0NvdW50ZXJE",
            "YXRhElgKJ0hpZ2hlc3RGYW5TcGVlZFJQTUZvckhpc3RvcnlDb25uZWN0aW9u",
            "MRgZIAEoCzInLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRG9ja0NvdW50ZXJE",
            "YXRhElgKJ0hpZ2hlc3RGYW5TcGVlZFJQTUZvckhpc3RvcnlDb25uZWN0aW9u",
            "MhgaIAEoCzInLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRG9ja0NvdW50ZXJE",
            "YXRhElgKJ0hpZ2hlc3RGYW5TcGVlZFJQTUZvckhpc3RvcnlDb25uZWN0aW9u",
            "MxgbIAEoCzInLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRG9ja0NvdW50ZXJE",
            "YXRhElYKJUhpZ2hlc3RGYW5TcGVlZFJQTUZvck5ld2VzdENvbm5lY3Rpb24Y",
            "HCABKAsyJy5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkRvY2tDb3VudGVyRGF0",
            "YRJdCixIaWdoZXN0VGVtcGVyYXR1cmVDZWxzaXVzRm9yT2xkZXN0Q29ubmVj",
            "dGlvbhgdIAEoCzInLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRG9ja0NvdW50",
            "ZXJEYXRhEl8KLkhpZ2hlc3RUZW1wZXJhdHVyZUNlbHNpdXNGb3JIaXN0b3J5",
            "Q29ubmVjdGlvbjEYHiABKAsyJy5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkRv",
            "Y2tDb3VudGVyRGF0YRJfCi5IaWdoZXN0VGVtcGVyYXR1cmVDZWxzaXVzRm9y",
            "SGlzdG9yeUNvbm5lY3Rpb24yGB8gASgLMicuRGVsbC5UZWNoSHViLkRhdGF0",
            "eXBlcy5Eb2NrQ291bnRlckRhdGESXwouSGlnaGVzdFRlbXBlcmF0dXJlQ2Vs",
            "c2l1c0Zvckhpc3RvcnlDb25uZWN0aW9uMxggIAEoCzInLkRlbGwuVGVjaEh1",
            "Yi5EYXRhdHlwZXMuRG9ja0NvdW50ZXJEYXRhEl0KLEhpZ2hlc3RUZW1wZXJh",
            "dHVyZUNlbHNpdXNGb3JOZXdlc3RDb25uZWN0aW9uGCEgASgLMicuRGVsbC5U",
            "ZWNoSHViLkRhdGF0eXBlcy5Eb2NrQ291bnRlckRhdGESOgoUSGlnaGVzdFBv",
            "d2VyV2F0dGFnZTEYIiABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDY0VmFs",
            "dWUSOgoUSGlnaGVzdFBvd2VyV2F0dGFnZTIYIyABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuVUludDY0VmFsdWUSOgoUSGlnaGVzdFBvd2VyV2F0dGFnZTMYJCAB",
            "KAsyHC5nb29nbGUucHJvdG9idWYuVUludDY0VmFsdWUSOgoUSGlnaGVzdFBv",
            "d2VyV2F0dGFnZTQYJSABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDY0VmFs",
            "dWUSOgoUSGlnaGVzdFBvd2VyV2F0dGFnZTUYJiABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuVUludDY0VmFsdWUSUgohUERQb3J0Q3JpdGljYWxFcnJvckZvck9s",
            "ZGVzdEV2ZW50GCcgASgLMicuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5Eb2Nr",
            "Q291bnRlckRhdGESVAojUERQb3J0Q3JpdGljYWxFcnJvckZvckhpc3RvcnlF",
            "dmVudDEYKCABKAsyJy5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkRvY2tDb3Vu",
            "dGVyRGF0YRJUCiNQRFBvcnRDcml0aWNhbEVycm9yRm9ySGlzdG9yeUV2ZW50",
            "MhgpIAEoCzInLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRG9ja0NvdW50ZXJE",
            "YXRhElQKI1BEUG9ydENyaXRpY2FsRXJyb3JGb3JIaXN0b3J5RXZlbnQzGCog",
            "ASgLMicuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5Eb2NrQ291bnRlckRhdGES",
            "UgohUERQb3J0Q3JpdGljYWxFcnJvckZvck5ld2VzdEV2ZW50GCsgASgLMicu",
            "RGVsbC5UZWNoSHViLkRhdGF0eXBlcy5Eb2NrQ291bnRlckRhdGESRQoURmly",
            "bXdhcmVVcGRhdGVTdGF0dXMYLCABKAsyJy5EZWxsLlRlY2hIdWIuRGF0YXR5",
            "cGVzLkRvY2tDb3VudGVyRGF0YRJCChFEb2NrRGF0YVdpcGVFdmVudBgtIAEo",
            "CzInLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRG9ja0NvdW50ZXJEYXRhItUB",
            "CgtEb2NrU2Vzc2lvbhItCglTdGFydFRpbWUYASABKAsyGi5nb29nbGUucHJv",
            "dG9idWYuVGltZXN0YW1wEisKB0VuZFRpbWUYAiABKAsyGi5nb29nbGUucHJv",
            "dG9idWYuVGltZXN0YW1wEjUKEEVmZmVjdGl2ZVNlY29uZHMYAyABKAsyGy5n",
            "b29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRIzCg5FZmZlY3RpdmVIb3VycxgE",
            "IAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5GbG9hdFZhbHVlIsoBCg9Eb2NrQ291",
            "bnRlckRhdGESLQoJU3RhcnRUaW1lGAEgASgLMhouZ29vZ2xlLnByb3RvYnVm",
            "LlRpbWVzdGFtcBIrCgdFbmRUaW1lGAIgASgLMhouZ29vZ2xlLnByb3RvYnVm",
            "LlRpbWVzdGFtcBIuCghJbnN0YW5jZRgDIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5VSW50NjRWYWx1ZRIrCgVWYWx1ZRgEIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5VSW50NjRWYWx1ZSKvAwoORG9ja1N0YXRlRXZlbnQSRwoJU3RhdGVUeXBl",
            "GAEgASgOMjQuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5Eb2NrU3RhdGVFdmVu",
            "dC5Eb2NrU3RhdGVUeXBlEjUKD0RldmljZUNsYXNzR3VpZBgCIAEoCzIcLmdv",
            "b2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIxCgtEZXZpY2VDbGFzcxgDIAEo",
            "CzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIwCgpEZXZpY2VQYXRo",
            "GAQgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEi0KCVRpbWVz",
            "dGFtcBgFIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASQwodRGVs",
            "YXlUaW1lT2ZDb2xsZWN0aW9uSW5TZWNvbmQYBiABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuRG91YmxlVmFsdWUiRAoNRG9ja1N0YXRlVHlwZRIICgROb25lEAAS",
            "DQoJSW5zZXJ0aW9uEAESCwoHUmVtb3ZhbBACEg0KCUNvbm5lY3RlZBADYgZw",
            "cm90bzM="));
      // Parses the decoded bytes and resolves their imports against the two dependency descriptors
      // passed in. The library checks this array against the imports recorded in the bytes and
      // throws if they do not match. Reading those two Descriptor properties also forces their own
      // initializers to run first. The outer GeneratedClrTypeInfo passes null for file-level enums
      // and extensions, so only the seven messages are registered. They are paired with the
      // descriptor's messages by position, so their order here must follow the order inside the
      // bytes. Each entry supplies the class, its static Parser and its property names.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.DockInfo), global::Torritix.TechHub.Datatypes.DockInfo.Parser, new[]{ "Description", "ServiceTag", "MarketingName", "Capability", "FirmwareVersion", "DevicePath", "ModuleType", "ModuleTypeName", "EmbeddedControllerFirmwareVersion", "MultiStreamTransportFirmwareVersion", "UsbGen1FirmwareVersion", "ThunderboltFirmwareVersion", "PortStatus", "PortStatusString", "PortInfoItems", "TorritixUsbHidProtocolVersion", "DockType", "PowerSupplyWattage", "DockModuleType", "BoardId", "UpstreamPort0Status", "UpstreamPort1Status", "FirmwarePackageVersion", "ModuleSerialNumber", "OriginalModuleSerialNumber", "DockError", "ModuleStatus", "ModuleError", "DockReserved", "DockStatus", "DockState", "DockConfig", "LanNicMACAddress", "DockCapabilities", "DockPolicy", "InternalTemperatureCelsius", "FanSpeedRPM", "UPFPowerWattage", "ComponentInfoItems", "TelemetryData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.DockPortInfo), global::Torritix.TechHub.Datatypes.DockPortInfo.Parser, new[]{ "Name", "IsPresent", "IsEnumerationFailed", "IsDeviceConnected", "ConnectedDeviceName", "IsWarning", "WarningType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.DockComponentInfo), global::Torritix.TechHub.Datatypes.DockComponentInfo.Parser, new[]{ "ComponentIndex", "ComponentTypeName", "DeviceType", "DeviceTypeName", "DeviceSubType", "DeviceSubTypeName", "Argument0", "Argument0String", "Instance", "InstanceName", "Location", "LocationName", "Version" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.DockTelemetryData), global::Torritix.TechHub.Datatypes.DockTelemetryData.Parser, new[]{ "PowerOnTimeActive", "PowerOnTimeTotal", "FanOnTimeAtThermalZone0Active", "FanOnTimeAtThermalZone1Active", "FanOnTimeAtThermalZone2Active", "FanOnTimeAtThermalZone3Active", "FanOnTimeAtThermalZone4Active", "FanOnTimeAtThermalZone0Total", "FanOnTimeAtThermalZone1Total", "FanOnTimeAtThermalZone2Total", "FanOnTimeAtThermalZone3Total", "FanOnTimeAtThermalZone4Total", "PowerOnTimeAtThermalZone0Active", "PowerOnTimeAtThermalZone1Active", "PowerOnTimeAtThermalZone2Active", "PowerOnTimeAtThermalZone3Active", "PowerOnTimeAtThermalZone4Active", "PowerOnTimeAtThermalZone0Total", "PowerOnTimeAtThermalZone1Total", "PowerOnTimeAtThermalZone2Total", "PowerOnTimeAtThermalZone3Total", "PowerOnTimeAtThermalZone4Total", "UFPPortStatus", "HighestFanSpeedRPMForOldestConnection", "HighestFanSpeedRPMForHistoryConnection1", "HighestFanSpeedRPMForHistoryConnection2", "HighestFanSpeedRPMForHistoryConnection3", "HighestFanSpeedRPMForNewestConnection", "HighestTemperatureCelsiusForOldestConnection", "HighestTemperatureCelsiusForHistoryConnection1", "HighestTemperatureCelsiusForHistoryConnection2", "HighestTemperatureCelsiusForHistoryConnection3", "HighestTemperatureCelsiusForNewestConnection", "HighestPowerWattage1", "HighestPowerWattage2", "HighestPowerWattage3", "HighestPowerWattage4", "HighestPowerWattage5", "PDPortCriticalErrorForOldestEvent", "PDPortCriticalErrorForHistoryEvent1", "PDPortCriticalErrorForHistoryEvent2", "PDPortCriticalErrorForHistoryEvent3", "PDPortCriticalErrorForNewestEvent", "FirmwareUpdateStatus", "DockDataWipeEvent" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.DockSession), global::Torritix.TechHub.Datatypes.DockSession.Parser, new[]{ "StartTime", "EndTime", "EffectiveSeconds", "EffectiveHours" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.DockCounterData), global::Torritix.TechHub.Datatypes.DockCounterData.Parser, new[]{ "StartTime", "EndTime", "Instance", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.DockStateEvent), global::Torritix.TechHub.Datatypes.DockStateEvent.Parser, new[]{ "StateType", "DeviceClassGuid", "DeviceClass", "DevicePath", "Timestamp", "DelayTimeOfCollectionInSecond" }, null, new[]{ typeof(global::Torritix.TechHub.Datatypes.DockStateEvent.Types.DockStateType) }, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
