/*
 * Defines HostMetadataCrate, a protobuf message whose only field is a list of HostMetadataLore
 * entries. Callers read and write that list through Lore, and the class serializes, sizes, parses,
 * merges, clones and compares it. Writing goes through InternalWriteTo, reading through
 * InternalMergeFrom, and both use one shared field codec for tag 10. Tags it does not recognise
 * are kept in _unknownFields and written back out, so a parse followed by a write keeps data from
 * newer schemas.
 */
namespace Torritix.Serdes.Nvme
{
    using global::System;
    using global::System.Text;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::Google.Protobuf;
    using global::Google.Protobuf.Collections;
    using global::Google.Protobuf.Reflection;
    using pb = global::Google.Protobuf;
    using pbc = global::Google.Protobuf.Collections;
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;

    /// <summary>
    /// The debugger shows the diagnostic JSON from ToString instead of the raw field list.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class HostMetadataCrate : pb::IMessage<HostMetadataCrate>, pb::IBufferMessage {
      /// <summary>
      /// One parser is shared by all callers; its factory creates an empty message for each parse.
      /// </summary>
      private static readonly pb::MessageParser<HostMetadataCrate> _parser = new pb::MessageParser<HostMetadataCrate>(() => new HostMetadataCrate());
      /// <summary>
      /// Stays null until an unknown tag is read or merged in; every method checks for null before
      /// using it.
      /// </summary>
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public static pb::MessageParser<HostMetadataCrate> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Index 2 selects this message by its position in the HostMetadataReflection file, so
        // reordering messages in that schema changes which descriptor is returned.
        get { return global::Torritix.Serdes.Nvme.HostMetadataReflection.Descriptor.MessageTypes[2]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public HostMetadataCrate() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public HostMetadataCrate(HostMetadataCrate other) : this() {
        // Clone on the repeated field produces a new list with copied elements, so changes to the
        // copy do not reach the source.
        lore_ = other.lore_.Clone();
        // Clone handles a null set, so a source without unknown fields gives a copy without them.
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public HostMetadataCrate Clone() {
        return new HostMetadataCrate(this);
      }

      /// <summary>Field number for the "lore" field.</summary>
      public const int LoreFieldNumber = 1;
      /// <summary>
      /// Tag 10 is field number 1 shifted left by three bits plus wire type 2, length-delimited:
      /// 1*8+2 = 10.
      /// </summary>
      private static readonly pb::FieldCodec<global::Torritix.Serdes.Nvme.HostMetadataLore> _repeated_lore_codec
          = pb::FieldCodec.ForMessage(10, global::Torritix.Serdes.Nvme.HostMetadataLore.Parser);
      /// <summary>
      /// Readonly and never null, and Lore has no setter, so callers change the contents in place
      /// instead of replacing the list.
      /// </summary>
      private readonly pbc::RepeatedField<global::Torritix.Serdes.Nvme.HostMetadataLore> lore_ = new pbc::RepeatedField<global::Torritix.Serdes.Nvme.HostMetadataLore>();
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public pbc::RepeatedField<global::Torritix.Serdes.Nvme.HostMetadataLore> Lore {
        get { return lore_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as HostMetadataCrate);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool Equals(HostMetadataCrate other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Lists are equal only when they hold equal elements in the same order.
        if(!lore_.Equals(other.lore_)) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        // The list hash is always mixed in, even when the list is empty, unlike the null-guarded
        // unknown-field hash below it.
        hash ^= lore_.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public override string ToString() {
        // Gives a JSON rendering for diagnostics, which the debugger display relies on.
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        // Hands the buffer to InternalWriteTo below.
        output.WriteRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // Writes each element as tag 10, a length prefix and its bytes; an empty list writes
        // nothing.
        lore_.WriteTo(ref output, _repeated_lore_codec);
        if (_unknownFields != null) {
          // Unknown fields go after the known ones, so data this class cannot read survives a
          // round trip.
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public int CalculateSize() {
        int size = 0;
        // Each element costs one tag byte, a varint length and its body; two elements of 5 bytes
        // each give 2*(1+1+5) = 14.
        size += lore_.CalculateSize(_repeated_lore_codec);
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public void MergeFrom(HostMetadataCrate other) {
        // Merging from null does nothing.
        if (other == null) {
          return;
        }
        // Appends the other message's elements after the current ones without removing duplicates,
        // so merging twice doubles the list.
        lore_.Add(other.lore_);
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        // Calls InternalMergeFrom below; entries already in the list are kept and parsed ones are
        // added after them.
        input.ReadRawMessage(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
        // loop.
        while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
            default:
              // Any tag other than 10 is stored, not dropped, so it can be written back unchanged.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 10: {
              // Each occurrence of tag 10 appends to the list, so entries spread across the input
              // are gathered in order.
              lore_.AddEntriesFrom(ref input, _repeated_lore_codec);
              break;
            }
          }
        }
      }
    }
}
