#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Wevt {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SystemPropertiesType : pb::IMessage<SystemPropertiesType>
  #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      , pb::IBufferMessage
  #endif
  {
    private static readonly pb::MessageParser<SystemPropertiesType> _parser = new pb::MessageParser<SystemPropertiesType>(() => new SystemPropertiesType());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SystemPropertiesType> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.Serdes.Wevt.EventReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SystemPropertiesType() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SystemPropertiesType(SystemPropertiesType other) : this() {
      provider_ = other.provider_ != null ? other.provider_.Clone() : null;
      eventID_ = other.eventID_ != null ? other.eventID_.Clone() : null;
      version_ = other.version_;
      level_ = other.level_;
      task_ = other.task_;
      opcode_ = other.opcode_;
      keywords_ = other.keywords_;
      timeCreated_ = other.timeCreated_ != null ? other.timeCreated_.Clone() : null;
      eventRecordID_ = other.eventRecordID_;
      correlation_ = other.correlation_ != null ? other.correlation_.Clone() : null;
      execution_ = other.execution_ != null ? other.execution_.Clone() : null;
      channel_ = other.channel_;
      computer_ = other.computer_;
      security_ = other.security_ != null ? other.security_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SystemPropertiesType Clone() {
      return new SystemPropertiesType(this);
    }

    /// <summary>Field number for the "Provider" field.</summary>
    public const int ProviderFieldNumber = 1;
    private global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ProviderType provider_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ProviderType Provider {
      get { return provider_; }
      set {
        provider_ = value;
      }
    }

    /// <summary>Field number for the "EventID" field.</summary>
    public const int EventIDFieldNumber = 2;
    private global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.EventIDType eventID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.EventIDType EventID {
      get { return eventID_; }
      set {
        eventID_ = value;
      }
    }

    /// <summary>Field number for the "Version" field.</summary>
    public const int VersionFieldNumber = 3;
    private uint version_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Version {
      get { return version_; }
      set {
        version_ = value;
      }
    }

    /// <summary>Field number for the "Level" field.</summary>
    public const int LevelFieldNumber = 4;
    private uint level_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Level {
      get { return level_; }
      set {
        level_ = value;
      }
    }

    /// <summary>Field number for the "Task" field.</summary>
    public const int TaskFieldNumber = 5;
    private uint task_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Task {
      get { return task_; }
      set {
        task_ = value;
      }
    }

    /// <summary>Field number for the "Opcode" field.</summary>
    public const int OpcodeFieldNumber = 6;
    private uint opcode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Opcode {
      get { return opcode_; }
      set {
        opcode_ = value;
      }
    }

    /// <summary>Field number for the "Keywords" field.</summary>
    public const int KeywordsFieldNumber = 7;
    private string keywords_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Keywords {
      get { return keywords_; }
      set {
        keywords_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "TimeCreated" field.</summary>
    public const int TimeCreatedFieldNumber = 8;
    private global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.TimeCreatedType timeCreated_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.TimeCreatedType TimeCreated {
      get { return timeCreated_; }
      set {
        timeCreated_ = value;
      }
    }

    /// <summary>Field number for the "EventRecordID" field.</summary>
    public const int EventRecordIDFieldNumber = 9;
    private long eventRecordID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long EventRecordID {
      get { return eventRecordID_; }
      set {
        eventRecordID_ = value;
      }
    }

    /// <summary>Field number for the "Correlation" field.</summary>
    public const int CorrelationFieldNumber = 10;
    private global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.CorrelationType correlation_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.CorrelationType Correlation {
      get { return correlation_; }
      set {
        correlation_ = value;
      }
    }

    /// <summary>Field number for the "Execution" field.</summary>
    public const int ExecutionFieldNumber = 11;
    private global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ExecutionType execution_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ExecutionType Execution {
      get { return execution_; }
      set {
        execution_ = value;
      }
    }

    /// <summary>Field number for the "Channel" field.</summary>
    public const int ChannelFieldNumber = 12;
    private string channel_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Channel {
      get { return channel_; }
      set {
        channel_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Computer" field.</summary>
    public const int ComputerFieldNumber = 13;
    private string computer_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Computer {
      get { return computer_; }
      set {
        computer_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Security" field.</summary>
    public const int SecurityFieldNumber = 14;
    private global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.SecurityType security_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.SecurityType Security {
      get { return security_; }
      set {
        security_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SystemPropertiesType);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SystemPropertiesType other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Provider, other.Provider)) return false;
      if (!object.Equals(EventID, other.EventID)) return false;
      if (Version != other.Version) return false;
      if (Level != other.Level) return false;
      if (Task != other.Task) return false;
      if (Opcode != other.Opcode) return false;
      if (Keywords != other.Keywords) return false;
      if (!object.Equals(TimeCreated, other.TimeCreated)) return false;
      if (EventRecordID != other.EventRecordID) return false;
      if (!object.Equals(Correlation, other.Correlation)) return false;
      if (!object.Equals(Execution, other.Execution)) return false;
      if (Channel != other.Channel) return false;
      if (Computer != other.Computer) return false;
      if (!object.Equals(Security, other.Security)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (provider_ != null) hash ^= Provider.GetHashCode();
      if (eventID_ != null) hash ^= EventID.GetHashCode();
      if (Version != 0) hash ^= Version.GetHashCode();
      if (Level != 0) hash ^= Level.GetHashCode();
      if (Task != 0) hash ^= Task.GetHashCode();
      if (Opcode != 0) hash ^= Opcode.GetHashCode();
      if (Keywords.Length != 0) hash ^= Keywords.GetHashCode();
      if (timeCreated_ != null) hash ^= TimeCreated.GetHashCode();
      if (EventRecordID != 0L) hash ^= EventRecordID.GetHashCode();
      if (correlation_ != null) hash ^= Correlation.GetHashCode();
      if (execution_ != null) hash ^= Execution.GetHashCode();
      if (Channel.Length != 0) hash ^= Channel.GetHashCode();
      if (Computer.Length != 0) hash ^= Computer.GetHashCode();
      if (security_ != null) hash ^= Security.GetHashCode();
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
      if (provider_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Provider);
      }
      if (eventID_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(EventID);
      }
      if (Version != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(Version);
      }
      if (Level != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(Level);
      }
      if (Task != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(Task);
      }
      if (Opcode != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(Opcode);
      }
      if (Keywords.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(Keywords);
      }
      if (timeCreated_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(TimeCreated);
      }
      if (EventRecordID != 0L) {
        output.WriteRawTag(72);
        output.WriteInt64(EventRecordID);
      }
      if (correlation_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(Correlation);
      }
      if (execution_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(Execution);
      }
      if (Channel.Length != 0) {
        output.WriteRawTag(98);
        output.WriteString(Channel);
      }
      if (Computer.Length != 0) {
        output.WriteRawTag(106);
        output.WriteString(Computer);
      }
      if (security_ != null) {
        output.WriteRawTag(114);
        output.WriteMessage(Security);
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
      if (provider_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Provider);
      }
      if (eventID_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(EventID);
      }
      if (Version != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(Version);
      }
      if (Level != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(Level);
      }
      if (Task != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(Task);
      }
      if (Opcode != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(Opcode);
      }
      if (Keywords.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(Keywords);
      }
      if (timeCreated_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(TimeCreated);
      }
      if (EventRecordID != 0L) {
        output.WriteRawTag(72);
        output.WriteInt64(EventRecordID);
      }
      if (correlation_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(Correlation);
      }
      if (execution_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(Execution);
      }
      if (Channel.Length != 0) {
        output.WriteRawTag(98);
        output.WriteString(Channel);
      }
      if (Computer.Length != 0) {
        output.WriteRawTag(106);
        output.WriteString(Computer);
      }
      if (security_ != null) {
        output.WriteRawTag(114);
        output.WriteMessage(Security);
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
      if (provider_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Provider);
      }
      if (eventID_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EventID);
      }
      if (Version != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Version);
      }
      if (Level != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Level);
      }
      if (Task != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Task);
      }
      if (Opcode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Opcode);
      }
      if (Keywords.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Keywords);
      }
      if (timeCreated_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TimeCreated);
      }
      if (EventRecordID != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(EventRecordID);
      }
      if (correlation_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Correlation);
      }
      if (execution_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Execution);
      }
      if (Channel.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Channel);
      }
      if (Computer.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Computer);
      }
      if (security_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Security);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SystemPropertiesType other) {
      if (other == null) {
        return;
      }
      if (other.provider_ != null) {
        if (provider_ == null) {
          Provider = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ProviderType();
        }
        Provider.MergeFrom(other.Provider);
      }
      if (other.eventID_ != null) {
        if (eventID_ == null) {
          EventID = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.EventIDType();
        }
        EventID.MergeFrom(other.EventID);
      }
      if (other.Version != 0) {
        Version = other.Version;
      }
      if (other.Level != 0) {
        Level = other.Level;
      }
      if (other.Task != 0) {
        Task = other.Task;
      }
      if (other.Opcode != 0) {
        Opcode = other.Opcode;
      }
      if (other.Keywords.Length != 0) {
        Keywords = other.Keywords;
      }
      if (other.timeCreated_ != null) {
        if (timeCreated_ == null) {
          TimeCreated = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.TimeCreatedType();
        }
        TimeCreated.MergeFrom(other.TimeCreated);
      }
      if (other.EventRecordID != 0L) {
        EventRecordID = other.EventRecordID;
      }
      if (other.correlation_ != null) {
        if (correlation_ == null) {
          Correlation = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.CorrelationType();
        }
        Correlation.MergeFrom(other.Correlation);
      }
      if (other.execution_ != null) {
        if (execution_ == null) {
          Execution = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ExecutionType();
        }
        Execution.MergeFrom(other.Execution);
      }
      if (other.Channel.Length != 0) {
        Channel = other.Channel;
      }
      if (other.Computer.Length != 0) {
        Computer = other.Computer;
      }
      if (other.security_ != null) {
        if (security_ == null) {
          Security = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.SecurityType();
        }
        Security.MergeFrom(other.Security);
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
            if (provider_ == null) {
              Provider = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ProviderType();
            }
            input.ReadMessage(Provider);
            break;
          }
          case 18: {
            if (eventID_ == null) {
              EventID = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.EventIDType();
            }
            input.ReadMessage(EventID);
            break;
          }
          case 24: {
            Version = input.ReadUInt32();
            break;
          }
          case 32: {
            Level = input.ReadUInt32();
            break;
          }
          case 40: {
            Task = input.ReadUInt32();
            break;
          }
          case 48: {
            Opcode = input.ReadUInt32();
            break;
          }
          case 58: {
            Keywords = input.ReadString();
            break;
          }
          case 66: {
            if (timeCreated_ == null) {
              TimeCreated = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.TimeCreatedType();
            }
            input.ReadMessage(TimeCreated);
            break;
          }
          case 72: {
            EventRecordID = input.ReadInt64();
            break;
          }
          case 82: {
            if (correlation_ == null) {
              Correlation = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.CorrelationType();
            }
            input.ReadMessage(Correlation);
            break;
          }
          case 90: {
            if (execution_ == null) {
              Execution = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ExecutionType();
            }
            input.ReadMessage(Execution);
            break;
          }
          case 98: {
            Channel = input.ReadString();
            break;
          }
          case 106: {
            Computer = input.ReadString();
            break;
          }
          case 114: {
            if (security_ == null) {
              Security = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.SecurityType();
            }
            input.ReadMessage(Security);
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
            if (provider_ == null) {
              Provider = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ProviderType();
            }
            input.ReadMessage(Provider);
            break;
          }
          case 18: {
            if (eventID_ == null) {
              EventID = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.EventIDType();
            }
            input.ReadMessage(EventID);
            break;
          }
          case 24: {
            Version = input.ReadUInt32();
            break;
          }
          case 32: {
            Level = input.ReadUInt32();
            break;
          }
          case 40: {
            Task = input.ReadUInt32();
            break;
          }
          case 48: {
            Opcode = input.ReadUInt32();
            break;
          }
          case 58: {
            Keywords = input.ReadString();
            break;
          }
          case 66: {
            if (timeCreated_ == null) {
              TimeCreated = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.TimeCreatedType();
            }
            input.ReadMessage(TimeCreated);
            break;
          }
          case 72: {
            EventRecordID = input.ReadInt64();
            break;
          }
          case 82: {
            if (correlation_ == null) {
              Correlation = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.CorrelationType();
            }
            input.ReadMessage(Correlation);
            break;
          }
          case 90: {
            if (execution_ == null) {
              Execution = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.ExecutionType();
            }
            input.ReadMessage(Execution);
            break;
          }
          case 98: {
            Channel = input.ReadString();
            break;
          }
          case 106: {
            Computer = input.ReadString();
            break;
          }
          case 114: {
            if (security_ == null) {
              Security = new global::Torritix.Serdes.Wevt.SystemPropertiesType.Types.SecurityType();
            }
            input.ReadMessage(Security);
            break;
          }
        }
      }
    }
    #endif

    #region Nested types
    /// <summary>Container for nested types declared in the SystemPropertiesType message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class ProviderType : pb::IMessage<ProviderType>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
      {
        private static readonly pb::MessageParser<ProviderType> _parser = new pb::MessageParser<ProviderType>(() => new ProviderType());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<ProviderType> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Wevt.SystemPropertiesType.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ProviderType() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ProviderType(ProviderType other) : this() {
          name_ = other.name_;
          guid_ = other.guid_;
          eventSourceName_ = other.eventSourceName_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ProviderType Clone() {
          return new ProviderType(this);
        }

        /// <summary>Field number for the "Name" field.</summary>
        public const int NameFieldNumber = 1;
        private string name_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Name {
          get { return name_; }
          set {
            name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "Guid" field.</summary>
        public const int GuidFieldNumber = 2;
        private string guid_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Guid {
          get { return guid_; }
          set {
            guid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "EventSourceName" field.</summary>
        public const int EventSourceNameFieldNumber = 3;
        private string eventSourceName_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string EventSourceName {
          get { return eventSourceName_; }
          set {
            eventSourceName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as ProviderType);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ProviderType other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Name != other.Name) return false;
          if (Guid != other.Guid) return false;
          if (EventSourceName != other.EventSourceName) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (Name.Length != 0) hash ^= Name.GetHashCode();
          if (Guid.Length != 0) hash ^= Guid.GetHashCode();
          if (EventSourceName.Length != 0) hash ^= EventSourceName.GetHashCode();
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
          if (Name.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(Name);
          }
          if (Guid.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(Guid);
          }
          if (EventSourceName.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(EventSourceName);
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
          if (Name.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(Name);
          }
          if (Guid.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(Guid);
          }
          if (EventSourceName.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(EventSourceName);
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
          if (Name.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
          }
          if (Guid.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Guid);
          }
          if (EventSourceName.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(EventSourceName);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ProviderType other) {
          if (other == null) {
            return;
          }
          if (other.Name.Length != 0) {
            Name = other.Name;
          }
          if (other.Guid.Length != 0) {
            Guid = other.Guid;
          }
          if (other.EventSourceName.Length != 0) {
            EventSourceName = other.EventSourceName;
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
                Name = input.ReadString();
                break;
              }
              case 18: {
                Guid = input.ReadString();
                break;
              }
              case 26: {
                EventSourceName = input.ReadString();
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
                Name = input.ReadString();
                break;
              }
              case 18: {
                Guid = input.ReadString();
                break;
              }
              case 26: {
                EventSourceName = input.ReadString();
                break;
              }
            }
          }
        }
        #endif

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class EventIDType : pb::IMessage<EventIDType>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
      {
        private static readonly pb::MessageParser<EventIDType> _parser = new pb::MessageParser<EventIDType>(() => new EventIDType());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<EventIDType> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Wevt.SystemPropertiesType.Descriptor.NestedTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EventIDType() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EventIDType(EventIDType other) : this() {
          qualifiers_ = other.qualifiers_;
          value_ = other.value_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EventIDType Clone() {
          return new EventIDType(this);
        }

        /// <summary>Field number for the "Qualifiers" field.</summary>
        public const int QualifiersFieldNumber = 1;
        private uint qualifiers_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint Qualifiers {
          get { return qualifiers_; }
          set {
            qualifiers_ = value;
          }
        }

        /// <summary>Field number for the "value" field.</summary>
        public const int ValueFieldNumber = 2;
        private uint value_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint Value {
          get { return value_; }
          set {
            value_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as EventIDType);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(EventIDType other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Qualifiers != other.Qualifiers) return false;
          if (Value != other.Value) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (Qualifiers != 0) hash ^= Qualifiers.GetHashCode();
          if (Value != 0) hash ^= Value.GetHashCode();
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
          if (Qualifiers != 0) {
            output.WriteRawTag(8);
            output.WriteUInt32(Qualifiers);
          }
          if (Value != 0) {
            output.WriteRawTag(16);
            output.WriteUInt32(Value);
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
          if (Qualifiers != 0) {
            output.WriteRawTag(8);
            output.WriteUInt32(Qualifiers);
          }
          if (Value != 0) {
            output.WriteRawTag(16);
            output.WriteUInt32(Value);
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
          if (Qualifiers != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Qualifiers);
          }
          if (Value != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Value);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(EventIDType other) {
          if (other == null) {
            return;
          }
          if (other.Qualifiers != 0) {
            Qualifiers = other.Qualifiers;
          }
          if (other.Value != 0) {
            Value = other.Value;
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
                Qualifiers = input.ReadUInt32();
                break;
              }
              case 16: {
                Value = input.ReadUInt32();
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
                Qualifiers = input.ReadUInt32();
                break;
              }
              case 16: {
                Value = input.ReadUInt32();
                break;
              }
            }
          }
        }
        #endif

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class TimeCreatedType : pb::IMessage<TimeCreatedType>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
      {
        private static readonly pb::MessageParser<TimeCreatedType> _parser = new pb::MessageParser<TimeCreatedType>(() => new TimeCreatedType());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<TimeCreatedType> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Wevt.SystemPropertiesType.Descriptor.NestedTypes[2]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TimeCreatedType() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TimeCreatedType(TimeCreatedType other) : this() {
          systemTime_ = other.systemTime_ != null ? other.systemTime_.Clone() : null;
          rawTime_ = other.rawTime_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TimeCreatedType Clone() {
          return new TimeCreatedType(this);
        }

        /// <summary>Field number for the "SystemTime" field.</summary>
        public const int SystemTimeFieldNumber = 1;
        private global::Google.Protobuf.WellKnownTypes.Timestamp systemTime_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.WellKnownTypes.Timestamp SystemTime {
          get { return systemTime_; }
          set {
            systemTime_ = value;
          }
        }

        /// <summary>Field number for the "RawTime" field.</summary>
        public const int RawTimeFieldNumber = 2;
        private ulong rawTime_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong RawTime {
          get { return rawTime_; }
          set {
            rawTime_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as TimeCreatedType);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(TimeCreatedType other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(SystemTime, other.SystemTime)) return false;
          if (RawTime != other.RawTime) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (systemTime_ != null) hash ^= SystemTime.GetHashCode();
          if (RawTime != 0UL) hash ^= RawTime.GetHashCode();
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
          if (systemTime_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(SystemTime);
          }
          if (RawTime != 0UL) {
            output.WriteRawTag(16);
            output.WriteUInt64(RawTime);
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
          if (systemTime_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(SystemTime);
          }
          if (RawTime != 0UL) {
            output.WriteRawTag(16);
            output.WriteUInt64(RawTime);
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
          if (systemTime_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(SystemTime);
          }
          if (RawTime != 0UL) {
            size += 1 + pb::CodedOutputStream.ComputeUInt64Size(RawTime);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(TimeCreatedType other) {
          if (other == null) {
            return;
          }
          if (other.systemTime_ != null) {
            if (systemTime_ == null) {
              SystemTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            SystemTime.MergeFrom(other.SystemTime);
          }
          if (other.RawTime != 0UL) {
            RawTime = other.RawTime;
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
                if (systemTime_ == null) {
                  SystemTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                }
                input.ReadMessage(SystemTime);
                break;
              }
              case 16: {
                RawTime = input.ReadUInt64();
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
                if (systemTime_ == null) {
                  SystemTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                }
                input.ReadMessage(SystemTime);
                break;
              }
              case 16: {
                RawTime = input.ReadUInt64();
                break;
              }
            }
          }
        }
        #endif

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class CorrelationType : pb::IMessage<CorrelationType>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
      {
        private static readonly pb::MessageParser<CorrelationType> _parser = new pb::MessageParser<CorrelationType>(() => new CorrelationType());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<CorrelationType> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Wevt.SystemPropertiesType.Descriptor.NestedTypes[3]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CorrelationType() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CorrelationType(CorrelationType other) : this() {
          activityID_ = other.activityID_;
          relatedActivityID_ = other.relatedActivityID_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CorrelationType Clone() {
          return new CorrelationType(this);
        }

        /// <summary>Field number for the "ActivityID" field.</summary>
        public const int ActivityIDFieldNumber = 1;
        private string activityID_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string ActivityID {
          get { return activityID_; }
          set {
            activityID_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "RelatedActivityID" field.</summary>
        public const int RelatedActivityIDFieldNumber = 2;
        private string relatedActivityID_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string RelatedActivityID {
          get { return relatedActivityID_; }
          set {
            relatedActivityID_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as CorrelationType);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(CorrelationType other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (ActivityID != other.ActivityID) return false;
          if (RelatedActivityID != other.RelatedActivityID) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (ActivityID.Length != 0) hash ^= ActivityID.GetHashCode();
          if (RelatedActivityID.Length != 0) hash ^= RelatedActivityID.GetHashCode();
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
          if (ActivityID.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(ActivityID);
          }
          if (RelatedActivityID.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(RelatedActivityID);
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
          if (ActivityID.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(ActivityID);
          }
          if (RelatedActivityID.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(RelatedActivityID);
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
          if (ActivityID.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ActivityID);
          }
          if (RelatedActivityID.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(RelatedActivityID);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CorrelationType other) {
          if (other == null) {
            return;
          }
          if (other.ActivityID.Length != 0) {
            ActivityID = other.ActivityID;
          }
          if (other.RelatedActivityID.Length != 0) {
            RelatedActivityID = other.RelatedActivityID;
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
                ActivityID = input.ReadString();
                break;
              }
              case 18: {
                RelatedActivityID = input.ReadString();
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
                ActivityID = input.ReadString();
                break;
              }
              case 18: {
                RelatedActivityID = input.ReadString();
                break;
              }
            }
          }
        }
        #endif

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class ExecutionType : pb::IMessage<ExecutionType>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
      {
        private static readonly pb::MessageParser<ExecutionType> _parser = new pb::MessageParser<ExecutionType>(() => new ExecutionType());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<ExecutionType> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Wevt.SystemPropertiesType.Descriptor.NestedTypes[4]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ExecutionType() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ExecutionType(ExecutionType other) : this() {
          processID_ = other.processID_;
          threadID_ = other.threadID_;
          processorID_ = other.processorID_;
          sessionID_ = other.sessionID_;
          kernelTime_ = other.kernelTime_;
          userTime_ = other.userTime_;
          processorTime_ = other.processorTime_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ExecutionType Clone() {
          return new ExecutionType(this);
        }

        /// <summary>Field number for the "ProcessID" field.</summary>
        public const int ProcessIDFieldNumber = 1;
        private uint processID_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint ProcessID {
          get { return processID_; }
          set {
            processID_ = value;
          }
        }

        /// <summary>Field number for the "ThreadID" field.</summary>
        public const int ThreadIDFieldNumber = 2;
        private uint threadID_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint ThreadID {
          get { return threadID_; }
          set {
            threadID_ = value;
          }
        }

        /// <summary>Field number for the "ProcessorID" field.</summary>
        public const int ProcessorIDFieldNumber = 3;
        private uint processorID_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint ProcessorID {
          get { return processorID_; }
          set {
            processorID_ = value;
          }
        }

        /// <summary>Field number for the "SessionID" field.</summary>
        public const int SessionIDFieldNumber = 4;
        private uint sessionID_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint SessionID {
          get { return sessionID_; }
          set {
            sessionID_ = value;
          }
        }

        /// <summary>Field number for the "KernelTime" field.</summary>
        public const int KernelTimeFieldNumber = 5;
        private uint kernelTime_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint KernelTime {
          get { return kernelTime_; }
          set {
            kernelTime_ = value;
          }
        }

        /// <summary>Field number for the "UserTime" field.</summary>
        public const int UserTimeFieldNumber = 6;
        private uint userTime_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint UserTime {
          get { return userTime_; }
          set {
            userTime_ = value;
          }
        }

        /// <summary>Field number for the "ProcessorTime" field.</summary>
        public const int ProcessorTimeFieldNumber = 7;
        private uint processorTime_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint ProcessorTime {
          get { return processorTime_; }
          set {
            processorTime_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as ExecutionType);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ExecutionType other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (ProcessID != other.ProcessID) return false;
          if (ThreadID != other.ThreadID) return false;
          if (ProcessorID != other.ProcessorID) return false;
          if (SessionID != other.SessionID) return false;
          if (KernelTime != other.KernelTime) return false;
          if (UserTime != other.UserTime) return false;
          if (ProcessorTime != other.ProcessorTime) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (ProcessID != 0) hash ^= ProcessID.GetHashCode();
          if (ThreadID != 0) hash ^= ThreadID.GetHashCode();
          if (ProcessorID != 0) hash ^= ProcessorID.GetHashCode();
          if (SessionID != 0) hash ^= SessionID.GetHashCode();
          if (KernelTime != 0) hash ^= KernelTime.GetHashCode();
          if (UserTime != 0) hash ^= UserTime.GetHashCode();
          if (ProcessorTime != 0) hash ^= ProcessorTime.GetHashCode();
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
          if (ProcessID != 0) {
            output.WriteRawTag(8);
            output.WriteUInt32(ProcessID);
          }
          if (ThreadID != 0) {
            output.WriteRawTag(16);
            output.WriteUInt32(ThreadID);
          }
          if (ProcessorID != 0) {
            output.WriteRawTag(24);
            output.WriteUInt32(ProcessorID);
          }
          if (SessionID != 0) {
            output.WriteRawTag(32);
            output.WriteUInt32(SessionID);
          }
          if (KernelTime != 0) {
            output.WriteRawTag(40);
            output.WriteUInt32(KernelTime);
          }
          if (UserTime != 0) {
            output.WriteRawTag(48);
            output.WriteUInt32(UserTime);
          }
          if (ProcessorTime != 0) {
            output.WriteRawTag(56);
            output.WriteUInt32(ProcessorTime);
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
          if (ProcessID != 0) {
            output.WriteRawTag(8);
            output.WriteUInt32(ProcessID);
          }
          if (ThreadID != 0) {
            output.WriteRawTag(16);
            output.WriteUInt32(ThreadID);
          }
          if (ProcessorID != 0) {
            output.WriteRawTag(24);
            output.WriteUInt32(ProcessorID);
          }
          if (SessionID != 0) {
            output.WriteRawTag(32);
            output.WriteUInt32(SessionID);
          }
          if (KernelTime != 0) {
            output.WriteRawTag(40);
            output.WriteUInt32(KernelTime);
          }
          if (UserTime != 0) {
            output.WriteRawTag(48);
            output.WriteUInt32(UserTime);
          }
          if (ProcessorTime != 0) {
            output.WriteRawTag(56);
            output.WriteUInt32(ProcessorTime);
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
          if (ProcessID != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ProcessID);
          }
          if (ThreadID != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ThreadID);
          }
          if (ProcessorID != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ProcessorID);
          }
          if (SessionID != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SessionID);
          }
          if (KernelTime != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(KernelTime);
          }
          if (UserTime != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(UserTime);
          }
          if (ProcessorTime != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ProcessorTime);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ExecutionType other) {
          if (other == null) {
            return;
          }
          if (other.ProcessID != 0) {
            ProcessID = other.ProcessID;
          }
          if (other.ThreadID != 0) {
            ThreadID = other.ThreadID;
          }
          if (other.ProcessorID != 0) {
            ProcessorID = other.ProcessorID;
          }
          if (other.SessionID != 0) {
            SessionID = other.SessionID;
          }
          if (other.KernelTime != 0) {
            KernelTime = other.KernelTime;
          }
          if (other.UserTime != 0) {
            UserTime = other.UserTime;
          }
          if (other.ProcessorTime != 0) {
            ProcessorTime = other.ProcessorTime;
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
                ProcessID = input.ReadUInt32();
                break;
              }
              case 16: {
                ThreadID = input.ReadUInt32();
                break;
              }
              case 24: {
                ProcessorID = input.ReadUInt32();
                break;
              }
              case 32: {
                SessionID = input.ReadUInt32();
                break;
              }
              case 40: {
                KernelTime = input.ReadUInt32();
                break;
              }
              case 48: {
                UserTime = input.ReadUInt32();
                break;
              }
              case 56: {
                ProcessorTime = input.ReadUInt32();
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
                ProcessID = input.ReadUInt32();
                break;
              }
              case 16: {
                ThreadID = input.ReadUInt32();
                break;
              }
              case 24: {
                ProcessorID = input.ReadUInt32();
                break;
              }
              case 32: {
                SessionID = input.ReadUInt32();
                break;
              }
              case 40: {
                KernelTime = input.ReadUInt32();
                break;
              }
              case 48: {
                UserTime = input.ReadUInt32();
                break;
              }
              case 56: {
                ProcessorTime = input.ReadUInt32();
                break;
              }
            }
          }
        }
        #endif

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class SecurityType : pb::IMessage<SecurityType>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
      {
        private static readonly pb::MessageParser<SecurityType> _parser = new pb::MessageParser<SecurityType>(() => new SecurityType());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<SecurityType> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Wevt.SystemPropertiesType.Descriptor.NestedTypes[5]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SecurityType() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SecurityType(SecurityType other) : this() {
          userID_ = other.userID_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SecurityType Clone() {
          return new SecurityType(this);
        }

        /// <summary>Field number for the "UserID" field.</summary>
        public const int UserIDFieldNumber = 1;
        private string userID_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string UserID {
          get { return userID_; }
          set {
            userID_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as SecurityType);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(SecurityType other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (UserID != other.UserID) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (UserID.Length != 0) hash ^= UserID.GetHashCode();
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
          if (UserID.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(UserID);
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
          if (UserID.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(UserID);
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
          if (UserID.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(UserID);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(SecurityType other) {
          if (other == null) {
            return;
          }
          if (other.UserID.Length != 0) {
            UserID = other.UserID;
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
                UserID = input.ReadString();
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
                UserID = input.ReadString();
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

}

#endregion Designer generated code
