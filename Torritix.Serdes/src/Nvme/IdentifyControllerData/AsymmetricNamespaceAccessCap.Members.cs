#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  public sealed partial class IdentifyControllerData {
    public static partial class Types {
      public sealed partial class AsymmetricNamespaceAccessCap {
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<AsymmetricNamespaceAccessCap> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[14]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AsymmetricNamespaceAccessCap() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AsymmetricNamespaceAccessCap(AsymmetricNamespaceAccessCap other) : this() {
          reportAnaOptimizedState_ = other.reportAnaOptimizedState_;
          reportAnaNonOptimizedState_ = other.reportAnaNonOptimizedState_;
          reportAnaInaccessibleState_ = other.reportAnaInaccessibleState_;
          reportAnaPersistentLossState_ = other.reportAnaPersistentLossState_;
          reportAnaChangeState_ = other.reportAnaChangeState_;
          immutableAnagrpid_ = other.immutableAnagrpid_;
          supportNonZeroAnagrpid_ = other.supportNonZeroAnagrpid_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AsymmetricNamespaceAccessCap Clone() {
          return new AsymmetricNamespaceAccessCap(this);
        }

        /// <summary>Field number for the "report_ana_optimized_state" field.</summary>
        public const int ReportAnaOptimizedStateFieldNumber = 1;

        private bool reportAnaOptimizedState_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool ReportAnaOptimizedState {
          get { return reportAnaOptimizedState_; }
          set {
            reportAnaOptimizedState_ = value;
          }
        }

        /// <summary>Field number for the "report_ana_non_optimized_state" field.</summary>
        public const int ReportAnaNonOptimizedStateFieldNumber = 2;

        private bool reportAnaNonOptimizedState_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool ReportAnaNonOptimizedState {
          get { return reportAnaNonOptimizedState_; }
          set {
            reportAnaNonOptimizedState_ = value;
          }
        }

        /// <summary>Field number for the "report_ana_inaccessible_state" field.</summary>
        public const int ReportAnaInaccessibleStateFieldNumber = 3;

        private bool reportAnaInaccessibleState_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool ReportAnaInaccessibleState {
          get { return reportAnaInaccessibleState_; }
          set {
            reportAnaInaccessibleState_ = value;
          }
        }

        /// <summary>Field number for the "report_ana_persistent_loss_state" field.</summary>
        public const int ReportAnaPersistentLossStateFieldNumber = 4;

        private bool reportAnaPersistentLossState_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool ReportAnaPersistentLossState {
          get { return reportAnaPersistentLossState_; }
          set {
            reportAnaPersistentLossState_ = value;
          }
        }

        /// <summary>Field number for the "report_ana_change_state" field.</summary>
        public const int ReportAnaChangeStateFieldNumber = 5;

        private bool reportAnaChangeState_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool ReportAnaChangeState {
          get { return reportAnaChangeState_; }
          set {
            reportAnaChangeState_ = value;
          }
        }

        /// <summary>Field number for the "immutable_anagrpid" field.</summary>
        public const int ImmutableAnagrpidFieldNumber = 6;

        private bool immutableAnagrpid_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool ImmutableAnagrpid {
          get { return immutableAnagrpid_; }
          set {
            immutableAnagrpid_ = value;
          }
        }

        /// <summary>Field number for the "support_non_zero_anagrpid" field.</summary>
        public const int SupportNonZeroAnagrpidFieldNumber = 7;

        private bool supportNonZeroAnagrpid_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SupportNonZeroAnagrpid {
          get { return supportNonZeroAnagrpid_; }
          set {
            supportNonZeroAnagrpid_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as AsymmetricNamespaceAccessCap);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(AsymmetricNamespaceAccessCap other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (ReportAnaOptimizedState != other.ReportAnaOptimizedState) return false;
          if (ReportAnaNonOptimizedState != other.ReportAnaNonOptimizedState) return false;
          if (ReportAnaInaccessibleState != other.ReportAnaInaccessibleState) return false;
          if (ReportAnaPersistentLossState != other.ReportAnaPersistentLossState) return false;
          if (ReportAnaChangeState != other.ReportAnaChangeState) return false;
          if (ImmutableAnagrpid != other.ImmutableAnagrpid) return false;
          if (SupportNonZeroAnagrpid != other.SupportNonZeroAnagrpid) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (ReportAnaOptimizedState != false) hash ^= ReportAnaOptimizedState.GetHashCode();
          if (ReportAnaNonOptimizedState != false) hash ^= ReportAnaNonOptimizedState.GetHashCode();
          if (ReportAnaInaccessibleState != false) hash ^= ReportAnaInaccessibleState.GetHashCode();
          if (ReportAnaPersistentLossState != false) hash ^= ReportAnaPersistentLossState.GetHashCode();
          if (ReportAnaChangeState != false) hash ^= ReportAnaChangeState.GetHashCode();
          if (ImmutableAnagrpid != false) hash ^= ImmutableAnagrpid.GetHashCode();
          if (SupportNonZeroAnagrpid != false) hash ^= SupportNonZeroAnagrpid.GetHashCode();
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
      }
    }
  }

}

#endregion Designer generated code
