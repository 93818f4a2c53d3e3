#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from BiosLog.proto</summary>
  public static class BiosLogReflection {
    #region Descriptor
    /// <summary>File descriptor for BiosLog.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the cached field without doing any work of its own. The first read of this
      // property is what triggers the static constructor, so the value is built before this getter
      // runs. If construction failed, the read throws TypeInitializationException instead of
      // returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Set exactly once, at the end of the static constructor, and never reassigned anywhere in
    /// this class. Every message type in the schema resolves its own descriptor through this shared
    /// instance, so all of them see the same enum and message definitions.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once per process, before the first access to any static member, and
    /// blocks other threads until it finishes, so no locking is needed. The steps must run in
    /// order: decode the bytes, then build the descriptor from them. Any exception here, such as
    /// malformed Base64 or a descriptor that fails to build, leaves the whole class unusable for
    /// the life of the process.
    /// </summary>
    static BiosLogReflection() {
      // The chunks are joined with string.Concat into one Base64 string, then decoded into the
      // bytes of a serialized descriptor. The chunk boundaries carry no meaning; only the joined
      // text matters. Hand-editing a chunk can produce invalid Base64 or a schema that no longer
      // matches the CLR type lists below, and either failure only shows up when this class is
      // first initialized.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg1CaW9zTG9nLnByb3RvEhZEZWxsLlRlY2hIdWIuRGF0YXR5cGVzGh5nb29n",
            "bGUvcHJvdG9idWYvd3JhcHBlcnMucHJvdG8aH2dvb2dsZS9wcm90b2J1Zi90",
            "aW1lc3RhbXAucHJvdG8izgEKEUJpb3NMb2dBdHRyaWJ1dGVzEjEKC0Rlc2Ny",
            "aXB0aW9uGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEi0K",
            "CVRpbWVzdGFtcBgCIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXAS",
            "KwoGQnVmZmVyGAMgASgLMhsuZ29vZ2xlLnByb3RvYnVmLkJ5dGVzVmFsdWUS",
            "KgoETmFtZRgEIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZSKI",
            "AQoMUG93ZXJCaW9zTG9nEj0KCkF0dHJpYnV0ZXMYASABKAsyKS5EZWxsLlRl",
            "Y2hIdWIuRGF0YXR5cGVzLkJpb3NMb2dBdHRyaWJ1dGVzEjkKCUV2ZW50Q29k",
            "ZRgCIAEoDjImLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuUG93ZXJFdmVudENv",
            "ZGUijgEKD1Byb2dyZXNzQmlvc0xvZxI9CgpBdHRyaWJ1dGVzGAEgASgLMiku",
            "RGVsbC5UZWNoSHViLkRhdGF0eXBlcy5CaW9zTG9nQXR0cmlidXRlcxI8CglF",
            "dmVudENvZGUYAiABKA4yKS5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLlByb2dy",
            "ZXNzRXZlbnRDb2RlIowBCg5UaGVybWFsQmlvc0xvZxI9CgpBdHRyaWJ1dGVz",
            "GAEgASgLMikuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5CaW9zTG9nQXR0cmli",
            "dXRlcxI7CglFdmVudENvZGUYAiABKA4yKC5EZWxsLlRlY2hIdWIuRGF0YXR5",
            "cGVzLlRoZXJtYWxFdmVudENvZGUijAEKDkJpb3NMZWRCaW9zTG9nEj0KCkF0",
            "dHJpYnV0ZXMYASABKAsyKS5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkJpb3NM",
            "b2dBdHRyaWJ1dGVzEjsKCUV2ZW50Q29kZRgCIAEoDjIoLkRlbGwuVGVjaEh1",
            "Yi5EYXRhdHlwZXMuQmlvc0xlZEV2ZW50Q29kZSrtEgoOUG93ZXJFdmVudENv",
            "ZGUSGgoWUG93ZXJFdmVudENvZGVSZXNlcnZlZBAAEhkKFVBvd2VyRXZlbnRD",
            "b2RlUG93ZXJPbhABEiEKHVBvd2VyRXZlbnRDb2RlQmlvc0ZsYXNoVXBkYXRl",
            "EBESGwoXUG93ZXJFdmVudENvZGVBY1JlbW92ZWQQEhIgChxQb3dlckV2ZW50",
            "Q29kZUJhdHRlcnlSZW1vdmVkEBMSFQoRUG93ZXJFdmVudENvZGVPY3AQFBIc",
            "ChhQb3dlckV2ZW50Q29kZUxvd0JhdHRlcnkQFRIcChhQb3dlckV2ZW50Q29k",
            "ZVB3cmJJblBvc3QQFhIjCh9Qb3dlckV2ZW50Q29kZVNwaVRhbXBlckRldGVj",
            "dGVkEBcSIAocUG93ZXJFdmVudENvZGVGb3JjZUltbWVkaWF0ZRAYEhwKGFBv",
            "d2VyRXZlbnRDb2RlRm9yY2VUaW1lchAZEh0KGVBvd2VyRXZlbnRDb2RlUHdy",
            "R29vZEZhaWwQGhIVChFQb3dlckV2ZW50Q29kZVdkdBAbEhgKFFBvd2VyRXZl",
            "bnRDb2RlQmF0T3ZwEBwSHAoYUG93ZXJFdmVudENvZGVCYXRWb2x0YWdlEB0S",
            "IAocUG93ZXJFdmVudENvZGVCYXRUZW1wZXJhdHVyZRAeEhcKE1Bvd2VyRXZl",
            "bnRDb2RlQmF0VHMQHxIaChZQb3dlckV2ZW50Q29kZVRwbUVycm9yECASHgoa",
            "UG93ZXJFdmVudENvZGVGb3JjZVRoZXJtYWwQIhIZChVQb3dlckV2ZW50Q29k",
            "ZUVyckNvZGUQIxIdChlQb3dlckV2ZW50Q29kZVRoZXJtYWxQb2xsECQSHQoZ",
            "UG93ZXJFdmVudENvZGVQYWlkQ3B1UGVjaRAlEhwKGFBvd2VyRXZlbnRDb2Rl",
            "UnRjRmFpbHVyZRAmEhsKF1Bvd2VyRXZlbnRDb2RlUGFpZFB3cmdkECcSGQoV",
            "UG93ZXJFdmVudENvZGVQYWlkQ3B1ECgSGQoVUG93ZXJFdmVudENvZGVQYWlk",
            "R2Z4ECkSGQoVUG93ZXJFdmVudENvZGVQYWlkQ2xrECoSHAoYUG93ZXJFdmVu",
            "dENvZGVQYWlkTWVtb3J5ECsSIQodUG93ZXJFdmVudENvZGVQYWlkTWVtb3J5",
            "RXJyb3IQLBIfChtQb3dlckV2ZW50Q29kZVBhaWRNZW1vcnlTcGQQLRIgChxQ",
            "b3dlckV2ZW50Q29kZUJpb3NSb21GYWlsdXJlEC4SHAoYUG93ZXJFdmVudENv",
            "ZGVMY2RGYWlsdXJlEC8SGAoUUG93ZXJFdmVudENvZGVUcG1SZXEQMBIWChJQ",
            "b3dlckV2ZW50Q29kZUFjcGkQMRIVChFQb3dlckV2ZW50Q29kZUFwbRAyEh4K",
            "GlBvd2VyRXZlbnRDb2RlQm9vdFBhc3N3b3JkEDMSHgoaUG93ZXJFdmVudENv",
            "ZGVEaXNrUGFzc3dvcmQQNBIWChJQb3dlckV2ZW50Q29kZURvY2sQNRIdChlQ",
            "b3dlckV2ZW50Q29kZVBvd2VyQnV0dG9uEDYSHAoYUG93ZXJFdmVudENvZGVQ",
            "b3dlckN5Y2xlEDcSGAoUUG93ZXJFdmVudENvZGVNb2R1bGUQOBIZChVQb3dl",
            "ckV2ZW50Q29kZU5vVmlkZW8QORIVChFQb3dlckV2ZW50Q29kZVBucBA6EhsK",
            "F1Bvd2VyRXZlbnRDb2RlSGFyZFJlc2V0EDsSKgomUG93ZXJFdmVudENvZGVC",
            "aW9zUmVjb3ZlcnlGaWxlTm90Rm91bmQQPBIqCiZQb3dlckV2ZW50Q29kZUJp",
            "b3NSZWNvdmVyeUZpbGVOb3RWYWxpZBA9EhQKEFBvd2VyRXZlbnRDb2RlTWQQ",
            "PhIWChJQb3dlckV2ZW50Q29kZUZTTUkQPxIiCh5Qb3dlckV2ZW50Q29kZVBh",
            "aWRTcGlWb2x1bWVFcnIQQBIdChlQb3dlckV2ZW50Q29kZVRoZXJtYWxUcmlw",
            "EEESFgoSUG93ZXJFdmVudENvZGVOb1M1EEISHAoYUG93ZXJFdmVudENvZGVQ",
            "d3JiSW5Mb29wEEMSGAoUUG93ZXJFdmVudENvZGU0U1B3cmIQRBIeChpQb3dl",
            "ckV2ZW50Q29kZUFzZjJGb3JjZU9mZhBFEhsKF1Bvd2VyRXZlbnRDb2RlUGFp",
            "ZE1lRXJyEEYSJAogUG93ZXJFdmVudENvZGVFY1Bvd2VyUmFpbEZhaWx1cmUQ",
            "RxIdChlQb3dlckV2ZW50Q29kZVB3cmJUaGVybWFsEEgSHwobUG93ZXJFdmVu",
            "dENvZGVNcmNCaW9zQWN0aW9uEEkSGQoVUG93ZXJFdmVudENvZGVFY1Jlc2V0",
            "EEoSIgoeUG93ZXJFdmVudENvZGVOb3RVc2VkQW9hY1RpbWVyEEsSIQodUG93",
            "ZXJFdmVudENvZGVQb3dlckxjZEZhaWx1cmUQTBInCiNQb3dlckV2ZW50Q29k",
            "ZUludmFsaWRCYXR0ZXJ5Vm9sdGFnZRBOEiAKHFBvd2VyRXZlbnRDb2RlQmF0",
            "dGVyeVNlcnZpY2UQTxIoCiRQb3dlckV2ZW50Q29kZU1lbW9yeVBvd2VyUmFp",
            "bEZhaWx1cmUQUBIeChpQb3dlckV2ZW50Q29kZUlmdXNlRmFpbHVyZRBUEiUK",
            "IVBvd2VyRXZlbnRDb2RlQ3B1UG93ZXJSYWlsRmFpbHVyZRBVEiAKHFBvd2Vy",
            "RXZlbnRDb2RlSGluZ2VDYWJsZTFPY3AQVhIgChxQb3dlckV2ZW50Q29kZUhp",
            "bmdlQ2FibGUyT2NwEFcSKAokUG93ZXJFdmVudENvZGVQd3JiQmF0Q29sZFRl",
            "bXBlcmF0dXJlEFgSKQolUG93ZXJFdmVudENvZGVGb3JjZUJhdENvbGRUZW1w",
            "ZXJhdHVyZRBZEiAKHFBvd2VyRXZlbnRDb2RlQW1kR2xvYmFsUmVzZXQQWhIh",
            "Ch1Qb3dlckV2ZW50Q29kZVNtb2tlbGVzc092cFV2cBBbEhgKFFBvd2VyRXZl",
            "bnRDb2RlQ2F0RXJyEGASKgomUG93ZXJFdmVudENvZGVFY1Bvd2VyUmFpbEZh",
            "aWx1cmVOc2xwczMQYRIrCidQb3dlckV2ZW50Q29kZUVjUG93ZXJSYWlsRmFp",
            "bHVyZU5wbHRyc3QQYhIsCihQb3dlckV2ZW50Q29kZUVjUG93ZXJSYWlsRmFp",
            "bHVyZVJ1bnB3cm9rEGMqqw8KEVByb2dyZXNzRXZlbnRDb2RlEh0KGVByb2dy",
            "ZXNzRXZlbnRDb2RlUmVzZXJ2ZWQQABIoCiNQcm9ncmVzc0V2ZW50Q29kZVN0",
            "YXJ0aW5nUHJvY2Vzc29yMRCBIBIeChlQcm9ncmVzc0V2ZW50Q29kZUJhZDMy",
            "S2h6EIIgEiUKIFByb2dyZXNzRXZlbnRDb2RlUmVsZWFzaW5nSXJlc2V0EIMg",
            "EiQKH1Byb2dyZXNzRXZlbnRDb2RlTm9EaW1tRGV0ZWN0ZWQQhCASKAojUHJv",
            "Z3Jlc3NFdmVudENvZGVTdGFydGluZ1Byb2Nlc3NvcjIQhSASJAofUHJvZ3Jl",
            "c3NFdmVudENvZGVTdGFydGluZ0F0cG9zdBCGIBIeChlQcm9ncmVzc0V2ZW50",
            "Q29kZUNtb3NUZXN0EIcgEh8KGlByb2dyZXNzRXZlbnRDb2RlVGltZXJUZXN0",
            "EIggEh0KGFByb2dyZXNzRXZlbnRDb2RlRG1hVGVzdBCJIBIhChxQcm9ncmVz",
            "c0V2ZW50Q29kZVJlZnJlc2hUZXN0EIogEiMKHlByb2dyZXNzRXZlbnRDb2Rl",
            "UmFtUGFyaXR5VGVzdBCLIBIiCh1Qcm9ncmVzc0V2ZW50Q29kZUtleWJvYXJk",
            "VGVzdBCMIBIiCh1Qcm9ncmVzc0V2ZW50Q29kZURtYVBvcnRzVGVzdBCNIBId",
            "ChhQcm9ncmVzc0V2ZW50Q29kZVBpY1RlY3QQjiASGwoWUHJvZ3Jlc3NFdmVu",
            "dENvZGVJdmVjdBCPIBInCiJQcm9ncmVzc0V2ZW50Q29kZVNtaUluaXRpYWxp",
            "emF0aW9uEJAgEh0KGFByb2dyZXNzRXZlbnRDb2RlQm9hcmRJZBCRIBIgChtQ",
            "cm9ncmVzc0V2ZW50Q29kZURvY2tTdGF0dXMQkiASGwoWUHJvZ3Jlc3NFdmVu",
            "dENvZGVWaWRlbxCTIBIhChxQcm9ncmVzc0V2ZW50Q29kZUdleXNlcnZpbGxl",
            "EJQgEhoKFVByb2dyZXNzRXZlbnRDb2RlUG9rZRCVIBIgChtQcm9ncmVzc0V2",
            "ZW50Q29kZUdldExvd1ZhcnMQliASIAobUHJvZ3Jlc3NFdmVudENvZGVQb3N0",
            "U2lnbk9uEJcgEicKIlByb2dyZXNzRXZlbnRDb2RlaW5pdGlhbGl6YXRpb25S",
            "YnUQmCASHwoaUHJvZ3Jlc3NFdmVudENvZGVSYnVGYWlsZWQQmSASIwoeUHJv",
            "Z3Jlc3NFdmVudENvZGVUaW1lclRpY2tUZXN0EJogEiIKHVByb2dyZXNzRXZl",
            "bnRDb2RlU2h1dGRvd25UZXN0EJsgEiAKG1Byb2dyZXNzRXZlbnRDb2RlTWVt",
            "b3J5U2l6ZRCcIBIgChtQcm9ncmVzc0V2ZW50Q29kZVRpbWVyMlRlc3QQnSAS",
            "JwoiUHJvZ3Jlc3NFdmVudENvZGVVc2JJbml0aWFsaXphdGlvbhCeIBIgChtQ",
            "cm9ncmVzc0V2ZW50Q29kZU1lbW9yeVRlc3QQnyASHgoZUHJvZ3Jlc3NFdmVu",
            "dENvZGVBMjBTZXR1cBCgIBInCiJQcm9ncmVzc0V2ZW50Q29kZVJ0Y0luaXRp",
            "YWxpemF0aW9uEKEgEigKI1Byb2dyZXNzRXZlbnRDb2RlQXBjaUluaXRpYWxp",
            "emF0aW9uEKIgEisKJlByb2dyZXNzRXZlbnRDb2RlU3VwZXJJb0luaXRpYWxp",
            "emF0aW9uEKMgEicKIlByb2dyZXNzRXZlbnRDb2RlUG5wSW5pdGlhbGl6YXRp",
            "b24QpCASKgolUHJvZ3Jlc3NFdmVudENvZGVQY21jaWFJbml0aWFsaXphdGlv",
            "bhClIBIrCiZQcm9ncmVzc0V2ZW50Q29kZU1vZHVsZXNJbml0aWFsaXphdGlv",
            "bhCmIBIsCidQcm9ncmVzc0V2ZW50Q29kZURpc2tldHRlSW5pdGlhbGl6YXRp",
            "b24QpyASIwoeUHJvZ3Jlc3NFdmVudENvZGVQYXNzd29yZFNldHVwEKggEh0K",
            "GFByb2dyZXNzRXZlbnRDb2RlSGRTZXR1cBCpIBIjCh5Qcm9ncmVzc0V2ZW50",
            "Q29kZUhkRGlhZ25vc3RpY3MQqiASJgohUHJvZ3Jlc3NFdmVudENvZGVQYW5l",
            "bERpYWdub3N0aWNzEKsgEhwKF1Byb2dyZXNzRXZlbnRDb2RlU21iaW9zEKwg",
            "EiMKHlByb2dyZXNzRXZlbnRDb2RlUG5wT3B0aW9uUm9tcxCtIBIhChxQcm9n",
            "cmVzc0V2ZW50Q29kZUVuYWJsaW5nTm1pEK4gEh0KGFByb2dyZXNzRXZlbnRD",
            "b2RlTG93UG9zdBCvIBIhChxQcm9ncmVzc0V2ZW50Q29kZUJhdHRlcnlUZXN0",
            "ELAgEh8KGlByb2dyZXNzRXZlbnRDb2RlU21pVXBkYXRlELEgEh4KGVByb2dy",
            "ZXNzRXZlbnRDb2RlVXNiUmVzZXQQsiASIwoeUHJvZ3Jlc3NFdmVudENvZGVI",
            "YXJkd2FyZUVycm9yELMgEiIKHVByb2dyZXNzRXZlbnRDb2RlRGlzYWJsaW5n",
            "VXNiELQgEiUKIFByb2dyZXNzRXZlbnRDb2RlQmlvc0ZsYXNoVXBkYXRlELUg",
            "KvICChBUaGVybWFsRXZlbnRDb2RlEhwKGFRoZXJtYWxFdmVudENvZGVSZXNl",
            "cnZlZBAAEh8KG1RoZXJtYWxFdmVudENvZGVGYW4xU3RvcHBlZBABEi8KK1Ro",
            "ZXJtYWxFdmVudENvZGVDcml0aWNhbFRlbXBlcmF0dXJlU2h1dGRvd24QAhIf",
            "ChtUaGVybWFsRXZlbnRDb2RlRmFuMlN0b3BwZWQQBBIqCiZUaGVybWFsRXZl",
            "bnRDb2RlU3lzdGVtQm9hcmRUaGVybWFsVHJpcBAIEiwKKFRoZXJtYWxFdmVu",
            "dENvZGVPcGVuQ2lyY3VpdFRvUmVtb3RlRGlvZGUQEBImCiJUaGVybWFsRXZl",
            "bnRDb2RlVGhlcm1hbFNlbnNvclN0dWNrECASJgoiVGhlcm1hbEV2ZW50Q29k",
            "ZUNhbm5vdEFjY2Vzc1NlbnNvchBAEiMKHlRoZXJtYWxFdmVudENvZGVDcHVU",
            "aGVybWFsVHJpcBCAASreAwoQQmlvc0xlZEV2ZW50Q29kZRIcChhCaW9zTGVk",
            "RXZlbnRDb2RlUmVzZXJ2ZWQQABIaChZCaW9zTGVkRXZlbnRDb2RlTWVtb3J5",
            "EAMSGQoVQmlvc0xlZEV2ZW50Q29kZU1vZGVtEAQSGwoXQmlvc0xlZEV2ZW50",
            "Q29kZVN0b3JhZ2UQBhIXChNCaW9zTGVkRXZlbnRDb2RlVXNiEAcSHgoaQmlv",
            "c0xlZEV2ZW50Q29kZU9wdGlvblJvbXMQDBIfChtCaW9zTGVkRXZlbnRDb2Rl",
            "TW90aGVyYm9hcmQQDRIZChVCaW9zTGVkRXZlbnRDb2RlVmlkZW8QDhIXChNC",
            "aW9zTGVkRXZlbnRDb2RlU21pEA8SHAoYQmlvc0xlZEV2ZW50Q29kZUxjZFBh",
            "bmVsEBASFwoTQmlvc0xlZEV2ZW50Q29kZUNwdRAREhkKFUJpb3NMZWRFdmVu",
            "dENvZGVBdWRpbxASEhcKE0Jpb3NMZWRFdmVudENvZGVOaWMQFBIcChhCaW9z",
            "TGVkRXZlbnRDb2RlTm9NZW1vcnkQFhIdChlCaW9zTGVkRXZlbnRDb2RlTWVt",
            "b3J5U3BkEBcSIgoeQmlvc0xlZEV2ZW50Q29kZVN1Y2Nlc3NmdWxCb290EBpi",
            "BnByb3RvMw=="));
      // FromGeneratedCode parses the bytes and resolves cross-file references against the two
      // dependency descriptors. That dependency array has to line up with the imports recorded in
      // the bytes, or the build fails. The first type array binds the four enums in schema order,
      // and the null after it means the file has no extensions. Each message entry pairs a CLR
      // type with its parser and lists property names in field order, so BiosLogAttributes maps
      // its four fields to Description, Timestamp, Buffer and Name. The four trailing nulls mean
      // the message has no oneofs, nested enums, extensions or nested messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Torritix.TechHub.Datatypes.PowerEventCode), typeof(global::Torritix.TechHub.Datatypes.ProgressEventCode), typeof(global::Torritix.TechHub.Datatypes.ThermalEventCode), typeof(global::Torritix.TechHub.Datatypes.BiosLedEventCode), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosLogAttributes), global::Torritix.TechHub.Datatypes.BiosLogAttributes.Parser, new[]{ "Description", "Timestamp", "Buffer", "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.PowerBiosLog), global::Torritix.TechHub.Datatypes.PowerBiosLog.Parser, new[]{ "Attributes", "EventCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.ProgressBiosLog), global::Torritix.TechHub.Datatypes.ProgressBiosLog.Parser, new[]{ "Attributes", "EventCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.ThermalBiosLog), global::Torritix.TechHub.Datatypes.ThermalBiosLog.Parser, new[]{ "Attributes", "EventCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BiosLedBiosLog), global::Torritix.TechHub.Datatypes.BiosLedBiosLog.Parser, new[]{ "Attributes", "EventCode" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
