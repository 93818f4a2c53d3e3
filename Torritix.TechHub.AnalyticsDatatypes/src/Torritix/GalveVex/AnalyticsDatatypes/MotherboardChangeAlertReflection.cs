/*
 * Builds the protobuf file descriptor for the MotherboardChangeAlert message once and exposes it
 * through Descriptor. The static constructor decodes the embedded serialized descriptor, links it
 * to the wrappers descriptor it depends on, and maps the message to its CLR type, parser and
 * property names.
 */
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Designer generated code
namespace Torritix.TechHub.AnalyticsDatatypes {

  public static class MotherboardChangeAlertReflection {

    #region Descriptor
    /// <summary>
    /// The static constructor finishes before this getter first runs, so callers never see the
    /// field unset.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// If decoding or building fails here, the runtime throws a type initialization error, and
    /// every later use of the class fails too.
    /// </summary>
    static MotherboardChangeAlertReflection() {
      // The two property names are matched to the message's fields by position, so their order
      // must follow the descriptor's field order.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(
          global::System.Convert.FromBase64String(
              string.Concat(
            "ChxNb3RoZXJib2FyZENoYW5nZUFsZXJ0LnByb3RvEh9EZWxsLlRlY2hIdWIu",
            "QW5hbHl0aWNzRGF0YXR5cGVzGh5nb29nbGUvcHJvdG9idWYvd3JhcHBlcnMu",
            "cHJvdG8ikwEKFk1vdGhlcmJvYXJkQ2hhbmdlQWxlcnQSPAoWUHJldmlvdXNC",
            "YXNlYm9hcmRFUFBJRBgBIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
            "YWx1ZRI7ChVDdXJyZW50QmFzZWJvYXJkRVBQSUQYAiABKAsyHC5nb29nbGUu",
            "cHJvdG9idWYuU3RyaW5nVmFsdWViBnByb3RvMw==")),
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.MotherboardChangeAlert), global::Torritix.TechHub.AnalyticsDatatypes.MotherboardChangeAlert.Parser, new[]{ "PreviousBaseboardEPPID", "CurrentBaseboardEPPID" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
