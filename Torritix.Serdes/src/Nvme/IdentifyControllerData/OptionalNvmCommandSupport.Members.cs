#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  public sealed partial class IdentifyControllerData {
    public static partial class Types {
      public sealed partial class OptionalNvmCommandSupport {
        private static readonly pb::MessageParser<OptionalNvmCommandSupport> _parser = new pb::MessageParser<OptionalNvmCommandSupport>(() => new OptionalNvmCommandSupport());

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(OptionalNvmCommandSupport other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (SupportCompare != other.SupportCompare) return false;
          if (SupportWriteUncorrectable != other.SupportWriteUncorrectable) return false;
          if (SupportDataSetMgmt != other.SupportDataSetMgmt) return false;
          if (SupportWriteZeroes != other.SupportWriteZeroes) return false;
          if (SupportSetFeaturesSave != other.SupportSetFeaturesSave) return false;
          if (SupportReservations != other.SupportReservations) return false;
          if (SupportTimestamp != other.SupportTimestamp) return false;
          if (SupportVerify != other.SupportVerify) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (SupportCompare != false) hash ^= SupportCompare.GetHashCode();
          if (SupportWriteUncorrectable != false) hash ^= SupportWriteUncorrectable.GetHashCode();
          if (SupportDataSetMgmt != false) hash ^= SupportDataSetMgmt.GetHashCode();
          if (SupportWriteZeroes != false) hash ^= SupportWriteZeroes.GetHashCode();
          if (SupportSetFeaturesSave != false) hash ^= SupportSetFeaturesSave.GetHashCode();
          if (SupportReservations != false) hash ^= SupportReservations.GetHashCode();
          if (SupportTimestamp != false) hash ^= SupportTimestamp.GetHashCode();
          if (SupportVerify != false) hash ^= SupportVerify.GetHashCode();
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
          if (SupportCompare != false) {
            output.WriteRawTag(8);
            output.WriteBool(SupportCompare);
          }
          if (SupportWriteUncorrectable != false) {
            output.WriteRawTag(16);
            output.WriteBool(SupportWriteUncorrectable);
          }
          if (SupportDataSetMgmt != false) {
            output.WriteRawTag(24);
            output.WriteBool(SupportDataSetMgmt);
          }
          if (SupportWriteZeroes != false) {
            output.WriteRawTag(32);
            output.WriteBool(SupportWriteZeroes);
          }
          if (SupportSetFeaturesSave != false) {
            output.WriteRawTag(40);
            output.WriteBool(SupportSetFeaturesSave);
          }
          if (SupportReservations != false) {
            output.WriteRawTag(48);
            output.WriteBool(SupportReservations);
          }
          if (SupportTimestamp != false) {
            output.WriteRawTag(56);
            output.WriteBool(SupportTimestamp);
          }
          if (SupportVerify != false) {
            output.WriteRawTag(64);
            output.WriteBool(SupportVerify);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (SupportCompare != false) {
            size += 1 + 1;
          }
          if (SupportWriteUncorrectable != false) {
            size += 1 + 1;
          }
          if (SupportDataSetMgmt != false) {
            size += 1 + 1;
          }
          if (SupportWriteZeroes != false) {
            size += 1 + 1;
          }
          if (SupportSetFeaturesSave != false) {
            size += 1 + 1;
          }
          if (SupportReservations != false) {
            size += 1 + 1;
          }
          if (SupportTimestamp != false) {
            size += 1 + 1;
          }
          if (SupportVerify != false) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(OptionalNvmCommandSupport other) {
          if (other == null) {
            return;
          }
          if (other.SupportCompare != false) {
            SupportCompare = other.SupportCompare;
          }
          if (other.SupportWriteUncorrectable != false) {
            SupportWriteUncorrectable = other.SupportWriteUncorrectable;
          }
          if (other.SupportDataSetMgmt != false) {
            SupportDataSetMgmt = other.SupportDataSetMgmt;
          }
          if (other.SupportWriteZeroes != false) {
            SupportWriteZeroes = other.SupportWriteZeroes;
          }
          if (other.SupportSetFeaturesSave != false) {
            SupportSetFeaturesSave = other.SupportSetFeaturesSave;
          }
          if (other.SupportReservations != false) {
            SupportReservations = other.SupportReservations;
          }
          if (other.SupportTimestamp != false) {
            SupportTimestamp = other.SupportTimestamp;
          }
          if (other.SupportVerify != false) {
            SupportVerify = other.SupportVerify;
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
                SupportCompare = input.ReadBool();
                break;
              }
              case 16: {
                SupportWriteUncorrectable = input.ReadBool();
                break;
              }
              case 24: {
                SupportDataSetMgmt = input.ReadBool();
                break;
              }
              case 32: {
                SupportWriteZeroes = input.ReadBool();
                break;
              }
              case 40: {
                SupportSetFeaturesSave = input.ReadBool();
                break;
              }
              case 48: {
                SupportReservations = input.ReadBool();
                break;
              }
              case 56: {
                SupportTimestamp = input.ReadBool();
                break;
              }
              case 64: {
                SupportVerify = input.ReadBool();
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
