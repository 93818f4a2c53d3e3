#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class PersistentEventNews : pb::IMessage<PersistentEventNews>
  #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      , pb::IBufferMessage
  #endif
  {
    private static readonly pb::MessageParser<PersistentEventNews> _parser = new pb::MessageParser<PersistentEventNews>(() => new PersistentEventNews());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<PersistentEventNews> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.Serdes.Nvme.PersistentEventReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PersistentEventNews() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PersistentEventNews(PersistentEventNews other) : this() {
      pageHeader_ = other.pageHeader_ != null ? other.pageHeader_.Clone() : null;
      healthSnapshotEvent_ = other.healthSnapshotEvent_ != null ? other.healthSnapshotEvent_.Clone() : null;
      firmwarecommitEvent_ = other.firmwarecommitEvent_ != null ? other.firmwarecommitEvent_.Clone() : null;
      timestampChangeEvent_ = other.timestampChangeEvent_ != null ? other.timestampChangeEvent_.Clone() : null;
      powerOnOrResetEvent_ = other.powerOnOrResetEvent_ != null ? other.powerOnOrResetEvent_.Clone() : null;
      nvmHardwareErrorEvent_ = other.nvmHardwareErrorEvent_ != null ? other.nvmHardwareErrorEvent_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PersistentEventNews Clone() {
      return new PersistentEventNews(this);
    }

    /// <summary>Field number for the "page_header" field.</summary>
    public const int PageHeaderFieldNumber = 1;
    private global::Torritix.Serdes.Nvme.PersistentEventLog.Types.Header pageHeader_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.PersistentEventLog.Types.Header PageHeader {
      get { return pageHeader_; }
      set {
        pageHeader_ = value;
      }
    }

    /// <summary>Field number for the "health_snapshot_event" field.</summary>
    public const int HealthSnapshotEventFieldNumber = 31;
    private global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent healthSnapshotEvent_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent HealthSnapshotEvent {
      get { return healthSnapshotEvent_; }
      set {
        healthSnapshotEvent_ = value;
      }
    }

    /// <summary>Field number for the "firmwarecommit_event" field.</summary>
    public const int FirmwarecommitEventFieldNumber = 32;
    private global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent firmwarecommitEvent_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent FirmwarecommitEvent {
      get { return firmwarecommitEvent_; }
      set {
        firmwarecommitEvent_ = value;
      }
    }

    /// <summary>Field number for the "timestamp_change_event" field.</summary>
    public const int TimestampChangeEventFieldNumber = 33;
    private global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent timestampChangeEvent_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent TimestampChangeEvent {
      get { return timestampChangeEvent_; }
      set {
        timestampChangeEvent_ = value;
      }
    }

    /// <summary>Field number for the "power_on_or_reset_event" field.</summary>
    public const int PowerOnOrResetEventFieldNumber = 34;
    private global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent powerOnOrResetEvent_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent PowerOnOrResetEvent {
      get { return powerOnOrResetEvent_; }
      set {
        powerOnOrResetEvent_ = value;
      }
    }

    /// <summary>Field number for the "nvm_hardware_error_event" field.</summary>
    public const int NvmHardwareErrorEventFieldNumber = 35;
    private global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent nvmHardwareErrorEvent_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent NvmHardwareErrorEvent {
      get { return nvmHardwareErrorEvent_; }
      set {
        nvmHardwareErrorEvent_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as PersistentEventNews);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PersistentEventNews other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(PageHeader, other.PageHeader)) return false;
      if (!object.Equals(HealthSnapshotEvent, other.HealthSnapshotEvent)) return false;
      if (!object.Equals(FirmwarecommitEvent, other.FirmwarecommitEvent)) return false;
      if (!object.Equals(TimestampChangeEvent, other.TimestampChangeEvent)) return false;
      if (!object.Equals(PowerOnOrResetEvent, other.PowerOnOrResetEvent)) return false;
      if (!object.Equals(NvmHardwareErrorEvent, other.NvmHardwareErrorEvent)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (pageHeader_ != null) hash ^= PageHeader.GetHashCode();
      if (healthSnapshotEvent_ != null) hash ^= HealthSnapshotEvent.GetHashCode();
      if (firmwarecommitEvent_ != null) hash ^= FirmwarecommitEvent.GetHashCode();
      if (timestampChangeEvent_ != null) hash ^= TimestampChangeEvent.GetHashCode();
      if (powerOnOrResetEvent_ != null) hash ^= PowerOnOrResetEvent.GetHashCode();
      if (nvmHardwareErrorEvent_ != null) hash ^= NvmHardwareErrorEvent.GetHashCode();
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
      if (pageHeader_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(PageHeader);
      }
      if (healthSnapshotEvent_ != null) {
        output.WriteRawTag(250, 1);
        output.WriteMessage(HealthSnapshotEvent);
      }
      if (firmwarecommitEvent_ != null) {
        output.WriteRawTag(130, 2);
        output.WriteMessage(FirmwarecommitEvent);
      }
      if (timestampChangeEvent_ != null) {
        output.WriteRawTag(138, 2);
        output.WriteMessage(TimestampChangeEvent);
      }
      if (powerOnOrResetEvent_ != null) {
        output.WriteRawTag(146, 2);
        output.WriteMessage(PowerOnOrResetEvent);
      }
      if (nvmHardwareErrorEvent_ != null) {
        output.WriteRawTag(154, 2);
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
      if (pageHeader_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(PageHeader);
      }
      if (healthSnapshotEvent_ != null) {
        output.WriteRawTag(250, 1);
        output.WriteMessage(HealthSnapshotEvent);
      }
      if (firmwarecommitEvent_ != null) {
        output.WriteRawTag(130, 2);
        output.WriteMessage(FirmwarecommitEvent);
      }
      if (timestampChangeEvent_ != null) {
        output.WriteRawTag(138, 2);
        output.WriteMessage(TimestampChangeEvent);
      }
      if (powerOnOrResetEvent_ != null) {
        output.WriteRawTag(146, 2);
        output.WriteMessage(PowerOnOrResetEvent);
      }
      if (nvmHardwareErrorEvent_ != null) {
        output.WriteRawTag(154, 2);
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
      if (pageHeader_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PageHeader);
      }
      if (healthSnapshotEvent_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HealthSnapshotEvent);
      }
      if (firmwarecommitEvent_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FirmwarecommitEvent);
      }
      if (timestampChangeEvent_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(TimestampChangeEvent);
      }
      if (powerOnOrResetEvent_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PowerOnOrResetEvent);
      }
      if (nvmHardwareErrorEvent_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(NvmHardwareErrorEvent);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PersistentEventNews other) {
      if (other == null) {
        return;
      }
      if (other.pageHeader_ != null) {
        if (pageHeader_ == null) {
          PageHeader = new global::Torritix.Serdes.Nvme.PersistentEventLog.Types.Header();
        }
        PageHeader.MergeFrom(other.PageHeader);
      }
      if (other.healthSnapshotEvent_ != null) {
        if (healthSnapshotEvent_ == null) {
          HealthSnapshotEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent();
        }
        HealthSnapshotEvent.MergeFrom(other.HealthSnapshotEvent);
      }
      if (other.firmwarecommitEvent_ != null) {
        if (firmwarecommitEvent_ == null) {
          FirmwarecommitEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent();
        }
        FirmwarecommitEvent.MergeFrom(other.FirmwarecommitEvent);
      }
      if (other.timestampChangeEvent_ != null) {
        if (timestampChangeEvent_ == null) {
          TimestampChangeEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent();
        }
        TimestampChangeEvent.MergeFrom(other.TimestampChangeEvent);
      }
      if (other.powerOnOrResetEvent_ != null) {
        if (powerOnOrResetEvent_ == null) {
          PowerOnOrResetEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent();
        }
        PowerOnOrResetEvent.MergeFrom(other.PowerOnOrResetEvent);
      }
      if (other.nvmHardwareErrorEvent_ != null) {
        if (nvmHardwareErrorEvent_ == null) {
          NvmHardwareErrorEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent();
        }
        NvmHardwareErrorEvent.MergeFrom(other.NvmHardwareErrorEvent);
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
            if (pageHeader_ == null) {
              PageHeader = new global::Torritix.Serdes.Nvme.PersistentEventLog.Types.Header();
            }
            input.ReadMessage(PageHeader);
            break;
          }
          case 250: {
            if (healthSnapshotEvent_ == null) {
              HealthSnapshotEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent();
            }
            input.ReadMessage(HealthSnapshotEvent);
            break;
          }
          case 258: {
            if (firmwarecommitEvent_ == null) {
              FirmwarecommitEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent();
            }
            input.ReadMessage(FirmwarecommitEvent);
            break;
          }
          case 266: {
            if (timestampChangeEvent_ == null) {
              TimestampChangeEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent();
            }
            input.ReadMessage(TimestampChangeEvent);
            break;
          }
          case 274: {
            if (powerOnOrResetEvent_ == null) {
              PowerOnOrResetEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent();
            }
            input.ReadMessage(PowerOnOrResetEvent);
            break;
          }
          case 282: {
            if (nvmHardwareErrorEvent_ == null) {
              NvmHardwareErrorEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent();
            }
            input.ReadMessage(NvmHardwareErrorEvent);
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
            if (pageHeader_ == null) {
              PageHeader = new global::Torritix.Serdes.Nvme.PersistentEventLog.Types.Header();
            }
            input.ReadMessage(PageHeader);
            break;
          }
          case 250: {
            if (healthSnapshotEvent_ == null) {
              HealthSnapshotEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.HealthSnapshotEvent();
            }
            input.ReadMessage(HealthSnapshotEvent);
            break;
          }
          case 258: {
            if (firmwarecommitEvent_ == null) {
              FirmwarecommitEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.FirmwareCommitEvent();
            }
            input.ReadMessage(FirmwarecommitEvent);
            break;
          }
          case 266: {
            if (timestampChangeEvent_ == null) {
              TimestampChangeEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.TimestampChangeEvent();
            }
            input.ReadMessage(TimestampChangeEvent);
            break;
          }
          case 274: {
            if (powerOnOrResetEvent_ == null) {
              PowerOnOrResetEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.PowerOnOrResetEvent();
            }
            input.ReadMessage(PowerOnOrResetEvent);
            break;
          }
          case 282: {
            if (nvmHardwareErrorEvent_ == null) {
              NvmHardwareErrorEvent = new global::Torritix.Serdes.Nvme.PersistentEvent.Types.NvmHardwareErrorEvent();
            }
            input.ReadMessage(NvmHardwareErrorEvent);
            break;
          }
        }
      }
    }
    #endif

  }

}

#endregion Designer generated code
