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
      public sealed partial class SanitizeCap : pb::IMessage<SanitizeCap>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<SanitizeCap> _parser = new pb::MessageParser<SanitizeCap>(() => new SanitizeCap());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<SanitizeCap> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[13]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SanitizeCap() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SanitizeCap(SanitizeCap other) : this() {
          supportCryptoErase_ = other.supportCryptoErase_;
          supportBlockErase_ = other.supportBlockErase_;
          supportOverwrite_ = other.supportOverwrite_;
          noDeallocateInhibited_ = other.noDeallocateInhibited_;
          noDeallocateModifiesMediaAfterSanitize_ = other.noDeallocateModifiesMediaAfterSanitize_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SanitizeCap Clone() {
          return new SanitizeCap(this);
        }

        /// <summary>Field number for the "support_crypto_erase" field.</summary>
        public const int SupportCryptoEraseFieldNumber = 1;
        private bool supportCryptoErase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportCryptoErase {
          get { return supportCryptoErase_; }
          set {
            supportCryptoErase_ = value;
          }
        }

        /// <summary>Field number for the "support_block_erase" field.</summary>
        public const int SupportBlockEraseFieldNumber = 2;
        private bool supportBlockErase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportBlockErase {
          get { return supportBlockErase_; }
          set {
            supportBlockErase_ = value;
          }
        }

        /// <summary>Field number for the "support_overwrite" field.</summary>
        public const int SupportOverwriteFieldNumber = 3;
        private bool supportOverwrite_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportOverwrite {
          get { return supportOverwrite_; }
          set {
            supportOverwrite_ = value;
          }
        }

        /// <summary>Field number for the "no_deallocate_inhibited" field.</summary>
        public const int NoDeallocateInhibitedFieldNumber = 4;
        private bool noDeallocateInhibited_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool NoDeallocateInhibited {
          get { return noDeallocateInhibited_; }
          set {
            noDeallocateInhibited_ = value;
          }
        }

        /// <summary>Field number for the "no_deallocate_modifies_media_after_sanitize" field.</summary>
        public const int NoDeallocateModifiesMediaAfterSanitizeFieldNumber = 5;
        private int noDeallocateModifiesMediaAfterSanitize_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int NoDeallocateModifiesMediaAfterSanitize {
          get { return noDeallocateModifiesMediaAfterSanitize_; }
          set {
            noDeallocateModifiesMediaAfterSanitize_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as SanitizeCap);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(SanitizeCap other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (SupportCryptoErase != other.SupportCryptoErase) return false;
          if (SupportBlockErase != other.SupportBlockErase) return false;
          if (SupportOverwrite != other.SupportOverwrite) return false;
          if (NoDeallocateInhibited != other.NoDeallocateInhibited) return false;
          if (NoDeallocateModifiesMediaAfterSanitize != other.NoDeallocateModifiesMediaAfterSanitize) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (SupportCryptoErase != false) hash ^= SupportCryptoErase.GetHashCode();
          if (SupportBlockErase != false) hash ^= SupportBlockErase.GetHashCode();
          if (SupportOverwrite != false) hash ^= SupportOverwrite.GetHashCode();
          if (NoDeallocateInhibited != false) hash ^= NoDeallocateInhibited.GetHashCode();
          if (NoDeallocateModifiesMediaAfterSanitize != 0) hash ^= NoDeallocateModifiesMediaAfterSanitize.GetHashCode();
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
          if (SupportCryptoErase != false) {
            output.WriteRawTag(8);
            output.WriteBool(SupportCryptoErase);
          }
          if (SupportBlockErase != false) {
            output.WriteRawTag(16);
            output.WriteBool(SupportBlockErase);
          }
          if (SupportOverwrite != false) {
            output.WriteRawTag(24);
            output.WriteBool(SupportOverwrite);
          }
          if (NoDeallocateInhibited != false) {
            output.WriteRawTag(32);
            output.WriteBool(NoDeallocateInhibited);
          }
          if (NoDeallocateModifiesMediaAfterSanitize != 0) {
            output.WriteRawTag(40);
            output.WriteInt32(NoDeallocateModifiesMediaAfterSanitize);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (SupportCryptoErase != false) {
            size += 1 + 1;
          }
          if (SupportBlockErase != false) {
            size += 1 + 1;
          }
          if (SupportOverwrite != false) {
            size += 1 + 1;
          }
          if (NoDeallocateInhibited != false) {
            size += 1 + 1;
          }
          if (NoDeallocateModifiesMediaAfterSanitize != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(NoDeallocateModifiesMediaAfterSanitize);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(SanitizeCap other) {
          if (other == null) {
            return;
          }
          if (other.SupportCryptoErase != false) {
            SupportCryptoErase = other.SupportCryptoErase;
          }
          if (other.SupportBlockErase != false) {
            SupportBlockErase = other.SupportBlockErase;
          }
          if (other.SupportOverwrite != false) {
            SupportOverwrite = other.SupportOverwrite;
          }
          if (other.NoDeallocateInhibited != false) {
            NoDeallocateInhibited = other.NoDeallocateInhibited;
          }
          if (other.NoDeallocateModifiesMediaAfterSanitize != 0) {
            NoDeallocateModifiesMediaAfterSanitize = other.NoDeallocateModifiesMediaAfterSanitize;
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
                SupportCryptoErase = input.ReadBool();
                break;
              }
              case 16: {
                SupportBlockErase = input.ReadBool();
                break;
              }
              case 24: {
                SupportOverwrite = input.ReadBool();
                break;
              }
              case 32: {
                NoDeallocateInhibited = input.ReadBool();
                break;
              }
              case 40: {
                NoDeallocateModifiesMediaAfterSanitize = input.ReadInt32();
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
