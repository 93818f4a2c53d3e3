#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using pbwkt = global::Google.Protobuf.WellKnownTypes;
namespace Torritix.TechHub.Datatypes {
  #region Reflection
  /// <summary>Holder for reflection information generated from EventLog.proto</summary>
  public static partial class EventLogReflection {

    #region Descriptor
    /// <summary>File descriptor for EventLog.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // No lazy check or lock is needed here, because C# runs the static constructor before the
      // first access to any static member of this class, so descriptor is already assigned when
      // this returns. If that constructor threw, this access throws TypeInitializationException
      // instead. Every later access in the same app domain throws it too, since the runtime does
      // not rerun a failed type initializer.
      get { return descriptor; }
    }
    /// <summary>
    /// Holds the single descriptor instance handed out by Descriptor. Nothing in this class assigns
    /// it outside the static constructor, so after type initialization it can be treated as fixed.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, on first use of the class, and the runtime makes any concurrent first use wait
    /// until it finishes. The order of work matters. The bytes are decoded first. Building the
    /// descriptor then reads WrappersReflection.Descriptor and TimestampReflection.Descriptor,
    /// which forces those classes to initialize before this file's descriptor exists. It also reads
    /// each message's static Parser property, which triggers that message type's own static
    /// initialization.
    /// </summary>
    static EventLogReflection() {
      // The serialized descriptor is split into fixed-width chunks only for source layout.
      // string.Concat rejoins them into one base64 text before decoding, so chunk boundaries carry
      // no meaning. A malformed chunk makes Convert.FromBase64String throw FormatException, which
      // callers see as a TypeInitializationException from Descriptor. Any change to these bytes
      // has to stay consistent with the type table passed below, because the library pairs the two
      // by position rather than by name lookup.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg5FdmVudExvZy5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0eXBlcxoeZ29v",
            "Z2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvGh9nb29nbGUvcHJvdG9idWYv",
            "dGltZXN0YW1wLnByb3RvIqENChVBcHBsaWNhdGlvbkNyYXNoRXZlbnQSLQoJ",
            "RXZlbnRUaW1lGAEgASgLMhouZ29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBI8",
            "CghTZXZlcml0eRgCIAEoDjIqLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRXZl",
            "bnRTZXZlcml0eUxldmVsEjUKEE9yaWdpbmFsUmVjb3JkSWQYAyABKAsyGy5n",
            "b29nbGUucHJvdG9idWYuSW50NjRWYWx1ZRIqCgROYW1lGAQgASgLMhwuZ29v",
            "Z2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjAKCkFwcFZlcnNpb24YBSABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMAoMQXBwVGltZVN0YW1w",
            "GAYgASgLMhouZ29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBIwCgpNb2R1bGVO",
            "YW1lGAcgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjMKDU1v",
            "ZHVsZVZlcnNpb24YCCABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSMwoPTW9kdWxlVGltZVN0YW1wGAkgASgLMhouZ29vZ2xlLnByb3RvYnVm",
            "LlRpbWVzdGFtcBIzCg1FeGNlcHRpb25Db2RlGAogASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLlVJbnQzMlZhbHVlEjUKD0V4Y2VwdGlvblN0cmluZxgLIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIxCgtGYXVsdE9mZnNldBgM",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIvCglQcm9jZXNz",
            "SWQYDSABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSOQoTRmF1",
            "bHRpbmdQcm9jZXNzTmFtZRgOIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJp",
            "bmdWYWx1ZRI8ChZGYXVsdGluZ1Byb2Nlc3NWZXJzaW9uGA8gASgLMhwuZ29v",
            "Z2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEkAKGkZhdWx0aW5nUHJvY2Vzc0Rl",
            "c2NyaXB0aW9uGBAgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVl",
            "EkAKGkZhdWx0aW5nUHJvY2Vzc1Byb2R1Y3ROYW1lGBEgASgLMhwuZ29vZ2xl",
            "LnByb3RvYnVmLlN0cmluZ1ZhbHVlEkMKHUZhdWx0aW5nUHJvY2Vzc1Byb2R1",
            "Y3RWZXJzaW9uGBIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVl",
            "EjgKEkZhdWx0aW5nTW9kdWxlTmFtZRgTIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5TdHJpbmdWYWx1ZRI7ChVGYXVsdGluZ01vZHVsZVZlcnNpb24YFCABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSPwoZRmF1bHRpbmdNb2R1",
            "bGVEZXNjcmlwdGlvbhgVIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
            "YWx1ZRI/ChlGYXVsdGluZ01vZHVsZVByb2R1Y3ROYW1lGBYgASgLMhwuZ29v",
            "Z2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEkIKHEZhdWx0aW5nTW9kdWxlUHJv",
            "ZHVjdFZlcnNpb24YFyABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSMAoKQmFzZTY0SWNvbhgYIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJp",
            "bmdWYWx1ZRIuCghSZXBvcnRJZBgZIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5T",
            "dHJpbmdWYWx1ZRIxCgtQYWNrYWdlTmFtZRgaIAEoCzIcLmdvb2dsZS5wcm90",
            "b2J1Zi5TdHJpbmdWYWx1ZRIyCgxQYWNrYWdlQXBwSWQYGyABKAsyHC5nb29n",
            "bGUucHJvdG9idWYuU3RyaW5nVmFsdWUSNwoSRXZlbnRUaW1lQmlhc0luTWlu",
            "GBwgASgLMhsuZ29vZ2xlLnByb3RvYnVmLkludDMyVmFsdWUSNQoRQXBwU3Rh",
            "cnRUaW1lU3RhbXAYHSABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1w",
            "EjAKCk9jY3VycmVuY2UYHiABKAsyHC5nb29nbGUucHJvdG9idWYuVUludDMy",
            "VmFsdWUiywcKFEFwcGxpY2F0aW9uSGFuZ0V2ZW50Ei0KCUV2ZW50VGltZRgB",
            "IAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASPAoIU2V2ZXJpdHkY",
            "AiABKA4yKi5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkV2ZW50U2V2ZXJpdHlM",
            "ZXZlbBI1ChBPcmlnaW5hbFJlY29yZElkGAMgASgLMhsuZ29vZ2xlLnByb3Rv",
            "YnVmLkludDY0VmFsdWUSKgoETmFtZRgEIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5TdHJpbmdWYWx1ZRIwCgpBcHBWZXJzaW9uGAUgASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLlN0cmluZ1ZhbHVlEi8KCVByb2Nlc3NJZBgGIAEoCzIcLmdvb2ds",
            "ZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRItCglTdGFydFRpbWUYByABKAsyGi5n",
            "b29nbGUucHJvdG9idWYuVGltZXN0YW1wEjUKD1Rlcm1pbmF0aW9uVGltZRgI",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRI1Cg9BcHBsaWNh",
            "dGlvblBhdGgYCSABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUS",
            "LgoIUmVwb3J0SWQYCiABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSOQoTRmF1bHRpbmdQYWNrYWdlTmFtZRgLIAEoCzIcLmdvb2dsZS5wcm90",
            "b2J1Zi5TdHJpbmdWYWx1ZRI/ChlGYXVsdGluZ1BhY2thZ2VSZWxhdGl2ZUlk",
            "GAwgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjwKFkZhdWx0",
            "aW5nUHJvY2Vzc1ZlcnNpb24YDSABKAsyHC5nb29nbGUucHJvdG9idWYuU3Ry",
            "aW5nVmFsdWUSQAoaRmF1bHRpbmdQcm9jZXNzRGVzY3JpcHRpb24YDiABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSQAoaRmF1bHRpbmdQcm9j",
            "ZXNzUHJvZHVjdE5hbWUYDyABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5n",
            "VmFsdWUSQwodRmF1bHRpbmdQcm9jZXNzUHJvZHVjdFZlcnNpb24YECABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMAoKT2NjdXJyZW5jZRgR",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZSLcBQoaRGlhZ25v",
            "c3RpY1BlcmZvcm1hbmNlRXZlbnQSLQoJRXZlbnRUaW1lGAEgASgLMhouZ29v",
            "Z2xlLnByb3RvYnVmLlRpbWVzdGFtcBI8CghTZXZlcml0eRgCIAEoDjIqLkRl",
            "bGwuVGVjaEh1Yi5EYXRhdHlwZXMuRXZlbnRTZXZlcml0eUxldmVsEjUKEE9y",
            "aWdpbmFsUmVjb3JkSWQYAyABKAsyGy5nb29nbGUucHJvdG9idWYuSW50NjRW",
            "YWx1ZRIsCgdFdmVudElEGAQgASgLMhsuZ29vZ2xlLnByb3RvYnVmLkludDMy",
            "VmFsdWUSNgoQRXZlbnREZXNjcmlwdGlvbhgFIAEoCzIcLmdvb2dsZS5wcm90",
            "b2J1Zi5TdHJpbmdWYWx1ZRItCglTdGFydFRpbWUYBiABKAsyGi5nb29nbGUu",
            "cHJvdG9idWYuVGltZXN0YW1wEjUKD0RpYWdub3N0aWNzTmFtZRgHIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRI9ChdEaWFnbm9zdGljc0Zy",
            "aWVuZGx5TmFtZRgIIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1",
            "ZRI4ChJEaWFnbm9zdGljc1ZlcnNpb24YCSABKAsyHC5nb29nbGUucHJvdG9i",
            "dWYuU3RyaW5nVmFsdWUSMwoNVG90YWxUaW1lSW5NcxgKIAEoCzIcLmdvb2ds",
            "ZS5wcm90b2J1Zi5VSW50NjRWYWx1ZRIyCgxEdXJhdGlvbkluTXMYCyABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuVUludDY0VmFsdWUSMQoNSXNEZWdyYWRhdGlv",
            "bhgMIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSOQoTRGVncmFk",
            "YXRpb25UaW1lSW5NcxgNIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50NjRW",
            "YWx1ZSKdCwoXVW5leHBlY3RlZFNodXRkb3duRXZlbnQSLQoJRXZlbnRUaW1l",
            "GAEgASgLMhouZ29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBI8CghTZXZlcml0",
            "eRgCIAEoDjIqLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRXZlbnRTZXZlcml0",
            "eUxldmVsEjUKEE9yaWdpbmFsUmVjb3JkSWQYAyABKAsyGy5nb29nbGUucHJv",
            "dG9idWYuSW50NjRWYWx1ZRIyCgxCdWdjaGVja0NvZGUYBCABKAsyHC5nb29n",
            "bGUucHJvdG9idWYuVUludDMyVmFsdWUSOAoSQnVnY2hlY2tDb2RlU3RyaW5n",
            "GAUgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjgKEkJ1Z2No",
            "ZWNrUGFyYW1ldGVyMRgGIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
            "YWx1ZRI4ChJCdWdjaGVja1BhcmFtZXRlcjIYByABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuU3RyaW5nVmFsdWUSOAoSQnVnY2hlY2tQYXJhbWV0ZXIzGAggASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjgKEkJ1Z2NoZWNrUGFy",
            "YW1ldGVyNBgJIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRI1",
            "Cg9TbGVlcEluUHJvZ3Jlc3MYCiABKAsyHC5nb29nbGUucHJvdG9idWYuVUlu",
            "dDMyVmFsdWUSOAoUUG93ZXJCdXR0b25UaW1lc3RhbXAYCyABKAsyGi5nb29n",
            "bGUucHJvdG9idWYuVGltZXN0YW1wEjMKDUJvb3RBcHBTdGF0dXMYDCABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSMAoKQ2hlY2twb2ludBgN",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRI+ChpDb25uZWN0",
            "ZWRTdGFuZGJ5SW5Qcm9ncmVzcxgOIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5C",
            "b29sVmFsdWUSQAoaU3lzdGVtU2xlZXBUcmFuc2l0aW9uc1RvT24YDyABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUSPwoZQ3NFbnRyeVNjZW5h",
            "cmlvSW5zdGFuY2VJZBgQIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJW",
            "YWx1ZRI3ChNCdWdDaGVja0luZm9Gcm9tRWZpGBEgASgLMhouZ29vZ2xlLnBy",
            "b3RvYnVmLkJvb2xWYWx1ZRI2ChBDaGVja3BvaW50U3RhdHVzGBIgASgLMhwu",
            "Z29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEjcKEkV2ZW50VGltZUJpYXNJ",
            "bk1pbhgTIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQzMlZhbHVlEjkKE0Jv",
            "b3RBcHBTdGF0dXNTdHJpbmcYFCABKAsyHC5nb29nbGUucHJvdG9idWYuU3Ry",
            "aW5nVmFsdWUSXAoWVW5leHBlY3RlZFNodXRkb3duVHlwZRgVIAEoDjI8LkRl",
            "bGwuVGVjaEh1Yi5EYXRhdHlwZXMuVW5leHBlY3RlZFNodXRkb3duRXZlbnQu",
            "U2h1dGRvd25UeXBlEioKBE5hbWUYFiABKAsyHC5nb29nbGUucHJvdG9idWYu",
            "U3RyaW5nVmFsdWUSMQoLRGVzY3JpcHRpb24YFyABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuU3RyaW5nVmFsdWUiSwoMU2h1dGRvd25UeXBlEgsKB1Vua25vd24Q",
            "ABIMCghCdWdjaGVjaxABEg0KCUhhcmRSZXNldBACEhEKDVJhbmRvbVJlc3Rh",
            "cnQQAyKbAgoQV2lGaUNvbm5lY3RFdmVudBItCglFdmVudFRpbWUYASABKAsy",
            "Gi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1wEjwKCFNldmVyaXR5GAIgASgO",
            "MiouRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5FdmVudFNldmVyaXR5TGV2ZWwS",
            "NQoQT3JpZ2luYWxSZWNvcmRJZBgDIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5J",
            "bnQ2NFZhbHVlEioKBFNzaWQYBCABKAsyHC5nb29nbGUucHJvdG9idWYuU3Ry",
            "aW5nVmFsdWUSNwoSRXZlbnRUaW1lQmlhc0luTWluGAUgASgLMhsuZ29vZ2xl",
            "LnByb3RvYnVmLkludDMyVmFsdWUizQIKFVdpcmVsZXNzU2VjdXJpdHlFdmVu",
            "dBItCglFdmVudFRpbWUYASABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0",
            "YW1wEjwKCFNldmVyaXR5GAIgASgOMiouRGVsbC5UZWNoSHViLkRhdGF0eXBl",
            "cy5FdmVudFNldmVyaXR5TGV2ZWwSNQoQT3JpZ2luYWxSZWNvcmRJZBgDIAEo",
            "CzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQ2NFZhbHVlEioKBFNzaWQYBCABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSKwoFQnNzaWQYBSABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSNwoSRXZlbnRUaW1lQmlh",
            "c0luTWluGAYgASgLMhsuZ29vZ2xlLnByb3RvYnVmLkludDMyVmFsdWUirwkK",
            "CUJzb2RFdmVudBIwCgxCdWdDaGVja1RpbWUYASABKAsyGi5nb29nbGUucHJv",
            "dG9idWYuVGltZXN0YW1wEjwKCFNldmVyaXR5GAIgASgOMiouRGVsbC5UZWNo",
            "SHViLkRhdGF0eXBlcy5FdmVudFNldmVyaXR5TGV2ZWwSNQoQT3JpZ2luYWxS",
            "ZWNvcmRJZBgDIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQ2NFZhbHVlEjIK",
            "DEJ1Z0NoZWNrQ29kZRgEIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJW",
            "YWx1ZRI5ChNCdWdDaGVja0Rlc2NyaXB0aW9uGAUgASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLlN0cmluZ1ZhbHVlEjQKDkJ1Z0NoZWNrUGFyYW0xGAYgASgLMhwu",
            "Z29vZ2xlLnByb3RvYnVmLlVJbnQ2NFZhbHVlEjQKDkJ1Z0NoZWNrUGFyYW0y",
            "GAcgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQ2NFZhbHVlEjQKDkJ1Z0No",
            "ZWNrUGFyYW0zGAggASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQ2NFZhbHVl",
            "EjQKDkJ1Z0NoZWNrUGFyYW00GAkgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJ",
            "bnQ2NFZhbHVlEhUKDUJ1Z0NoZWNrU3RhY2sYCiADKAkSQgocQnVnQ2hlY2tU",
            "b3BEcml2ZXJTZXJ2aWNlTmFtZRgLIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5T",
            "dHJpbmdWYWx1ZRJDCh1CdWdDaGVja1RvcERyaXZlckZyaWVuZGx5TmFtZRgM",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRI+ChhCdWdDaGVj",
            "a1RvcERyaXZlclZlcnNpb24YDSABKAsyHC5nb29nbGUucHJvdG9idWYuU3Ry",
            "aW5nVmFsdWUSQAoaQnVnQ2hlY2tUb3BEcml2ZXJJbWFnZVBhdGgYDiABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSNgoQQnVnQ2hlY2tSZXBv",
            "cnRJRBgPIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIyCgxE",
            "dW1wRmlsZVBhdGgYECABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSPwoZQnVnQ2hlY2tUb3BEcml2ZXJDaGVja3N1bRgRIAEoCzIcLmdvb2ds",
            "ZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRI0Cg5CdWdDaGVja1N0cmluZxgSIAEo",
            "CzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRI1CgtGYXVsdEJ1Y2tl",
            "dBgTIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZUICGAESNgoM",
            "SGFzaGVkQnVja2V0GBQgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1Zh",
            "bHVlQgIYARJAChpLZXJuZWxNb2RlQ3Jhc2hEdW1wU2V0dGluZxgVIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZSLiCgoMV0VSQnNvZEV2ZW50",
            "Ei0KCUV2ZW50VGltZRgBIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3Rh",
            "bXASPAoIU2V2ZXJpdHkYAiABKA4yKi5EZWxsLlRlY2hIdWIuRGF0YXR5cGVz",
            "LkV2ZW50U2V2ZXJpdHlMZXZlbBI1ChBPcmlnaW5hbFJlY29yZElkGAMgASgL",
            "MhsuZ29vZ2xlLnByb3RvYnVmLkludDY0VmFsdWUSMQoLRmF1bHRCdWNrZXQY",
            "BCABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMAoKQnVja2V0",
            "VHlwZRgFIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIvCglF",
            "dmVudE5hbWUYBiABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUS",
            "LgoIUmVzcG9uc2UYByABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSKwoFQ2FiSWQYCCABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSMgoMQnVnQ2hlY2tDb2RlGAkgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0",
            "cmluZ1ZhbHVlEjQKDkJ1Z0NoZWNrUGFyYW0xGAogASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLlN0cmluZ1ZhbHVlEjQKDkJ1Z0NoZWNrUGFyYW0yGAsgASgLMhwu",
            "Z29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjQKDkJ1Z0NoZWNrUGFyYW0z",
            "GAwgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjQKDkJ1Z0No",
            "ZWNrUGFyYW00GA0gASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVl",
            "Ei8KCU9TVmVyc2lvbhgOIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
            "YWx1ZRIxCgtTZXJ2aWNlUGFjaxgPIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5T",
            "dHJpbmdWYWx1ZRItCgdQcm9kdWN0GBAgASgLMhwuZ29vZ2xlLnByb3RvYnVm",
            "LlN0cmluZ1ZhbHVlEigKAlA5GBEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0",
            "cmluZ1ZhbHVlEikKA1AxMBgSIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJp",
            "bmdWYWx1ZRIVCg1BdHRhY2hlZEZpbGVzGBMgAygJEjsKFUF0dGFjaGVkRmls",
            "ZXNMb2NhdGlvbhgUIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1",
            "ZRI0Cg5BbmFseXNpc1N5bWJvbBgVIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5T",
            "dHJpbmdWYWx1ZRI7ChVSZWNoZWNraW5nRm9yU29sdXRpb24YFiABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSLgoIUmVwb3J0SWQYFyABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMgoMUmVwb3J0U3RhdHVz",
            "GBggASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjIKDEhhc2hl",
            "ZEJ1Y2tldBgZIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIt",
            "CgdDYWJHdWlkGBogASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVl",
            "EjkKE0J1Z0NoZWNrRGVzY3JpcHRpb24YGyABKAsyHC5nb29nbGUucHJvdG9i",
            "dWYuU3RyaW5nVmFsdWUingEKCk9zQm9vdEluZm8SMQoNTGFzdFN0YXJ0VGlt",
            "ZRgBIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASKgoETmFtZRgC",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIxCgtEZXNjcmlw",
            "dGlvbhgDIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZSLhAQoV",
            "T3NSZXN0YXJ0U2h1dGRvd25JbmZvEjMKD0xhc3RSZXN0YXJ0VGltZRgBIAEo",
            "CzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASNAoQTGFzdFNodXRkb3du",
            "VGltZRgCIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASKgoETmFt",
            "ZRgDIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIxCgtEZXNj",
            "cmlwdGlvbhgEIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZSKc",
            "BQoNQnNvZEV2ZW50TGlzdBItCglFdmVudFRpbWUYASABKAsyGi5nb29nbGUu",
            "cHJvdG9idWYuVGltZXN0YW1wEjwKCFNldmVyaXR5GAIgASgOMiouRGVsbC5U",
            "ZWNoSHViLkRhdGF0eXBlcy5FdmVudFNldmVyaXR5TGV2ZWwSNQoQT3JpZ2lu",
            "YWxSZWNvcmRJZBgDIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQ2NFZhbHVl",
            "EjIKDEJ1Z0NoZWNrQ29kZRgEIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50",
            "MzJWYWx1ZRI5ChNCdWdDaGVja0Rlc2NyaXB0aW9uGAUgASgLMhwuZ29vZ2xl",
            "LnByb3RvYnVmLlN0cmluZ1ZhbHVlEjQKDkJ1Z0NoZWNrUGFyYW0xGAYgASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQ2NFZhbHVlEjQKDkJ1Z0NoZWNrUGFy",
            "YW0yGAcgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQ2NFZhbHVlEjQKDkJ1",
            "Z0NoZWNrUGFyYW0zGAggASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQ2NFZh",
            "bHVlEjQKDkJ1Z0NoZWNrUGFyYW00GAkgASgLMhwuZ29vZ2xlLnByb3RvYnVm",
            "LlVJbnQ2NFZhbHVlEjYKEEJ1Z0NoZWNrUmVwb3J0SUQYDyABKAsyHC5nb29n",
            "bGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMgoMRHVtcEZpbGVQYXRoGBAgASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjQKDkJ1Z0NoZWNrU3Ry",
            "aW5nGBIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlKmkKEkV2",
            "ZW50U2V2ZXJpdHlMZXZlbBINCglMb2dBbHdheXMQABIMCghDcml0aWNhbBAB",
            "EgkKBUVycm9yEAISCwoHV2FybmluZxADEhEKDUluZm9ybWF0aW9uYWwQBBIL",
            "CgdWZXJib3NlEAViBnByb3RvMw=="));
      // Parses the bytes and checks them against the dependency array, which must match the
      // imports recorded there, in order, or the library throws. It then attaches CLR metadata.
      // The root type info lists the file-level enum, no extensions, then one entry per top-level
      // message, matched to the descriptor's messages by index. Each entry's string array pairs
      // index by index with that message's fields to name the C# property reflection uses, so
      // BsodEvent's first field binds to BugCheckTime, not EventTime. The null slots mean no
      // oneofs, nested messages or extensions, and only UnexpectedShutdownEvent supplies a nested
      // enum, ShutdownType.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Torritix.TechHub.Datatypes.EventSeverityLevel), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.ApplicationCrashEvent), global::Torritix.TechHub.Datatypes.ApplicationCrashEvent.Parser, new[]{ "EventTime", "Severity", "OriginalRecordId", "Name", "AppVersion", "AppTimeStamp", "ModuleName", "ModuleVersion", "ModuleTimeStamp", "ExceptionCode", "ExceptionString", "FaultOffset", "ProcessId", "FaultingProcessName", "FaultingProcessVersion", "FaultingProcessDescription", "FaultingProcessProductName", "FaultingProcessProductVersion", "FaultingModuleName", "FaultingModuleVersion", "FaultingModuleDescription", "FaultingModuleProductName", "FaultingModuleProductVersion", "Base64Icon", "ReportId", "PackageName", "PackageAppId", "EventTimeBiasInMin", "AppStartTimeStamp", "Occurrence" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.ApplicationHangEvent), global::Torritix.TechHub.Datatypes.ApplicationHangEvent.Parser, new[]{ "EventTime", "Severity", "OriginalRecordId", "Name", "AppVersion", "ProcessId", "StartTime", "TerminationTime", "ApplicationPath", "ReportId", "FaultingPackageName", "FaultingPackageRelativeId", "FaultingProcessVersion", "FaultingProcessDescription", "FaultingProcessProductName", "FaultingProcessProductVersion", "Occurrence" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.DiagnosticPerformanceEvent), global::Torritix.TechHub.Datatypes.DiagnosticPerformanceEvent.Parser, new[]{ "EventTime", "Severity", "OriginalRecordId", "EventID", "EventDescription", "StartTime", "DiagnosticsName", "DiagnosticsFriendlyName", "DiagnosticsVersion", "TotalTimeInMs", "DurationInMs", "IsDegradation", "DegradationTimeInMs" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.UnexpectedShutdownEvent), global::Torritix.TechHub.Datatypes.UnexpectedShutdownEvent.Parser, new[]{ "EventTime", "Severity", "OriginalRecordId", "BugcheckCode", "BugcheckCodeString", "BugcheckParameter1", "BugcheckParameter2", "BugcheckParameter3", "BugcheckParameter4", "SleepInProgress", "PowerButtonTimestamp", "BootAppStatus", "Checkpoint", "ConnectedStandbyInProgress", "SystemSleepTransitionsToOn", "CsEntryScenarioInstanceId", "BugCheckInfoFromEfi", "CheckpointStatus", "EventTimeBiasInMin", "BootAppStatusString", "UnexpectedShutdownType", "Name", "Description" }, null, new[]{ typeof(global::Torritix.TechHub.Datatypes.UnexpectedShutdownEvent.Types.ShutdownType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.WiFiConnectEvent), global::Torritix.TechHub.Datatypes.WiFiConnectEvent.Parser, new[]{ "EventTime", "Severity", "OriginalRecordId", "Ssid", "EventTimeBiasInMin" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.WirelessSecurityEvent), global::Torritix.TechHub.Datatypes.WirelessSecurityEvent.Parser, new[]{ "EventTime", "Severity", "OriginalRecordId", "Ssid", "Bssid", "EventTimeBiasInMin" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BsodEvent), global::Torritix.TechHub.Datatypes.BsodEvent.Parser, new[]{ "BugCheckTime", "Severity", "OriginalRecordId", "BugCheckCode", "BugCheckDescription", "BugCheckParam1", "BugCheckParam2", "BugCheckParam3", "BugCheckParam4", "BugCheckStack", "BugCheckTopDriverServiceName", "BugCheckTopDriverFriendlyName", "BugCheckTopDriverVersion", "BugCheckTopDriverImagePath", "BugCheckReportID", "DumpFilePath", "BugCheckTopDriverChecksum", "BugCheckString", "FaultBucket", "HashedBucket", "KernelModeCrashDumpSetting" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.WERBsodEvent), global::Torritix.TechHub.Datatypes.WERBsodEvent.Parser, new[]{ "EventTime", "Severity", "OriginalRecordId", "FaultBucket", "BucketType", "EventName", "Response", "CabId", "BugCheckCode", "BugCheckParam1", "BugCheckParam2", "BugCheckParam3", "BugCheckParam4", "OSVersion", "ServicePack", "Product", "P9", "P10", "AttachedFiles", "AttachedFilesLocation", "AnalysisSymbol", "RecheckingForSolution", "ReportId", "ReportStatus", "HashedBucket", "CabGuid", "BugCheckDescription" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.OsBootInfo), global::Torritix.TechHub.Datatypes.OsBootInfo.Parser, new[]{ "LastStartTime", "Name", "Description" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.OsRestartShutdownInfo), global::Torritix.TechHub.Datatypes.OsRestartShutdownInfo.Parser, new[]{ "LastRestartTime", "LastShutdownTime", "Name", "Description" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.BsodEventList), global::Torritix.TechHub.Datatypes.BsodEventList.Parser, new[]{ "EventTime", "Severity", "OriginalRecordId", "BugCheckCode", "BugCheckDescription", "BugCheckParam1", "BugCheckParam2", "BugCheckParam3", "BugCheckParam4", "BugCheckReportID", "DumpFilePath", "BugCheckString" }, null, null, null, null)
          }));
    }
    #endregion
  }
  #endregion

}

#endregion Designer generated code
