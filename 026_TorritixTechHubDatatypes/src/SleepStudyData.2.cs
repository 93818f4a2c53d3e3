#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbcollections = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  #region Messages
  /// <summary>
  /// Sleep Study event tracing
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class SleepStudyData : pb::IMessage<SleepStudyData>
      , pb::IMessage
      , pb::IBufferMessage
      , global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
  {
    /// <summary>
    /// Keeps fields read with tags this type does not know, so they are written back out unchanged.
    /// It stays null until the first such field arrives.
    /// </summary>
    private pb::UnknownFieldSet? _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SleepStudyData> Parser => _parser;
    /// <summary>
    /// One shared parser for the type. Each parse starts from a new, empty instance.
    /// </summary>
    private static readonly pb::MessageParser<SleepStudyData> _parser = new pb::MessageParser<SleepStudyData>(() => new SleepStudyData());

    /// <summary>
    /// A single static instance that every message's Metadata property returns. Changing it affects
    /// all instances. This type is collected on demand.
    /// </summary>
    private static readonly global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{61d79434-dfdb-41fd-9358-0283a9125da8}"),
        "SleepStudyData",
        global::Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        global::Torritix.TechHub.Sdk.Metadata.CommodityType.SleepStudy,
        "SleepStudyData.proto",
        global::Torritix.TechHub.Sdk.Metadata.DatatypeState.Active,
        global::Torritix.TechHub.Metadata.CollectionTrigger.OnDemand,
        global::Torritix.TechHub.Metadata.Volatility.Medium,
        global::System.TimeSpan.FromDays(1),
        global::System.TimeSpan.FromSeconds(15)) {
      Description = "Sleep Study event tracing",
    };

    /// <summary>
    /// Index 1 is this message's position among the messages of the generated file descriptor.
    /// Reordering messages in the .proto shifts the index, so it must be regenerated.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc generator doesn't work with modern suppressions")]
    public static pbr::MessageDescriptor Descriptor => global::Torritix.TechHub.Datatypes.SleepStudyDataReflection.Descriptor.MessageTypes[1];

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc generator doesn't work with modern suppressions")]
    pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

    /// <summary>
    /// Metadata allows the engines to know how to properly handle this message type.
    /// </summary>
    public global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SleepStudyData() {
    }

    /// <summary>
    /// Deep copy. TopOffender is cloned rather than shared, so editing the copy never changes the
    /// source. A null TopOffender stays null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SleepStudyData(SleepStudyData other) : this() {
      topOffender_ = other.topOffender_ != null ? other.topOffender_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SleepStudyData Clone() {
      return new SleepStudyData(this);
    }

    /// <summary>Field number for the "TopOffender" field.</summary>
    public const int TopOffenderFieldNumber = 1;
    private global::Torritix.TechHub.Datatypes.TopOffender? topOffender_;
    /// <summary>
    /// Identifies the devices that are the TopOffenders
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.TopOffender? TopOffender {
      get { return topOffender_; }
      // Stores the reference without copying it. Assigning null clears the field, so it is no
      // longer serialized.
      set {
        topOffender_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object? other) {
      return Equals(other as SleepStudyData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SleepStudyData? other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // TopOffender is compared by value. Two messages that differ only in unknown fields are
      // still unequal.
      if (!object.Equals(TopOffender, other.TopOffender)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // An unset TopOffender adds nothing, so an empty message hashes to 1.
      if (topOffender_ != null) hash ^= TopOffender.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Only a non-null TopOffender is written. Unknown fields always go last, after the known
      // field.
      if (topOffender_ != null) {
        // Tag 10 is field 1 with wire type 2 (length-delimited): 1 << 3 | 2 = 10.
        output.WriteRawTag(10);
        output.WriteMessage(TopOffender);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (topOffender_ != null) {
        // One byte for tag 10, plus the length prefix and body of the nested message. This must
        // stay in step with InternalWriteTo.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TopOffender);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SleepStudyData? other) {
      if (other == null) {
        return;
      }
      // A set TopOffender is merged field by field into ours, not swapped in. Fields set only on
      // our side survive.
      if (other.topOffender_ != null) {
        if (topOffender_ == null) {
          TopOffender = new global::Torritix.TechHub.Datatypes.TopOffender();
        }
        TopOffender.MergeFrom(other.TopOffender);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 marks the end of the input and stops the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // When tag 10 appears more than once, every occurrence merges into the same
            // TopOffender instead of replacing it.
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
