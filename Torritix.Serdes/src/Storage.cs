#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Storage : pb::IMessage<Storage>
  #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      , pb::IBufferMessage
  #endif
  {
    private static readonly pb::MessageParser<Storage> _parser = new pb::MessageParser<Storage>(() => new Storage());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Storage> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.Serdes.StorageReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Storage() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Storage(Storage other) : this() {
      auxiliaryStorage_ = other.auxiliaryStorage_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Storage Clone() {
      return new Storage(this);
    }

    /// <summary>Field number for the "auxiliary_storage" field.</summary>
    public const int AuxiliaryStorageFieldNumber = 1;
    private static readonly pb::FieldCodec<global::Torritix.Serdes.Storage.Types.AuxiliaryStorage> _repeated_auxiliaryStorage_codec
        = pb::FieldCodec.ForMessage(10, global::Torritix.Serdes.Storage.Types.AuxiliaryStorage.Parser);
    private readonly pbc::RepeatedField<global::Torritix.Serdes.Storage.Types.AuxiliaryStorage> auxiliaryStorage_ = new pbc::RepeatedField<global::Torritix.Serdes.Storage.Types.AuxiliaryStorage>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Torritix.Serdes.Storage.Types.AuxiliaryStorage> AuxiliaryStorage {
      get { return auxiliaryStorage_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Storage);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Storage other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if(!auxiliaryStorage_.Equals(other.auxiliaryStorage_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= auxiliaryStorage_.GetHashCode();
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
      auxiliaryStorage_.WriteTo(output, _repeated_auxiliaryStorage_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    #endif
    }

    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      auxiliaryStorage_.WriteTo(ref output, _repeated_auxiliaryStorage_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    #endif

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      size += auxiliaryStorage_.CalculateSize(_repeated_auxiliaryStorage_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Storage other) {
      if (other == null) {
        return;
      }
      auxiliaryStorage_.Add(other.auxiliaryStorage_);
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
            auxiliaryStorage_.AddEntriesFrom(input, _repeated_auxiliaryStorage_codec);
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
            auxiliaryStorage_.AddEntriesFrom(ref input, _repeated_auxiliaryStorage_codec);
            break;
          }
        }
      }
    }
    #endif

    #region Nested types
    /// <summary>Container for nested types declared in the Storage message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class AuxiliaryStorage : pb::IMessage<AuxiliaryStorage>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
      {
        private static readonly pb::MessageParser<AuxiliaryStorage> _parser = new pb::MessageParser<AuxiliaryStorage>(() => new AuxiliaryStorage());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<AuxiliaryStorage> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Storage.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AuxiliaryStorage() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AuxiliaryStorage(AuxiliaryStorage other) : this() {
          deviceInstanceId_ = other.deviceInstanceId_;
          gugid_ = other.gugid_ != null ? other.gugid_.Clone() : null;
          nvme_ = other.nvme_ != null ? other.nvme_.Clone() : null;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AuxiliaryStorage Clone() {
          return new AuxiliaryStorage(this);
        }

        /// <summary>Field number for the "device_instance_id" field.</summary>
        public const int DeviceInstanceIdFieldNumber = 1;
        private string deviceInstanceId_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string DeviceInstanceId {
          get { return deviceInstanceId_; }
          set {
            deviceInstanceId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "gugid" field.</summary>
        public const int GugidFieldNumber = 2;
        private global::Torritix.Serdes.Gugid gugid_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.Serdes.Gugid Gugid {
          get { return gugid_; }
          set {
            gugid_ = value;
          }
        }

        /// <summary>Field number for the "nvme" field.</summary>
        public const int NvmeFieldNumber = 3;
        private global::Torritix.Serdes.Nvme.Dossier nvme_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.Serdes.Nvme.Dossier Nvme {
          get { return nvme_; }
          set {
            nvme_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as AuxiliaryStorage);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(AuxiliaryStorage other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (DeviceInstanceId != other.DeviceInstanceId) return false;
          if (!object.Equals(Gugid, other.Gugid)) return false;
          if (!object.Equals(Nvme, other.Nvme)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (DeviceInstanceId.Length != 0) hash ^= DeviceInstanceId.GetHashCode();
          if (gugid_ != null) hash ^= Gugid.GetHashCode();
          if (nvme_ != null) hash ^= Nvme.GetHashCode();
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
          if (DeviceInstanceId.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(DeviceInstanceId);
          }
          if (gugid_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(Gugid);
          }
          if (nvme_ != null) {
            output.WriteRawTag(26);
            output.WriteMessage(Nvme);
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
          if (DeviceInstanceId.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(DeviceInstanceId);
          }
          if (gugid_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(Gugid);
          }
          if (nvme_ != null) {
            output.WriteRawTag(26);
            output.WriteMessage(Nvme);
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
          if (DeviceInstanceId.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(DeviceInstanceId);
          }
          if (gugid_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Gugid);
          }
          if (nvme_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Nvme);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(AuxiliaryStorage other) {
          if (other == null) {
            return;
          }
          if (other.DeviceInstanceId.Length != 0) {
            DeviceInstanceId = other.DeviceInstanceId;
          }
          if (other.gugid_ != null) {
            if (gugid_ == null) {
              Gugid = new global::Torritix.Serdes.Gugid();
            }
            Gugid.MergeFrom(other.Gugid);
          }
          if (other.nvme_ != null) {
            if (nvme_ == null) {
              Nvme = new global::Torritix.Serdes.Nvme.Dossier();
            }
            Nvme.MergeFrom(other.Nvme);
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
                DeviceInstanceId = input.ReadString();
                break;
              }
              case 18: {
                if (gugid_ == null) {
                  Gugid = new global::Torritix.Serdes.Gugid();
                }
                input.ReadMessage(Gugid);
                break;
              }
              case 26: {
                if (nvme_ == null) {
                  Nvme = new global::Torritix.Serdes.Nvme.Dossier();
                }
                input.ReadMessage(Nvme);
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
                DeviceInstanceId = input.ReadString();
                break;
              }
              case 18: {
                if (gugid_ == null) {
                  Gugid = new global::Torritix.Serdes.Gugid();
                }
                input.ReadMessage(Gugid);
                break;
              }
              case 26: {
                if (nvme_ == null) {
                  Nvme = new global::Torritix.Serdes.Nvme.Dossier();
                }
                input.ReadMessage(Nvme);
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
