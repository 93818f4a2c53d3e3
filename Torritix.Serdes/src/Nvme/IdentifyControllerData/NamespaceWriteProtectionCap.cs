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
      public sealed partial class NamespaceWriteProtectionCap : pb::IMessage<NamespaceWriteProtectionCap>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<NamespaceWriteProtectionCap> _parser = new pb::MessageParser<NamespaceWriteProtectionCap>(() => new NamespaceWriteProtectionCap());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<NamespaceWriteProtectionCap> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[22]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public NamespaceWriteProtectionCap() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public NamespaceWriteProtectionCap(NamespaceWriteProtectionCap other) : this() {
          supportWriteProtect_ = other.supportWriteProtect_;
          supportWriteProtectUntilPowerCycle_ = other.supportWriteProtectUntilPowerCycle_;
          supportPermanentWriteProtect_ = other.supportPermanentWriteProtect_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public NamespaceWriteProtectionCap Clone() {
          return new NamespaceWriteProtectionCap(this);
        }

        /// <summary>Field number for the "support_write_protect" field.</summary>
        public const int SupportWriteProtectFieldNumber = 1;
        private bool supportWriteProtect_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportWriteProtect {
          get { return supportWriteProtect_; }
          set {
            supportWriteProtect_ = value;
          }
        }

        /// <summary>Field number for the "support_write_protect_until_power_cycle" field.</summary>
        public const int SupportWriteProtectUntilPowerCycleFieldNumber = 2;
        private bool supportWriteProtectUntilPowerCycle_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportWriteProtectUntilPowerCycle {
          get { return supportWriteProtectUntilPowerCycle_; }
          set {
            supportWriteProtectUntilPowerCycle_ = value;
          }
        }

        /// <summary>Field number for the "support_permanent_write_protect" field.</summary>
        public const int SupportPermanentWriteProtectFieldNumber = 3;
        private bool supportPermanentWriteProtect_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportPermanentWriteProtect {
          get { return supportPermanentWriteProtect_; }
          set {
            supportPermanentWriteProtect_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as NamespaceWriteProtectionCap);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(NamespaceWriteProtectionCap other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (SupportWriteProtect != other.SupportWriteProtect) return false;
          if (SupportWriteProtectUntilPowerCycle != other.SupportWriteProtectUntilPowerCycle) return false;
          if (SupportPermanentWriteProtect != other.SupportPermanentWriteProtect) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (SupportWriteProtect != false) hash ^= SupportWriteProtect.GetHashCode();
          if (SupportWriteProtectUntilPowerCycle != false) hash ^= SupportWriteProtectUntilPowerCycle.GetHashCode();
          if (SupportPermanentWriteProtect != false) hash ^= SupportPermanentWriteProtect.GetHashCode();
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
          if (SupportWriteProtect != false) {
            output.WriteRawTag(8);
            output.WriteBool(SupportWriteProtect);
          }
          if (SupportWriteProtectUntilPowerCycle != false) {
            output.WriteRawTag(16);
            output.WriteBool(SupportWriteProtectUntilPowerCycle);
          }
          if (SupportPermanentWriteProtect != false) {
            output.WriteRawTag(24);
            output.WriteBool(SupportPermanentWriteProtect);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (SupportWriteProtect != false) {
            size += 1 + 1;
          }
          if (SupportWriteProtectUntilPowerCycle != false) {
            size += 1 + 1;
          }
          if (SupportPermanentWriteProtect != false) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(NamespaceWriteProtectionCap other) {
          if (other == null) {
            return;
          }
          if (other.SupportWriteProtect != false) {
            SupportWriteProtect = other.SupportWriteProtect;
          }
          if (other.SupportWriteProtectUntilPowerCycle != false) {
            SupportWriteProtectUntilPowerCycle = other.SupportWriteProtectUntilPowerCycle;
          }
          if (other.SupportPermanentWriteProtect != false) {
            SupportPermanentWriteProtect = other.SupportPermanentWriteProtect;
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
                SupportWriteProtect = input.ReadBool();
                break;
              }
              case 16: {
                SupportWriteProtectUntilPowerCycle = input.ReadBool();
                break;
              }
              case 24: {
                SupportPermanentWriteProtect = input.ReadBool();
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
