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
      public sealed partial class PowerStateDesc : pb::IMessage<PowerStateDesc>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<PowerStateDesc> _parser = new pb::MessageParser<PowerStateDesc>(() => new PowerStateDesc());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<PowerStateDesc> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[24]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public PowerStateDesc() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public PowerStateDesc(PowerStateDesc other) : this() {
          maxPower_ = other.maxPower_;
          maxPowerScale_ = other.maxPowerScale_;
          nonOperationalState_ = other.nonOperationalState_;
          entryLatency_ = other.entryLatency_;
          exitLatency_ = other.exitLatency_;
          relativeReadThroughput_ = other.relativeReadThroughput_;
          relativeReadLatency_ = other.relativeReadLatency_;
          relativeWriteThroughput_ = other.relativeWriteThroughput_;
          relativeWriteLatency_ = other.relativeWriteLatency_;
          idlePower_ = other.idlePower_;
          idlePowerScale_ = other.idlePowerScale_;
          activePower_ = other.activePower_;
          activePowerWorkload_ = other.activePowerWorkload_;
          activePowerScale_ = other.activePowerScale_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public PowerStateDesc Clone() {
          return new PowerStateDesc(this);
        }

        /// <summary>Field number for the "max_power" field.</summary>
        public const int MaxPowerFieldNumber = 1;
        private int maxPower_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int MaxPower {
          get { return maxPower_; }
          set {
            maxPower_ = value;
          }
        }

        /// <summary>Field number for the "max_power_scale" field.</summary>
        public const int MaxPowerScaleFieldNumber = 2;
        private bool maxPowerScale_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool MaxPowerScale {
          get { return maxPowerScale_; }
          set {
            maxPowerScale_ = value;
          }
        }

        /// <summary>Field number for the "non_operational_state" field.</summary>
        public const int NonOperationalStateFieldNumber = 3;
        private bool nonOperationalState_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool NonOperationalState {
          get { return nonOperationalState_; }
          set {
            nonOperationalState_ = value;
          }
        }

        /// <summary>Field number for the "entry_latency" field.</summary>
        public const int EntryLatencyFieldNumber = 4;
        private uint entryLatency_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint EntryLatency {
          get { return entryLatency_; }
          set {
            entryLatency_ = value;
          }
        }

        /// <summary>Field number for the "exit_latency" field.</summary>
        public const int ExitLatencyFieldNumber = 5;
        private uint exitLatency_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint ExitLatency {
          get { return exitLatency_; }
          set {
            exitLatency_ = value;
          }
        }

        /// <summary>Field number for the "relative_read_throughput" field.</summary>
        public const int RelativeReadThroughputFieldNumber = 6;
        private int relativeReadThroughput_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int RelativeReadThroughput {
          get { return relativeReadThroughput_; }
          set {
            relativeReadThroughput_ = value;
          }
        }

        /// <summary>Field number for the "relative_read_latency" field.</summary>
        public const int RelativeReadLatencyFieldNumber = 7;
        private int relativeReadLatency_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int RelativeReadLatency {
          get { return relativeReadLatency_; }
          set {
            relativeReadLatency_ = value;
          }
        }

        /// <summary>Field number for the "relative_write_throughput" field.</summary>
        public const int RelativeWriteThroughputFieldNumber = 8;
        private int relativeWriteThroughput_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int RelativeWriteThroughput {
          get { return relativeWriteThroughput_; }
          set {
            relativeWriteThroughput_ = value;
          }
        }

        /// <summary>Field number for the "relative_write_latency" field.</summary>
        public const int RelativeWriteLatencyFieldNumber = 9;
        private int relativeWriteLatency_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int RelativeWriteLatency {
          get { return relativeWriteLatency_; }
          set {
            relativeWriteLatency_ = value;
          }
        }

        /// <summary>Field number for the "idle_power" field.</summary>
        public const int IdlePowerFieldNumber = 10;
        private int idlePower_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int IdlePower {
          get { return idlePower_; }
          set {
            idlePower_ = value;
          }
        }

        /// <summary>Field number for the "idle_power_scale" field.</summary>
        public const int IdlePowerScaleFieldNumber = 11;
        private int idlePowerScale_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int IdlePowerScale {
          get { return idlePowerScale_; }
          set {
            idlePowerScale_ = value;
          }
        }

        /// <summary>Field number for the "active_power" field.</summary>
        public const int ActivePowerFieldNumber = 12;
        private int activePower_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int ActivePower {
          get { return activePower_; }
          set {
            activePower_ = value;
          }
        }

        /// <summary>Field number for the "active_power_workload" field.</summary>
        public const int ActivePowerWorkloadFieldNumber = 13;
        private int activePowerWorkload_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int ActivePowerWorkload {
          get { return activePowerWorkload_; }
          set {
            activePowerWorkload_ = value;
          }
        }

        /// <summary>Field number for the "active_power_scale" field.</summary>
        public const int ActivePowerScaleFieldNumber = 14;
        private int activePowerScale_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int ActivePowerScale {
          get { return activePowerScale_; }
          set {
            activePowerScale_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as PowerStateDesc);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(PowerStateDesc other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (MaxPower != other.MaxPower) return false;
          if (MaxPowerScale != other.MaxPowerScale) return false;
          if (NonOperationalState != other.NonOperationalState) return false;
          if (EntryLatency != other.EntryLatency) return false;
          if (ExitLatency != other.ExitLatency) return false;
          if (RelativeReadThroughput != other.RelativeReadThroughput) return false;
          if (RelativeReadLatency != other.RelativeReadLatency) return false;
          if (RelativeWriteThroughput != other.RelativeWriteThroughput) return false;
          if (RelativeWriteLatency != other.RelativeWriteLatency) return false;
          if (IdlePower != other.IdlePower) return false;
          if (IdlePowerScale != other.IdlePowerScale) return false;
          if (ActivePower != other.ActivePower) return false;
          if (ActivePowerWorkload != other.ActivePowerWorkload) return false;
          if (ActivePowerScale != other.ActivePowerScale) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (MaxPower != 0) hash ^= MaxPower.GetHashCode();
          if (MaxPowerScale != false) hash ^= MaxPowerScale.GetHashCode();
          if (NonOperationalState != false) hash ^= NonOperationalState.GetHashCode();
          if (EntryLatency != 0) hash ^= EntryLatency.GetHashCode();
          if (ExitLatency != 0) hash ^= ExitLatency.GetHashCode();
          if (RelativeReadThroughput != 0) hash ^= RelativeReadThroughput.GetHashCode();
          if (RelativeReadLatency != 0) hash ^= RelativeReadLatency.GetHashCode();
          if (RelativeWriteThroughput != 0) hash ^= RelativeWriteThroughput.GetHashCode();
          if (RelativeWriteLatency != 0) hash ^= RelativeWriteLatency.GetHashCode();
          if (IdlePower != 0) hash ^= IdlePower.GetHashCode();
          if (IdlePowerScale != 0) hash ^= IdlePowerScale.GetHashCode();
          if (ActivePower != 0) hash ^= ActivePower.GetHashCode();
          if (ActivePowerWorkload != 0) hash ^= ActivePowerWorkload.GetHashCode();
          if (ActivePowerScale != 0) hash ^= ActivePowerScale.GetHashCode();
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
          if (MaxPower != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(MaxPower);
          }
          if (MaxPowerScale != false) {
            output.WriteRawTag(16);
            output.WriteBool(MaxPowerScale);
          }
          if (NonOperationalState != false) {
            output.WriteRawTag(24);
            output.WriteBool(NonOperationalState);
          }
          if (EntryLatency != 0) {
            output.WriteRawTag(32);
            output.WriteUInt32(EntryLatency);
          }
          if (ExitLatency != 0) {
            output.WriteRawTag(40);
            output.WriteUInt32(ExitLatency);
          }
          if (RelativeReadThroughput != 0) {
            output.WriteRawTag(48);
            output.WriteInt32(RelativeReadThroughput);
          }
          if (RelativeReadLatency != 0) {
            output.WriteRawTag(56);
            output.WriteInt32(RelativeReadLatency);
          }
          if (RelativeWriteThroughput != 0) {
            output.WriteRawTag(64);
            output.WriteInt32(RelativeWriteThroughput);
          }
          if (RelativeWriteLatency != 0) {
            output.WriteRawTag(72);
            output.WriteInt32(RelativeWriteLatency);
          }
          if (IdlePower != 0) {
            output.WriteRawTag(80);
            output.WriteInt32(IdlePower);
          }
          if (IdlePowerScale != 0) {
            output.WriteRawTag(88);
            output.WriteInt32(IdlePowerScale);
          }
          if (ActivePower != 0) {
            output.WriteRawTag(96);
            output.WriteInt32(ActivePower);
          }
          if (ActivePowerWorkload != 0) {
            output.WriteRawTag(104);
            output.WriteInt32(ActivePowerWorkload);
          }
          if (ActivePowerScale != 0) {
            output.WriteRawTag(112);
            output.WriteInt32(ActivePowerScale);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (MaxPower != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(MaxPower);
          }
          if (MaxPowerScale != false) {
            size += 1 + 1;
          }
          if (NonOperationalState != false) {
            size += 1 + 1;
          }
          if (EntryLatency != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(EntryLatency);
          }
          if (ExitLatency != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ExitLatency);
          }
          if (RelativeReadThroughput != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(RelativeReadThroughput);
          }
          if (RelativeReadLatency != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(RelativeReadLatency);
          }
          if (RelativeWriteThroughput != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(RelativeWriteThroughput);
          }
          if (RelativeWriteLatency != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(RelativeWriteLatency);
          }
          if (IdlePower != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(IdlePower);
          }
          if (IdlePowerScale != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(IdlePowerScale);
          }
          if (ActivePower != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(ActivePower);
          }
          if (ActivePowerWorkload != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(ActivePowerWorkload);
          }
          if (ActivePowerScale != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(ActivePowerScale);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(PowerStateDesc other) {
          if (other == null) {
            return;
          }
          if (other.MaxPower != 0) {
            MaxPower = other.MaxPower;
          }
          if (other.MaxPowerScale != false) {
            MaxPowerScale = other.MaxPowerScale;
          }
          if (other.NonOperationalState != false) {
            NonOperationalState = other.NonOperationalState;
          }
          if (other.EntryLatency != 0) {
            EntryLatency = other.EntryLatency;
          }
          if (other.ExitLatency != 0) {
            ExitLatency = other.ExitLatency;
          }
          if (other.RelativeReadThroughput != 0) {
            RelativeReadThroughput = other.RelativeReadThroughput;
          }
          if (other.RelativeReadLatency != 0) {
            RelativeReadLatency = other.RelativeReadLatency;
          }
          if (other.RelativeWriteThroughput != 0) {
            RelativeWriteThroughput = other.RelativeWriteThroughput;
          }
          if (other.RelativeWriteLatency != 0) {
            RelativeWriteLatency = other.RelativeWriteLatency;
          }
          if (other.IdlePower != 0) {
            IdlePower = other.IdlePower;
          }
          if (other.IdlePowerScale != 0) {
            IdlePowerScale = other.IdlePowerScale;
          }
          if (other.ActivePower != 0) {
            ActivePower = other.ActivePower;
          }
          if (other.ActivePowerWorkload != 0) {
            ActivePowerWorkload = other.ActivePowerWorkload;
          }
          if (other.ActivePowerScale != 0) {
            ActivePowerScale = other.ActivePowerScale;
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
                MaxPower = input.ReadInt32();
                break;
              }
              case 16: {
                MaxPowerScale = input.ReadBool();
                break;
              }
              case 24: {
                NonOperationalState = input.ReadBool();
                break;
              }
              case 32: {
                EntryLatency = input.ReadUInt32();
                break;
              }
              case 40: {
                ExitLatency = input.ReadUInt32();
                break;
              }
              case 48: {
                RelativeReadThroughput = input.ReadInt32();
                break;
              }
              case 56: {
                RelativeReadLatency = input.ReadInt32();
                break;
              }
              case 64: {
                RelativeWriteThroughput = input.ReadInt32();
                break;
              }
              case 72: {
                RelativeWriteLatency = input.ReadInt32();
                break;
              }
              case 80: {
                IdlePower = input.ReadInt32();
                break;
              }
              case 88: {
                IdlePowerScale = input.ReadInt32();
                break;
              }
              case 96: {
                ActivePower = input.ReadInt32();
                break;
              }
              case 104: {
                ActivePowerWorkload = input.ReadInt32();
                break;
              }
              case 112: {
                ActivePowerScale = input.ReadInt32();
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
