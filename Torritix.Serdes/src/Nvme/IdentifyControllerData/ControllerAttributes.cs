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
      public sealed partial class ControllerAttributes : pb::IMessage<ControllerAttributes>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<ControllerAttributes> _parser = new pb::MessageParser<ControllerAttributes>(() => new ControllerAttributes());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<ControllerAttributes> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[3]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ControllerAttributes() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ControllerAttributes(ControllerAttributes other) : this() {
          support128BitHostId_ = other.support128BitHostId_;
          supportNonOperationalPowerStatePermissiveMode_ = other.supportNonOperationalPowerStatePermissiveMode_;
          supportNvmSets_ = other.supportNvmSets_;
          supportReadRecoveryLevels_ = other.supportReadRecoveryLevels_;
          supportEnduranceGroups_ = other.supportEnduranceGroups_;
          supportPredictableLatencyMode_ = other.supportPredictableLatencyMode_;
          supportTrafficBasedKeepAlive_ = other.supportTrafficBasedKeepAlive_;
          supportNamespaceGranularity_ = other.supportNamespaceGranularity_;
          supportSqAssociations_ = other.supportSqAssociations_;
          supportUuidList_ = other.supportUuidList_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ControllerAttributes Clone() {
          return new ControllerAttributes(this);
        }

        /// <summary>Field number for the "support_128_bit_host_id" field.</summary>
        public const int Support128BitHostIdFieldNumber = 1;
        private bool support128BitHostId_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Support128BitHostId {
          get { return support128BitHostId_; }
          set {
            support128BitHostId_ = value;
          }
        }

        /// <summary>Field number for the "support_non_operational_power_state_permissive_mode" field.</summary>
        public const int SupportNonOperationalPowerStatePermissiveModeFieldNumber = 2;
        private bool supportNonOperationalPowerStatePermissiveMode_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportNonOperationalPowerStatePermissiveMode {
          get { return supportNonOperationalPowerStatePermissiveMode_; }
          set {
            supportNonOperationalPowerStatePermissiveMode_ = value;
          }
        }

        /// <summary>Field number for the "support_nvm_sets" field.</summary>
        public const int SupportNvmSetsFieldNumber = 3;
        private bool supportNvmSets_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportNvmSets {
          get { return supportNvmSets_; }
          set {
            supportNvmSets_ = value;
          }
        }

        /// <summary>Field number for the "support_read_recovery_levels" field.</summary>
        public const int SupportReadRecoveryLevelsFieldNumber = 4;
        private bool supportReadRecoveryLevels_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportReadRecoveryLevels {
          get { return supportReadRecoveryLevels_; }
          set {
            supportReadRecoveryLevels_ = value;
          }
        }

        /// <summary>Field number for the "support_endurance_groups" field.</summary>
        public const int SupportEnduranceGroupsFieldNumber = 5;
        private bool supportEnduranceGroups_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportEnduranceGroups {
          get { return supportEnduranceGroups_; }
          set {
            supportEnduranceGroups_ = value;
          }
        }

        /// <summary>Field number for the "support_predictable_latency_mode" field.</summary>
        public const int SupportPredictableLatencyModeFieldNumber = 6;
        private bool supportPredictableLatencyMode_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportPredictableLatencyMode {
          get { return supportPredictableLatencyMode_; }
          set {
            supportPredictableLatencyMode_ = value;
          }
        }

        /// <summary>Field number for the "support_traffic_based_keep_alive" field.</summary>
        public const int SupportTrafficBasedKeepAliveFieldNumber = 7;
        private bool supportTrafficBasedKeepAlive_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportTrafficBasedKeepAlive {
          get { return supportTrafficBasedKeepAlive_; }
          set {
            supportTrafficBasedKeepAlive_ = value;
          }
        }

        /// <summary>Field number for the "support_namespace_granularity" field.</summary>
        public const int SupportNamespaceGranularityFieldNumber = 8;
        private bool supportNamespaceGranularity_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportNamespaceGranularity {
          get { return supportNamespaceGranularity_; }
          set {
            supportNamespaceGranularity_ = value;
          }
        }

        /// <summary>Field number for the "support_sq_associations" field.</summary>
        public const int SupportSqAssociationsFieldNumber = 9;
        private bool supportSqAssociations_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportSqAssociations {
          get { return supportSqAssociations_; }
          set {
            supportSqAssociations_ = value;
          }
        }

        /// <summary>Field number for the "support_uuid_list" field.</summary>
        public const int SupportUuidListFieldNumber = 10;
        private bool supportUuidList_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportUuidList {
          get { return supportUuidList_; }
          set {
            supportUuidList_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as ControllerAttributes);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ControllerAttributes other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Support128BitHostId != other.Support128BitHostId) return false;
          if (SupportNonOperationalPowerStatePermissiveMode != other.SupportNonOperationalPowerStatePermissiveMode) return false;
          if (SupportNvmSets != other.SupportNvmSets) return false;
          if (SupportReadRecoveryLevels != other.SupportReadRecoveryLevels) return false;
          if (SupportEnduranceGroups != other.SupportEnduranceGroups) return false;
          if (SupportPredictableLatencyMode != other.SupportPredictableLatencyMode) return false;
          if (SupportTrafficBasedKeepAlive != other.SupportTrafficBasedKeepAlive) return false;
          if (SupportNamespaceGranularity != other.SupportNamespaceGranularity) return false;
          if (SupportSqAssociations != other.SupportSqAssociations) return false;
          if (SupportUuidList != other.SupportUuidList) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (Support128BitHostId != false) hash ^= Support128BitHostId.GetHashCode();
          if (SupportNonOperationalPowerStatePermissiveMode != false) hash ^= SupportNonOperationalPowerStatePermissiveMode.GetHashCode();
          if (SupportNvmSets != false) hash ^= SupportNvmSets.GetHashCode();
          if (SupportReadRecoveryLevels != false) hash ^= SupportReadRecoveryLevels.GetHashCode();
          if (SupportEnduranceGroups != false) hash ^= SupportEnduranceGroups.GetHashCode();
          if (SupportPredictableLatencyMode != false) hash ^= SupportPredictableLatencyMode.GetHashCode();
          if (SupportTrafficBasedKeepAlive != false) hash ^= SupportTrafficBasedKeepAlive.GetHashCode();
          if (SupportNamespaceGranularity != false) hash ^= SupportNamespaceGranularity.GetHashCode();
          if (SupportSqAssociations != false) hash ^= SupportSqAssociations.GetHashCode();
          if (SupportUuidList != false) hash ^= SupportUuidList.GetHashCode();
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
          if (Support128BitHostId != false) {
            output.WriteRawTag(8);
            output.WriteBool(Support128BitHostId);
          }
          if (SupportNonOperationalPowerStatePermissiveMode != false) {
            output.WriteRawTag(16);
            output.WriteBool(SupportNonOperationalPowerStatePermissiveMode);
          }
          if (SupportNvmSets != false) {
            output.WriteRawTag(24);
            output.WriteBool(SupportNvmSets);
          }
          if (SupportReadRecoveryLevels != false) {
            output.WriteRawTag(32);
            output.WriteBool(SupportReadRecoveryLevels);
          }
          if (SupportEnduranceGroups != false) {
            output.WriteRawTag(40);
            output.WriteBool(SupportEnduranceGroups);
          }
          if (SupportPredictableLatencyMode != false) {
            output.WriteRawTag(48);
            output.WriteBool(SupportPredictableLatencyMode);
          }
          if (SupportTrafficBasedKeepAlive != false) {
            output.WriteRawTag(56);
            output.WriteBool(SupportTrafficBasedKeepAlive);
          }
          if (SupportNamespaceGranularity != false) {
            output.WriteRawTag(64);
            output.WriteBool(SupportNamespaceGranularity);
          }
          if (SupportSqAssociations != false) {
            output.WriteRawTag(72);
            output.WriteBool(SupportSqAssociations);
          }
          if (SupportUuidList != false) {
            output.WriteRawTag(80);
            output.WriteBool(SupportUuidList);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (Support128BitHostId != false) {
            size += 1 + 1;
          }
          if (SupportNonOperationalPowerStatePermissiveMode != false) {
            size += 1 + 1;
          }
          if (SupportNvmSets != false) {
            size += 1 + 1;
          }
          if (SupportReadRecoveryLevels != false) {
            size += 1 + 1;
          }
          if (SupportEnduranceGroups != false) {
            size += 1 + 1;
          }
          if (SupportPredictableLatencyMode != false) {
            size += 1 + 1;
          }
          if (SupportTrafficBasedKeepAlive != false) {
            size += 1 + 1;
          }
          if (SupportNamespaceGranularity != false) {
            size += 1 + 1;
          }
          if (SupportSqAssociations != false) {
            size += 1 + 1;
          }
          if (SupportUuidList != false) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ControllerAttributes other) {
          if (other == null) {
            return;
          }
          if (other.Support128BitHostId != false) {
            Support128BitHostId = other.Support128BitHostId;
          }
          if (other.SupportNonOperationalPowerStatePermissiveMode != false) {
            SupportNonOperationalPowerStatePermissiveMode = other.SupportNonOperationalPowerStatePermissiveMode;
          }
          if (other.SupportNvmSets != false) {
            SupportNvmSets = other.SupportNvmSets;
          }
          if (other.SupportReadRecoveryLevels != false) {
            SupportReadRecoveryLevels = other.SupportReadRecoveryLevels;
          }
          if (other.SupportEnduranceGroups != false) {
            SupportEnduranceGroups = other.SupportEnduranceGroups;
          }
          if (other.SupportPredictableLatencyMode != false) {
            SupportPredictableLatencyMode = other.SupportPredictableLatencyMode;
          }
          if (other.SupportTrafficBasedKeepAlive != false) {
            SupportTrafficBasedKeepAlive = other.SupportTrafficBasedKeepAlive;
          }
          if (other.SupportNamespaceGranularity != false) {
            SupportNamespaceGranularity = other.SupportNamespaceGranularity;
          }
          if (other.SupportSqAssociations != false) {
            SupportSqAssociations = other.SupportSqAssociations;
          }
          if (other.SupportUuidList != false) {
            SupportUuidList = other.SupportUuidList;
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
                Support128BitHostId = input.ReadBool();
                break;
              }
              case 16: {
                SupportNonOperationalPowerStatePermissiveMode = input.ReadBool();
                break;
              }
              case 24: {
                SupportNvmSets = input.ReadBool();
                break;
              }
              case 32: {
                SupportReadRecoveryLevels = input.ReadBool();
                break;
              }
              case 40: {
                SupportEnduranceGroups = input.ReadBool();
                break;
              }
              case 48: {
                SupportPredictableLatencyMode = input.ReadBool();
                break;
              }
              case 56: {
                SupportTrafficBasedKeepAlive = input.ReadBool();
                break;
              }
              case 64: {
                SupportNamespaceGranularity = input.ReadBool();
                break;
              }
              case 72: {
                SupportSqAssociations = input.ReadBool();
                break;
              }
              case 80: {
                SupportUuidList = input.ReadBool();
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
