#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Wevt {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DebugDataType : pb::IMessage<DebugDataType>
  #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      , pb::IBufferMessage
  #endif
  {
    private static readonly pb::MessageParser<DebugDataType> _parser = new pb::MessageParser<DebugDataType>(() => new DebugDataType());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DebugDataType> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.Serdes.Wevt.EventReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DebugDataType() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DebugDataType(DebugDataType other) : this() {
      sequenceNumber_ = other.sequenceNumber_;
      flagsName_ = other.flagsName_;
      levelName_ = other.levelName_;
      component_ = other.component_;
      subComponent_ = other.subComponent_;
      fileLine_ = other.fileLine_;
      function_ = other.function_;
      message_ = other.message_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DebugDataType Clone() {
      return new DebugDataType(this);
    }

    /// <summary>Field number for the "SequenceNumber" field.</summary>
    public const int SequenceNumberFieldNumber = 1;
    private uint sequenceNumber_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint SequenceNumber {
      get { return sequenceNumber_; }
      set {
        sequenceNumber_ = value;
      }
    }

    /// <summary>Field number for the "FlagsName" field.</summary>
    public const int FlagsNameFieldNumber = 2;
    private string flagsName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string FlagsName {
      get { return flagsName_; }
      set {
        flagsName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "LevelName" field.</summary>
    public const int LevelNameFieldNumber = 3;
    private string levelName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string LevelName {
      get { return levelName_; }
      set {
        levelName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Component" field.</summary>
    public const int ComponentFieldNumber = 4;
    private string component_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Component {
      get { return component_; }
      set {
        component_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "SubComponent" field.</summary>
    public const int SubComponentFieldNumber = 5;
    private string subComponent_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SubComponent {
      get { return subComponent_; }
      set {
        subComponent_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "FileLine" field.</summary>
    public const int FileLineFieldNumber = 6;
    private string fileLine_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string FileLine {
      get { return fileLine_; }
      set {
        fileLine_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Function" field.</summary>
    public const int FunctionFieldNumber = 7;
    private string function_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Function {
      get { return function_; }
      set {
        function_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Message" field.</summary>
    public const int MessageFieldNumber = 8;
    private string message_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Message {
      get { return message_; }
      set {
        message_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DebugDataType);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DebugDataType other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SequenceNumber != other.SequenceNumber) return false;
      if (FlagsName != other.FlagsName) return false;
      if (LevelName != other.LevelName) return false;
      if (Component != other.Component) return false;
      if (SubComponent != other.SubComponent) return false;
      if (FileLine != other.FileLine) return false;
      if (Function != other.Function) return false;
      if (Message != other.Message) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (SequenceNumber != 0) hash ^= SequenceNumber.GetHashCode();
      if (FlagsName.Length != 0) hash ^= FlagsName.GetHashCode();
      if (LevelName.Length != 0) hash ^= LevelName.GetHashCode();
      if (Component.Length != 0) hash ^= Component.GetHashCode();
      if (SubComponent.Length != 0) hash ^= SubComponent.GetHashCode();
      if (FileLine.Length != 0) hash ^= FileLine.GetHashCode();
      if (Function.Length != 0) hash ^= Function.GetHashCode();
      if (Message.Length != 0) hash ^= Message.GetHashCode();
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
      if (SequenceNumber != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(SequenceNumber);
      }
      if (FlagsName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(FlagsName);
      }
      if (LevelName.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(LevelName);
      }
      if (Component.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(Component);
      }
      if (SubComponent.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(SubComponent);
      }
      if (FileLine.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(FileLine);
      }
      if (Function.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(Function);
      }
      if (Message.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(Message);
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
      if (SequenceNumber != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(SequenceNumber);
      }
      if (FlagsName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(FlagsName);
      }
      if (LevelName.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(LevelName);
      }
      if (Component.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(Component);
      }
      if (SubComponent.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(SubComponent);
      }
      if (FileLine.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(FileLine);
      }
      if (Function.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(Function);
      }
      if (Message.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(Message);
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
      if (SequenceNumber != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SequenceNumber);
      }
      if (FlagsName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(FlagsName);
      }
      if (LevelName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(LevelName);
      }
      if (Component.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Component);
      }
      if (SubComponent.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SubComponent);
      }
      if (FileLine.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(FileLine);
      }
      if (Function.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Function);
      }
      if (Message.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Message);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DebugDataType other) {
      if (other == null) {
        return;
      }
      if (other.SequenceNumber != 0) {
        SequenceNumber = other.SequenceNumber;
      }
      if (other.FlagsName.Length != 0) {
        FlagsName = other.FlagsName;
      }
      if (other.LevelName.Length != 0) {
        LevelName = other.LevelName;
      }
      if (other.Component.Length != 0) {
        Component = other.Component;
      }
      if (other.SubComponent.Length != 0) {
        SubComponent = other.SubComponent;
      }
      if (other.FileLine.Length != 0) {
        FileLine = other.FileLine;
      }
      if (other.Function.Length != 0) {
        Function = other.Function;
      }
      if (other.Message.Length != 0) {
        Message = other.Message;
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
            SequenceNumber = input.ReadUInt32();
            break;
          }
          case 18: {
            FlagsName = input.ReadString();
            break;
          }
          case 26: {
            LevelName = input.ReadString();
            break;
          }
          case 34: {
            Component = input.ReadString();
            break;
          }
          case 42: {
            SubComponent = input.ReadString();
            break;
          }
          case 50: {
            FileLine = input.ReadString();
            break;
          }
          case 58: {
            Function = input.ReadString();
            break;
          }
          case 66: {
            Message = input.ReadString();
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
            SequenceNumber = input.ReadUInt32();
            break;
          }
          case 18: {
            FlagsName = input.ReadString();
            break;
          }
          case 26: {
            LevelName = input.ReadString();
            break;
          }
          case 34: {
            Component = input.ReadString();
            break;
          }
          case 42: {
            SubComponent = input.ReadString();
            break;
          }
          case 50: {
            FileLine = input.ReadString();
            break;
          }
          case 58: {
            Function = input.ReadString();
            break;
          }
          case 66: {
            Message = input.ReadString();
            break;
          }
        }
      }
    }
    #endif

  }

}

#endregion Designer generated code
