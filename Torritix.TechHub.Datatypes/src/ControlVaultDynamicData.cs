/*
 * Defines the protobuf message that carries three optional fingerprint-enrollment values, stored
 * as a nullable bool and two nullable uints, and a static holder that builds the file descriptor
 * every message type here reports. Reading goes from Parser or MergeFrom(CodedInputStream) into
 * InternalMergeFrom, which dispatches on each tag. Writing goes from WriteTo into InternalWriteTo,
 * and CalculateSize must count exactly the same fields. Across all these paths a null backing
 * field means the value is absent and is neither written nor hashed. Unrecognized input is kept in
 * _unknownFields so that it survives a round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from ControlVaultDynamicData.proto</summary>
  public static class ControlVaultDynamicDataReflection {

    #region Descriptor
    /// <summary>File descriptor for ControlVaultDynamicData.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the descriptor that the static constructor has already built, because the runtime
      // runs that constructor before the first access to this class.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only once, inside the static constructor; every message Descriptor property reads
    /// its message types from this value.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per process; a malformed Base64 string or descriptor would throw here, and that
    /// would make every later use of these types fail.
    /// </summary>
    static ControlVaultDynamicDataReflection() {
      // The concatenated chunks form a single Base64 text, which decodes to the serialized file
      // descriptor.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch1Db250cm9sVmF1bHREeW5hbWljRGF0YS5wcm90bxIWRGVsbC5UZWNoSHVi",
            "LkRhdGF0eXBlcxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvGh9n",
            "b29nbGUvcHJvdG9idWYvdGltZXN0YW1wLnByb3RvGh5nb29nbGUvcHJvdG9i",
            "dWYvZHVyYXRpb24ucHJvdG8iwAEKFUZpbmdlcnByaW50RW5yb2xsbWVudBI2",
            "ChJlbnJvbGxtZW50X3N1Y2Nlc3MYASABKAsyGi5nb29nbGUucHJvdG9idWYu",
            "Qm9vbFZhbHVlEjMKDXRlbXBsYXRlX3NpemUYAiABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuVUludDMyVmFsdWUSOgoUbnVtYmVyX29mX3BsYWNlbWVudHMYAyAB",
            "KAsyHC5nb29nbGUucHJvdG9idWYuVUludDMyVmFsdWUibgofRmluZ2VycHJp",
            "bnRBdXRoZW50aWNhdGlvblJlc3VsdBJLChVhdXRoZW50aWNhdGlvbl9yZXN1",
            "bHQYASABKA4yLC5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkF1dGhlbnRpY2F0",
            "aW9uUmVzdWx0IsYCCiRGaW5nZXJwcmludEF1dGhlbnRpY2F0aW9uUGVyZm9y",
            "bWFuY2USVwoxbnVtYmVyX29mX2Vucm9sbGVkX2ZpbmdlcnByaW50X2NvdW50",
            "X2JlZm9yZV9tYXRjaBgBIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJW",
            "YWx1ZRI7Chh0aW1lX3RvX3JlYWRfZmluZ2VycHJpbnQYAiABKAsyGS5nb29n",
            "bGUucHJvdG9idWYuRHVyYXRpb24SOQoWdGltZV90b19wcm9jZXNzX3NhbXBs",
            "ZRgDIAEoCzIZLmdvb2dsZS5wcm90b2J1Zi5EdXJhdGlvbhJNCip0aW1lX3Rv",
            "X21hdGNoX3NhbXBsZV9hZ2FpbnN0X2FsbF90ZW1wbGF0ZXMYBCABKAsyGS5n",
            "b29nbGUucHJvdG9idWYuRHVyYXRpb24i5QMKIkNvbnRyb2xWYXVsdEZpbmdl",
            "cnByaW50RHluYW1pY0RhdGESLQoJdGltZXN0YW1wGAEgASgLMhouZ29vZ2xl",
            "LnByb3RvYnVmLlRpbWVzdGFtcBJWChlmaW5nZXJwcmludF9zZW5zb3JfdmVu",
            "ZG9yGAIgASgOMjMuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5GaW5nZXJwcmlu",
            "dFNlbnNvclZlbmRvck5hbWUSUAoXZmluZ2VyX3ByaW50X2Vucm9sbG1lbnQY",
            "AyABKAsyLS5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkZpbmdlcnByaW50RW5y",
            "b2xsbWVudEgAEmQKIWZpbmdlcnByaW50X2F1dGhlbnRpY2F0aW9uX3Jlc3Vs",
            "dBgEIAEoCzI3LkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRmluZ2VycHJpbnRB",
            "dXRoZW50aWNhdGlvblJlc3VsdEgAEm4KJmZpbmdlcnByaW50X2F1dGhlbnRp",
            "Y2F0aW9uX3BlcmZvcm1hbmNlGAUgASgLMjwuRGVsbC5UZWNoSHViLkRhdGF0",
            "eXBlcy5GaW5nZXJwcmludEF1dGhlbnRpY2F0aW9uUGVyZm9ybWFuY2VIAEIQ",
            "Cg50ZWxlbWV0cnlfZGF0YSpPChRBdXRoZW50aWNhdGlvblJlc3VsdBINCgl1",
            "bmRlZmluZWQQABILCgdtYXRjaGVkEAESDQoJdW5tYXRjaGVkEAISDAoIYmFk",
            "X3NjYW4QAyp7ChtGaW5nZXJwcmludFNlbnNvclZlbmRvck5hbWUSHgoadW5r",
            "bm93bl9maW5nZXJwcmludF92ZW5kb3IQABIOCgpDcm9zc21hdGNoEAESDQoJ",
            "U3luYXB0aWNzEAISCgoGR29vZGl4EAMSBwoDRlBDEAQSCAoERWxhbhAFYgZw",
            "cm90bzM="));
      // The dependency array supplies the wrapper, timestamp and duration descriptors so that
      // fields referring to those well-known types can resolve. The type-info lists map each enum
      // and message to its CLR type, parser and property names, in the order the descriptor
      // declares them. The last entry also names one oneof, TelemetryData.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Torritix.TechHub.Datatypes.AuthenticationResult), typeof(global::Torritix.TechHub.Datatypes.FingerprintSensorVendorName), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.FingerprintEnrollment), global::Torritix.TechHub.Datatypes.FingerprintEnrollment.Parser, new[]{ "EnrollmentSuccess", "TemplateSize", "NumberOfPlacements" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.FingerprintAuthenticationResult), global::Torritix.TechHub.Datatypes.FingerprintAuthenticationResult.Parser, new[]{ "AuthenticationResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.FingerprintAuthenticationPerformance), global::Torritix.TechHub.Datatypes.FingerprintAuthenticationPerformance.Parser, new[]{ "NumberOfEnrolledFingerprintCountBeforeMatch", "TimeToReadFingerprint", "TimeToProcessSample", "TimeToMatchSampleAgainstAllTemplates" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.ControlVaultFingerprintDynamicData), global::Torritix.TechHub.Datatypes.ControlVaultFingerprintDynamicData.Parser, new[]{ "Timestamp", "FingerprintSensorVendor", "FingerPrintEnrollment", "FingerprintAuthenticationResult", "FingerprintAuthenticationPerformance" }, new[]{ "TelemetryData" }, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// Shows the JSON diagnostic text from ToString in the debugger instead of the type name.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class FingerprintEnrollment : pb::IMessage<FingerprintEnrollment>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Stays null until a tag the switch in InternalMergeFrom does not recognize is read. It is
    /// then cloned, merged, compared, hashed, sized and written back along with the known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "enrollment_success" field.</summary>
    public const int EnrollmentSuccessFieldNumber = 1;
    /// <summary>
    /// A null here means enrollment_success is absent; false is a real value and is still written
    /// to the wire.
    /// </summary>
    private bool? enrollmentSuccess_;

    /// <summary>Field number for the "template_size" field.</summary>
    public const int TemplateSizeFieldNumber = 2;
    /// <summary>
    /// A null here means template_size is absent, so 0 and unset stay distinct.
    /// </summary>
    private uint? templateSize_;

    /// <summary>Field number for the "number_of_placements" field.</summary>
    public const int NumberOfPlacementsFieldNumber = 3;
    /// <summary>
    /// A null here means number_of_placements is absent, so 0 and unset stay distinct.
    /// </summary>
    private uint? numberOfPlacements_;

    /// <summary>
    /// The factory makes a new empty instance for each parse, so parsed messages never share state.
    /// </summary>
    private static readonly pb::MessageParser<FingerprintEnrollment> _parser = new pb::MessageParser<FingerprintEnrollment>(() => new FingerprintEnrollment());
    /// <summary>
    /// The codec writes the bool as a wrapper message under tag 10, which is field 1 shifted left
    /// by three bits with wire type 2 (length-delimited): 1*8+2 = 10.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_enrollmentSuccess_codec = pb::FieldCodec.ForStructWrapper<bool>(10);
    /// <summary>
    /// Tag 18 is field 2 with wire type 2: 2*8+2 = 18.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_templateSize_codec = pb::FieldCodec.ForStructWrapper<uint>(18);
    /// <summary>
    /// Tag 26 is field 3 with wire type 2: 3*8+2 = 26.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_numberOfPlacements_codec = pb::FieldCodec.ForStructWrapper<uint>(26);

    /// <summary>Gets the parser.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<FingerprintEnrollment> Parser { get { return _parser; } }

    /// <summary>Gets the descriptor.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 works because this message is the first message type in the file descriptor;
      // reordering messages there would change the index.
      get { return global::Torritix.TechHub.Datatypes.ControlVaultDynamicDataReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit interface implementation so that code holding only an IMessage still gets the
      // same static descriptor.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FingerprintEnrollment() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FingerprintEnrollment(FingerprintEnrollment other) : this() {
      // Nullable value types copy by value, so the copy and the original can then be changed
      // independently.
      enrollmentSuccess_ = other.enrollmentSuccess_;
      templateSize_ = other.templateSize_;
      numberOfPlacements_ = other.numberOfPlacements_;
      // Cloning the unknown-field set keeps later merges into one message from showing up in the
      // other.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FingerprintEnrollment Clone() {
      // Delegates to the copy constructor, so a field added to the copy constructor is picked up
      // here too.
      return new FingerprintEnrollment(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? EnrollmentSuccess {
      get { return enrollmentSuccess_; }
      set {
        enrollmentSuccess_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? TemplateSize {
      get { return templateSize_; }
      set {
        templateSize_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? NumberOfPlacements {
      get { return numberOfPlacements_; }
      set {
        numberOfPlacements_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A non-FingerprintEnrollment argument becomes null through the as cast, so the typed
      // overload returns false.
      return Equals(other as FingerprintEnrollment);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(FingerprintEnrollment other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Lifted nullable comparison treats null and false as different, so an unset field never
      // equals an explicit false.
      if (EnrollmentSuccess != other.EnrollmentSuccess) return false;
      // For example, TemplateSize null against TemplateSize 0 is unequal, which matches how both
      // are serialized differently.
      if (TemplateSize != other.TemplateSize) return false;
      if (NumberOfPlacements != other.NumberOfPlacements) return false;
      // Static object.Equals handles both sets being null, which counts as equal, before calling
      // the set's own Equals.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in only the present fields, so messages that are Equal
      // produce the same hash.
      int hash = 1;
      if (enrollmentSuccess_ != null) hash ^= EnrollmentSuccess.GetHashCode();
      if (templateSize_ != null) hash ^= TemplateSize.GetHashCode();
      if (numberOfPlacements_ != null) hash ^= NumberOfPlacements.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text meant for diagnostics, which the debugger display above also shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based writer, which ends up calling InternalWriteTo.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each present field is written as tag plus wrapper, even when its value is false or 0, so
      // presence survives the round trip.
      if (enrollmentSuccess_ != null) {
        _single_enrollmentSuccess_codec.WriteTagAndValue(ref output, EnrollmentSuccess);
      }
      if (templateSize_ != null) {
        _single_templateSize_codec.WriteTagAndValue(ref output, TemplateSize);
      }
      if (numberOfPlacements_ != null) {
        _single_numberOfPlacements_codec.WriteTagAndValue(ref output, NumberOfPlacements);
      }
      if (_unknownFields != null) {
        // Unknown fields are written last, after the known fields.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must mirror InternalWriteTo field by field; a mismatch would make the precomputed length
      // disagree with the bytes actually written.
      int size = 0;
      if (enrollmentSuccess_ != null) {
        size += _single_enrollmentSuccess_codec.CalculateSizeWithTag(EnrollmentSuccess);
      }
      if (templateSize_ != null) {
        size += _single_templateSize_codec.CalculateSizeWithTag(TemplateSize);
      }
      if (numberOfPlacements_ != null) {
        size += _single_numberOfPlacements_codec.CalculateSizeWithTag(NumberOfPlacements);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(FingerprintEnrollment other) {
      // A null source is ignored rather than treated as an error.
      if (other == null) {
        return;
      }
      if (other.enrollmentSuccess_ != null) {
        // A present source value replaces this one unless this one is already set and the source
        // holds the default. For example, this true and other false keeps true, while this null
        // and other false becomes false.
        if (enrollmentSuccess_ == null || other.EnrollmentSuccess != false) {
          EnrollmentSuccess = other.EnrollmentSuccess;
        }
      }
      if (other.templateSize_ != null) {
        // For example, this 5 and other 0 keeps 5; this null and other 0 becomes 0; this 5 and
        // other 7 becomes 7.
        if (templateSize_ == null || other.TemplateSize != 0) {
          TemplateSize = other.TemplateSize;
        }
      }
      if (other.numberOfPlacements_ != null) {
        if (numberOfPlacements_ == null || other.NumberOfPlacements != 0) {
          NumberOfPlacements = other.NumberOfPlacements;
        }
      }
      // Adds the other message's unknown fields to this one's, creating the set if it was null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Routes into InternalMergeFrom, so parsing into an existing instance merges into it instead
      // of clearing it first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below, including one for a known field number sent with a
            // different wire type, is kept as an unknown field.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            bool? value = _single_enrollmentSuccess_codec.Read(ref input);
            // A repeated occurrence of the field follows the same rule as MergeFrom: a later false
            // does not overwrite an earlier value, but it does set the field if it was still null.
            if (enrollmentSuccess_ == null || value != false) {
              EnrollmentSuccess = value;
            }
            break;
          }
          case 18: {
            uint? value = _single_templateSize_codec.Read(ref input);
            // With tag 18 seen twice, holding 9 and then 0, TemplateSize stays 9.
            if (templateSize_ == null || value != 0) {
              TemplateSize = value;
            }
            break;
          }
          case 26: {
            uint? value = _single_numberOfPlacements_codec.Read(ref input);
            // Works the same as the two cases above, for number_of_placements.
            if (numberOfPlacements_ == null || value != 0) {
              NumberOfPlacements = value;
            }
            break;
          }
        }
      }
    }
  }
  #endregion

}
#endregion Designer generated code
