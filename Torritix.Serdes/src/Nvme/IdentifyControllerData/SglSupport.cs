#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  public sealed partial class IdentifyControllerData {
    public static partial class Types {
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class SglSupport : pb::IMessage<SglSupport>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<SglSupport> _parser = new pb::MessageParser<SglSupport>(() => new SglSupport());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<SglSupport> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[23]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SglSupport() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SglSupport(SglSupport other) : this() {
          sglSupportState_ = other.sglSupportState_;
          supportKeyedSglDataBlock_ = other.supportKeyedSglDataBlock_;
          supportSglBitBucket_ = other.supportSglBitBucket_;
          supportByteAlignedContiguousPhysicalBuffer_ = other.supportByteAlignedContiguousPhysicalBuffer_;
          supportMetadata_ = other.supportMetadata_;
          supportMetadataPointer_ = other.supportMetadataPointer_;
          supportAddress_ = other.supportAddress_;
          supportTransportSglDataBlock_ = other.supportTransportSglDataBlock_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SglSupport Clone() {
          return new SglSupport(this);
        }

        /// <summary>Field number for the "sgl_support_state" field.</summary>
        public const int SglSupportStateFieldNumber = 1;
        private int sglSupportState_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int SglSupportState {
          get { return sglSupportState_; }
          set {
            sglSupportState_ = value;
          }
        }

        /// <summary>Field number for the "support_keyed_sgl_data_block" field.</summary>
        public const int SupportKeyedSglDataBlockFieldNumber = 2;
        private bool supportKeyedSglDataBlock_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportKeyedSglDataBlock {
          get { return supportKeyedSglDataBlock_; }
          set {
            supportKeyedSglDataBlock_ = value;
          }
        }

        /// <summary>Field number for the "support_sgl_bit_bucket" field.</summary>
        public const int SupportSglBitBucketFieldNumber = 3;
        private bool supportSglBitBucket_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportSglBitBucket {
          get { return supportSglBitBucket_; }
          set {
            supportSglBitBucket_ = value;
          }
        }

        /// <summary>Field number for the "support_byte_aligned_contiguous_physical_buffer" field.</summary>
        public const int SupportByteAlignedContiguousPhysicalBufferFieldNumber = 4;
        private bool supportByteAlignedContiguousPhysicalBuffer_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportByteAlignedContiguousPhysicalBuffer {
          get { return supportByteAlignedContiguousPhysicalBuffer_; }
          set {
            supportByteAlignedContiguousPhysicalBuffer_ = value;
          }
        }

        /// <summary>Field number for the "support_metadata" field.</summary>
        public const int SupportMetadataFieldNumber = 5;
        private bool supportMetadata_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportMetadata {
          get { return supportMetadata_; }
          set {
            supportMetadata_ = value;
          }
        }

        /// <summary>Field number for the "support_metadata_pointer" field.</summary>
        public const int SupportMetadataPointerFieldNumber = 6;
        private bool supportMetadataPointer_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportMetadataPointer {
          get { return supportMetadataPointer_; }
          set {
            supportMetadataPointer_ = value;
          }
        }

        /// <summary>Field number for the "support_address" field.</summary>
        public const int SupportAddressFieldNumber = 7;
        private bool supportAddress_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportAddress {
          get { return supportAddress_; }
          set {
            supportAddress_ = value;
          }
        }

        /// <summary>Field number for the "support_transport_sgl_data_block" field.</summary>
        public const int SupportTransportSglDataBlockFieldNumber = 8;
        private bool supportTransportSglDataBlock_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportTransportSglDataBlock {
          get { return supportTransportSglDataBlock_; }
          set {
            supportTransportSglDataBlock_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as SglSupport);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(SglSupport other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (SglSupportState != other.SglSupportState) return false;
          if (SupportKeyedSglDataBlock != other.SupportKeyedSglDataBlock) return false;
          if (SupportSglBitBucket != other.SupportSglBitBucket) return false;
          if (SupportByteAlignedContiguousPhysicalBuffer != other.SupportByteAlignedContiguousPhysicalBuffer) return false;
          if (SupportMetadata != other.SupportMetadata) return false;
          if (SupportMetadataPointer != other.SupportMetadataPointer) return false;
          if (SupportAddress != other.SupportAddress) return false;
          if (SupportTransportSglDataBlock != other.SupportTransportSglDataBlock) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (SglSupportState != 0) hash ^= SglSupportState.GetHashCode();
          if (SupportKeyedSglDataBlock != false) hash ^= SupportKeyedSglDataBlock.GetHashCode();
          if (SupportSglBitBucket != false) hash ^= SupportSglBitBucket.GetHashCode();
          if (SupportByteAlignedContiguousPhysicalBuffer != false) hash ^= SupportByteAlignedContiguousPhysicalBuffer.GetHashCode();
          if (SupportMetadata != false) hash ^= SupportMetadata.GetHashCode();
          if (SupportMetadataPointer != false) hash ^= SupportMetadataPointer.GetHashCode();
          if (SupportAddress != false) hash ^= SupportAddress.GetHashCode();
          if (SupportTransportSglDataBlock != false) hash ^= SupportTransportSglDataBlock.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (SglSupportState != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(SglSupportState);
          }
          if (SupportKeyedSglDataBlock != false) {
            output.WriteRawTag(16);
            output.WriteBool(SupportKeyedSglDataBlock);
          }
          if (SupportSglBitBucket != false) {
            output.WriteRawTag(24);
            output.WriteBool(SupportSglBitBucket);
          }
          if (SupportByteAlignedContiguousPhysicalBuffer != false) {
            output.WriteRawTag(32);
            output.WriteBool(SupportByteAlignedContiguousPhysicalBuffer);
          }
          if (SupportMetadata != false) {
            output.WriteRawTag(40);
            output.WriteBool(SupportMetadata);
          }
          if (SupportMetadataPointer != false) {
            output.WriteRawTag(48);
            output.WriteBool(SupportMetadataPointer);
          }
          if (SupportAddress != false) {
            output.WriteRawTag(56);
            output.WriteBool(SupportAddress);
          }
          if (SupportTransportSglDataBlock != false) {
            output.WriteRawTag(64);
            output.WriteBool(SupportTransportSglDataBlock);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (SglSupportState != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(SglSupportState);
          }
          if (SupportKeyedSglDataBlock != false) {
            size += 1 + 1;
          }
          if (SupportSglBitBucket != false) {
            size += 1 + 1;
          }
          if (SupportByteAlignedContiguousPhysicalBuffer != false) {
            size += 1 + 1;
          }
          if (SupportMetadata != false) {
            size += 1 + 1;
          }
          if (SupportMetadataPointer != false) {
            size += 1 + 1;
          }
          if (SupportAddress != false) {
            size += 1 + 1;
          }
          if (SupportTransportSglDataBlock != false) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(SglSupport other) {
          if (other == null) {
            return;
          }
          if (other.SglSupportState != 0) {
            SglSupportState = other.SglSupportState;
          }
          if (other.SupportKeyedSglDataBlock != false) {
            SupportKeyedSglDataBlock = other.SupportKeyedSglDataBlock;
          }
          if (other.SupportSglBitBucket != false) {
            SupportSglBitBucket = other.SupportSglBitBucket;
          }
          if (other.SupportByteAlignedContiguousPhysicalBuffer != false) {
            SupportByteAlignedContiguousPhysicalBuffer = other.SupportByteAlignedContiguousPhysicalBuffer;
          }
          if (other.SupportMetadata != false) {
            SupportMetadata = other.SupportMetadata;
          }
          if (other.SupportMetadataPointer != false) {
            SupportMetadataPointer = other.SupportMetadataPointer;
          }
          if (other.SupportAddress != false) {
            SupportAddress = other.SupportAddress;
          }
          if (other.SupportTransportSglDataBlock != false) {
            SupportTransportSglDataBlock = other.SupportTransportSglDataBlock;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                SglSupportState = input.ReadInt32();
                break;
              }
              case 16: {
                SupportKeyedSglDataBlock = input.ReadBool();
                break;
              }
              case 24: {
                SupportSglBitBucket = input.ReadBool();
                break;
              }
              case 32: {
                SupportByteAlignedContiguousPhysicalBuffer = input.ReadBool();
                break;
              }
              case 40: {
                SupportMetadata = input.ReadBool();
                break;
              }
              case 48: {
                SupportMetadataPointer = input.ReadBool();
                break;
              }
              case 56: {
                SupportAddress = input.ReadBool();
                break;
              }
              case 64: {
                SupportTransportSglDataBlock = input.ReadBool();
                break;
              }
            }
          }
        }

      }
    }
  }

}

#endregion Designer generated code
