/*
 * Defines HostMetadataLore, a protobuf message with two optional sub-messages, Prelude in field 1
 * and HostMetadata in field 2. A null reference means the field is absent. Absent fields are
 * skipped on write, in size and in the hash, and two messages compare equal when both lack the
 * same field. Merging and parsing fill an existing sub-message rather than replace it, creating an
 * empty one first when it is missing. Unknown tags are kept and written back after the known
 * fields.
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
    /// The debugger shows the diagnostic JSON from ToString.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class HostMetadataLore : pb::IMessage<HostMetadataLore>, pb::IBufferMessage {
      /// <summary>
      /// One parser is shared by all callers; each parse starts from a fresh empty message.
      /// </summary>
      private static readonly pb::MessageParser<HostMetadataLore> _parser = new pb::MessageParser<HostMetadataLore>(() => new HostMetadataLore());
      /// <summary>
      /// Null until an unknown tag is read or merged in.
      /// </summary>
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public static pb::MessageParser<HostMetadataLore> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Index 1 picks this message by its position in the HostMetadataReflection file.
        get { return global::Torritix.Serdes.Nvme.HostMetadataReflection.Descriptor.MessageTypes[1]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public HostMetadataLore() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public HostMetadataLore(HostMetadataLore other) : this() {
        // Each present sub-message is cloned and each absent one stays null, so the copy shares no
        // mutable state with the source.
        prelude_ = other.prelude_ != null ? other.prelude_.Clone() : null;
        hostMetadata_ = other.hostMetadata_ != null ? other.hostMetadata_.Clone() : null;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public HostMetadataLore Clone() {
        return new HostMetadataLore(this);
      }

      /// <summary>Field number for the "prelude" field.</summary>
      public const int PreludeFieldNumber = 1;
      /// <summary>
      /// Null means the prelude field is not set.
      /// </summary>
      private global::Torritix.Serdes.Prelude prelude_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public global::Torritix.Serdes.Prelude Prelude {
        get { return prelude_; }
        set {
          // Assigning null clears the field, so it is left out of serialization.
          prelude_ = value;
        }
      }

      /// <summary>Field number for the "host_metadata" field.</summary>
      public const int HostMetadataFieldNumber = 2;
      /// <summary>
      /// Null means the host_metadata field is not set.
      /// </summary>
      private global::Torritix.Serdes.Nvme.HostMetadata hostMetadata_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public global::Torritix.Serdes.Nvme.HostMetadata HostMetadata {
        get { return hostMetadata_; }
        set {
          hostMetadata_ = value;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as HostMetadataLore);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool Equals(HostMetadataLore other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // object.Equals treats two nulls as equal and a null against a set value as unequal, then
        // compares by value.
        if (!object.Equals(Prelude, other.Prelude)) return false;
        if (!object.Equals(HostMetadata, other.HostMetadata)) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        // Unset fields add nothing to the hash, so a message with no fields set hashes to 1 unless
        // it holds unknown fields.
        if (prelude_ != null) hash ^= Prelude.GetHashCode();
        if (hostMetadata_ != null) hash ^= HostMetadata.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        if (prelude_ != null) {
          // Tag 10 is field 1 with wire type 2: 1*8+2.
          output.WriteRawTag(10);
          // Writes a varint length followed by the sub-message's bytes.
          output.WriteMessage(Prelude);
        }
        if (hostMetadata_ != null) {
          // Tag 18 is field 2 with wire type 2: 2*8+2.
          output.WriteRawTag(18);
          output.WriteMessage(HostMetadata);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public int CalculateSize() {
        int size = 0;
        if (prelude_ != null) {
          // One byte for the tag plus the sub-message size with its length prefix; a 20-byte
          // prelude adds 1+1+20 = 22.
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(Prelude);
        }
        if (hostMetadata_ != null) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(HostMetadata);
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public void MergeFrom(HostMetadataLore other) {
        // Merging from null does nothing.
        if (other == null) {
          return;
        }
        // A sub-message that is set in the other message is merged field by field into ours
        // instead of replacing it, and an empty one is created first if ours is unset; fields
        // unset in the other message leave ours unchanged.
        if (other.prelude_ != null) {
          if (prelude_ == null) {
            Prelude = new global::Torritix.Serdes.Prelude();
          }
          Prelude.MergeFrom(other.Prelude);
        }
        if (other.hostMetadata_ != null) {
          if (hostMetadata_ == null) {
            HostMetadata = new global::Torritix.Serdes.Nvme.HostMetadata();
          }
          HostMetadata.MergeFrom(other.HostMetadata);
        }
        // The other message's unknown fields are added to ours.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        // The loop ends when ReadTag returns 0 at the end of the input or of the length limit.
        while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
            default:
              // Unrecognised tags are saved for round-trip writing rather than dropped.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 10: {
              // If the same field appears more than once, later copies merge into the instance
              // created by the first one, not a new one.
              if (prelude_ == null) {
                Prelude = new global::Torritix.Serdes.Prelude();
              }
              // Reads the length prefix and merges that many bytes into the existing prelude.
              input.ReadMessage(Prelude);
              break;
            }
            case 18: {
              // Same rule as for the prelude: an existing HostMetadata is filled in, so repeated
              // occurrences combine.
              if (hostMetadata_ == null) {
                HostMetadata = new global::Torritix.Serdes.Nvme.HostMetadata();
              }
              input.ReadMessage(HostMetadata);
              break;
            }
          }
        }
      }
    }
}
