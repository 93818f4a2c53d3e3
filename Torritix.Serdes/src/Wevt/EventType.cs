#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Wevt {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class EventType : pb::IMessage<EventType>
  #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      , pb::IBufferMessage
  #endif
  {
    private static readonly pb::MessageParser<EventType> _parser = new pb::MessageParser<EventType>(() => new EventType());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<EventType> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.Serdes.Wevt.EventReflection.Descriptor.MessageTypes[8]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EventType() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EventType(EventType other) : this() {
      system_ = other.system_ != null ? other.system_.Clone() : null;
      eventData_ = other.eventData_ != null ? other.eventData_.Clone() : null;
      userData_ = other.userData_ != null ? other.userData_.Clone() : null;
      debugData_ = other.debugData_ != null ? other.debugData_.Clone() : null;
      binaryEventData_ = other.binaryEventData_;
      processingErrorData_ = other.processingErrorData_ != null ? other.processingErrorData_.Clone() : null;
      renderingInfo_ = other.renderingInfo_ != null ? other.renderingInfo_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EventType Clone() {
      return new EventType(this);
    }

    /// <summary>Field number for the "System" field.</summary>
    public const int SystemFieldNumber = 1;
    private global::Torritix.Serdes.Wevt.SystemPropertiesType system_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Wevt.SystemPropertiesType System {
      get { return system_; }
      set {
        system_ = value;
      }
    }

    /// <summary>Field number for the "EventData" field.</summary>
    public const int EventDataFieldNumber = 2;
    private global::Torritix.Serdes.Wevt.EventDataType eventData_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Wevt.EventDataType EventData {
      get { return eventData_; }
      set {
        eventData_ = value;
      }
    }

    /// <summary>Field number for the "UserData" field.</summary>
    public const int UserDataFieldNumber = 3;
    private global::Torritix.Serdes.Wevt.UserDataType userData_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Wevt.UserDataType UserData {
      get { return userData_; }
      set {
        userData_ = value;
      }
    }

    /// <summary>Field number for the "DebugData" field.</summary>
    public const int DebugDataFieldNumber = 4;
    private global::Torritix.Serdes.Wevt.DebugDataType debugData_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Wevt.DebugDataType DebugData {
      get { return debugData_; }
      set {
        debugData_ = value;
      }
    }

    /// <summary>Field number for the "BinaryEventData" field.</summary>
    public const int BinaryEventDataFieldNumber = 5;
    private pb::ByteString binaryEventData_ = pb::ByteString.Empty;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pb::ByteString BinaryEventData {
      get { return binaryEventData_; }
      set {
        binaryEventData_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ProcessingErrorData" field.</summary>
    public const int ProcessingErrorDataFieldNumber = 6;
    private global::Torritix.Serdes.Wevt.ProcessingErrorDataType processingErrorData_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Wevt.ProcessingErrorDataType ProcessingErrorData {
      get { return processingErrorData_; }
      set {
        processingErrorData_ = value;
      }
    }

    /// <summary>Field number for the "RenderingInfo" field.</summary>
    public const int RenderingInfoFieldNumber = 11;
    private global::Torritix.Serdes.Wevt.RenderingInfoType renderingInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Wevt.RenderingInfoType RenderingInfo {
      get { return renderingInfo_; }
      set {
        renderingInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as EventType);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(EventType other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(System, other.System)) return false;
      if (!object.Equals(EventData, other.EventData)) return false;
      if (!object.Equals(UserData, other.UserData)) return false;
      if (!object.Equals(DebugData, other.DebugData)) return false;
      if (BinaryEventData != other.BinaryEventData) return false;
      if (!object.Equals(ProcessingErrorData, other.ProcessingErrorData)) return false;
      if (!object.Equals(RenderingInfo, other.RenderingInfo)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (system_ != null) hash ^= System.GetHashCode();
      if (eventData_ != null) hash ^= EventData.GetHashCode();
      if (userData_ != null) hash ^= UserData.GetHashCode();
      if (debugData_ != null) hash ^= DebugData.GetHashCode();
      if (BinaryEventData.Length != 0) hash ^= BinaryEventData.GetHashCode();
      if (processingErrorData_ != null) hash ^= ProcessingErrorData.GetHashCode();
      if (renderingInfo_ != null) hash ^= RenderingInfo.GetHashCode();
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
      if (system_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(System);
      }
      if (eventData_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(EventData);
      }
      if (userData_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(UserData);
      }
      if (debugData_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(DebugData);
      }
      if (BinaryEventData.Length != 0) {
        output.WriteRawTag(42);
        output.WriteBytes(BinaryEventData);
      }
      if (processingErrorData_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(ProcessingErrorData);
      }
      if (renderingInfo_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(RenderingInfo);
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
      if (system_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(System);
      }
      if (eventData_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(EventData);
      }
      if (userData_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(UserData);
      }
      if (debugData_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(DebugData);
      }
      if (BinaryEventData.Length != 0) {
        output.WriteRawTag(42);
        output.WriteBytes(BinaryEventData);
      }
      if (processingErrorData_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(ProcessingErrorData);
      }
      if (renderingInfo_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(RenderingInfo);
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
      if (system_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(System);
      }
      if (eventData_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EventData);
      }
      if (userData_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UserData);
      }
      if (debugData_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DebugData);
      }
      if (BinaryEventData.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(BinaryEventData);
      }
      if (processingErrorData_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProcessingErrorData);
      }
      if (renderingInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RenderingInfo);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(EventType other) {
      if (other == null) {
        return;
      }
      if (other.system_ != null) {
        if (system_ == null) {
          System = new global::Torritix.Serdes.Wevt.SystemPropertiesType();
        }
        System.MergeFrom(other.System);
      }
      if (other.eventData_ != null) {
        if (eventData_ == null) {
          EventData = new global::Torritix.Serdes.Wevt.EventDataType();
        }
        EventData.MergeFrom(other.EventData);
      }
      if (other.userData_ != null) {
        if (userData_ == null) {
          UserData = new global::Torritix.Serdes.Wevt.UserDataType();
        }
        UserData.MergeFrom(other.UserData);
      }
      if (other.debugData_ != null) {
        if (debugData_ == null) {
          DebugData = new global::Torritix.Serdes.Wevt.DebugDataType();
        }
        DebugData.MergeFrom(other.DebugData);
      }
      if (other.BinaryEventData.Length != 0) {
        BinaryEventData = other.BinaryEventData;
      }
      if (other.processingErrorData_ != null) {
        if (processingErrorData_ == null) {
          ProcessingErrorData = new global::Torritix.Serdes.Wevt.ProcessingErrorDataType();
        }
        ProcessingErrorData.MergeFrom(other.ProcessingErrorData);
      }
      if (other.renderingInfo_ != null) {
        if (renderingInfo_ == null) {
          RenderingInfo = new global::Torritix.Serdes.Wevt.RenderingInfoType();
        }
        RenderingInfo.MergeFrom(other.RenderingInfo);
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
            if (system_ == null) {
              System = new global::Torritix.Serdes.Wevt.SystemPropertiesType();
            }
            input.ReadMessage(System);
            break;
          }
          case 18: {
            if (eventData_ == null) {
              EventData = new global::Torritix.Serdes.Wevt.EventDataType();
            }
            input.ReadMessage(EventData);
            break;
          }
          case 26: {
            if (userData_ == null) {
              UserData = new global::Torritix.Serdes.Wevt.UserDataType();
            }
            input.ReadMessage(UserData);
            break;
          }
          case 34: {
            if (debugData_ == null) {
              DebugData = new global::Torritix.Serdes.Wevt.DebugDataType();
            }
            input.ReadMessage(DebugData);
            break;
          }
          case 42: {
            BinaryEventData = input.ReadBytes();
            break;
          }
          case 50: {
            if (processingErrorData_ == null) {
              ProcessingErrorData = new global::Torritix.Serdes.Wevt.ProcessingErrorDataType();
            }
            input.ReadMessage(ProcessingErrorData);
            break;
          }
          case 90: {
            if (renderingInfo_ == null) {
              RenderingInfo = new global::Torritix.Serdes.Wevt.RenderingInfoType();
            }
            input.ReadMessage(RenderingInfo);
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
            if (system_ == null) {
              System = new global::Torritix.Serdes.Wevt.SystemPropertiesType();
            }
            input.ReadMessage(System);
            break;
          }
          case 18: {
            if (eventData_ == null) {
              EventData = new global::Torritix.Serdes.Wevt.EventDataType();
            }
            input.ReadMessage(EventData);
            break;
          }
          case 26: {
            if (userData_ == null) {
              UserData = new global::Torritix.Serdes.Wevt.UserDataType();
            }
            input.ReadMessage(UserData);
            break;
          }
          case 34: {
            if (debugData_ == null) {
              DebugData = new global::Torritix.Serdes.Wevt.DebugDataType();
            }
            input.ReadMessage(DebugData);
            break;
          }
          case 42: {
            BinaryEventData = input.ReadBytes();
            break;
          }
          case 50: {
            if (processingErrorData_ == null) {
              ProcessingErrorData = new global::Torritix.Serdes.Wevt.ProcessingErrorDataType();
            }
            input.ReadMessage(ProcessingErrorData);
            break;
          }
          case 90: {
            if (renderingInfo_ == null) {
              RenderingInfo = new global::Torritix.Serdes.Wevt.RenderingInfoType();
            }
            input.ReadMessage(RenderingInfo);
            break;
          }
        }
      }
    }
    #endif

  }

}

#endregion Designer generated code
