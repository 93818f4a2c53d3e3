#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class PersistentEvent : pb::IMessage<PersistentEvent>
  #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      , pb::IBufferMessage
  #endif
  {
    private static readonly pb::MessageParser<PersistentEvent> _parser = new pb::MessageParser<PersistentEvent>(() => new PersistentEvent());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<PersistentEvent> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.Serdes.Nvme.PersistentEventReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PersistentEvent() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PersistentEvent(PersistentEvent other) : this() {
      switch (other.EventCase) {
        case EventOneofCase.HealthSnapshotEvent:
          HealthSnapshotEvent = other.HealthSnapshotEvent.Clone();
          break;
        case EventOneofCase.FirmwarecommitEvent:
          FirmwarecommitEvent = other.FirmwarecommitEvent.Clone();
          break;
        case EventOneofCase.TimestampChangeEvent:
          TimestampChangeEvent = other.TimestampChangeEvent.Clone();
          break;
        case EventOneofCase.PowerOnOrResetEvent:
          PowerOnOrResetEvent = other.PowerOnOrResetEvent.Clone();
          break;
        case EventOneofCase.NvmHardwareErrorEvent:
          NvmHardwareErrorEvent = other.NvmHardwareErrorEvent.Clone();
          break;
      }

      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PersistentEvent Clone() {
      return new PersistentEvent(this);
    }

    /// <summary>Field number for the "health_snapshot_event" field.</summary>
    public const int HealthSnapshotEventFieldNumber = 1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent HealthSnapshotEvent {
      get { return eventCase_ == EventOneofCase.HealthSnapshotEvent ? (global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent) event_ : null; }
      set {
        event_ = value;
        eventCase_ = value == null ? EventOneofCase.None : EventOneofCase.HealthSnapshotEvent;
      }
    }

    /// <summary>Field number for the "firmwarecommit_event" field.</summary>
    public const int FirmwarecommitEventFieldNumber = 2;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent FirmwarecommitEvent {
      get { return eventCase_ == EventOneofCase.FirmwarecommitEvent ? (global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent) event_ : null; }
      set {
        event_ = value;
        eventCase_ = value == null ? EventOneofCase.None : EventOneofCase.FirmwarecommitEvent;
      }
    }

    /// <summary>Field number for the "timestamp_change_event" field.</summary>
    public const int TimestampChangeEventFieldNumber = 3;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent TimestampChangeEvent {
      get { return eventCase_ == EventOneofCase.TimestampChangeEvent ? (global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent) event_ : null; }
      set {
        event_ = value;
        eventCase_ = value == null ? EventOneofCase.None : EventOneofCase.TimestampChangeEvent;
      }
    }

    /// <summary>Field number for the "power_on_or_reset_event" field.</summary>
    public const int PowerOnOrResetEventFieldNumber = 4;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent PowerOnOrResetEvent {
      get { return eventCase_ == EventOneofCase.PowerOnOrResetEvent ? (global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent) event_ : null; }
      set {
        event_ = value;
        eventCase_ = value == null ? EventOneofCase.None : EventOneofCase.PowerOnOrResetEvent;
      }
    }

    /// <summary>Field number for the "nvm_hardware_error_event" field.</summary>
    public const int NvmHardwareErrorEventFieldNumber = 5;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent NvmHardwareErrorEvent {
      get { return eventCase_ == EventOneofCase.NvmHardwareErrorEvent ? (global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent) event_ : null; }
      set {
        event_ = value;
        eventCase_ = value == null ? EventOneofCase.None : EventOneofCase.NvmHardwareErrorEvent;
      }
    }

    private object event_;
    /// <summary>Enum of possible cases for the "event" oneof.</summary>
    public enum EventOneofCase {
      None = 0,
      HealthSnapshotEvent = 1,
      FirmwarecommitEvent = 2,
      TimestampChangeEvent = 3,
      PowerOnOrResetEvent = 4,
      NvmHardwareErrorEvent = 5,
    }
    private EventOneofCase eventCase_ = EventOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EventOneofCase EventCase {
      get { return eventCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearEvent() {
      eventCase_ = EventOneofCase.None;
      event_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as PersistentEvent);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PersistentEvent other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(HealthSnapshotEvent, other.HealthSnapshotEvent)) return false;
      if (!object.Equals(FirmwarecommitEvent, other.FirmwarecommitEvent)) return false;
      if (!object.Equals(TimestampChangeEvent, other.TimestampChangeEvent)) return false;
      if (!object.Equals(PowerOnOrResetEvent, other.PowerOnOrResetEvent)) return false;
      if (!object.Equals(NvmHardwareErrorEvent, other.NvmHardwareErrorEvent)) return false;
      if (EventCase != other.EventCase) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (eventCase_ == EventOneofCase.HealthSnapshotEvent) hash ^= HealthSnapshotEvent.GetHashCode();
      if (eventCase_ == EventOneofCase.FirmwarecommitEvent) hash ^= FirmwarecommitEvent.GetHashCode();
      if (eventCase_ == EventOneofCase.TimestampChangeEvent) hash ^= TimestampChangeEvent.GetHashCode();
      if (eventCase_ == EventOneofCase.PowerOnOrResetEvent) hash ^= PowerOnOrResetEvent.GetHashCode();
      if (eventCase_ == EventOneofCase.NvmHardwareErrorEvent) hash ^= NvmHardwareErrorEvent.GetHashCode();
      hash ^= (int) eventCase_;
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
    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      output.WriteRawMessage(this);
    #else
      if (eventCase_ == EventOneofCase.HealthSnapshotEvent) {
        output.WriteRawTag(10);
        output.WriteMessage(HealthSnapshotEvent);
      }
      if (eventCase_ == EventOneofCase.FirmwarecommitEvent) {
        output.WriteRawTag(18);
        output.WriteMessage(FirmwarecommitEvent);
      }
      if (eventCase_ == EventOneofCase.TimestampChangeEvent) {
        output.WriteRawTag(26);
        output.WriteMessage(TimestampChangeEvent);
      }
      if (eventCase_ == EventOneofCase.PowerOnOrResetEvent) {
        output.WriteRawTag(34);
        output.WriteMessage(PowerOnOrResetEvent);
      }
      if (eventCase_ == EventOneofCase.NvmHardwareErrorEvent) {
        output.WriteRawTag(42);
        output.WriteMessage(NvmHardwareErrorEvent);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    #endif
    }

    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (eventCase_ == EventOneofCase.HealthSnapshotEvent) {
        output.WriteRawTag(10);
        output.WriteMessage(HealthSnapshotEvent);
      }
      if (eventCase_ == EventOneofCase.FirmwarecommitEvent) {
        output.WriteRawTag(18);
        output.WriteMessage(FirmwarecommitEvent);
      }
      if (eventCase_ == EventOneofCase.TimestampChangeEvent) {
        output.WriteRawTag(26);
        output.WriteMessage(TimestampChangeEvent);
      }
      if (eventCase_ == EventOneofCase.PowerOnOrResetEvent) {
        output.WriteRawTag(34);
        output.WriteMessage(PowerOnOrResetEvent);
      }
      if (eventCase_ == EventOneofCase.NvmHardwareErrorEvent) {
        output.WriteRawTag(42);
        output.WriteMessage(NvmHardwareErrorEvent);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    #endif

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (eventCase_ == EventOneofCase.HealthSnapshotEvent) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HealthSnapshotEvent);
      }
      if (eventCase_ == EventOneofCase.FirmwarecommitEvent) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FirmwarecommitEvent);
      }
      if (eventCase_ == EventOneofCase.TimestampChangeEvent) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TimestampChangeEvent);
      }
      if (eventCase_ == EventOneofCase.PowerOnOrResetEvent) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PowerOnOrResetEvent);
      }
      if (eventCase_ == EventOneofCase.NvmHardwareErrorEvent) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NvmHardwareErrorEvent);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PersistentEvent other) {
      if (other == null) {
        return;
      }
      switch (other.EventCase) {
        case EventOneofCase.HealthSnapshotEvent:
          if (HealthSnapshotEvent == null) {
            HealthSnapshotEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent();
          }
          HealthSnapshotEvent.MergeFrom(other.HealthSnapshotEvent);
          break;
        case EventOneofCase.FirmwarecommitEvent:
          if (FirmwarecommitEvent == null) {
            FirmwarecommitEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent();
          }
          FirmwarecommitEvent.MergeFrom(other.FirmwarecommitEvent);
          break;
        case EventOneofCase.TimestampChangeEvent:
          if (TimestampChangeEvent == null) {
            TimestampChangeEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent();
          }
          TimestampChangeEvent.MergeFrom(other.TimestampChangeEvent);
          break;
        case EventOneofCase.PowerOnOrResetEvent:
          if (PowerOnOrResetEvent == null) {
            PowerOnOrResetEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent();
          }
          PowerOnOrResetEvent.MergeFrom(other.PowerOnOrResetEvent);
          break;
        case EventOneofCase.NvmHardwareErrorEvent:
          if (NvmHardwareErrorEvent == null) {
            NvmHardwareErrorEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent();
          }
          NvmHardwareErrorEvent.MergeFrom(other.NvmHardwareErrorEvent);
          break;
      }

      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      input.ReadRawMessage(this);
    #else
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent subBuilder = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent();
            if (eventCase_ == EventOneofCase.HealthSnapshotEvent) {
              subBuilder.MergeFrom(HealthSnapshotEvent);
            }
            input.ReadMessage(subBuilder);
            HealthSnapshotEvent = subBuilder;
            break;
          }
          case 18: {
            global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent subBuilder = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent();
            if (eventCase_ == EventOneofCase.FirmwarecommitEvent) {
              subBuilder.MergeFrom(FirmwarecommitEvent);
            }
            input.ReadMessage(subBuilder);
            FirmwarecommitEvent = subBuilder;
            break;
          }
          case 26: {
            global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent subBuilder = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent();
            if (eventCase_ == EventOneofCase.TimestampChangeEvent) {
              subBuilder.MergeFrom(TimestampChangeEvent);
            }
            input.ReadMessage(subBuilder);
            TimestampChangeEvent = subBuilder;
            break;
          }
          case 34: {
            global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent subBuilder = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent();
            if (eventCase_ == EventOneofCase.PowerOnOrResetEvent) {
              subBuilder.MergeFrom(PowerOnOrResetEvent);
            }
            input.ReadMessage(subBuilder);
            PowerOnOrResetEvent = subBuilder;
            break;
          }
          case 42: {
            global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent subBuilder = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent();
            if (eventCase_ == EventOneofCase.NvmHardwareErrorEvent) {
              subBuilder.MergeFrom(NvmHardwareErrorEvent);
            }
            input.ReadMessage(subBuilder);
            NvmHardwareErrorEvent = subBuilder;
            break;
          }
        }
      }
    #endif
    }

    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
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
          case 10: {
            global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent subBuilder = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent();
            if (eventCase_ == EventOneofCase.HealthSnapshotEvent) {
              subBuilder.MergeFrom(HealthSnapshotEvent);
            }
            input.ReadMessage(subBuilder);
            HealthSnapshotEvent = subBuilder;
            break;
          }
          case 18: {
            global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent subBuilder = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent();
            if (eventCase_ == EventOneofCase.FirmwarecommitEvent) {
              subBuilder.MergeFrom(FirmwarecommitEvent);
            }
            input.ReadMessage(subBuilder);
            FirmwarecommitEvent = subBuilder;
            break;
          }
          case 26: {
            global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent subBuilder = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent();
            if (eventCase_ == EventOneofCase.TimestampChangeEvent) {
              subBuilder.MergeFrom(TimestampChangeEvent);
            }
            input.ReadMessage(subBuilder);
            TimestampChangeEvent = subBuilder;
            break;
          }
          case 34: {
            global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent subBuilder = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent();
            if (eventCase_ == EventOneofCase.PowerOnOrResetEvent) {
              subBuilder.MergeFrom(PowerOnOrResetEvent);
            }
            input.ReadMessage(subBuilder);
            PowerOnOrResetEvent = subBuilder;
            break;
          }
          case 42: {
            global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent subBuilder = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent();
            if (eventCase_ == EventOneofCase.NvmHardwareErrorEvent) {
              subBuilder.MergeFrom(NvmHardwareErrorEvent);
            }
            input.ReadMessage(subBuilder);
            NvmHardwareErrorEvent = subBuilder;
            break;
          }
        }
      }
    }
    #endif

    #region Nested types
    /// <summary>Container for nested types declared in the PersistentEvent message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static partial class Types {
      public enum PersistentEventType {
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_UNKNOWN")] Unknown = 0,
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_HEALTH_SNAPSHOT")] HealthSnapshot = 1,
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_FIRMWARE_COMMIT")] FirmwareCommit = 2,
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_TIMESTAMP_CHANGE")] TimestampChange = 3,
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_POWER_ON_OR_RESET")] PowerOnOrReset = 4,
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_NVM_HARDWARE_ERROR")] NvmHardwareError = 5,
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_CHANGE_NAMESPACE")] ChangeNamespace = 6,
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_FORMAT_NVM_START")] FormatNvmStart = 7,
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_FORMAT_NVM_COMPLETION")] FormatNvmCompletion = 8,
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_SANITIZE_START")] SanitizeStart = 9,
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_SANITIZE_COMPLETION")] SanitizeCompletion = 10,
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_SET_FEATURE")] SetFeature = 11,
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_TELEMETRY_LOG_CREATED")] TelemetryLogCreated = 12,
        [pbr::OriginalName("PERSISTENT_EVENT_TYPE_THERMAL_EXCURSION")] ThermalExcursion = 13,
      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class Header : pb::IMessage<Header>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
      {
        private static readonly pb::MessageParser<Header> _parser = new pb::MessageParser<Header>(() => new Header());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<Header> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.PersistentEvent.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Header() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Header(Header other) : this() {
          eventType_ = other.eventType_;
          eventTypeRevision_ = other.eventTypeRevision_;
          eventHeaderLength_ = other.eventHeaderLength_;
          controllerIdentifier_ = other.controllerIdentifier_;
          eventTimestamp_ = other.eventTimestamp_ != null ? other.eventTimestamp_.Clone() : null;
          vendorSpecificInfoLength_ = other.vendorSpecificInfoLength_;
          eventLength_ = other.eventLength_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Header Clone() {
          return new Header(this);
        }

        /// <summary>Field number for the "event_type" field.</summary>
        public const int EventTypeFieldNumber = 1;
        private global::Torritix.Serdes.Nvme.PersistentEvent.Types.PersistentEventType eventType_ = global::Torritix.Serdes.Nvme.PersistentEvent.Types.PersistentEventType.Unknown;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.Serdes.Nvme.PersistentEvent.Types.PersistentEventType EventType {
          get { return eventType_; }
          set {
            eventType_ = value;
          }
        }

        /// <summary>Field number for the "event_type_revision" field.</summary>
        public const int EventTypeRevisionFieldNumber = 2;
        private int eventTypeRevision_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int EventTypeRevision {
          get { return eventTypeRevision_; }
          set {
            eventTypeRevision_ = value;
          }
        }

        /// <summary>Field number for the "event_header_length" field.</summary>
        public const int EventHeaderLengthFieldNumber = 3;
        private int eventHeaderLength_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int EventHeaderLength {
          get { return eventHeaderLength_; }
          set {
            eventHeaderLength_ = value;
          }
        }

        /// <summary>Field number for the "controller_identifier" field.</summary>
        public const int ControllerIdentifierFieldNumber = 5;
        private int controllerIdentifier_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int ControllerIdentifier {
          get { return controllerIdentifier_; }
          set {
            controllerIdentifier_ = value;
          }
        }

        /// <summary>Field number for the "event_timestamp" field.</summary>
        public const int EventTimestampFieldNumber = 6;
        private global::Google.Protobuf.WellKnownTypes.Timestamp eventTimestamp_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.WellKnownTypes.Timestamp EventTimestamp {
          get { return eventTimestamp_; }
          set {
            eventTimestamp_ = value;
          }
        }

        /// <summary>Field number for the "vendor_specific_info_length" field.</summary>
        public const int VendorSpecificInfoLengthFieldNumber = 13;
        private int vendorSpecificInfoLength_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int VendorSpecificInfoLength {
          get { return vendorSpecificInfoLength_; }
          set {
            vendorSpecificInfoLength_ = value;
          }
        }

        /// <summary>Field number for the "event_length" field.</summary>
        public const int EventLengthFieldNumber = 14;
        private int eventLength_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int EventLength {
          get { return eventLength_; }
          set {
            eventLength_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as Header);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(Header other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (EventType != other.EventType) return false;
          if (EventTypeRevision != other.EventTypeRevision) return false;
          if (EventHeaderLength != other.EventHeaderLength) return false;
          if (ControllerIdentifier != other.ControllerIdentifier) return false;
          if (!object.Equals(EventTimestamp, other.EventTimestamp)) return false;
          if (VendorSpecificInfoLength != other.VendorSpecificInfoLength) return false;
          if (EventLength != other.EventLength) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (EventType != global::Torritix.Serdes.Nvme.PersistentEvent.Types.PersistentEventType.Unknown) hash ^= EventType.GetHashCode();
          if (EventTypeRevision != 0) hash ^= EventTypeRevision.GetHashCode();
          if (EventHeaderLength != 0) hash ^= EventHeaderLength.GetHashCode();
          if (ControllerIdentifier != 0) hash ^= ControllerIdentifier.GetHashCode();
          if (eventTimestamp_ != null) hash ^= EventTimestamp.GetHashCode();
          if (VendorSpecificInfoLength != 0) hash ^= VendorSpecificInfoLength.GetHashCode();
          if (EventLength != 0) hash ^= EventLength.GetHashCode();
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
        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          output.WriteRawMessage(this);
        #else
          if (EventType != global::Torritix.Serdes.Nvme.PersistentEvent.Types.PersistentEventType.Unknown) {
            output.WriteRawTag(8);
            output.WriteEnum((int) EventType);
          }
          if (EventTypeRevision != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(EventTypeRevision);
          }
          if (EventHeaderLength != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(EventHeaderLength);
          }
          if (ControllerIdentifier != 0) {
            output.WriteRawTag(40);
            output.WriteInt32(ControllerIdentifier);
          }
          if (eventTimestamp_ != null) {
            output.WriteRawTag(50);
            output.WriteMessage(EventTimestamp);
          }
          if (VendorSpecificInfoLength != 0) {
            output.WriteRawTag(104);
            output.WriteInt32(VendorSpecificInfoLength);
          }
          if (EventLength != 0) {
            output.WriteRawTag(112);
            output.WriteInt32(EventLength);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        #endif
        }

        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (EventType != global::Torritix.Serdes.Nvme.PersistentEvent.Types.PersistentEventType.Unknown) {
            output.WriteRawTag(8);
            output.WriteEnum((int) EventType);
          }
          if (EventTypeRevision != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(EventTypeRevision);
          }
          if (EventHeaderLength != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(EventHeaderLength);
          }
          if (ControllerIdentifier != 0) {
            output.WriteRawTag(40);
            output.WriteInt32(ControllerIdentifier);
          }
          if (eventTimestamp_ != null) {
            output.WriteRawTag(50);
            output.WriteMessage(EventTimestamp);
          }
          if (VendorSpecificInfoLength != 0) {
            output.WriteRawTag(104);
            output.WriteInt32(VendorSpecificInfoLength);
          }
          if (EventLength != 0) {
            output.WriteRawTag(112);
            output.WriteInt32(EventLength);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }
        #endif

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (EventType != global::Torritix.Serdes.Nvme.PersistentEvent.Types.PersistentEventType.Unknown) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) EventType);
          }
          if (EventTypeRevision != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(EventTypeRevision);
          }
          if (EventHeaderLength != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(EventHeaderLength);
          }
          if (ControllerIdentifier != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(ControllerIdentifier);
          }
          if (eventTimestamp_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(EventTimestamp);
          }
          if (VendorSpecificInfoLength != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(VendorSpecificInfoLength);
          }
          if (EventLength != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(EventLength);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Header other) {
          if (other == null) {
            return;
          }
          if (other.EventType != global::Torritix.Serdes.Nvme.PersistentEvent.Types.PersistentEventType.Unknown) {
            EventType = other.EventType;
          }
          if (other.EventTypeRevision != 0) {
            EventTypeRevision = other.EventTypeRevision;
          }
          if (other.EventHeaderLength != 0) {
            EventHeaderLength = other.EventHeaderLength;
          }
          if (other.ControllerIdentifier != 0) {
            ControllerIdentifier = other.ControllerIdentifier;
          }
          if (other.eventTimestamp_ != null) {
            if (eventTimestamp_ == null) {
              EventTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            EventTimestamp.MergeFrom(other.EventTimestamp);
          }
          if (other.VendorSpecificInfoLength != 0) {
            VendorSpecificInfoLength = other.VendorSpecificInfoLength;
          }
          if (other.EventLength != 0) {
            EventLength = other.EventLength;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          input.ReadRawMessage(this);
        #else
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 8: {
                EventType = (global::Torritix.Serdes.Nvme.PersistentEvent.Types.PersistentEventType) input.ReadEnum();
                break;
              }
              case 16: {
                EventTypeRevision = input.ReadInt32();
                break;
              }
              case 24: {
                EventHeaderLength = input.ReadInt32();
                break;
              }
              case 40: {
                ControllerIdentifier = input.ReadInt32();
                break;
              }
              case 50: {
                if (eventTimestamp_ == null) {
                  EventTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                }
                input.ReadMessage(EventTimestamp);
                break;
              }
              case 104: {
                VendorSpecificInfoLength = input.ReadInt32();
                break;
              }
              case 112: {
                EventLength = input.ReadInt32();
                break;
              }
            }
          }
        #endif
        }

        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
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
                EventType = (global::Torritix.Serdes.Nvme.PersistentEvent.Types.PersistentEventType) input.ReadEnum();
                break;
              }
              case 16: {
                EventTypeRevision = input.ReadInt32();
                break;
              }
              case 24: {
                EventHeaderLength = input.ReadInt32();
                break;
              }
              case 40: {
                ControllerIdentifier = input.ReadInt32();
                break;
              }
              case 50: {
                if (eventTimestamp_ == null) {
                  EventTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                }
                input.ReadMessage(EventTimestamp);
                break;
              }
              case 104: {
                VendorSpecificInfoLength = input.ReadInt32();
                break;
              }
              case 112: {
                EventLength = input.ReadInt32();
                break;
              }
            }
          }
        }
        #endif

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class HealthSnapshotEvent : pb::IMessage<HealthSnapshotEvent>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
      {
        private static readonly pb::MessageParser<HealthSnapshotEvent> _parser = new pb::MessageParser<HealthSnapshotEvent>(() => new HealthSnapshotEvent());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<HealthSnapshotEvent> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.PersistentEvent.Descriptor.NestedTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public HealthSnapshotEvent() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public HealthSnapshotEvent(HealthSnapshotEvent other) : this() {
          header_ = other.header_ != null ? other.header_.Clone() : null;
          eventData_ = other.eventData_ != null ? other.eventData_.Clone() : null;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public HealthSnapshotEvent Clone() {
          return new HealthSnapshotEvent(this);
        }

        /// <summary>Field number for the "header" field.</summary>
        public const int HeaderFieldNumber = 1;
        private global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header header_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header Header {
          get { return header_; }
          set {
            header_ = value;
          }
        }

        /// <summary>Field number for the "event_data" field.</summary>
        public const int EventDataFieldNumber = 2;
        private global::Torritix.Serdes.Nvme.HealthInfo eventData_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.Serdes.Nvme.HealthInfo EventData {
          get { return eventData_; }
          set {
            eventData_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as HealthSnapshotEvent);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(HealthSnapshotEvent other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(Header, other.Header)) return false;
          if (!object.Equals(EventData, other.EventData)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (header_ != null) hash ^= Header.GetHashCode();
          if (eventData_ != null) hash ^= EventData.GetHashCode();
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
        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          output.WriteRawMessage(this);
        #else
          if (header_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Header);
          }
          if (eventData_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(EventData);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        #endif
        }

        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (header_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Header);
          }
          if (eventData_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(EventData);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }
        #endif

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (header_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Header);
          }
          if (eventData_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(EventData);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(HealthSnapshotEvent other) {
          if (other == null) {
            return;
          }
          if (other.header_ != null) {
            if (header_ == null) {
              Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
            }
            Header.MergeFrom(other.Header);
          }
          if (other.eventData_ != null) {
            if (eventData_ == null) {
              EventData = new global::Torritix.Serdes.Nvme.HealthInfo();
            }
            EventData.MergeFrom(other.EventData);
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          input.ReadRawMessage(this);
        #else
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 10: {
                if (header_ == null) {
                  Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
                }
                input.ReadMessage(Header);
                break;
              }
              case 18: {
                if (eventData_ == null) {
                  EventData = new global::Torritix.Serdes.Nvme.HealthInfo();
                }
                input.ReadMessage(EventData);
                break;
              }
            }
          }
        #endif
        }

        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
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
              case 10: {
                if (header_ == null) {
                  Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
                }
                input.ReadMessage(Header);
                break;
              }
              case 18: {
                if (eventData_ == null) {
                  EventData = new global::Torritix.Serdes.Nvme.HealthInfo();
                }
                input.ReadMessage(EventData);
                break;
              }
            }
          }
        }
        #endif

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class FirmwareCommitEvent : pb::IMessage<FirmwareCommitEvent>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
      {
        private static readonly pb::MessageParser<FirmwareCommitEvent> _parser = new pb::MessageParser<FirmwareCommitEvent>(() => new FirmwareCommitEvent());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<FirmwareCommitEvent> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.PersistentEvent.Descriptor.NestedTypes[2]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FirmwareCommitEvent() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FirmwareCommitEvent(FirmwareCommitEvent other) : this() {
          header_ = other.header_ != null ? other.header_.Clone() : null;
          oldFirmwareRevision_ = other.oldFirmwareRevision_;
          newFirmwareRevision_ = other.newFirmwareRevision_;
          firmwareCommitAction_ = other.firmwareCommitAction_;
          firmwareSlot_ = other.firmwareSlot_;
          statusCodeType_ = other.statusCodeType_;
          statusReturned_ = other.statusReturned_;
          vendorAssignedFirmwareCommitResultCode_ = other.vendorAssignedFirmwareCommitResultCode_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FirmwareCommitEvent Clone() {
          return new FirmwareCommitEvent(this);
        }

        /// <summary>Field number for the "header" field.</summary>
        public const int HeaderFieldNumber = 1;
        private global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header header_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header Header {
          get { return header_; }
          set {
            header_ = value;
          }
        }

        /// <summary>Field number for the "old_firmware_revision" field.</summary>
        public const int OldFirmwareRevisionFieldNumber = 2;
        private string oldFirmwareRevision_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string OldFirmwareRevision {
          get { return oldFirmwareRevision_; }
          set {
            oldFirmwareRevision_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "new_firmware_revision" field.</summary>
        public const int NewFirmwareRevisionFieldNumber = 3;
        private string newFirmwareRevision_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string NewFirmwareRevision {
          get { return newFirmwareRevision_; }
          set {
            newFirmwareRevision_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "firmware_commit_action" field.</summary>
        public const int FirmwareCommitActionFieldNumber = 4;
        private int firmwareCommitAction_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int FirmwareCommitAction {
          get { return firmwareCommitAction_; }
          set {
            firmwareCommitAction_ = value;
          }
        }

        /// <summary>Field number for the "firmware_slot" field.</summary>
        public const int FirmwareSlotFieldNumber = 5;
        private int firmwareSlot_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int FirmwareSlot {
          get { return firmwareSlot_; }
          set {
            firmwareSlot_ = value;
          }
        }

        /// <summary>Field number for the "status_code_type" field.</summary>
        public const int StatusCodeTypeFieldNumber = 6;
        private int statusCodeType_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int StatusCodeType {
          get { return statusCodeType_; }
          set {
            statusCodeType_ = value;
          }
        }

        /// <summary>Field number for the "status_returned" field.</summary>
        public const int StatusReturnedFieldNumber = 7;
        private int statusReturned_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int StatusReturned {
          get { return statusReturned_; }
          set {
            statusReturned_ = value;
          }
        }

        /// <summary>Field number for the "vendor_assigned_firmware_commit_result_code" field.</summary>
        public const int VendorAssignedFirmwareCommitResultCodeFieldNumber = 8;
        private int vendorAssignedFirmwareCommitResultCode_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int VendorAssignedFirmwareCommitResultCode {
          get { return vendorAssignedFirmwareCommitResultCode_; }
          set {
            vendorAssignedFirmwareCommitResultCode_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as FirmwareCommitEvent);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(FirmwareCommitEvent other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(Header, other.Header)) return false;
          if (OldFirmwareRevision != other.OldFirmwareRevision) return false;
          if (NewFirmwareRevision != other.NewFirmwareRevision) return false;
          if (FirmwareCommitAction != other.FirmwareCommitAction) return false;
          if (FirmwareSlot != other.FirmwareSlot) return false;
          if (StatusCodeType != other.StatusCodeType) return false;
          if (StatusReturned != other.StatusReturned) return false;
          if (VendorAssignedFirmwareCommitResultCode != other.VendorAssignedFirmwareCommitResultCode) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (header_ != null) hash ^= Header.GetHashCode();
          if (OldFirmwareRevision.Length != 0) hash ^= OldFirmwareRevision.GetHashCode();
          if (NewFirmwareRevision.Length != 0) hash ^= NewFirmwareRevision.GetHashCode();
          if (FirmwareCommitAction != 0) hash ^= FirmwareCommitAction.GetHashCode();
          if (FirmwareSlot != 0) hash ^= FirmwareSlot.GetHashCode();
          if (StatusCodeType != 0) hash ^= StatusCodeType.GetHashCode();
          if (StatusReturned != 0) hash ^= StatusReturned.GetHashCode();
          if (VendorAssignedFirmwareCommitResultCode != 0) hash ^= VendorAssignedFirmwareCommitResultCode.GetHashCode();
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
        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          output.WriteRawMessage(this);
        #else
          if (header_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Header);
          }
          if (OldFirmwareRevision.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(OldFirmwareRevision);
          }
          if (NewFirmwareRevision.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(NewFirmwareRevision);
          }
          if (FirmwareCommitAction != 0) {
            output.WriteRawTag(32);
            output.WriteInt32(FirmwareCommitAction);
          }
          if (FirmwareSlot != 0) {
            output.WriteRawTag(40);
            output.WriteInt32(FirmwareSlot);
          }
          if (StatusCodeType != 0) {
            output.WriteRawTag(48);
            output.WriteInt32(StatusCodeType);
          }
          if (StatusReturned != 0) {
            output.WriteRawTag(56);
            output.WriteInt32(StatusReturned);
          }
          if (VendorAssignedFirmwareCommitResultCode != 0) {
            output.WriteRawTag(64);
            output.WriteInt32(VendorAssignedFirmwareCommitResultCode);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        #endif
        }

        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (header_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Header);
          }
          if (OldFirmwareRevision.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(OldFirmwareRevision);
          }
          if (NewFirmwareRevision.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(NewFirmwareRevision);
          }
          if (FirmwareCommitAction != 0) {
            output.WriteRawTag(32);
            output.WriteInt32(FirmwareCommitAction);
          }
          if (FirmwareSlot != 0) {
            output.WriteRawTag(40);
            output.WriteInt32(FirmwareSlot);
          }
          if (StatusCodeType != 0) {
            output.WriteRawTag(48);
            output.WriteInt32(StatusCodeType);
          }
          if (StatusReturned != 0) {
            output.WriteRawTag(56);
            output.WriteInt32(StatusReturned);
          }
          if (VendorAssignedFirmwareCommitResultCode != 0) {
            output.WriteRawTag(64);
            output.WriteInt32(VendorAssignedFirmwareCommitResultCode);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }
        #endif

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (header_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Header);
          }
          if (OldFirmwareRevision.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(OldFirmwareRevision);
          }
          if (NewFirmwareRevision.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(NewFirmwareRevision);
          }
          if (FirmwareCommitAction != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(FirmwareCommitAction);
          }
          if (FirmwareSlot != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(FirmwareSlot);
          }
          if (StatusCodeType != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(StatusCodeType);
          }
          if (StatusReturned != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(StatusReturned);
          }
          if (VendorAssignedFirmwareCommitResultCode != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(VendorAssignedFirmwareCommitResultCode);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(FirmwareCommitEvent other) {
          if (other == null) {
            return;
          }
          if (other.header_ != null) {
            if (header_ == null) {
              Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
            }
            Header.MergeFrom(other.Header);
          }
          if (other.OldFirmwareRevision.Length != 0) {
            OldFirmwareRevision = other.OldFirmwareRevision;
          }
          if (other.NewFirmwareRevision.Length != 0) {
            NewFirmwareRevision = other.NewFirmwareRevision;
          }
          if (other.FirmwareCommitAction != 0) {
            FirmwareCommitAction = other.FirmwareCommitAction;
          }
          if (other.FirmwareSlot != 0) {
            FirmwareSlot = other.FirmwareSlot;
          }
          if (other.StatusCodeType != 0) {
            StatusCodeType = other.StatusCodeType;
          }
          if (other.StatusReturned != 0) {
            StatusReturned = other.StatusReturned;
          }
          if (other.VendorAssignedFirmwareCommitResultCode != 0) {
            VendorAssignedFirmwareCommitResultCode = other.VendorAssignedFirmwareCommitResultCode;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          input.ReadRawMessage(this);
        #else
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 10: {
                if (header_ == null) {
                  Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
                }
                input.ReadMessage(Header);
                break;
              }
              case 18: {
                OldFirmwareRevision = input.ReadString();
                break;
              }
              case 26: {
                NewFirmwareRevision = input.ReadString();
                break;
              }
              case 32: {
                FirmwareCommitAction = input.ReadInt32();
                break;
              }
              case 40: {
                FirmwareSlot = input.ReadInt32();
                break;
              }
              case 48: {
                StatusCodeType = input.ReadInt32();
                break;
              }
              case 56: {
                StatusReturned = input.ReadInt32();
                break;
              }
              case 64: {
                VendorAssignedFirmwareCommitResultCode = input.ReadInt32();
                break;
              }
            }
          }
        #endif
        }

        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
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
              case 10: {
                if (header_ == null) {
                  Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
                }
                input.ReadMessage(Header);
                break;
              }
              case 18: {
                OldFirmwareRevision = input.ReadString();
                break;
              }
              case 26: {
                NewFirmwareRevision = input.ReadString();
                break;
              }
              case 32: {
                FirmwareCommitAction = input.ReadInt32();
                break;
              }
              case 40: {
                FirmwareSlot = input.ReadInt32();
                break;
              }
              case 48: {
                StatusCodeType = input.ReadInt32();
                break;
              }
              case 56: {
                StatusReturned = input.ReadInt32();
                break;
              }
              case 64: {
                VendorAssignedFirmwareCommitResultCode = input.ReadInt32();
                break;
              }
            }
          }
        }
        #endif

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class TimestampChangeEvent : pb::IMessage<TimestampChangeEvent>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
      {
        private static readonly pb::MessageParser<TimestampChangeEvent> _parser = new pb::MessageParser<TimestampChangeEvent>(() => new TimestampChangeEvent());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<TimestampChangeEvent> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.PersistentEvent.Descriptor.NestedTypes[3]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TimestampChangeEvent() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TimestampChangeEvent(TimestampChangeEvent other) : this() {
          header_ = other.header_ != null ? other.header_.Clone() : null;
          previousTimestamp_ = other.previousTimestamp_ != null ? other.previousTimestamp_.Clone() : null;
          millisecondsSinceReset_ = other.millisecondsSinceReset_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TimestampChangeEvent Clone() {
          return new TimestampChangeEvent(this);
        }

        /// <summary>Field number for the "header" field.</summary>
        public const int HeaderFieldNumber = 1;
        private global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header header_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header Header {
          get { return header_; }
          set {
            header_ = value;
          }
        }

        /// <summary>Field number for the "previous_timestamp" field.</summary>
        public const int PreviousTimestampFieldNumber = 2;
        private global::Google.Protobuf.WellKnownTypes.Timestamp previousTimestamp_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.WellKnownTypes.Timestamp PreviousTimestamp {
          get { return previousTimestamp_; }
          set {
            previousTimestamp_ = value;
          }
        }

        /// <summary>Field number for the "milliseconds_since_reset" field.</summary>
        public const int MillisecondsSinceResetFieldNumber = 3;
        private long millisecondsSinceReset_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long MillisecondsSinceReset {
          get { return millisecondsSinceReset_; }
          set {
            millisecondsSinceReset_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as TimestampChangeEvent);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(TimestampChangeEvent other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(Header, other.Header)) return false;
          if (!object.Equals(PreviousTimestamp, other.PreviousTimestamp)) return false;
          if (MillisecondsSinceReset != other.MillisecondsSinceReset) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (header_ != null) hash ^= Header.GetHashCode();
          if (previousTimestamp_ != null) hash ^= PreviousTimestamp.GetHashCode();
          if (MillisecondsSinceReset != 0L) hash ^= MillisecondsSinceReset.GetHashCode();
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
        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          output.WriteRawMessage(this);
        #else
          if (header_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Header);
          }
          if (previousTimestamp_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(PreviousTimestamp);
          }
          if (MillisecondsSinceReset != 0L) {
            output.WriteRawTag(24);
            output.WriteInt64(MillisecondsSinceReset);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        #endif
        }

        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (header_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Header);
          }
          if (previousTimestamp_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(PreviousTimestamp);
          }
          if (MillisecondsSinceReset != 0L) {
            output.WriteRawTag(24);
            output.WriteInt64(MillisecondsSinceReset);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }
        #endif

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (header_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Header);
          }
          if (previousTimestamp_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(PreviousTimestamp);
          }
          if (MillisecondsSinceReset != 0L) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(MillisecondsSinceReset);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(TimestampChangeEvent other) {
          if (other == null) {
            return;
          }
          if (other.header_ != null) {
            if (header_ == null) {
              Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
            }
            Header.MergeFrom(other.Header);
          }
          if (other.previousTimestamp_ != null) {
            if (previousTimestamp_ == null) {
              PreviousTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            PreviousTimestamp.MergeFrom(other.PreviousTimestamp);
          }
          if (other.MillisecondsSinceReset != 0L) {
            MillisecondsSinceReset = other.MillisecondsSinceReset;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          input.ReadRawMessage(this);
        #else
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 10: {
                if (header_ == null) {
                  Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
                }
                input.ReadMessage(Header);
                break;
              }
              case 18: {
                if (previousTimestamp_ == null) {
                  PreviousTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                }
                input.ReadMessage(PreviousTimestamp);
                break;
              }
              case 24: {
                MillisecondsSinceReset = input.ReadInt64();
                break;
              }
            }
          }
        #endif
        }

        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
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
              case 10: {
                if (header_ == null) {
                  Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
                }
                input.ReadMessage(Header);
                break;
              }
              case 18: {
                if (previousTimestamp_ == null) {
                  PreviousTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                }
                input.ReadMessage(PreviousTimestamp);
                break;
              }
              case 24: {
                MillisecondsSinceReset = input.ReadInt64();
                break;
              }
            }
          }
        }
        #endif

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class PowerOnOrResetEvent : pb::IMessage<PowerOnOrResetEvent>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
      {
        private static readonly pb::MessageParser<PowerOnOrResetEvent> _parser = new pb::MessageParser<PowerOnOrResetEvent>(() => new PowerOnOrResetEvent());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<PowerOnOrResetEvent> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.PersistentEvent.Descriptor.NestedTypes[4]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public PowerOnOrResetEvent() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public PowerOnOrResetEvent(PowerOnOrResetEvent other) : this() {
          header_ = other.header_ != null ? other.header_.Clone() : null;
          firmwareRevision_ = other.firmwareRevision_;
          controllerResetInfo_ = other.controllerResetInfo_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public PowerOnOrResetEvent Clone() {
          return new PowerOnOrResetEvent(this);
        }

        /// <summary>Field number for the "header" field.</summary>
        public const int HeaderFieldNumber = 1;
        private global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header header_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header Header {
          get { return header_; }
          set {
            header_ = value;
          }
        }

        /// <summary>Field number for the "firmware_revision" field.</summary>
        public const int FirmwareRevisionFieldNumber = 2;
        private string firmwareRevision_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string FirmwareRevision {
          get { return firmwareRevision_; }
          set {
            firmwareRevision_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "controller_reset_info" field.</summary>
        public const int ControllerResetInfoFieldNumber = 3;
        private static readonly pb::FieldCodec<global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent.Types.ControllerResetInfo> _repeated_controllerResetInfo_codec
            = pb::FieldCodec.ForMessage(26, global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent.Types.ControllerResetInfo.Parser);
        private readonly pbc::RepeatedField<global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent.Types.ControllerResetInfo> controllerResetInfo_ = new pbc::RepeatedField<global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent.Types.ControllerResetInfo>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent.Types.ControllerResetInfo> ControllerResetInfo {
          get { return controllerResetInfo_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as PowerOnOrResetEvent);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(PowerOnOrResetEvent other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(Header, other.Header)) return false;
          if (FirmwareRevision != other.FirmwareRevision) return false;
          if(!controllerResetInfo_.Equals(other.controllerResetInfo_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (header_ != null) hash ^= Header.GetHashCode();
          if (FirmwareRevision.Length != 0) hash ^= FirmwareRevision.GetHashCode();
          hash ^= controllerResetInfo_.GetHashCode();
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
        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          output.WriteRawMessage(this);
        #else
          if (header_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Header);
          }
          if (FirmwareRevision.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(FirmwareRevision);
          }
          controllerResetInfo_.WriteTo(output, _repeated_controllerResetInfo_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        #endif
        }

        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (header_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Header);
          }
          if (FirmwareRevision.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(FirmwareRevision);
          }
          controllerResetInfo_.WriteTo(ref output, _repeated_controllerResetInfo_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }
        #endif

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (header_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Header);
          }
          if (FirmwareRevision.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(FirmwareRevision);
          }
          size += controllerResetInfo_.CalculateSize(_repeated_controllerResetInfo_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(PowerOnOrResetEvent other) {
          if (other == null) {
            return;
          }
          if (other.header_ != null) {
            if (header_ == null) {
              Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
            }
            Header.MergeFrom(other.Header);
          }
          if (other.FirmwareRevision.Length != 0) {
            FirmwareRevision = other.FirmwareRevision;
          }
          controllerResetInfo_.Add(other.controllerResetInfo_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          input.ReadRawMessage(this);
        #else
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 10: {
                if (header_ == null) {
                  Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
                }
                input.ReadMessage(Header);
                break;
              }
              case 18: {
                FirmwareRevision = input.ReadString();
                break;
              }
              case 26: {
                controllerResetInfo_.AddEntriesFrom(input, _repeated_controllerResetInfo_codec);
                break;
              }
            }
          }
        #endif
        }

        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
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
              case 10: {
                if (header_ == null) {
                  Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
                }
                input.ReadMessage(Header);
                break;
              }
              case 18: {
                FirmwareRevision = input.ReadString();
                break;
              }
              case 26: {
                controllerResetInfo_.AddEntriesFrom(ref input, _repeated_controllerResetInfo_codec);
                break;
              }
            }
          }
        }
        #endif

        #region Nested types
        /// <summary>Container for nested types declared in the PowerOnOrResetEvent message type.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static partial class Types {
          [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
          public sealed partial class ControllerResetInfo : pb::IMessage<ControllerResetInfo>
          #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
              , pb::IBufferMessage
          #endif
          {
            private static readonly pb::MessageParser<ControllerResetInfo> _parser = new pb::MessageParser<ControllerResetInfo>(() => new ControllerResetInfo());
            private pb::UnknownFieldSet _unknownFields;
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public static pb::MessageParser<ControllerResetInfo> Parser { get { return _parser; } }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public static pbr::MessageDescriptor Descriptor {
              get { return global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent.Descriptor.NestedTypes[0]; }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            pbr::MessageDescriptor pb::IMessage.Descriptor {
              get { return Descriptor; }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public ControllerResetInfo() {
              OnConstruction();
            }

            partial void OnConstruction();

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public ControllerResetInfo(ControllerResetInfo other) : this() {
              controllerId_ = other.controllerId_;
              firmwareActivation_ = other.firmwareActivation_;
              operationInProgress_ = other.operationInProgress_;
              controllerPowerCycle_ = other.controllerPowerCycle_;
              powerOnMilliseconds_ = other.powerOnMilliseconds_;
              controllerTimestamp_ = other.controllerTimestamp_ != null ? other.controllerTimestamp_.Clone() : null;
              _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public ControllerResetInfo Clone() {
              return new ControllerResetInfo(this);
            }

            /// <summary>Field number for the "controller_id" field.</summary>
            public const int ControllerIdFieldNumber = 1;
            private int controllerId_;
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public int ControllerId {
              get { return controllerId_; }
              set {
                controllerId_ = value;
              }
            }

            /// <summary>Field number for the "firmware_activation" field.</summary>
            public const int FirmwareActivationFieldNumber = 2;
            private int firmwareActivation_;
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public int FirmwareActivation {
              get { return firmwareActivation_; }
              set {
                firmwareActivation_ = value;
              }
            }

            /// <summary>Field number for the "operation_in_progress" field.</summary>
            public const int OperationInProgressFieldNumber = 3;
            private int operationInProgress_;
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public int OperationInProgress {
              get { return operationInProgress_; }
              set {
                operationInProgress_ = value;
              }
            }

            /// <summary>Field number for the "controller_power_cycle" field.</summary>
            public const int ControllerPowerCycleFieldNumber = 16;
            private uint controllerPowerCycle_;
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public uint ControllerPowerCycle {
              get { return controllerPowerCycle_; }
              set {
                controllerPowerCycle_ = value;
              }
            }

            /// <summary>Field number for the "power_on_milliseconds" field.</summary>
            public const int PowerOnMillisecondsFieldNumber = 17;
            private long powerOnMilliseconds_;
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public long PowerOnMilliseconds {
              get { return powerOnMilliseconds_; }
              set {
                powerOnMilliseconds_ = value;
              }
            }

            /// <summary>Field number for the "controller_timestamp" field.</summary>
            public const int ControllerTimestampFieldNumber = 18;
            private global::Google.Protobuf.WellKnownTypes.Timestamp controllerTimestamp_;
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public global::Google.Protobuf.WellKnownTypes.Timestamp ControllerTimestamp {
              get { return controllerTimestamp_; }
              set {
                controllerTimestamp_ = value;
              }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override bool Equals(object other) {
              return Equals(other as ControllerResetInfo);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool Equals(ControllerResetInfo other) {
              if (ReferenceEquals(other, null)) {
                return false;
              }
              if (ReferenceEquals(other, this)) {
                return true;
              }
              if (ControllerId != other.ControllerId) return false;
              if (FirmwareActivation != other.FirmwareActivation) return false;
              if (OperationInProgress != other.OperationInProgress) return false;
              if (ControllerPowerCycle != other.ControllerPowerCycle) return false;
              if (PowerOnMilliseconds != other.PowerOnMilliseconds) return false;
              if (!object.Equals(ControllerTimestamp, other.ControllerTimestamp)) return false;
              return Equals(_unknownFields, other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override int GetHashCode() {
              int hash = 1;
              if (ControllerId != 0) hash ^= ControllerId.GetHashCode();
              if (FirmwareActivation != 0) hash ^= FirmwareActivation.GetHashCode();
              if (OperationInProgress != 0) hash ^= OperationInProgress.GetHashCode();
              if (ControllerPowerCycle != 0) hash ^= ControllerPowerCycle.GetHashCode();
              if (PowerOnMilliseconds != 0L) hash ^= PowerOnMilliseconds.GetHashCode();
              if (controllerTimestamp_ != null) hash ^= ControllerTimestamp.GetHashCode();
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
            #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
              output.WriteRawMessage(this);
            #else
              if (ControllerId != 0) {
                output.WriteRawTag(8);
                output.WriteInt32(ControllerId);
              }
              if (FirmwareActivation != 0) {
                output.WriteRawTag(16);
                output.WriteInt32(FirmwareActivation);
              }
              if (OperationInProgress != 0) {
                output.WriteRawTag(24);
                output.WriteInt32(OperationInProgress);
              }
              if (ControllerPowerCycle != 0) {
                output.WriteRawTag(128, 1);
                output.WriteUInt32(ControllerPowerCycle);
              }
              if (PowerOnMilliseconds != 0L) {
                output.WriteRawTag(136, 1);
                output.WriteInt64(PowerOnMilliseconds);
              }
              if (controllerTimestamp_ != null) {
                output.WriteRawTag(146, 1);
                output.WriteMessage(ControllerTimestamp);
              }
              if (_unknownFields != null) {
                _unknownFields.WriteTo(output);
              }
            #endif
            }

            #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
              if (ControllerId != 0) {
                output.WriteRawTag(8);
                output.WriteInt32(ControllerId);
              }
              if (FirmwareActivation != 0) {
                output.WriteRawTag(16);
                output.WriteInt32(FirmwareActivation);
              }
              if (OperationInProgress != 0) {
                output.WriteRawTag(24);
                output.WriteInt32(OperationInProgress);
              }
              if (ControllerPowerCycle != 0) {
                output.WriteRawTag(128, 1);
                output.WriteUInt32(ControllerPowerCycle);
              }
              if (PowerOnMilliseconds != 0L) {
                output.WriteRawTag(136, 1);
                output.WriteInt64(PowerOnMilliseconds);
              }
              if (controllerTimestamp_ != null) {
                output.WriteRawTag(146, 1);
                output.WriteMessage(ControllerTimestamp);
              }
              if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
              }
            }
            #endif

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public int CalculateSize() {
              int size = 0;
              if (ControllerId != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(ControllerId);
              }
              if (FirmwareActivation != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(FirmwareActivation);
              }
              if (OperationInProgress != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(OperationInProgress);
              }
              if (ControllerPowerCycle != 0) {
                size += 2 + pb::CodedOutputStream.ComputeUInt32Size(ControllerPowerCycle);
              }
              if (PowerOnMilliseconds != 0L) {
                size += 2 + pb::CodedOutputStream.ComputeInt64Size(PowerOnMilliseconds);
              }
              if (controllerTimestamp_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(ControllerTimestamp);
              }
              if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
              }
              return size;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void MergeFrom(ControllerResetInfo other) {
              if (other == null) {
                return;
              }
              if (other.ControllerId != 0) {
                ControllerId = other.ControllerId;
              }
              if (other.FirmwareActivation != 0) {
                FirmwareActivation = other.FirmwareActivation;
              }
              if (other.OperationInProgress != 0) {
                OperationInProgress = other.OperationInProgress;
              }
              if (other.ControllerPowerCycle != 0) {
                ControllerPowerCycle = other.ControllerPowerCycle;
              }
              if (other.PowerOnMilliseconds != 0L) {
                PowerOnMilliseconds = other.PowerOnMilliseconds;
              }
              if (other.controllerTimestamp_ != null) {
                if (controllerTimestamp_ == null) {
                  ControllerTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                }
                ControllerTimestamp.MergeFrom(other.ControllerTimestamp);
              }
              _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void MergeFrom(pb::CodedInputStream input) {
            #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
              input.ReadRawMessage(this);
            #else
              uint tag;
              while ((tag = input.ReadTag()) != 0) {
              if ((tag & 7) == 4) {
                // Abort on any end group tag.
                return;
              }
              switch(tag) {
                  default:
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                    break;
                  case 8: {
                    ControllerId = input.ReadInt32();
                    break;
                  }
                  case 16: {
                    FirmwareActivation = input.ReadInt32();
                    break;
                  }
                  case 24: {
                    OperationInProgress = input.ReadInt32();
                    break;
                  }
                  case 128: {
                    ControllerPowerCycle = input.ReadUInt32();
                    break;
                  }
                  case 136: {
                    PowerOnMilliseconds = input.ReadInt64();
                    break;
                  }
                  case 146: {
                    if (controllerTimestamp_ == null) {
                      ControllerTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                    }
                    input.ReadMessage(ControllerTimestamp);
                    break;
                  }
                }
              }
            #endif
            }

            #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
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
                    ControllerId = input.ReadInt32();
                    break;
                  }
                  case 16: {
                    FirmwareActivation = input.ReadInt32();
                    break;
                  }
                  case 24: {
                    OperationInProgress = input.ReadInt32();
                    break;
                  }
                  case 128: {
                    ControllerPowerCycle = input.ReadUInt32();
                    break;
                  }
                  case 136: {
                    PowerOnMilliseconds = input.ReadInt64();
                    break;
                  }
                  case 146: {
                    if (controllerTimestamp_ == null) {
                      ControllerTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                    }
                    input.ReadMessage(ControllerTimestamp);
                    break;
                  }
                }
              }
            }
            #endif

          }

        }
        #endregion

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class NvmHardwareErrorEvent : pb::IMessage<NvmHardwareErrorEvent>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
      {
        private static readonly pb::MessageParser<NvmHardwareErrorEvent> _parser = new pb::MessageParser<NvmHardwareErrorEvent>(() => new NvmHardwareErrorEvent());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<NvmHardwareErrorEvent> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.PersistentEvent.Descriptor.NestedTypes[5]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public NvmHardwareErrorEvent() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public NvmHardwareErrorEvent(NvmHardwareErrorEvent other) : this() {
          header_ = other.header_ != null ? other.header_.Clone() : null;
          eventCode_ = other.eventCode_;
          switch (other.AdditionalHardwareErrorInfoCase) {
            case AdditionalHardwareErrorInfoOneofCase.UnsafeShutdown:
              UnsafeShutdown = other.UnsafeShutdown;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public NvmHardwareErrorEvent Clone() {
          return new NvmHardwareErrorEvent(this);
        }

        /// <summary>Field number for the "header" field.</summary>
        public const int HeaderFieldNumber = 1;
        private global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header header_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header Header {
          get { return header_; }
          set {
            header_ = value;
          }
        }

        /// <summary>Field number for the "event_code" field.</summary>
        public const int EventCodeFieldNumber = 2;
        private global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent.Types.NvmHardwareErrorEventCode eventCode_ = global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent.Types.NvmHardwareErrorEventCode.Unknown;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent.Types.NvmHardwareErrorEventCode EventCode {
          get { return eventCode_; }
          set {
            eventCode_ = value;
          }
        }

        /// <summary>Field number for the "unsafe_shutdown" field.</summary>
        public const int UnsafeShutdownFieldNumber = 38;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pb::ByteString UnsafeShutdown {
          get { return HasUnsafeShutdown ? (pb::ByteString) additionalHardwareErrorInfo_ : pb::ByteString.Empty; }
          set {
            additionalHardwareErrorInfo_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            additionalHardwareErrorInfoCase_ = AdditionalHardwareErrorInfoOneofCase.UnsafeShutdown;
          }
        }
        /// <summary>Gets whether the "unsafe_shutdown" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasUnsafeShutdown {
          get { return additionalHardwareErrorInfoCase_ == AdditionalHardwareErrorInfoOneofCase.UnsafeShutdown; }
        }
        /// <summary> Clears the value of the oneof if it's currently set to "unsafe_shutdown" </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearUnsafeShutdown() {
          if (HasUnsafeShutdown) {
            ClearAdditionalHardwareErrorInfo();
          }
        }

        private object additionalHardwareErrorInfo_;
        /// <summary>Enum of possible cases for the "additional_hardware_error_info" oneof.</summary>
        public enum AdditionalHardwareErrorInfoOneofCase {
          None = 0,
          UnsafeShutdown = 38,
        }
        private AdditionalHardwareErrorInfoOneofCase additionalHardwareErrorInfoCase_ = AdditionalHardwareErrorInfoOneofCase.None;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AdditionalHardwareErrorInfoOneofCase AdditionalHardwareErrorInfoCase {
          get { return additionalHardwareErrorInfoCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearAdditionalHardwareErrorInfo() {
          additionalHardwareErrorInfoCase_ = AdditionalHardwareErrorInfoOneofCase.None;
          additionalHardwareErrorInfo_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as NvmHardwareErrorEvent);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(NvmHardwareErrorEvent other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(Header, other.Header)) return false;
          if (EventCode != other.EventCode) return false;
          if (UnsafeShutdown != other.UnsafeShutdown) return false;
          if (AdditionalHardwareErrorInfoCase != other.AdditionalHardwareErrorInfoCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (header_ != null) hash ^= Header.GetHashCode();
          if (EventCode != global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent.Types.NvmHardwareErrorEventCode.Unknown) hash ^= EventCode.GetHashCode();
          if (HasUnsafeShutdown) hash ^= UnsafeShutdown.GetHashCode();
          hash ^= (int) additionalHardwareErrorInfoCase_;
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
        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          output.WriteRawMessage(this);
        #else
          if (header_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Header);
          }
          if (EventCode != global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent.Types.NvmHardwareErrorEventCode.Unknown) {
            output.WriteRawTag(16);
            output.WriteEnum((int) EventCode);
          }
          if (HasUnsafeShutdown) {
            output.WriteRawTag(178, 2);
            output.WriteBytes(UnsafeShutdown);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        #endif
        }

        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (header_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Header);
          }
          if (EventCode != global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent.Types.NvmHardwareErrorEventCode.Unknown) {
            output.WriteRawTag(16);
            output.WriteEnum((int) EventCode);
          }
          if (HasUnsafeShutdown) {
            output.WriteRawTag(178, 2);
            output.WriteBytes(UnsafeShutdown);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }
        #endif

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (header_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Header);
          }
          if (EventCode != global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent.Types.NvmHardwareErrorEventCode.Unknown) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) EventCode);
          }
          if (HasUnsafeShutdown) {
            size += 2 + pb::CodedOutputStream.ComputeBytesSize(UnsafeShutdown);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(NvmHardwareErrorEvent other) {
          if (other == null) {
            return;
          }
          if (other.header_ != null) {
            if (header_ == null) {
              Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
            }
            Header.MergeFrom(other.Header);
          }
          if (other.EventCode != global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent.Types.NvmHardwareErrorEventCode.Unknown) {
            EventCode = other.EventCode;
          }
          switch (other.AdditionalHardwareErrorInfoCase) {
            case AdditionalHardwareErrorInfoOneofCase.UnsafeShutdown:
              UnsafeShutdown = other.UnsafeShutdown;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          input.ReadRawMessage(this);
        #else
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 10: {
                if (header_ == null) {
                  Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
                }
                input.ReadMessage(Header);
                break;
              }
              case 16: {
                EventCode = (global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent.Types.NvmHardwareErrorEventCode) input.ReadEnum();
                break;
              }
              case 306: {
                UnsafeShutdown = input.ReadBytes();
                break;
              }
            }
          }
        #endif
        }

        #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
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
              case 10: {
                if (header_ == null) {
                  Header = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.Header();
                }
                input.ReadMessage(Header);
                break;
              }
              case 16: {
                EventCode = (global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent.Types.NvmHardwareErrorEventCode) input.ReadEnum();
                break;
              }
              case 306: {
                UnsafeShutdown = input.ReadBytes();
                break;
              }
            }
          }
        }
        #endif

        #region Nested types
        /// <summary>Container for nested types declared in the NvmHardwareErrorEvent message type.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static partial class Types {
          public enum NvmHardwareErrorEventCode {
            [pbr::OriginalName("NVM_HARDWARE_ERROR_EVENT_CODE_UNKNOWN")] Unknown = 0,
            [pbr::OriginalName("NVM_HARDWARE_ERROR_EVENT_CODE_PCIE_CORRECTABLE_ERROR")] PcieCorrectableError = 1,
            [pbr::OriginalName("NVM_HARDWARE_ERROR_EVENT_CODE_PCIE_UNCORRECTABLE_NON_FATAL_ERROR")] PcieUncorrectableNonFatalError = 2,
            [pbr::OriginalName("NVM_HARDWARE_ERROR_EVENT_CODE_PCIE_UNCORRECTABLE_FATAL_ERROR")] PcieUncorrectableFatalError = 3,
            [pbr::OriginalName("NVM_HARDWARE_ERROR_EVENT_CODE_PCIE_LINK_STATUS_CHANGE")] PcieLinkStatusChange = 4,
            [pbr::OriginalName("NVM_HARDWARE_ERROR_EVENT_CODE_PCIE_LINK_NOT_ACTIVE")] PcieLinkNotActive = 5,
            [pbr::OriginalName("NVM_HARDWARE_ERROR_EVENT_CODE_CRITICAL_WARNING_CONDITION")] CriticalWarningCondition = 6,
            [pbr::OriginalName("NVM_HARDWARE_ERROR_EVENT_CODE_ENDURANCE_GROUP_CRITICAL_WARNING_CONDITION")] EnduranceGroupCriticalWarningCondition = 7,
            [pbr::OriginalName("NVM_HARDWARE_ERROR_EVENT_CODE_UNSAFE_SHUTDOWN")] UnsafeShutdown = 8,
            [pbr::OriginalName("NVM_HARDWARE_ERROR_EVENT_CODE_CONTROLLER_FATAL_STATUS")] ControllerFatalStatus = 9,
            [pbr::OriginalName("NVM_HARDWARE_ERROR_EVENT_CODE_MEDIA_AND_DATA_INTEGRITY_STATUS")] MediaAndDataIntegrityStatus = 10,
          }

        }
        #endregion

      }

    }
    #endregion

  }

}

#endregion Designer generated code
