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
      public sealed partial class ControllerMultiPathIoAndNamespaceSharingCap : pb::IMessage<ControllerMultiPathIoAndNamespaceSharingCap>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<ControllerMultiPathIoAndNamespaceSharingCap> _parser = new pb::MessageParser<ControllerMultiPathIoAndNamespaceSharingCap>(() => new ControllerMultiPathIoAndNamespaceSharingCap());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<ControllerMultiPathIoAndNamespaceSharingCap> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ControllerMultiPathIoAndNamespaceSharingCap() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ControllerMultiPathIoAndNamespaceSharingCap(ControllerMultiPathIoAndNamespaceSharingCap other) : this() {
          hasMultiplePorts_ = other.hasMultiplePorts_;
          hasMultipleControllers_ = other.hasMultipleControllers_;
          sriovOrPci_ = other.sriovOrPci_;
          supportAsymmetricNamespaceAccessReporting_ = other.supportAsymmetricNamespaceAccessReporting_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ControllerMultiPathIoAndNamespaceSharingCap Clone() {
          return new ControllerMultiPathIoAndNamespaceSharingCap(this);
        }

        /// <summary>Field number for the "has_multiple_ports" field.</summary>
        public const int HasMultiplePortsFieldNumber = 1;
        private bool hasMultiplePorts_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasMultiplePorts {
          get { return hasMultiplePorts_; }
          set {
            hasMultiplePorts_ = value;
          }
        }

        /// <summary>Field number for the "has_multiple_controllers" field.</summary>
        public const int HasMultipleControllersFieldNumber = 2;
        private bool hasMultipleControllers_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasMultipleControllers {
          get { return hasMultipleControllers_; }
          set {
            hasMultipleControllers_ = value;
          }
        }

        /// <summary>Field number for the "sriov_or_pci" field.</summary>
        public const int SriovOrPciFieldNumber = 3;
        private bool sriovOrPci_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SriovOrPci {
          get { return sriovOrPci_; }
          set {
            sriovOrPci_ = value;
          }
        }

        /// <summary>Field number for the "support_asymmetric_namespace_access_reporting" field.</summary>
        public const int SupportAsymmetricNamespaceAccessReportingFieldNumber = 4;
        private bool supportAsymmetricNamespaceAccessReporting_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportAsymmetricNamespaceAccessReporting {
          get { return supportAsymmetricNamespaceAccessReporting_; }
          set {
            supportAsymmetricNamespaceAccessReporting_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as ControllerMultiPathIoAndNamespaceSharingCap);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ControllerMultiPathIoAndNamespaceSharingCap other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (HasMultiplePorts != other.HasMultiplePorts) return false;
          if (HasMultipleControllers != other.HasMultipleControllers) return false;
          if (SriovOrPci != other.SriovOrPci) return false;
          if (SupportAsymmetricNamespaceAccessReporting != other.SupportAsymmetricNamespaceAccessReporting) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (HasMultiplePorts != false) hash ^= HasMultiplePorts.GetHashCode();
          if (HasMultipleControllers != false) hash ^= HasMultipleControllers.GetHashCode();
          if (SriovOrPci != false) hash ^= SriovOrPci.GetHashCode();
          if (SupportAsymmetricNamespaceAccessReporting != false) hash ^= SupportAsymmetricNamespaceAccessReporting.GetHashCode();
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
          if (HasMultiplePorts != false) {
            output.WriteRawTag(8);
            output.WriteBool(HasMultiplePorts);
          }
          if (HasMultipleControllers != false) {
            output.WriteRawTag(16);
            output.WriteBool(HasMultipleControllers);
          }
          if (SriovOrPci != false) {
            output.WriteRawTag(24);
            output.WriteBool(SriovOrPci);
          }
          if (SupportAsymmetricNamespaceAccessReporting != false) {
            output.WriteRawTag(32);
            output.WriteBool(SupportAsymmetricNamespaceAccessReporting);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (HasMultiplePorts != false) {
            size += 1 + 1;
          }
          if (HasMultipleControllers != false) {
            size += 1 + 1;
          }
          if (SriovOrPci != false) {
            size += 1 + 1;
          }
          if (SupportAsymmetricNamespaceAccessReporting != false) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ControllerMultiPathIoAndNamespaceSharingCap other) {
          if (other == null) {
            return;
          }
          if (other.HasMultiplePorts != false) {
            HasMultiplePorts = other.HasMultiplePorts;
          }
          if (other.HasMultipleControllers != false) {
            HasMultipleControllers = other.HasMultipleControllers;
          }
          if (other.SriovOrPci != false) {
            SriovOrPci = other.SriovOrPci;
          }
          if (other.SupportAsymmetricNamespaceAccessReporting != false) {
            SupportAsymmetricNamespaceAccessReporting = other.SupportAsymmetricNamespaceAccessReporting;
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
                HasMultiplePorts = input.ReadBool();
                break;
              }
              case 16: {
                HasMultipleControllers = input.ReadBool();
                break;
              }
              case 24: {
                SriovOrPci = input.ReadBool();
                break;
              }
              case 32: {
                SupportAsymmetricNamespaceAccessReporting = input.ReadBool();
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
