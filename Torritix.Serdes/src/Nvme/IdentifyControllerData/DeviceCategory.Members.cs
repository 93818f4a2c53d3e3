#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  public sealed partial class IdentifyControllerData {
    public static partial class Types {
      public sealed partial class VendorSpecificInfo {
        public static partial class Types {
          public sealed partial class CustomizedControllerData {
            public static partial class Types {
              public sealed partial class DeviceCategory : pb::IBufferMessage {
                private static readonly pb::MessageParser<DeviceCategory> _parser = new pb::MessageParser<DeviceCategory>(() => new DeviceCategory());

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void WriteTo(pb::CodedOutputStream output) {
                  output.WriteRawMessage(this);
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
                  if (Class0 != 0) {
                    output.WriteRawTag(8);
                    output.WriteInt32(Class0);
                  }
                  if (Class1 != 0) {
                    output.WriteRawTag(16);
                    output.WriteInt32(Class1);
                  }
                  if (Class2 != 0) {
                    output.WriteRawTag(24);
                    output.WriteInt32(Class2);
                  }
                  if (Class11 != 0) {
                    output.WriteRawTag(96);
                    output.WriteInt32(Class11);
                  }
                  if (_unknownFields != null) {
                    _unknownFields.WriteTo(ref output);
                  }
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public int CalculateSize() {
                  int size = 0;
                  if (Class0 != 0) {
                    size += 1 + pb::CodedOutputStream.ComputeInt32Size(Class0);
                  }
                  if (Class1 != 0) {
                    size += 1 + pb::CodedOutputStream.ComputeInt32Size(Class1);
                  }
                  if (Class2 != 0) {
                    size += 1 + pb::CodedOutputStream.ComputeInt32Size(Class2);
                  }
                  if (Class11 != 0) {
                    size += 1 + pb::CodedOutputStream.ComputeInt32Size(Class11);
                  }
                  if (_unknownFields != null) {
                    size += _unknownFields.CalculateSize();
                  }
                  return size;
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void MergeFrom(DeviceCategory other) {
                  if (other == null) {
                    return;
                  }
                  if (other.Class0 != 0) {
                    Class0 = other.Class0;
                  }
                  if (other.Class1 != 0) {
                    Class1 = other.Class1;
                  }
                  if (other.Class2 != 0) {
                    Class2 = other.Class2;
                  }
                  if (other.Class11 != 0) {
                    Class11 = other.Class11;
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
                        Class0 = input.ReadInt32();
                        break;
                      }
                      case 16: {
                        Class1 = input.ReadInt32();
                        break;
                      }
                      case 24: {
                        Class2 = input.ReadInt32();
                        break;
                      }
                      case 96: {
                        Class11 = input.ReadInt32();
                        break;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }
  }

}

#endregion Designer generated code
