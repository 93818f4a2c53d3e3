#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ControllerLore : pb::IMessage<ControllerLore>
  #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      , pb::IBufferMessage
  #endif
  {
    private static readonly pb::MessageParser<ControllerLore> _parser = new pb::MessageParser<ControllerLore>(() => new ControllerLore());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ControllerLore> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.Serdes.Nvme.ControllerDataReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ControllerLore() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ControllerLore(ControllerLore other) : this() {
      prelude_ = other.prelude_ != null ? other.prelude_.Clone() : null;
      identifyControllerData_ = other.identifyControllerData_ != null ? other.identifyControllerData_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ControllerLore Clone() {
      return new ControllerLore(this);
    }

    /// <summary>Field number for the "prelude" field.</summary>
    public const int PreludeFieldNumber = 1;
    private global::Torritix.Serdes.Prelude prelude_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Prelude Prelude {
      get { return prelude_; }
      set {
        prelude_ = value;
      }
    }

    /// <summary>Field number for the "identify_controller_data" field.</summary>
    public const int IdentifyControllerDataFieldNumber = 2;
    private global::Torritix.Serdes.Nvme.IdentifyControllerData identifyControllerData_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData IdentifyControllerData {
      get { return identifyControllerData_; }
      set {
        identifyControllerData_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ControllerLore);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ControllerLore other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Prelude, other.Prelude)) return false;
      if (!object.Equals(IdentifyControllerData, other.IdentifyControllerData)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (prelude_ != null) hash ^= Prelude.GetHashCode();
      if (identifyControllerData_ != null) hash ^= IdentifyControllerData.GetHashCode();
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
      if (prelude_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Prelude);
      }
      if (identifyControllerData_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(IdentifyControllerData);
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
      if (prelude_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Prelude);
      }
      if (identifyControllerData_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(IdentifyControllerData);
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
      if (prelude_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Prelude);
      }
      if (identifyControllerData_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(IdentifyControllerData);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ControllerLore other) {
      if (other == null) {
        return;
      }
      if (other.prelude_ != null) {
        if (prelude_ == null) {
          Prelude = new global::Torritix.Serdes.Prelude();
        }
        Prelude.MergeFrom(other.Prelude);
      }
      if (other.identifyControllerData_ != null) {
        if (identifyControllerData_ == null) {
          IdentifyControllerData = new global::Torritix.Serdes.Nvme.IdentifyControllerData();
        }
        IdentifyControllerData.MergeFrom(other.IdentifyControllerData);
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
            if (prelude_ == null) {
              Prelude = new global::Torritix.Serdes.Prelude();
            }
            input.ReadMessage(Prelude);
            break;
          }
          case 18: {
            if (identifyControllerData_ == null) {
              IdentifyControllerData = new global::Torritix.Serdes.Nvme.IdentifyControllerData();
            }
            input.ReadMessage(IdentifyControllerData);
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
            if (prelude_ == null) {
              Prelude = new global::Torritix.Serdes.Prelude();
            }
            input.ReadMessage(Prelude);
            break;
          }
          case 18: {
            if (identifyControllerData_ == null) {
              IdentifyControllerData = new global::Torritix.Serdes.Nvme.IdentifyControllerData();
            }
            input.ReadMessage(IdentifyControllerData);
            break;
          }
        }
      }
    }
    #endif

  }

}

#endregion Designer generated code
