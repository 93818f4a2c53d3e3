/*
 * Defines two protobuf message types and the static holder that builds their schema descriptor
 * from embedded bytes, with the wrapper and timestamp descriptors as its dependencies.
 * SleepStudyData holds at most one TopOffender. TopOffender carries a name, an event timestamp, an
 * OffenderType enum and three optional 64-bit counts sent as wrapper messages, so an unset count
 * stays distinct from zero. Writing goes from WriteTo into InternalWriteTo, which must emit
 * exactly the bytes CalculateSize counts. Reading goes from MergeFrom(CodedInputStream) into a tag
 * loop in InternalMergeFrom, and tags it does not recognise are kept and written back out.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from SleepStudyData.proto</summary>
  public static class SleepStudyDataReflection {

    #region Descriptor
    /// <summary>
    /// Assigned once by the static constructor; the runtime runs that constructor before any member
    /// here is first used, so readers of Descriptor never see null.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    public static pbr::FileDescriptor Descriptor => descriptor;

    /// <summary>
    /// Decodes the embedded schema, links it to the wrapper and timestamp descriptors it imports,
    /// and binds the enum and both message classes to the descriptor's types by position, naming
    /// each field's property in field-number order.
    /// </summary>
    static SleepStudyDataReflection()
    {
      // These encoded bytes are the schema itself and must stay intact; any change alters the
      // message and field layout that the reflection lookups below depend on.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRTbGVlcFN0dWR5RGF0YS5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0eXBl",
            "cxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvGh9nb29nbGUvcHJv",
            "dG9idWYvdGltZXN0YW1wLnByb3RvItMCCgtUb3BPZmZlbmRlchItCgdBcHBO",
            "YW1lGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEi0KCUV2",
            "ZW50VGltZRgCIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASMgoE",
            "VHlwZRgDIAEoDjIkLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuT2ZmZW5kZXJU",
            "eXBlEjoKFUFjdGl2ZVRpbWVJbkh1bmRyZWROcxgEIAEoCzIbLmdvb2dsZS5w",
            "cm90b2J1Zi5JbnQ2NFZhbHVlEjgKE1NlZ21lbnREdXJhdGlvbkluVXMYBSAB",
            "KAsyGy5nb29nbGUucHJvdG9idWYuSW50NjRWYWx1ZRI8ChdDdXJyZW50U2Vn",
            "bWVudFNlc3Npb25JZBgGIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQ2NFZh",
            "bHVlIkoKDlNsZWVwU3R1ZHlEYXRhEjgKC1RvcE9mZmVuZGVyGAEgASgLMiMu",
            "RGVsbC5UZWNoSHViLkRhdGF0eXBlcy5Ub3BPZmZlbmRlcipxCgxPZmZlbmRl",
            "clR5cGUSDgoKQWN0aXZhdG9ycxAAEg0KCUZ4RGV2aWNlcxABEg0KCVBkY1Bo",
            "YXNlcxACEg4KClByb2Nlc3NvcnMQAxIQCgxQZXBQcmVWZXRvZXMQBhIRCg1T",
            "b2NTdWJzeXN0ZW1zEAdiBnByb3RvMw=="));
      // The dependency array must contain every file the schema imports, because the StringValue,
      // Int64Value and Timestamp field types resolve against those descriptors.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Torritix.TechHub.Datatypes.OffenderType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.TopOffender), global::Torritix.TechHub.Datatypes.TopOffender.Parser, new[]{ "AppName", "EventTime", "Type", "ActiveTimeInHundredNs", "SegmentDurationInUs", "CurrentSegmentSessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.SleepStudyData), global::Torritix.TechHub.Datatypes.SleepStudyData.Parser, new[]{ "TopOffender" }, null, null, null, null)
          }));
    }
    #endregion
  }
  #region Messages
  /// <summary>
  /// One record carrying a name, a timestamp, a category and three optional counts; each field is
  /// sent only when it is set, and for Type only when it is not the zero value.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class TopOffender : pb::IMessage<TopOffender>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory yields an empty instance for each parse, and the parser then merges the input
    /// into it.
    /// </summary>
    private static readonly pb::MessageParser<TopOffender> _parser = new pb::MessageParser<TopOffender>(() => new TopOffender());
    /// <summary>
    /// Holds fields whose tags this class does not handle, so parsing and writing again keeps them;
    /// it stays null until one is read or merged in.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<TopOffender> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 means the first message in the schema; the type order in the static constructor
      // must match it.
      get { return global::Torritix.TechHub.Datatypes.SleepStudyDataReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TopOffender() {
    }

    /// <summary>
    /// EventTime is cloned because it is a mutable message, while strings and nullable longs are
    /// immutable, so plain assignment gives an independent copy.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TopOffender(TopOffender other) : this() {
      AppName = other.AppName;
      eventTime_ = other.eventTime_ != null ? other.eventTime_.Clone() : null;
      type_ = other.type_;
      ActiveTimeInHundredNs = other.ActiveTimeInHundredNs;
      SegmentDurationInUs = other.SegmentDurationInUs;
      CurrentSegmentSessionId = other.CurrentSegmentSessionId;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TopOffender Clone() {
      return new TopOffender(this);
    }

    /// <summary>Field number for the "AppName" field.</summary>
    public const int AppNameFieldNumber = 1;
    /// <summary>
    /// The tag is (field 1 &lt;&lt; 3) | 2 = 10, length-delimited, because the string travels
    /// inside a StringValue wrapper; a null AppName means absent and is not written.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_appName_codec = pb::FieldCodec.ForClassWrapper<string>(10);
    private string appName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string AppName {
      get { return appName_; }
      set {
        appName_ = value;
      }
    }

    /// <summary>Field number for the "EventTime" field.</summary>
    public const int EventTimeFieldNumber = 2;
    private global::Google.Protobuf.WellKnownTypes.Timestamp eventTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Timestamp EventTime {
      get { return eventTime_; }
      set {
        eventTime_ = value;
      }
    }

    /// <summary>Field number for the "Type" field.</summary>
    public const int TypeFieldNumber = 3;
    /// <summary>
    /// Activators is the zero value, so it is also the default; the writer skips it, and an absent
    /// field reads back as Activators.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.OffenderType type_ = global::Torritix.TechHub.Datatypes.OffenderType.Activators;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.OffenderType Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    /// <summary>Field number for the "ActiveTimeInHundredNs" field.</summary>
    public const int ActiveTimeInHundredNsFieldNumber = 4;
    /// <summary>
    /// Tag (4 &lt;&lt; 3) | 2 = 34 for an Int64Value wrapper; null means unset, while 0 is still
    /// written when assigned.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_activeTimeInHundredNs_codec = pb::FieldCodec.ForStructWrapper<long>(34);
    private long? activeTimeInHundredNs_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? ActiveTimeInHundredNs {
      get { return activeTimeInHundredNs_; }
      set {
        activeTimeInHundredNs_ = value;
      }
    }

    /// <summary>Field number for the "SegmentDurationInUs" field.</summary>
    public const int SegmentDurationInUsFieldNumber = 5;
    /// <summary>
    /// Tag (5 &lt;&lt; 3) | 2 = 42, with the same wrapper rules as the field above.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_segmentDurationInUs_codec = pb::FieldCodec.ForStructWrapper<long>(42);
    private long? segmentDurationInUs_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? SegmentDurationInUs {
      get { return segmentDurationInUs_; }
      set {
        segmentDurationInUs_ = value;
      }
    }

    /// <summary>Field number for the "CurrentSegmentSessionId" field.</summary>
    public const int CurrentSegmentSessionIdFieldNumber = 6;
    /// <summary>
    /// Tag (6 &lt;&lt; 3) | 2 = 50, with the same wrapper rules as the counts above.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_currentSegmentSessionId_codec = pb::FieldCodec.ForStructWrapper<long>(50);
    private long? currentSegmentSessionId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? CurrentSegmentSessionId {
      get { return currentSegmentSessionId_; }
      set {
        currentSegmentSessionId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as TopOffender);
    }

    /// <summary>
    /// Compares field by field. Nullable longs compare lifted, so null and 0 are unequal, and
    /// object.Equals treats two null timestamps as equal. Unknown fields count too.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(TopOffender other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (AppName != other.AppName) return false;
      if (!object.Equals(EventTime, other.EventTime)) return false;
      if (Type != other.Type) return false;
      if (ActiveTimeInHundredNs != other.ActiveTimeInHundredNs) return false;
      if (SegmentDurationInUs != other.SegmentDurationInUs) return false;
      if (CurrentSegmentSessionId != other.CurrentSegmentSessionId) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XORs in the hash of each field that is not at its default, so two messages that Equals
      // calls equal always get the same hash.
      int hash = 1;
      if (appName_ != null) hash ^= AppName.GetHashCode();
      if (eventTime_ != null) hash ^= EventTime.GetHashCode();
      if (Type != global::Torritix.TechHub.Datatypes.OffenderType.Activators) hash ^= Type.GetHashCode();
      if (activeTimeInHundredNs_ != null) hash ^= ActiveTimeInHundredNs.GetHashCode();
      if (segmentDurationInUs_ != null) hash ^= SegmentDurationInUs.GetHashCode();
      if (currentSegmentSessionId_ != null) hash ^= CurrentSegmentSessionId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the JSON diagnostic form, which the DebuggerDisplay attribute above the class
      // also uses.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes the fields in ascending field-number order and then the retained unknown fields. Each
    /// field has the same presence test used in CalculateSize.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (appName_ != null) {
        _single_appName_codec.WriteTagAndValue(ref output, AppName);
      }
      if (eventTime_ != null) {
        // 18 is (2 << 3) | 2; WriteMessage adds the length prefix before the timestamp bytes.
        output.WriteRawTag(18);
        output.WriteMessage(EventTime);
      }
      if (Type != global::Torritix.TechHub.Datatypes.OffenderType.Activators) {
        // 24 is (3 << 3) | 0, a varint holding the enum's integer value.
        output.WriteRawTag(24);
        output.WriteEnum((int) Type);
      }
      if (activeTimeInHundredNs_ != null) {
        _single_activeTimeInHundredNs_codec.WriteTagAndValue(ref output, ActiveTimeInHundredNs);
      }
      if (segmentDurationInUs_ != null) {
        _single_segmentDurationInUs_codec.WriteTagAndValue(ref output, SegmentDurationInUs);
      }
      if (currentSegmentSessionId_ != null) {
        _single_currentSegmentSessionId_codec.WriteTagAndValue(ref output, CurrentSegmentSessionId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (appName_ != null) {
        size += _single_appName_codec.CalculateSizeWithTag(AppName);
      }
      if (eventTime_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EventTime);
      }
      if (Type != global::Torritix.TechHub.Datatypes.OffenderType.Activators) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (activeTimeInHundredNs_ != null) {
        size += _single_activeTimeInHundredNs_codec.CalculateSizeWithTag(ActiveTimeInHundredNs);
      }
      if (segmentDurationInUs_ != null) {
        size += _single_segmentDurationInUs_codec.CalculateSizeWithTag(SegmentDurationInUs);
      }
      if (currentSegmentSessionId_ != null) {
        size += _single_currentSegmentSessionId_codec.CalculateSizeWithTag(CurrentSegmentSessionId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(TopOffender other) {
      if (other == null) {
        return;
      }
      if (other.appName_ != null) {
        // An empty incoming name only fills an unset name; it never clears an existing one.
        if (appName_ == null || other.AppName != "") {
          AppName = other.AppName;
        }
      }
      if (other.eventTime_ != null) {
        // A fresh Timestamp is created only when ours is unset, so an existing one has other's
        // fields layered over it.
        if (eventTime_ == null) {
          EventTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
        }
        EventTime.MergeFrom(other.EventTime);
      }
      // Activators cannot be merged in over a different type, since it is indistinguishable from
      // an unset Type here.
      if (other.Type != global::Torritix.TechHub.Datatypes.OffenderType.Activators) {
        Type = other.Type;
      }
      if (other.activeTimeInHundredNs_ != null) {
        if (activeTimeInHundredNs_ == null || other.ActiveTimeInHundredNs != 0L) {
          ActiveTimeInHundredNs = other.ActiveTimeInHundredNs;
        }
      }
      if (other.segmentDurationInUs_ != null) {
        if (segmentDurationInUs_ == null || other.SegmentDurationInUs != 0L) {
          SegmentDurationInUs = other.SegmentDurationInUs;
        }
      }
      if (other.currentSegmentSessionId_ != null) {
        if (currentSegmentSessionId_ == null || other.CurrentSegmentSessionId != 0L) {
          CurrentSegmentSessionId = other.CurrentSegmentSessionId;
        }
      }
      // Unknown fields from both sides are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unrecognised tags are stored with their values so the message round-trips without
            // losing them.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            string value = _single_appName_codec.Read(ref input);
            // An empty string read from the wire only fills an unset name and does not overwrite
            // an earlier value.
            if (appName_ == null || value != "") {
              AppName = value;
            }
            break;
          }
          case 18: {
            // Reusing the existing Timestamp makes repeated occurrences of field 2 merge into one
            // value.
            if (eventTime_ == null) {
              EventTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(EventTime);
            break;
          }
          case 24: {
            // Unlike MergeFrom(TopOffender), this assigns unconditionally, so the last Type on the
            // wire wins even when it is Activators; any integer is cast, including values the enum
            // does not name.
            Type = (global::Torritix.TechHub.Datatypes.OffenderType) input.ReadEnum();
            break;
          }
          case 34: {
            long? value = _single_activeTimeInHundredNs_codec.Read(ref input);
            // For example, a stored value of 7 followed by a second occurrence carrying 0 keeps 7,
            // while an unset field takes the 0.
            if (activeTimeInHundredNs_ == null || value != 0L) {
              ActiveTimeInHundredNs = value;
            }
            break;
          }
          case 42: {
            long? value = _single_segmentDurationInUs_codec.Read(ref input);
            if (segmentDurationInUs_ == null || value != 0L) {
              SegmentDurationInUs = value;
            }
            break;
          }
          case 50: {
            long? value = _single_currentSegmentSessionId_codec.Read(ref input);
            if (currentSegmentSessionId_ == null || value != 0L) {
              CurrentSegmentSessionId = value;
            }
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Defines Sleep Study data. 
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SleepStudyData : pb::IMessage<SleepStudyData>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Holds unrecognised fields for re-serialization, exactly as in TopOffender.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SleepStudyData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 is the second message in the schema and must stay aligned with the type order in
      // the static constructor.
      get { return global::Torritix.TechHub.Datatypes.SleepStudyDataReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SleepStudyData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SleepStudyData(SleepStudyData other) : this() {
      // TopOffender is cloned, so edits to the copy's nested record do not reach the original.
      topOffender_ = other.topOffender_ != null ? other.topOffender_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SleepStudyData Clone() {
      return new SleepStudyData(this);
    }

    /// <summary>Field number for the "TopOffender" field.</summary>
    public const int TopOffenderFieldNumber = 1;
    private global::Torritix.TechHub.Datatypes.TopOffender topOffender_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.TopOffender TopOffender {
      get { return topOffender_; }
      set {
        // Stores the reference as given, so the caller and this message share the same TopOffender
        // instance from then on.
        topOffender_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SleepStudyData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SleepStudyData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // For a non-null value this delegates to TopOffender.Equals, so equality goes down through
      // the nested fields.
      if (!object.Equals(TopOffender, other.TopOffender)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (topOffender_ != null) hash ^= TopOffender.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // 10 is (1 << 3) | 2, length-delimited; WriteMessage writes the nested size and then its
      // bytes.
      if (topOffender_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(TopOffender);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (topOffender_ != null) {
        // ComputeMessageSize includes the nested length prefix, and the extra 1 is the single-byte
        // tag.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TopOffender);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SleepStudyData other) {
      if (other == null) {
        return;
      }
      if (other.topOffender_ != null) {
        // Merges into the existing nested record rather than replacing it, so fields it leaves
        // unset keep their current values.
        if (topOffender_ == null) {
          TopOffender = new global::Torritix.TechHub.Datatypes.TopOffender();
        }
        TopOffender.MergeFrom(other.TopOffender);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Repeated occurrences of field 1 in one input merge into the same TopOffender under
            // its own rules instead of the last one replacing the rest.
            if (topOffender_ == null) {
              TopOffender = new global::Torritix.TechHub.Datatypes.TopOffender();
            }
            input.ReadMessage(TopOffender);
            break;
          }
        }
      }
    }

  }

  #endregion
}
#endregion Designer generated code
