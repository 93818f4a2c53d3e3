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
      public sealed partial class OptionalAsynchronousEventsSupported : pb::IMessage<OptionalAsynchronousEventsSupported>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<OptionalAsynchronousEventsSupported> _parser = new pb::MessageParser<OptionalAsynchronousEventsSupported>(() => new OptionalAsynchronousEventsSupported());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<OptionalAsynchronousEventsSupported> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[2]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public OptionalAsynchronousEventsSupported() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public OptionalAsynchronousEventsSupported(OptionalAsynchronousEventsSupported other) : this() {
          supportNamespaceAttributeNoticeAndChangedNamespaceList_ = other.supportNamespaceAttributeNoticeAndChangedNamespaceList_;
          supportFirmwareActivationNotice_ = other.supportFirmwareActivationNotice_;
          supportAsymmetricNamespaceAccessChangeNotice_ = other.supportAsymmetricNamespaceAccessChangeNotice_;
          supportPredictableLatencyEventAggregateLogChangeNotice_ = other.supportPredictableLatencyEventAggregateLogChangeNotice_;
          supportLbaStatusInfoNotice_ = other.supportLbaStatusInfoNotice_;
          supportEnduranceGroupEventAggregateLogPageChangeNotice_ = other.supportEnduranceGroupEventAggregateLogPageChangeNotice_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public OptionalAsynchronousEventsSupported Clone() {
          return new OptionalAsynchronousEventsSupported(this);
        }

        /// <summary>Field number for the "support_namespace_attribute_notice_and_changed_namespace_list" field.</summary>
        public const int SupportNamespaceAttributeNoticeAndChangedNamespaceListFieldNumber = 1;
        private bool supportNamespaceAttributeNoticeAndChangedNamespaceList_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportNamespaceAttributeNoticeAndChangedNamespaceList {
          get { return supportNamespaceAttributeNoticeAndChangedNamespaceList_; }
          set {
            supportNamespaceAttributeNoticeAndChangedNamespaceList_ = value;
          }
        }

        /// <summary>Field number for the "support_firmware_activation_notice" field.</summary>
        public const int SupportFirmwareActivationNoticeFieldNumber = 2;
        private bool supportFirmwareActivationNotice_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportFirmwareActivationNotice {
          get { return supportFirmwareActivationNotice_; }
          set {
            supportFirmwareActivationNotice_ = value;
          }
        }

        /// <summary>Field number for the "support_asymmetric_namespace_access_change_notice" field.</summary>
        public const int SupportAsymmetricNamespaceAccessChangeNoticeFieldNumber = 3;
        private bool supportAsymmetricNamespaceAccessChangeNotice_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportAsymmetricNamespaceAccessChangeNotice {
          get { return supportAsymmetricNamespaceAccessChangeNotice_; }
          set {
            supportAsymmetricNamespaceAccessChangeNotice_ = value;
          }
        }

        /// <summary>Field number for the "support_predictable_latency_event_aggregate_log_change_notice" field.</summary>
        public const int SupportPredictableLatencyEventAggregateLogChangeNoticeFieldNumber = 4;
        private bool supportPredictableLatencyEventAggregateLogChangeNotice_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportPredictableLatencyEventAggregateLogChangeNotice {
          get { return supportPredictableLatencyEventAggregateLogChangeNotice_; }
          set {
            supportPredictableLatencyEventAggregateLogChangeNotice_ = value;
          }
        }

        /// <summary>Field number for the "support_lba_status_info_notice" field.</summary>
        public const int SupportLbaStatusInfoNoticeFieldNumber = 5;
        private bool supportLbaStatusInfoNotice_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportLbaStatusInfoNotice {
          get { return supportLbaStatusInfoNotice_; }
          set {
            supportLbaStatusInfoNotice_ = value;
          }
        }

        /// <summary>Field number for the "support_endurance_group_event_aggregate_log_page_change_notice" field.</summary>
        public const int SupportEnduranceGroupEventAggregateLogPageChangeNoticeFieldNumber = 6;
        private bool supportEnduranceGroupEventAggregateLogPageChangeNotice_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportEnduranceGroupEventAggregateLogPageChangeNotice {
          get { return supportEnduranceGroupEventAggregateLogPageChangeNotice_; }
          set {
            supportEnduranceGroupEventAggregateLogPageChangeNotice_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as OptionalAsynchronousEventsSupported);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(OptionalAsynchronousEventsSupported other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (SupportNamespaceAttributeNoticeAndChangedNamespaceList != other.SupportNamespaceAttributeNoticeAndChangedNamespaceList) return false;
          if (SupportFirmwareActivationNotice != other.SupportFirmwareActivationNotice) return false;
          if (SupportAsymmetricNamespaceAccessChangeNotice != other.SupportAsymmetricNamespaceAccessChangeNotice) return false;
          if (SupportPredictableLatencyEventAggregateLogChangeNotice != other.SupportPredictableLatencyEventAggregateLogChangeNotice) return false;
          if (SupportLbaStatusInfoNotice != other.SupportLbaStatusInfoNotice) return false;
          if (SupportEnduranceGroupEventAggregateLogPageChangeNotice != other.SupportEnduranceGroupEventAggregateLogPageChangeNotice) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (SupportNamespaceAttributeNoticeAndChangedNamespaceList != false) hash ^= SupportNamespaceAttributeNoticeAndChangedNamespaceList.GetHashCode();
          if (SupportFirmwareActivationNotice != false) hash ^= SupportFirmwareActivationNotice.GetHashCode();
          if (SupportAsymmetricNamespaceAccessChangeNotice != false) hash ^= SupportAsymmetricNamespaceAccessChangeNotice.GetHashCode();
          if (SupportPredictableLatencyEventAggregateLogChangeNotice != false) hash ^= SupportPredictableLatencyEventAggregateLogChangeNotice.GetHashCode();
          if (SupportLbaStatusInfoNotice != false) hash ^= SupportLbaStatusInfoNotice.GetHashCode();
          if (SupportEnduranceGroupEventAggregateLogPageChangeNotice != false) hash ^= SupportEnduranceGroupEventAggregateLogPageChangeNotice.GetHashCode();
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
          if (SupportNamespaceAttributeNoticeAndChangedNamespaceList != false) {
            output.WriteRawTag(8);
            output.WriteBool(SupportNamespaceAttributeNoticeAndChangedNamespaceList);
          }
          if (SupportFirmwareActivationNotice != false) {
            output.WriteRawTag(16);
            output.WriteBool(SupportFirmwareActivationNotice);
          }
          if (SupportAsymmetricNamespaceAccessChangeNotice != false) {
            output.WriteRawTag(24);
            output.WriteBool(SupportAsymmetricNamespaceAccessChangeNotice);
          }
          if (SupportPredictableLatencyEventAggregateLogChangeNotice != false) {
            output.WriteRawTag(32);
            output.WriteBool(SupportPredictableLatencyEventAggregateLogChangeNotice);
          }
          if (SupportLbaStatusInfoNotice != false) {
            output.WriteRawTag(40);
            output.WriteBool(SupportLbaStatusInfoNotice);
          }
          if (SupportEnduranceGroupEventAggregateLogPageChangeNotice != false) {
            output.WriteRawTag(48);
            output.WriteBool(SupportEnduranceGroupEventAggregateLogPageChangeNotice);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (SupportNamespaceAttributeNoticeAndChangedNamespaceList != false) {
            size += 1 + 1;
          }
          if (SupportFirmwareActivationNotice != false) {
            size += 1 + 1;
          }
          if (SupportAsymmetricNamespaceAccessChangeNotice != false) {
            size += 1 + 1;
          }
          if (SupportPredictableLatencyEventAggregateLogChangeNotice != false) {
            size += 1 + 1;
          }
          if (SupportLbaStatusInfoNotice != false) {
            size += 1 + 1;
          }
          if (SupportEnduranceGroupEventAggregateLogPageChangeNotice != false) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(OptionalAsynchronousEventsSupported other) {
          if (other == null) {
            return;
          }
          if (other.SupportNamespaceAttributeNoticeAndChangedNamespaceList != false) {
            SupportNamespaceAttributeNoticeAndChangedNamespaceList = other.SupportNamespaceAttributeNoticeAndChangedNamespaceList;
          }
          if (other.SupportFirmwareActivationNotice != false) {
            SupportFirmwareActivationNotice = other.SupportFirmwareActivationNotice;
          }
          if (other.SupportAsymmetricNamespaceAccessChangeNotice != false) {
            SupportAsymmetricNamespaceAccessChangeNotice = other.SupportAsymmetricNamespaceAccessChangeNotice;
          }
          if (other.SupportPredictableLatencyEventAggregateLogChangeNotice != false) {
            SupportPredictableLatencyEventAggregateLogChangeNotice = other.SupportPredictableLatencyEventAggregateLogChangeNotice;
          }
          if (other.SupportLbaStatusInfoNotice != false) {
            SupportLbaStatusInfoNotice = other.SupportLbaStatusInfoNotice;
          }
          if (other.SupportEnduranceGroupEventAggregateLogPageChangeNotice != false) {
            SupportEnduranceGroupEventAggregateLogPageChangeNotice = other.SupportEnduranceGroupEventAggregateLogPageChangeNotice;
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
                SupportNamespaceAttributeNoticeAndChangedNamespaceList = input.ReadBool();
                break;
              }
              case 16: {
                SupportFirmwareActivationNotice = input.ReadBool();
                break;
              }
              case 24: {
                SupportAsymmetricNamespaceAccessChangeNotice = input.ReadBool();
                break;
              }
              case 32: {
                SupportPredictableLatencyEventAggregateLogChangeNotice = input.ReadBool();
                break;
              }
              case 40: {
                SupportLbaStatusInfoNotice = input.ReadBool();
                break;
              }
              case 48: {
                SupportEnduranceGroupEventAggregateLogPageChangeNotice = input.ReadBool();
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
