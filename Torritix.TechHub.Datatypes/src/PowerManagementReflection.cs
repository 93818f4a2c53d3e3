/*
 * Builds the protobuf file descriptor for the power management message and enum types and exposes
 * it so the protobuf runtime can reflect over them. A static constructor decodes an embedded
 * base64 descriptor, links it to the wrappers, timestamp and power status descriptors it depends
 * on, and maps each described type to its CLR type, parser and property names. The descriptor is
 * built once, on first use of the class, and then read through the Descriptor property.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from PowerManagement.proto</summary>
  public static class PowerManagementReflection {

    #region Descriptor
    /// <summary>
    /// Set only by the static constructor, which the runtime runs before any caller can read the
    /// Descriptor property, so readers never see it unset.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// Returns the single shared descriptor instance; every read gets the same object rather than a
    /// new one.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Runs at most once per application domain, before the first member access. If decoding or
    /// linking throws, the runtime raises a TypeInitializationException, and every later use of
    /// this class fails the same way.
    /// </summary>
    static PowerManagementReflection() {
      // FromGeneratedCode parses the decoded bytes and resolves imports against the three
      // dependency descriptors, whose static initialization runs first because they are read here
      // as arguments. The type info binds one enum and six message types to the descriptor's
      // entries by position, so these arrays and each list of property names must keep the
      // descriptor's declaration and field order. The null arguments mean no file-level extensions
      // and, for each message, no oneofs, nested enums, extensions or nested types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(
          global::System.Convert.FromBase64String(
            string.Concat(
            "ChVQb3dlck1hbmFnZW1lbnQucHJvdG8SFkRlbGwuVGVjaEh1Yi5EYXRhdHlw",
            "ZXMaHmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90bxofZ29vZ2xlL3By",
            "b3RvYnVmL3RpbWVzdGFtcC5wcm90bxoRUG93ZXJTdGF0dXMucHJvdG8i0QEK",
            "EVBvd2VyRGVsaXZlcnlNb2RlEkAKGlR1cm5PZmZEaXNwbGF5QWZ0ZXJTZWNv",
            "bmRzGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQzMlZhbHVlEjcKEVNs",
            "ZWVwQWZ0ZXJTZWNvbmRzGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQz",
            "MlZhbHVlEkEKG0Rpc3BsYXlCcmlnaHRuZXNzUGVyY2VudGFnZRgDIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZSKLAgoJUG93ZXJQbGFuEioK",
            "BE5hbWUYASABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSKgoG",
            "QWN0aXZlGAIgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRI5CgZB",
            "Q01vZGUYAyABKAsyKS5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLlBvd2VyRGVs",
            "aXZlcnlNb2RlEjkKBkRDTW9kZRgEIAEoCzIpLkRlbGwuVGVjaEh1Yi5EYXRh",
            "dHlwZXMuUG93ZXJEZWxpdmVyeU1vZGUSMAoKQ2FwYWJpbGl0eRgFIAMoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZSJBCgtQb3dlclNvdXJjZRIy",
            "CgVTdGF0ZRgBIAEoDjIjLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuUG93ZXJT",
            "dGF0dXMigQEKFlBvd2VyU291cmNlQ2hhbmdlRXZlbnQSOAoLU3RhdGVDaGFu",
            "Z2UYASABKA4yIy5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLlBvd2VyU3RhdHVz",
            "Ei0KCVRpbWVzdGFtcBgCIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3Rh",
            "bXAigQEKElN1c3BlbmRSZXN1bWVFdmVudBI8CgRUeXBlGAEgASgOMi4uRGVs",
            "bC5UZWNoSHViLkRhdGF0eXBlcy5TdXNwZW5kUmVzdW1lRXZlbnRUeXBlEi0K",
            "CVRpbWVzdGFtcBgCIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXAi",
            "UAoaTW9kZXJuU3RhbmRieVN1cHBvcnRTdGF0dXMSMgoOTXNiQWNwaUVuYWJs",
            "ZWQYASABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlKpMBChZTdXNw",
            "ZW5kUmVzdW1lRXZlbnRUeXBlEggKBE5vbmUQABILCgdTdXNwZW5kEAESCgoG",
            "UmVzdW1lEAISEQoNTW9kZXJuU3RhbmRieRADEhsKF1Jlc3VtZUZyb21Nb2Rl",
            "cm5TdGFuZGJ5EAQSDQoJSGliZXJuYXRlEAUSFwoTUmVzdW1lRnJvbUhpYmVy",
            "bmF0ZRAGYgZwcm90bzM=")),
          new pbr::FileDescriptor[] {
          global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor,
          global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor,
          global::Torritix.TechHub.Datatypes.PowerStatusReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Torritix.TechHub.Datatypes.SuspendResumeEventType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.PowerDeliveryMode), global::Torritix.TechHub.Datatypes.PowerDeliveryMode.Parser, new[]{ "TurnOffDisplayAfterSeconds", "SleepAfterSeconds", "DisplayBrightnessPercentage" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.PowerPlan), global::Torritix.TechHub.Datatypes.PowerPlan.Parser, new[]{ "Name", "Active", "ACMode", "DCMode", "Capability" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.PowerSource), global::Torritix.TechHub.Datatypes.PowerSource.Parser, new[]{ "State" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.PowerSourceChangeEvent), global::Torritix.TechHub.Datatypes.PowerSourceChangeEvent.Parser, new[]{ "StateChange", "Timestamp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.SuspendResumeEvent), global::Torritix.TechHub.Datatypes.SuspendResumeEvent.Parser, new[]{ "Type", "Timestamp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.ModernStandbySupportStatus), global::Torritix.TechHub.Datatypes.ModernStandbySupportStatus.Parser, new[]{ "MsbAcpiEnabled" }, null, null, null, null)
          }));
    }
    #endregion
  }
}
#endregion Designer generated code
