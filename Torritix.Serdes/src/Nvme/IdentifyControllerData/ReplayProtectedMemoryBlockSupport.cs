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
      public sealed partial class ReplayProtectedMemoryBlockSupport : pb::IMessage<ReplayProtectedMemoryBlockSupport>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<ReplayProtectedMemoryBlockSupport> _parser = new pb::MessageParser<ReplayProtectedMemoryBlockSupport>(() => new ReplayProtectedMemoryBlockSupport());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<ReplayProtectedMemoryBlockSupport> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[10]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ReplayProtectedMemoryBlockSupport() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ReplayProtectedMemoryBlockSupport(ReplayProtectedMemoryBlockSupport other) : this() {
          numberOfRpmbUnits_ = other.numberOfRpmbUnits_;
          authenticationMethod_ = other.authenticationMethod_;
          totalSize_ = other.totalSize_;
          accessSize_ = other.accessSize_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ReplayProtectedMemoryBlockSupport Clone() {
          return new ReplayProtectedMemoryBlockSupport(this);
        }

        /// <summary>Field number for the "number_of_rpmb_units" field.</summary>
        public const int NumberOfRpmbUnitsFieldNumber = 1;
        private int numberOfRpmbUnits_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int NumberOfRpmbUnits {
          get { return numberOfRpmbUnits_; }
          set {
            numberOfRpmbUnits_ = value;
          }
        }

        /// <summary>Field number for the "authentication_method" field.</summary>
        public const int AuthenticationMethodFieldNumber = 2;
        private int authenticationMethod_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int AuthenticationMethod {
          get { return authenticationMethod_; }
          set {
            authenticationMethod_ = value;
          }
        }

        /// <summary>Field number for the "total_size" field.</summary>
        public const int TotalSizeFieldNumber = 3;
        private int totalSize_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int TotalSize {
          get { return totalSize_; }
          set {
            totalSize_ = value;
          }
        }

        /// <summary>Field number for the "access_size" field.</summary>
        public const int AccessSizeFieldNumber = 4;
        private int accessSize_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int AccessSize {
          get { return accessSize_; }
          set {
            accessSize_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as ReplayProtectedMemoryBlockSupport);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ReplayProtectedMemoryBlockSupport other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (NumberOfRpmbUnits != other.NumberOfRpmbUnits) return false;
          if (AuthenticationMethod != other.AuthenticationMethod) return false;
          if (TotalSize != other.TotalSize) return false;
          if (AccessSize != other.AccessSize) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (NumberOfRpmbUnits != 0) hash ^= NumberOfRpmbUnits.GetHashCode();
          if (AuthenticationMethod != 0) hash ^= AuthenticationMethod.GetHashCode();
          if (TotalSize != 0) hash ^= TotalSize.GetHashCode();
          if (AccessSize != 0) hash ^= AccessSize.GetHashCode();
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
          if (NumberOfRpmbUnits != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(NumberOfRpmbUnits);
          }
          if (AuthenticationMethod != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(AuthenticationMethod);
          }
          if (TotalSize != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(TotalSize);
          }
          if (AccessSize != 0) {
            output.WriteRawTag(32);
            output.WriteInt32(AccessSize);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (NumberOfRpmbUnits != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(NumberOfRpmbUnits);
          }
          if (AuthenticationMethod != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(AuthenticationMethod);
          }
          if (TotalSize != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(TotalSize);
          }
          if (AccessSize != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(AccessSize);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ReplayProtectedMemoryBlockSupport other) {
          if (other == null) {
            return;
          }
          if (other.NumberOfRpmbUnits != 0) {
            NumberOfRpmbUnits = other.NumberOfRpmbUnits;
          }
          if (other.AuthenticationMethod != 0) {
            AuthenticationMethod = other.AuthenticationMethod;
          }
          if (other.TotalSize != 0) {
            TotalSize = other.TotalSize;
          }
          if (other.AccessSize != 0) {
            AccessSize = other.AccessSize;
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
                NumberOfRpmbUnits = input.ReadInt32();
                break;
              }
              case 16: {
                AuthenticationMethod = input.ReadInt32();
                break;
              }
              case 24: {
                TotalSize = input.ReadInt32();
                break;
              }
              case 32: {
                AccessSize = input.ReadInt32();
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
