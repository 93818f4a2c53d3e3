using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Designer generated code

using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;

namespace Torritix.Serdes.Nvme
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class CustomizedHealthInfo : pb::IMessage<CustomizedHealthInfo>, pb::IBufferMessage
    {
        private pb::UnknownFieldSet _unknownFields;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pb::MessageParser<CustomizedHealthInfo> Parser { get { return _parser; } }
        private static readonly pb::MessageParser<CustomizedHealthInfo> _parser = new pb::MessageParser<CustomizedHealthInfo>(() => new CustomizedHealthInfo());
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            get { return global::Torritix.Serdes.Nvme.CustomizedHealthInfoReflection.Descriptor.MessageTypes[0]; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }


        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public CustomizedHealthInfo() {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public CustomizedHealthInfo(CustomizedHealthInfo other) : this() {
          programFailCountWorstCaseComponent_ = other.programFailCountWorstCaseComponent_;
          programFailCountSsdTotal_ = other.programFailCountSsdTotal_;
          eraseFailCountWorstCaseComponent_ = other.eraseFailCountWorstCaseComponent_;
          eraseFailCountSsdTotal_ = other.eraseFailCountSsdTotal_;
          wearLevelingCount_ = other.wearLevelingCount_;
          usedReservedBlockCountWorstCaseComponent_ = other.usedReservedBlockCountWorstCaseComponent_;
          usedReservedBlockCountSsdTotal_ = other.usedReservedBlockCountSsdTotal_;
          reservedBlockCountSsdTotal_ = other.reservedBlockCountSsdTotal_;
          minimumTemperature_ = other.minimumTemperature_;
          maximumTemperature_ = other.maximumTemperature_;
          totalDataWrittenByController_ = other.totalDataWrittenByController_;
          accumulatedHostActiveIdleCounter_ = other.accumulatedHostActiveIdleCounter_;
          accumulatedNonOperationalPowerStateCounter_ = other.accumulatedNonOperationalPowerStateCounter_;
          abnormalInputVccVoltageCounter_ = other.abnormalInputVccVoltageCounter_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public CustomizedHealthInfo Clone() {
          return new CustomizedHealthInfo(this);
        }

        /// <summary>Field number for the "program_fail_count_worst_case_component" field.</summary>
        public const int ProgramFailCountWorstCaseComponentFieldNumber = 2;
        private int programFailCountWorstCaseComponent_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int ProgramFailCountWorstCaseComponent {
          get { return programFailCountWorstCaseComponent_; }
          set {
            programFailCountWorstCaseComponent_ = value;
          }
        }

        /// <summary>Field number for the "program_fail_count_ssd_total" field.</summary>
        public const int ProgramFailCountSsdTotalFieldNumber = 3;
        private int programFailCountSsdTotal_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int ProgramFailCountSsdTotal {
          get { return programFailCountSsdTotal_; }
          set {
            programFailCountSsdTotal_ = value;
          }
        }

        /// <summary>Field number for the "erase_fail_count_worst_case_component" field.</summary>
        public const int EraseFailCountWorstCaseComponentFieldNumber = 4;
        private int eraseFailCountWorstCaseComponent_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int EraseFailCountWorstCaseComponent {
          get { return eraseFailCountWorstCaseComponent_; }
          set {
            eraseFailCountWorstCaseComponent_ = value;
          }
        }

        /// <summary>Field number for the "erase_fail_count_ssd_total" field.</summary>
        public const int EraseFailCountSsdTotalFieldNumber = 5;
        private int eraseFailCountSsdTotal_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int EraseFailCountSsdTotal {
          get { return eraseFailCountSsdTotal_; }
          set {
            eraseFailCountSsdTotal_ = value;
          }
        }

        /// <summary>Field number for the "wear_leveling_count" field.</summary>
        public const int WearLevelingCountFieldNumber = 6;
        private int wearLevelingCount_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int WearLevelingCount {
          get { return wearLevelingCount_; }
          set {
            wearLevelingCount_ = value;
          }
        }

        /// <summary>Field number for the "used_reserved_block_count_worst_case_component" field.</summary>
        public const int UsedReservedBlockCountWorstCaseComponentFieldNumber = 7;
        private int usedReservedBlockCountWorstCaseComponent_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int UsedReservedBlockCountWorstCaseComponent {
          get { return usedReservedBlockCountWorstCaseComponent_; }
          set {
            usedReservedBlockCountWorstCaseComponent_ = value;
          }
        }

        /// <summary>Field number for the "used_reserved_block_count_ssd_total" field.</summary>
        public const int UsedReservedBlockCountSsdTotalFieldNumber = 8;
        private int usedReservedBlockCountSsdTotal_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int UsedReservedBlockCountSsdTotal {
          get { return usedReservedBlockCountSsdTotal_; }
          set {
            usedReservedBlockCountSsdTotal_ = value;
          }
        }

        /// <summary>Field number for the "reserved_block_count_ssd_total" field.</summary>
        public const int ReservedBlockCountSsdTotalFieldNumber = 9;
        private uint reservedBlockCountSsdTotal_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint ReservedBlockCountSsdTotal {
          get { return reservedBlockCountSsdTotal_; }
          set {
            reservedBlockCountSsdTotal_ = value;
          }
        }

        /// <summary>Field number for the "minimum_temperature" field.</summary>
        public const int MinimumTemperatureFieldNumber = 10;
        private int minimumTemperature_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int MinimumTemperature {
          get { return minimumTemperature_; }
          set {
            minimumTemperature_ = value;
          }
        }

        /// <summary>Field number for the "maximum_temperature" field.</summary>
        public const int MaximumTemperatureFieldNumber = 11;
        private int maximumTemperature_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int MaximumTemperature {
          get { return maximumTemperature_; }
          set {
            maximumTemperature_ = value;
          }
        }

        /// <summary>Field number for the "total_data_written_by_controller" field.</summary>
        public const int TotalDataWrittenByControllerFieldNumber = 12;
        private pb::ByteString totalDataWrittenByController_ = pb::ByteString.Empty;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public pb::ByteString TotalDataWrittenByController {
          get { return totalDataWrittenByController_; }
          set {
            totalDataWrittenByController_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "accumulated_host_active_idle_counter" field.</summary>
        public const int AccumulatedHostActiveIdleCounterFieldNumber = 13;
        private uint accumulatedHostActiveIdleCounter_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint AccumulatedHostActiveIdleCounter {
          get { return accumulatedHostActiveIdleCounter_; }
          set {
            accumulatedHostActiveIdleCounter_ = value;
          }
        }

        /// <summary>Field number for the "accumulated_non_operational_power_state_counter" field.</summary>
        public const int AccumulatedNonOperationalPowerStateCounterFieldNumber = 14;
        private uint accumulatedNonOperationalPowerStateCounter_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint AccumulatedNonOperationalPowerStateCounter {
          get { return accumulatedNonOperationalPowerStateCounter_; }
          set {
            accumulatedNonOperationalPowerStateCounter_ = value;
          }
        }

        /// <summary>Field number for the "abnormal_input_vcc_voltage_counter" field.</summary>
        public const int AbnormalInputVccVoltageCounterFieldNumber = 15;
        private int abnormalInputVccVoltageCounter_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int AbnormalInputVccVoltageCounter {
          get { return abnormalInputVccVoltageCounter_; }
          set {
            abnormalInputVccVoltageCounter_ = value;
          }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as CustomizedHealthInfo);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(CustomizedHealthInfo other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (ProgramFailCountWorstCaseComponent != other.ProgramFailCountWorstCaseComponent) return false;
          if (ProgramFailCountSsdTotal != other.ProgramFailCountSsdTotal) return false;
          if (EraseFailCountWorstCaseComponent != other.EraseFailCountWorstCaseComponent) return false;
          if (EraseFailCountSsdTotal != other.EraseFailCountSsdTotal) return false;
          if (WearLevelingCount != other.WearLevelingCount) return false;
          if (UsedReservedBlockCountWorstCaseComponent != other.UsedReservedBlockCountWorstCaseComponent) return false;
          if (UsedReservedBlockCountSsdTotal != other.UsedReservedBlockCountSsdTotal) return false;
          if (ReservedBlockCountSsdTotal != other.ReservedBlockCountSsdTotal) return false;
          if (MinimumTemperature != other.MinimumTemperature) return false;
          if (MaximumTemperature != other.MaximumTemperature) return false;
          if (TotalDataWrittenByController != other.TotalDataWrittenByController) return false;
          if (AccumulatedHostActiveIdleCounter != other.AccumulatedHostActiveIdleCounter) return false;
          if (AccumulatedNonOperationalPowerStateCounter != other.AccumulatedNonOperationalPowerStateCounter) return false;
          if (AbnormalInputVccVoltageCounter != other.AbnormalInputVccVoltageCounter) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (ProgramFailCountWorstCaseComponent != 0) hash ^= ProgramFailCountWorstCaseComponent.GetHashCode();
          if (ProgramFailCountSsdTotal != 0) hash ^= ProgramFailCountSsdTotal.GetHashCode();
          if (EraseFailCountWorstCaseComponent != 0) hash ^= EraseFailCountWorstCaseComponent.GetHashCode();
          if (EraseFailCountSsdTotal != 0) hash ^= EraseFailCountSsdTotal.GetHashCode();
          if (WearLevelingCount != 0) hash ^= WearLevelingCount.GetHashCode();
          if (UsedReservedBlockCountWorstCaseComponent != 0) hash ^= UsedReservedBlockCountWorstCaseComponent.GetHashCode();
          if (UsedReservedBlockCountSsdTotal != 0) hash ^= UsedReservedBlockCountSsdTotal.GetHashCode();
          if (ReservedBlockCountSsdTotal != 0) hash ^= ReservedBlockCountSsdTotal.GetHashCode();
          if (MinimumTemperature != 0) hash ^= MinimumTemperature.GetHashCode();
          if (MaximumTemperature != 0) hash ^= MaximumTemperature.GetHashCode();
          if (TotalDataWrittenByController.Length != 0) hash ^= TotalDataWrittenByController.GetHashCode();
          if (AccumulatedHostActiveIdleCounter != 0) hash ^= AccumulatedHostActiveIdleCounter.GetHashCode();
          if (AccumulatedNonOperationalPowerStateCounter != 0) hash ^= AccumulatedNonOperationalPowerStateCounter.GetHashCode();
          if (AbnormalInputVccVoltageCounter != 0) hash ^= AbnormalInputVccVoltageCounter.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (ProgramFailCountWorstCaseComponent != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(ProgramFailCountWorstCaseComponent);
          }
          if (ProgramFailCountSsdTotal != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(ProgramFailCountSsdTotal);
          }
          if (EraseFailCountWorstCaseComponent != 0) {
            output.WriteRawTag(32);
            output.WriteInt32(EraseFailCountWorstCaseComponent);
          }
          if (EraseFailCountSsdTotal != 0) {
            output.WriteRawTag(40);
            output.WriteInt32(EraseFailCountSsdTotal);
          }
          if (WearLevelingCount != 0) {
            output.WriteRawTag(48);
            output.WriteInt32(WearLevelingCount);
          }
          if (UsedReservedBlockCountWorstCaseComponent != 0) {
            output.WriteRawTag(56);
            output.WriteInt32(UsedReservedBlockCountWorstCaseComponent);
          }
          if (UsedReservedBlockCountSsdTotal != 0) {
            output.WriteRawTag(64);
            output.WriteInt32(UsedReservedBlockCountSsdTotal);
          }
          if (ReservedBlockCountSsdTotal != 0) {
            output.WriteRawTag(72);
            output.WriteUInt32(ReservedBlockCountSsdTotal);
          }
          if (MinimumTemperature != 0) {
            output.WriteRawTag(80);
            output.WriteInt32(MinimumTemperature);
          }
          if (MaximumTemperature != 0) {
            output.WriteRawTag(88);
            output.WriteInt32(MaximumTemperature);
          }
          if (TotalDataWrittenByController.Length != 0) {
            output.WriteRawTag(98);
            output.WriteBytes(TotalDataWrittenByController);
          }
          if (AccumulatedHostActiveIdleCounter != 0) {
            output.WriteRawTag(104);
            output.WriteUInt32(AccumulatedHostActiveIdleCounter);
          }
          if (AccumulatedNonOperationalPowerStateCounter != 0) {
            output.WriteRawTag(112);
            output.WriteUInt32(AccumulatedNonOperationalPowerStateCounter);
          }
          if (AbnormalInputVccVoltageCounter != 0) {
            output.WriteRawTag(120);
            output.WriteInt32(AbnormalInputVccVoltageCounter);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (ProgramFailCountWorstCaseComponent != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(ProgramFailCountWorstCaseComponent);
          }
          if (ProgramFailCountSsdTotal != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(ProgramFailCountSsdTotal);
          }
          if (EraseFailCountWorstCaseComponent != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(EraseFailCountWorstCaseComponent);
          }
          if (EraseFailCountSsdTotal != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(EraseFailCountSsdTotal);
          }
          if (WearLevelingCount != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(WearLevelingCount);
          }
          if (UsedReservedBlockCountWorstCaseComponent != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(UsedReservedBlockCountWorstCaseComponent);
          }
          if (UsedReservedBlockCountSsdTotal != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(UsedReservedBlockCountSsdTotal);
          }
          if (ReservedBlockCountSsdTotal != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ReservedBlockCountSsdTotal);
          }
          if (MinimumTemperature != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(MinimumTemperature);
          }
          if (MaximumTemperature != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(MaximumTemperature);
          }
          if (TotalDataWrittenByController.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeBytesSize(TotalDataWrittenByController);
          }
          if (AccumulatedHostActiveIdleCounter != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(AccumulatedHostActiveIdleCounter);
          }
          if (AccumulatedNonOperationalPowerStateCounter != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(AccumulatedNonOperationalPowerStateCounter);
          }
          if (AbnormalInputVccVoltageCounter != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(AbnormalInputVccVoltageCounter);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CustomizedHealthInfo other) {
          if (other == null) {
            return;
          }
          if (other.ProgramFailCountWorstCaseComponent != 0) {
            ProgramFailCountWorstCaseComponent = other.ProgramFailCountWorstCaseComponent;
          }
          if (other.ProgramFailCountSsdTotal != 0) {
            ProgramFailCountSsdTotal = other.ProgramFailCountSsdTotal;
          }
          if (other.EraseFailCountWorstCaseComponent != 0) {
            EraseFailCountWorstCaseComponent = other.EraseFailCountWorstCaseComponent;
          }
          if (other.EraseFailCountSsdTotal != 0) {
            EraseFailCountSsdTotal = other.EraseFailCountSsdTotal;
          }
          if (other.WearLevelingCount != 0) {
            WearLevelingCount = other.WearLevelingCount;
          }
          if (other.UsedReservedBlockCountWorstCaseComponent != 0) {
            UsedReservedBlockCountWorstCaseComponent = other.UsedReservedBlockCountWorstCaseComponent;
          }
          if (other.UsedReservedBlockCountSsdTotal != 0) {
            UsedReservedBlockCountSsdTotal = other.UsedReservedBlockCountSsdTotal;
          }
          if (other.ReservedBlockCountSsdTotal != 0) {
            ReservedBlockCountSsdTotal = other.ReservedBlockCountSsdTotal;
          }
          if (other.MinimumTemperature != 0) {
            MinimumTemperature = other.MinimumTemperature;
          }
          if (other.MaximumTemperature != 0) {
            MaximumTemperature = other.MaximumTemperature;
          }
          if (other.TotalDataWrittenByController.Length != 0) {
            TotalDataWrittenByController = other.TotalDataWrittenByController;
          }
          if (other.AccumulatedHostActiveIdleCounter != 0) {
            AccumulatedHostActiveIdleCounter = other.AccumulatedHostActiveIdleCounter;
          }
          if (other.AccumulatedNonOperationalPowerStateCounter != 0) {
            AccumulatedNonOperationalPowerStateCounter = other.AccumulatedNonOperationalPowerStateCounter;
          }
          if (other.AbnormalInputVccVoltageCounter != 0) {
            AbnormalInputVccVoltageCounter = other.AbnormalInputVccVoltageCounter;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 16: {
                ProgramFailCountWorstCaseComponent = input.ReadInt32();
                break;
              }
              case 24: {
                ProgramFailCountSsdTotal = input.ReadInt32();
                break;
              }
              case 32: {
                EraseFailCountWorstCaseComponent = input.ReadInt32();
                break;
              }
              case 40: {
                EraseFailCountSsdTotal = input.ReadInt32();
                break;
              }
              case 48: {
                WearLevelingCount = input.ReadInt32();
                break;
              }
              case 56: {
                UsedReservedBlockCountWorstCaseComponent = input.ReadInt32();
                break;
              }
              case 64: {
                UsedReservedBlockCountSsdTotal = input.ReadInt32();
                break;
              }
              case 72: {
                ReservedBlockCountSsdTotal = input.ReadUInt32();
                break;
              }
              case 80: {
                MinimumTemperature = input.ReadInt32();
                break;
              }
              case 88: {
                MaximumTemperature = input.ReadInt32();
                break;
              }
              case 98: {
                TotalDataWrittenByController = input.ReadBytes();
                break;
              }
              case 104: {
                AccumulatedHostActiveIdleCounter = input.ReadUInt32();
                break;
              }
              case 112: {
                AccumulatedNonOperationalPowerStateCounter = input.ReadUInt32();
                break;
              }
              case 120: {
                AbnormalInputVccVoltageCounter = input.ReadInt32();
                break;
              }
            }
          }
        }
      }

    #endregion


}
