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
      public sealed partial class LogPageAttributes : pb::IMessage<LogPageAttributes>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<LogPageAttributes> _parser = new pb::MessageParser<LogPageAttributes>(() => new LogPageAttributes());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<LogPageAttributes> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[7]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public LogPageAttributes() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public LogPageAttributes(LogPageAttributes other) : this() {
          supportHealthInfoLogPage_ = other.supportHealthInfoLogPage_;
          supportCommandsSupportedAndEffectsLogPage_ = other.supportCommandsSupportedAndEffectsLogPage_;
          supportExtendedDataForGetLogPage_ = other.supportExtendedDataForGetLogPage_;
          supportTelemetryHostAndControllerInitiatedLogPage_ = other.supportTelemetryHostAndControllerInitiatedLogPage_;
          supportPersistentEventLog_ = other.supportPersistentEventLog_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public LogPageAttributes Clone() {
          return new LogPageAttributes(this);
        }

        /// <summary>Field number for the "support_health_info_log_page" field.</summary>
        public const int SupportHealthInfoLogPageFieldNumber = 1;
        private bool supportHealthInfoLogPage_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportHealthInfoLogPage {
          get { return supportHealthInfoLogPage_; }
          set {
            supportHealthInfoLogPage_ = value;
          }
        }

        /// <summary>Field number for the "support_commands_supported_and_effects_log_page" field.</summary>
        public const int SupportCommandsSupportedAndEffectsLogPageFieldNumber = 2;
        private bool supportCommandsSupportedAndEffectsLogPage_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportCommandsSupportedAndEffectsLogPage {
          get { return supportCommandsSupportedAndEffectsLogPage_; }
          set {
            supportCommandsSupportedAndEffectsLogPage_ = value;
          }
        }

        /// <summary>Field number for the "support_extended_data_for_get_log_page" field.</summary>
        public const int SupportExtendedDataForGetLogPageFieldNumber = 3;
        private bool supportExtendedDataForGetLogPage_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportExtendedDataForGetLogPage {
          get { return supportExtendedDataForGetLogPage_; }
          set {
            supportExtendedDataForGetLogPage_ = value;
          }
        }

        /// <summary>Field number for the "support_telemetry_host_and_controller_initiated_log_page" field.</summary>
        public const int SupportTelemetryHostAndControllerInitiatedLogPageFieldNumber = 4;
        private bool supportTelemetryHostAndControllerInitiatedLogPage_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportTelemetryHostAndControllerInitiatedLogPage {
          get { return supportTelemetryHostAndControllerInitiatedLogPage_; }
          set {
            supportTelemetryHostAndControllerInitiatedLogPage_ = value;
          }
        }

        /// <summary>Field number for the "support_persistent_event_log" field.</summary>
        public const int SupportPersistentEventLogFieldNumber = 5;
        private bool supportPersistentEventLog_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportPersistentEventLog {
          get { return supportPersistentEventLog_; }
          set {
            supportPersistentEventLog_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as LogPageAttributes);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(LogPageAttributes other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (SupportHealthInfoLogPage != other.SupportHealthInfoLogPage) return false;
          if (SupportCommandsSupportedAndEffectsLogPage != other.SupportCommandsSupportedAndEffectsLogPage) return false;
          if (SupportExtendedDataForGetLogPage != other.SupportExtendedDataForGetLogPage) return false;
          if (SupportTelemetryHostAndControllerInitiatedLogPage != other.SupportTelemetryHostAndControllerInitiatedLogPage) return false;
          if (SupportPersistentEventLog != other.SupportPersistentEventLog) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (SupportHealthInfoLogPage != false) hash ^= SupportHealthInfoLogPage.GetHashCode();
          if (SupportCommandsSupportedAndEffectsLogPage != false) hash ^= SupportCommandsSupportedAndEffectsLogPage.GetHashCode();
          if (SupportExtendedDataForGetLogPage != false) hash ^= SupportExtendedDataForGetLogPage.GetHashCode();
          if (SupportTelemetryHostAndControllerInitiatedLogPage != false) hash ^= SupportTelemetryHostAndControllerInitiatedLogPage.GetHashCode();
          if (SupportPersistentEventLog != false) hash ^= SupportPersistentEventLog.GetHashCode();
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
          if (SupportHealthInfoLogPage != false) {
            output.WriteRawTag(8);
            output.WriteBool(SupportHealthInfoLogPage);
          }
          if (SupportCommandsSupportedAndEffectsLogPage != false) {
            output.WriteRawTag(16);
            output.WriteBool(SupportCommandsSupportedAndEffectsLogPage);
          }
          if (SupportExtendedDataForGetLogPage != false) {
            output.WriteRawTag(24);
            output.WriteBool(SupportExtendedDataForGetLogPage);
          }
          if (SupportTelemetryHostAndControllerInitiatedLogPage != false) {
            output.WriteRawTag(32);
            output.WriteBool(SupportTelemetryHostAndControllerInitiatedLogPage);
          }
          if (SupportPersistentEventLog != false) {
            output.WriteRawTag(40);
            output.WriteBool(SupportPersistentEventLog);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (SupportHealthInfoLogPage != false) {
            size += 1 + 1;
          }
          if (SupportCommandsSupportedAndEffectsLogPage != false) {
            size += 1 + 1;
          }
          if (SupportExtendedDataForGetLogPage != false) {
            size += 1 + 1;
          }
          if (SupportTelemetryHostAndControllerInitiatedLogPage != false) {
            size += 1 + 1;
          }
          if (SupportPersistentEventLog != false) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(LogPageAttributes other) {
          if (other == null) {
            return;
          }
          if (other.SupportHealthInfoLogPage != false) {
            SupportHealthInfoLogPage = other.SupportHealthInfoLogPage;
          }
          if (other.SupportCommandsSupportedAndEffectsLogPage != false) {
            SupportCommandsSupportedAndEffectsLogPage = other.SupportCommandsSupportedAndEffectsLogPage;
          }
          if (other.SupportExtendedDataForGetLogPage != false) {
            SupportExtendedDataForGetLogPage = other.SupportExtendedDataForGetLogPage;
          }
          if (other.SupportTelemetryHostAndControllerInitiatedLogPage != false) {
            SupportTelemetryHostAndControllerInitiatedLogPage = other.SupportTelemetryHostAndControllerInitiatedLogPage;
          }
          if (other.SupportPersistentEventLog != false) {
            SupportPersistentEventLog = other.SupportPersistentEventLog;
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
                SupportHealthInfoLogPage = input.ReadBool();
                break;
              }
              case 16: {
                SupportCommandsSupportedAndEffectsLogPage = input.ReadBool();
                break;
              }
              case 24: {
                SupportExtendedDataForGetLogPage = input.ReadBool();
                break;
              }
              case 32: {
                SupportTelemetryHostAndControllerInitiatedLogPage = input.ReadBool();
                break;
              }
              case 40: {
                SupportPersistentEventLog = input.ReadBool();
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
