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
      public sealed partial class FirmwareUpdates : pb::IMessage<FirmwareUpdates>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<FirmwareUpdates> _parser = new pb::MessageParser<FirmwareUpdates>(() => new FirmwareUpdates());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<FirmwareUpdates> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[6]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FirmwareUpdates() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FirmwareUpdates(FirmwareUpdates other) : this() {
          firstFirmwareSlotReadOnly_ = other.firstFirmwareSlotReadOnly_;
          numberOfFirmwareSlots_ = other.numberOfFirmwareSlots_;
          supportFirmwareActivationWithoutReset_ = other.supportFirmwareActivationWithoutReset_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FirmwareUpdates Clone() {
          return new FirmwareUpdates(this);
        }

        /// <summary>Field number for the "first_firmware_slot_read_only" field.</summary>
        public const int FirstFirmwareSlotReadOnlyFieldNumber = 1;
        private bool firstFirmwareSlotReadOnly_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool FirstFirmwareSlotReadOnly {
          get { return firstFirmwareSlotReadOnly_; }
          set {
            firstFirmwareSlotReadOnly_ = value;
          }
        }

        /// <summary>Field number for the "number_of_firmware_slots" field.</summary>
        public const int NumberOfFirmwareSlotsFieldNumber = 2;
        private int numberOfFirmwareSlots_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int NumberOfFirmwareSlots {
          get { return numberOfFirmwareSlots_; }
          set {
            numberOfFirmwareSlots_ = value;
          }
        }

        /// <summary>Field number for the "support_firmware_activation_without_reset" field.</summary>
        public const int SupportFirmwareActivationWithoutResetFieldNumber = 3;
        private bool supportFirmwareActivationWithoutReset_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportFirmwareActivationWithoutReset {
          get { return supportFirmwareActivationWithoutReset_; }
          set {
            supportFirmwareActivationWithoutReset_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as FirmwareUpdates);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(FirmwareUpdates other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (FirstFirmwareSlotReadOnly != other.FirstFirmwareSlotReadOnly) return false;
          if (NumberOfFirmwareSlots != other.NumberOfFirmwareSlots) return false;
          if (SupportFirmwareActivationWithoutReset != other.SupportFirmwareActivationWithoutReset) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (FirstFirmwareSlotReadOnly != false) hash ^= FirstFirmwareSlotReadOnly.GetHashCode();
          if (NumberOfFirmwareSlots != 0) hash ^= NumberOfFirmwareSlots.GetHashCode();
          if (SupportFirmwareActivationWithoutReset != false) hash ^= SupportFirmwareActivationWithoutReset.GetHashCode();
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
          if (FirstFirmwareSlotReadOnly != false) {
            output.WriteRawTag(8);
            output.WriteBool(FirstFirmwareSlotReadOnly);
          }
          if (NumberOfFirmwareSlots != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(NumberOfFirmwareSlots);
          }
          if (SupportFirmwareActivationWithoutReset != false) {
            output.WriteRawTag(24);
            output.WriteBool(SupportFirmwareActivationWithoutReset);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (FirstFirmwareSlotReadOnly != false) {
            size += 1 + 1;
          }
          if (NumberOfFirmwareSlots != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(NumberOfFirmwareSlots);
          }
          if (SupportFirmwareActivationWithoutReset != false) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(FirmwareUpdates other) {
          if (other == null) {
            return;
          }
          if (other.FirstFirmwareSlotReadOnly != false) {
            FirstFirmwareSlotReadOnly = other.FirstFirmwareSlotReadOnly;
          }
          if (other.NumberOfFirmwareSlots != 0) {
            NumberOfFirmwareSlots = other.NumberOfFirmwareSlots;
          }
          if (other.SupportFirmwareActivationWithoutReset != false) {
            SupportFirmwareActivationWithoutReset = other.SupportFirmwareActivationWithoutReset;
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
                FirstFirmwareSlotReadOnly = input.ReadBool();
                break;
              }
              case 16: {
                NumberOfFirmwareSlots = input.ReadInt32();
                break;
              }
              case 24: {
                SupportFirmwareActivationWithoutReset = input.ReadBool();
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
