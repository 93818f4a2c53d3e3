/*
 * Holds one BIOS log record for the Progress type as a protobuf message with an optional
 * attributes submessage and an event code, plus collection metadata built once per type. Writing
 * goes from WriteTo through the buffered write context into InternalWriteTo, and CalculateSize has
 * to count exactly the bytes that method emits. Parsing goes from Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom. Fields with unrecognized tags are carried
 * through parsing, writing, cloning, merging and equality.
 */
using Torritix.Serdes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using pb = global::Google.Protobuf;

namespace Torritix.TechHub.Datatypes {
  [DebuggerDisplay("{ToString(),nq}")]
  public sealed class ProgressBiosLog: IMessage<ProgressBiosLog>, IMessage, IEquatable<ProgressBiosLog>, IDeepCloneable<ProgressBiosLog>, IBufferMessage, IMetadataProvider<CollectionDatatypeMetadata>
  {
    /// <summary>
    /// The factory hands out empty instances, which parsing then fills through InternalMergeFrom.
    /// </summary>
    private static readonly MessageParser<ProgressBiosLog> _parser = new MessageParser<ProgressBiosLog>(() => new ProgressBiosLog());
    /// <summary>
    /// Stays null until a field with an unrecognized tag is read or merged in.
    /// </summary>
    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static MessageParser<ProgressBiosLog> Parser { get { return _parser; } }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Index 2 selects the third message type in the reflection descriptor, so it must track the
      // message order declared in BiosLog.proto.
      get { return global::Torritix.TechHub.Datatypes.BiosLogReflection.Descriptor.MessageTypes[2]; }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>Field number for the "attributes" field.</summary>
    public const int AttributesFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent, and it is then skipped by writing, sizing, hashing and
    /// merging.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.BiosLogAttributes attributes_;

    /// <summary>Field number for the "event_code" field.</summary>
    public const int EventCodeFieldNumber = 2;
    /// <summary>
    /// Reserved acts as the unset value in every write, size, hash and merge check below.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.ProgressEventCode eventCode_;

    private static readonly CollectionDatatypeMetadata _metadata;

    /// <summary>
    /// The static constructor runs before any instance exists, so every instance holds a reference
    /// to the same metadata object.
    /// </summary>
    public CollectionDatatypeMetadata Metadata { get; } = _metadata;

    static ProgressBiosLog() {
      // The enum arguments are cast from plain numbers, so their meaning depends on the numbering
      // of those enums.
      CollectionDatatypeMetadata metadata = new CollectionDatatypeMetadata(
        new DatatypeId("{98e39715-108e-46a7-bf29-48a1c791f7c2}"),
        "ProgressBiosLog",
        CommonValues.Version1,
        (CommodityType) 33,
        "BiosLog.proto",
        (DatatypeState) 1,
        (CollectionTrigger) 3,
        (Volatility) 2,
        TimeSpan.FromDays(1d),
        TimeSpan.FromSeconds(15d)) {
        Description = "BIOS Log for Type Progress",
      };
      _metadata = metadata;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public ProgressBiosLog() {
      
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public ProgressBiosLog(ProgressBiosLog other) : this() {
      // Attributes are deep-cloned so that changes to the copy do not reach the source, while the
      // enum is copied by value.
      attributes_ = other.attributes_ != null ? other.attributes_.Clone() : null;
      eventCode_ = other.eventCode_;
      _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public ProgressBiosLog Clone() {
      return new ProgressBiosLog(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.BiosLogAttributes Attributes {
      get { return attributes_; }
      set {
        // Assigning null clears the field.
        attributes_ = value;
      }
    }
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.ProgressEventCode EventCode {
      get { return eventCode_; }
      set {
        eventCode_ = value;
      }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ProgressBiosLog);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(ProgressBiosLog other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals handles a null on either side before it compares the attribute contents.
      if (!object.Equals(Attributes, other.Attributes)) return false;
      if (EventCode != other.EventCode) return false;
      // Two messages that differ only in unrecognized fields compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and mixes in only set fields, so an empty message with Reserved and
      // no attributes hashes to 1.
      int hash = 1;
      if (attributes_ != null) hash ^= Attributes.GetHashCode();
      if (EventCode != global::Torritix.TechHub.Datatypes.ProgressEventCode.Reserved) hash ^= EventCode.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString() {
      // DebuggerDisplay also shows this JSON form.
      return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (attributes_ != null) {
        // Tag 10 is field 1 shifted left by three and combined with wire type 2, which marks a
        // length-delimited value.
        output.WriteRawTag(10);
        output.WriteMessage(Attributes);
      }
      // A Reserved event code counts as unset and is never written, so it does not survive a round
      // trip as an explicit value and cannot be told apart from a missing one.
      if (EventCode != global::Torritix.TechHub.Datatypes.ProgressEventCode.Reserved) {
        // Tag 16 is field 2 shifted left by three and combined with wire type 0, which marks a
        // varint.
        output.WriteRawTag(16);
        output.WriteEnum((int) EventCode);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (attributes_ != null) {
        // This counts one byte for the tag plus the length-prefixed message size, and it must
        // match what InternalWriteTo writes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Attributes);
      }
      if (EventCode != global::Torritix.TechHub.Datatypes.ProgressEventCode.Reserved) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) EventCode);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(ProgressBiosLog other) {
      if (other == null) {
        return;
      }
      if (other.attributes_ != null) {
        // The submessage is created only when missing, so an existing one is merged field by field
        // rather than replaced.
        if (attributes_ == null) {
          Attributes = new global::Torritix.TechHub.Datatypes.BiosLogAttributes();
        }
        Attributes.MergeFrom(other.Attributes);
      }
      // Reserved in the source never overwrites a code already set here, so merging cannot clear
      // the event code.
      if (other.EventCode != global::Torritix.TechHub.Datatypes.ProgressEventCode.Reserved) {
        EventCode = other.EventCode;
      }
      // Unknown fields from both messages are combined instead of overwritten.
      _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognized tags are kept rather than dropped, including fields 1 and 2 that arrive
            // with an unexpected wire type.
            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 appears more than once, each occurrence merges into the same instance.
            if (attributes_ == null) {
              Attributes = new global::Torritix.TechHub.Datatypes.BiosLogAttributes();
            }
            input.ReadMessage(Attributes);
            break;
          }
          case 16: {
            // A later occurrence overwrites an earlier one, and numbers the enum does not define
            // are still stored through the cast.
            EventCode = (global::Torritix.TechHub.Datatypes.ProgressEventCode) input.ReadEnum();
            break;
          }
        }
      }
    }
  }
}
