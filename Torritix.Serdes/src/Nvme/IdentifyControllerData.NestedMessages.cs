/*
 * Protocol Buffers message types nested under IdentifyControllerData.Types:
 * AsymmetricNamespaceAccessCap with seven boolean flags, SubmissionQueueEntrySize and
 * CompletionQueueEntrySize with the same pair of int32 fields, and OptionalNvmCommandSupport with
 * eight boolean flags. Writing runs from WriteTo through the library's WriteRawMessage back into
 * InternalWriteTo. Parsing runs from MergeFrom(CodedInputStream) through ReadRawMessage into
 * InternalMergeFrom. Each message emits only fields that differ from their default of false or
 * zero, and CalculateSize applies the same tests so its byte count matches what InternalWriteTo
 * writes. Tags the parser does not recognise are kept in _unknownFields, which is copied,
 * compared, hashed, merged and written out again alongside the known fields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Torritix.Serdes.Nvme {

  #region Messages
  public sealed partial class IdentifyControllerData : pb::IMessage<IdentifyControllerData>, pb::IBufferMessage {
    #region Nested types
    /// <summary>Container for nested types declared in the IdentifyControllerData message type.</summary>
    public static partial class Types {
      public sealed partial class AsymmetricNamespaceAccessCap : pb::IMessage<AsymmetricNamespaceAccessCap>, pb::IBufferMessage {
        /// <summary>
        /// Shared, immutable parser whose factory lambda supplies an empty
        /// AsymmetricNamespaceAccessCap for the library to fill through InternalMergeFrom.
        /// </summary>
        private static readonly pb::MessageParser<AsymmetricNamespaceAccessCap> _parser = new pb::MessageParser<AsymmetricNamespaceAccessCap>(() => new AsymmetricNamespaceAccessCap());

        /// <summary>
        /// Serialises fields in ascending field-number order, each preceded by a one-byte tag equal
        /// to the field number shifted left three bits with wire type 0 (varint): field 1 gives 1
        /// &lt;&lt; 3 = 8 and field 7 gives 7 &lt;&lt; 3 = 56. Flags that are false are skipped
        /// entirely, so a message with every flag false and no unknown fields writes zero bytes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Each test here must stay identical to the matching test in CalculateSize, or the
          // computed length would disagree with the bytes actually written.
          if (ReportAnaOptimizedState != false) {
            output.WriteRawTag(8);
            output.WriteBool(ReportAnaOptimizedState);
          }
          if (ReportAnaNonOptimizedState != false) {
            output.WriteRawTag(16);
            output.WriteBool(ReportAnaNonOptimizedState);
          }
          if (ReportAnaInaccessibleState != false) {
            output.WriteRawTag(24);
            output.WriteBool(ReportAnaInaccessibleState);
          }
          if (ReportAnaPersistentLossState != false) {
            output.WriteRawTag(32);
            output.WriteBool(ReportAnaPersistentLossState);
          }
          if (ReportAnaChangeState != false) {
            output.WriteRawTag(40);
            output.WriteBool(ReportAnaChangeState);
          }
          if (ImmutableAnagrpid != false) {
            output.WriteRawTag(48);
            output.WriteBool(ImmutableAnagrpid);
          }
          if (SupportNonZeroAnagrpid != false) {
            output.WriteRawTag(56);
            output.WriteBool(SupportNonZeroAnagrpid);
          }
          // Unknown fields are written after the known ones, so data carrying tags this type does
          // not recognise survives a parse-and-write round trip.
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Each true flag costs 1 + 1 bytes: one tag byte plus one varint byte for the value. With
        /// three flags true and no unknown fields the result is 3 * 2 = 6.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (ReportAnaOptimizedState != false) {
            size += 1 + 1;
          }
          if (ReportAnaNonOptimizedState != false) {
            size += 1 + 1;
          }
          if (ReportAnaInaccessibleState != false) {
            size += 1 + 1;
          }
          if (ReportAnaPersistentLossState != false) {
            size += 1 + 1;
          }
          if (ReportAnaChangeState != false) {
            size += 1 + 1;
          }
          if (ImmutableAnagrpid != false) {
            size += 1 + 1;
          }
          if (SupportNonZeroAnagrpid != false) {
            size += 1 + 1;
          }
          // Unknown fields add their own encoded length, matching InternalWriteTo, which writes
          // them last.
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// Merges another instance into this one, field by field; a null argument is ignored. Only
        /// flags that are true in other are copied, so a merge can set a flag but never clear one:
        /// if this has ReportAnaChangeState true and other has it false, it stays true.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(AsymmetricNamespaceAccessCap other) {
          if (other == null) {
            return;
          }
          if (other.ReportAnaOptimizedState != false) {
            ReportAnaOptimizedState = other.ReportAnaOptimizedState;
          }
          if (other.ReportAnaNonOptimizedState != false) {
            ReportAnaNonOptimizedState = other.ReportAnaNonOptimizedState;
          }
          if (other.ReportAnaInaccessibleState != false) {
            ReportAnaInaccessibleState = other.ReportAnaInaccessibleState;
          }
          if (other.ReportAnaPersistentLossState != false) {
            ReportAnaPersistentLossState = other.ReportAnaPersistentLossState;
          }
          if (other.ReportAnaChangeState != false) {
            ReportAnaChangeState = other.ReportAnaChangeState;
          }
          if (other.ImmutableAnagrpid != false) {
            ImmutableAnagrpid = other.ImmutableAnagrpid;
          }
          if (other.SupportNonZeroAnagrpid != false) {
            SupportNonZeroAnagrpid = other.SupportNonZeroAnagrpid;
          }
          // Combines both unknown-field sets instead of replacing this one; the static MergeFrom
          // returns the set to keep, so its result must be assigned back.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Parses from a CodedInputStream by handing its state to InternalMergeFrom through
        /// ReadRawMessage; fields absent from the input keep their current values.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Reads tags until ReadTag returns 0, which marks the end of the input or of the current
        /// length limit. Each known tag assigns its property, so a field that appears twice keeps
        /// the last value read.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          // Tags are matched as whole values, wire type included: field 1 sent length-delimited
          // arrives as tag (1 << 3) | 2 = 10, misses case 8 and falls to default, landing in
          // _unknownFields instead of ReportAnaOptimizedState.
          switch(tag) {
              default:
                // MergeFieldFrom consumes the field's value from the input as well as storing it,
                // creating the set when _unknownFields is null; without consuming it the loop
                // would read the value bytes as the next tag.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                ReportAnaOptimizedState = input.ReadBool();
                break;
              }
              case 16: {
                ReportAnaNonOptimizedState = input.ReadBool();
                break;
              }
              case 24: {
                ReportAnaInaccessibleState = input.ReadBool();
                break;
              }
              case 32: {
                ReportAnaPersistentLossState = input.ReadBool();
                break;
              }
              case 40: {
                ReportAnaChangeState = input.ReadBool();
                break;
              }
              case 48: {
                ImmutableAnagrpid = input.ReadBool();
                break;
              }
              case 56: {
                SupportNonZeroAnagrpid = input.ReadBool();
                break;
              }
            }
          }
        }
      }

      /// <summary>
      /// SubmissionQueueEntrySize holds two int32 values, RequiredEntrySize as field 1 and
      /// MaxEntrySize as field 2. The debugger display shows ToString() unquoted, which is the JSON
      /// diagnostic form.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class SubmissionQueueEntrySize : pb::IMessage<SubmissionQueueEntrySize>, pb::IBufferMessage {
        private static readonly pb::MessageParser<SubmissionQueueEntrySize> _parser = new pb::MessageParser<SubmissionQueueEntrySize>(() => new SubmissionQueueEntrySize());
        /// <summary>
        /// Holds fields read with unrecognised tags. It stays null until one is parsed, cloned or
        /// merged in, and each method below that touches it tolerates null.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        /// <summary>
        /// Static parsing entry point, for example
        /// SubmissionQueueEntrySize.Parser.ParseFrom(bytes); it always returns the shared _parser
        /// instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pb::MessageParser<SubmissionQueueEntrySize> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Looks up this message's descriptor by its position among the parent's nested types.
          // Index 15 must match where the type sits in the parent's schema, or descriptor-driven
          // code such as ToString would use the wrong field list.
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[15]; }
        }

        /// <summary>
        /// Explicit interface member so code holding only an IMessage reaches the same static
        /// descriptor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public SubmissionQueueEntrySize() {
        }

        /// <summary>
        /// Copy constructor behind Clone. Both ints are copied by value and the unknown-field set
        /// is cloned, so later changes to either instance's unknown fields do not show in the
        /// other.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public SubmissionQueueEntrySize(SubmissionQueueEntrySize other) : this() {
          requiredEntrySize_ = other.requiredEntrySize_;
          maxEntrySize_ = other.maxEntrySize_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public SubmissionQueueEntrySize Clone() {
          return new SubmissionQueueEntrySize(this);
        }

        /// <summary>Field number for the "required_entry_size" field.</summary>
        public const int RequiredEntrySizeFieldNumber = 1;
        /// <summary>
        /// Defaults to 0. Because 0 is never written, a field set to 0 and a field absent from the
        /// input look the same after a round trip.
        /// </summary>
        private int requiredEntrySize_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int RequiredEntrySize {
          get { return requiredEntrySize_; }
          set {
            requiredEntrySize_ = value;
          }
        }

        /// <summary>Field number for the "max_entry_size" field.</summary>
        public const int MaxEntrySizeFieldNumber = 2;
        private int maxEntrySize_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int MaxEntrySize {
          get { return maxEntrySize_; }
          set {
            maxEntrySize_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other) {
          // Any object that is not a SubmissionQueueEntrySize becomes null through the as cast and
          // so compares unequal.
          return Equals(other as SubmissionQueueEntrySize);
        }

        /// <summary>
        /// Value equality: the same reference short-circuits to true, null gives false, and
        /// otherwise both ints and the unknown-field sets must match. Two instances whose
        /// _unknownFields are both null compare equal through object.Equals(null, null).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(SubmissionQueueEntrySize other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (RequiredEntrySize != other.RequiredEntrySize) return false;
          if (MaxEntrySize != other.MaxEntrySize) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Starts from 1 and XORs in the hash of each non-zero field and of the unknown-field set,
        /// so messages that are equal under Equals hash alike. int.GetHashCode returns the value
        /// itself, so RequiredEntrySize 6 and MaxEntrySize 7 give 1 ^ 6 = 7, then 7 ^ 7 = 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (RequiredEntrySize != 0) hash ^= RequiredEntrySize.GetHashCode();
          if (MaxEntrySize != 0) hash ^= MaxEntrySize.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        /// <summary>
        /// Renders the message as JSON through its descriptor for display and logging; this is the
        /// text the DebuggerDisplay attribute on the class shows.
        /// </summary>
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

        /// <summary>
        /// Writes field 1 with tag 8 and field 2 with tag 16, both as varints, skipping zero
        /// values. For RequiredEntrySize 6 and MaxEntrySize 0 the output is the two bytes 8, 6.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (RequiredEntrySize != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(RequiredEntrySize);
          }
          if (MaxEntrySize != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(MaxEntrySize);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Each non-zero field costs one tag byte plus its varint length from ComputeInt32Size:
        /// values 1 to 127 take one byte, 128 to 16383 take two, and a negative int32 takes ten
        /// because it is sign-extended to 64 bits. RequiredEntrySize 6 and MaxEntrySize 200 give (1
        /// + 1) + (1 + 2) = 5.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (RequiredEntrySize != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(RequiredEntrySize);
          }
          if (MaxEntrySize != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(MaxEntrySize);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// Copies only non-zero fields from other, so a merge cannot reset a field to 0. Merging
        /// {RequiredEntrySize 6, MaxEntrySize 0} into {0, 7} yields {6, 7}, and a null other leaves
        /// this unchanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(SubmissionQueueEntrySize other) {
          if (other == null) {
            return;
          }
          if (other.RequiredEntrySize != 0) {
            RequiredEntrySize = other.RequiredEntrySize;
          }
          if (other.MaxEntrySize != 0) {
            MaxEntrySize = other.MaxEntrySize;
          }
          // Unknown fields from both sides are combined, as in
          // AsymmetricNamespaceAccessCap.MergeFrom.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Same loop as in AsymmetricNamespaceAccessCap with two known tags, 8 for field 1 and 16
        /// for field 2, both read as varint int32. Any other tag, including field 1 or 2 with a
        /// different wire type, goes to _unknownFields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                RequiredEntrySize = input.ReadInt32();
                break;
              }
              case 16: {
                MaxEntrySize = input.ReadInt32();
                break;
              }
            }
          }
        }
      }

      /// <summary>
      /// CompletionQueueEntrySize has the same fields, tags and encoding as
      /// SubmissionQueueEntrySize and differs only in type and descriptor index. Its Equals casts
      /// with as, so an instance never equals a SubmissionQueueEntrySize even when both hold the
      /// same values.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class CompletionQueueEntrySize : pb::IMessage<CompletionQueueEntrySize>, pb::IBufferMessage {
        private static readonly pb::MessageParser<CompletionQueueEntrySize> _parser = new pb::MessageParser<CompletionQueueEntrySize>(() => new CompletionQueueEntrySize());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pb::MessageParser<CompletionQueueEntrySize> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Index 16 follows SubmissionQueueEntrySize at 15; both indexes must track the order of
          // nested types in the parent schema.
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[16]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public CompletionQueueEntrySize() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public CompletionQueueEntrySize(CompletionQueueEntrySize other) : this() {
          requiredEntrySize_ = other.requiredEntrySize_;
          maxEntrySize_ = other.maxEntrySize_;
          // Cloning the unknown-field set keeps the copy independent of the source, as in
          // SubmissionQueueEntrySize.
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public CompletionQueueEntrySize Clone() {
          return new CompletionQueueEntrySize(this);
        }

        /// <summary>Field number for the "required_entry_size" field.</summary>
        public const int RequiredEntrySizeFieldNumber = 1;
        private int requiredEntrySize_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int RequiredEntrySize {
          get { return requiredEntrySize_; }
          set {
            requiredEntrySize_ = value;
          }
        }

        /// <summary>Field number for the "max_entry_size" field.</summary>
        public const int MaxEntrySizeFieldNumber = 2;
        private int maxEntrySize_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int MaxEntrySize {
          get { return maxEntrySize_; }
          set {
            maxEntrySize_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as CompletionQueueEntrySize);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(CompletionQueueEntrySize other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (RequiredEntrySize != other.RequiredEntrySize) return false;
          if (MaxEntrySize != other.MaxEntrySize) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (RequiredEntrySize != 0) hash ^= RequiredEntrySize.GetHashCode();
          if (MaxEntrySize != 0) hash ^= MaxEntrySize.GetHashCode();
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

        /// <summary>
        /// Produces the same bytes as SubmissionQueueEntrySize does for the same values, so output
        /// from one parses into the other with both fields intact.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (RequiredEntrySize != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(RequiredEntrySize);
          }
          if (MaxEntrySize != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(MaxEntrySize);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (RequiredEntrySize != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(RequiredEntrySize);
          }
          if (MaxEntrySize != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(MaxEntrySize);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// Only non-zero fields are copied, so merging sets values but never clears them back to 0;
        /// a null other is a no-op.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(CompletionQueueEntrySize other) {
          if (other == null) {
            return;
          }
          if (other.RequiredEntrySize != 0) {
            RequiredEntrySize = other.RequiredEntrySize;
          }
          if (other.MaxEntrySize != 0) {
            MaxEntrySize = other.MaxEntrySize;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Tag 8 reads field 1 and tag 16 reads field 2; every other tag is kept in _unknownFields
        /// so it can be written back out.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                RequiredEntrySize = input.ReadInt32();
                break;
              }
              case 16: {
                MaxEntrySize = input.ReadInt32();
                break;
              }
            }
          }
        }
      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class OptionalNvmCommandSupport : pb::IMessage<OptionalNvmCommandSupport>, pb::IBufferMessage {
        /// <summary>
        /// Unknown-field store for OptionalNvmCommandSupport, whose eight boolean fields use field
        /// numbers 1 through 8; the copy constructor clones it instead of sharing it.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pb::MessageParser<OptionalNvmCommandSupport> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Index 17 places this type after CompletionQueueEntrySize among the parent's nested
          // types.
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[17]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public OptionalNvmCommandSupport() {
        }

        /// <summary>
        /// Copies all eight flags by value and clones the unknown-field set. A new field added to
        /// this message needs its own line here, or Clone would silently drop its value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public OptionalNvmCommandSupport(OptionalNvmCommandSupport other) : this() {
          supportCompare_ = other.supportCompare_;
          supportWriteUncorrectable_ = other.supportWriteUncorrectable_;
          supportDataSetMgmt_ = other.supportDataSetMgmt_;
          supportWriteZeroes_ = other.supportWriteZeroes_;
          supportSetFeaturesSave_ = other.supportSetFeaturesSave_;
          supportReservations_ = other.supportReservations_;
          supportTimestamp_ = other.supportTimestamp_;
          supportVerify_ = other.supportVerify_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public OptionalNvmCommandSupport Clone() {
          return new OptionalNvmCommandSupport(this);
        }

        /// <summary>Field number for the "support_compare" field.</summary>
        public const int SupportCompareFieldNumber = 1;
        /// <summary>
        /// Each of the eight flags follows the same pattern: a public field-number constant, a
        /// private bool that defaults to false, and a property whose setter stores any value
        /// without checks.
        /// </summary>
        private bool supportCompare_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool SupportCompare {
          get { return supportCompare_; }
          set {
            supportCompare_ = value;
          }
        }

        /// <summary>Field number for the "support_write_uncorrectable" field.</summary>
        public const int SupportWriteUncorrectableFieldNumber = 2;
        private bool supportWriteUncorrectable_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool SupportWriteUncorrectable {
          get { return supportWriteUncorrectable_; }
          set {
            supportWriteUncorrectable_ = value;
          }
        }

        /// <summary>Field number for the "support_data_set_mgmt" field.</summary>
        public const int SupportDataSetMgmtFieldNumber = 3;
        private bool supportDataSetMgmt_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool SupportDataSetMgmt {
          get { return supportDataSetMgmt_; }
          set {
            supportDataSetMgmt_ = value;
          }
        }

        /// <summary>Field number for the "support_write_zeroes" field.</summary>
        public const int SupportWriteZeroesFieldNumber = 4;
        private bool supportWriteZeroes_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool SupportWriteZeroes {
          get { return supportWriteZeroes_; }
          set {
            supportWriteZeroes_ = value;
          }
        }

        /// <summary>Field number for the "support_set_features_save" field.</summary>
        public const int SupportSetFeaturesSaveFieldNumber = 5;
        private bool supportSetFeaturesSave_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool SupportSetFeaturesSave {
          get { return supportSetFeaturesSave_; }
          set {
            supportSetFeaturesSave_ = value;
          }
        }

        /// <summary>Field number for the "support_reservations" field.</summary>
        public const int SupportReservationsFieldNumber = 6;
        private bool supportReservations_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool SupportReservations {
          get { return supportReservations_; }
          set {
            supportReservations_ = value;
          }
        }

        /// <summary>Field number for the "support_timestamp" field.</summary>
        public const int SupportTimestampFieldNumber = 7;
        private bool supportTimestamp_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool SupportTimestamp {
          get { return supportTimestamp_; }
          set {
            supportTimestamp_ = value;
          }
        }

        /// <summary>Field number for the "support_verify" field.</summary>
        public const int SupportVerifyFieldNumber = 8;
        private bool supportVerify_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool SupportVerify {
          get { return supportVerify_; }
          set {
            supportVerify_ = value;
          }
        }

        /// <summary>
        /// Delegates to Equals(OptionalNvmCommandSupport) through an as cast, so an object of any
        /// other type reaches that overload as null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as OptionalNvmCommandSupport);
        }
      }

    }
    #endregion
  }
  #endregion

}

#endregion
