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
      public sealed partial class FormatNvmAttributes : pb::IMessage<FormatNvmAttributes>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<FormatNvmAttributes> _parser = new pb::MessageParser<FormatNvmAttributes>(() => new FormatNvmAttributes());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<FormatNvmAttributes> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[19]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FormatNvmAttributes() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FormatNvmAttributes(FormatNvmAttributes other) : this() {
          formatAllNamespaces_ = other.formatAllNamespaces_;
          secureEraseAllNamespaces_ = other.secureEraseAllNamespaces_;
          supportCryptoErase_ = other.supportCryptoErase_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FormatNvmAttributes Clone() {
          return new FormatNvmAttributes(this);
        }

        /// <summary>Field number for the "format_all_namespaces" field.</summary>
        public const int FormatAllNamespacesFieldNumber = 1;
        private bool formatAllNamespaces_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool FormatAllNamespaces {
          get { return formatAllNamespaces_; }
          set {
            formatAllNamespaces_ = value;
          }
        }

        /// <summary>Field number for the "secure_erase_all_namespaces" field.</summary>
        public const int SecureEraseAllNamespacesFieldNumber = 2;
        private bool secureEraseAllNamespaces_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SecureEraseAllNamespaces {
          get { return secureEraseAllNamespaces_; }
          set {
            secureEraseAllNamespaces_ = value;
          }
        }

        /// <summary>Field number for the "support_crypto_erase" field.</summary>
        public const int SupportCryptoEraseFieldNumber = 3;
        private bool supportCryptoErase_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportCryptoErase {
          get { return supportCryptoErase_; }
          set {
            supportCryptoErase_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as FormatNvmAttributes);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(FormatNvmAttributes other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (FormatAllNamespaces != other.FormatAllNamespaces) return false;
          if (SecureEraseAllNamespaces != other.SecureEraseAllNamespaces) return false;
          if (SupportCryptoErase != other.SupportCryptoErase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (FormatAllNamespaces != false) hash ^= FormatAllNamespaces.GetHashCode();
          if (SecureEraseAllNamespaces != false) hash ^= SecureEraseAllNamespaces.GetHashCode();
          if (SupportCryptoErase != false) hash ^= SupportCryptoErase.GetHashCode();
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
          if (FormatAllNamespaces != false) {
            output.WriteRawTag(8);
            output.WriteBool(FormatAllNamespaces);
          }
          if (SecureEraseAllNamespaces != false) {
            output.WriteRawTag(16);
            output.WriteBool(SecureEraseAllNamespaces);
          }
          if (SupportCryptoErase != false) {
            output.WriteRawTag(24);
            output.WriteBool(SupportCryptoErase);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (FormatAllNamespaces != false) {
            size += 1 + 1;
          }
          if (SecureEraseAllNamespaces != false) {
            size += 1 + 1;
          }
          if (SupportCryptoErase != false) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(FormatNvmAttributes other) {
          if (other == null) {
            return;
          }
          if (other.FormatAllNamespaces != false) {
            FormatAllNamespaces = other.FormatAllNamespaces;
          }
          if (other.SecureEraseAllNamespaces != false) {
            SecureEraseAllNamespaces = other.SecureEraseAllNamespaces;
          }
          if (other.SupportCryptoErase != false) {
            SupportCryptoErase = other.SupportCryptoErase;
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
                FormatAllNamespaces = input.ReadBool();
                break;
              }
              case 16: {
                SecureEraseAllNamespaces = input.ReadBool();
                break;
              }
              case 24: {
                SupportCryptoErase = input.ReadBool();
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
