#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  public sealed partial class IdentifyControllerData {
    public static partial class Types {
      public sealed partial class OptionalAdminCommandSupport {
        private static readonly pb::MessageParser<OptionalAdminCommandSupport> _parser = new pb::MessageParser<OptionalAdminCommandSupport>(() => new OptionalAdminCommandSupport());

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(OptionalAdminCommandSupport other) {
          if (other == null) {
            return;
          }
          if (other.SupportSecuritySendSecurityReceive != false) {
            SupportSecuritySendSecurityReceive = other.SupportSecuritySendSecurityReceive;
          }
          if (other.SupportFormatNvm != false) {
            SupportFormatNvm = other.SupportFormatNvm;
          }
          if (other.SupportFirmwareActivateFirmwareDownload != false) {
            SupportFirmwareActivateFirmwareDownload = other.SupportFirmwareActivateFirmwareDownload;
          }
          if (other.SupportNamespaceMgmtAndAttachment != false) {
            SupportNamespaceMgmtAndAttachment = other.SupportNamespaceMgmtAndAttachment;
          }
          if (other.SupportDeviceSelfTest != false) {
            SupportDeviceSelfTest = other.SupportDeviceSelfTest;
          }
          if (other.SupportDirectiveSendAndDirectiveReceive != false) {
            SupportDirectiveSendAndDirectiveReceive = other.SupportDirectiveSendAndDirectiveReceive;
          }
          if (other.SupportNvmeMiSendAndNvmeMiReceive != false) {
            SupportNvmeMiSendAndNvmeMiReceive = other.SupportNvmeMiSendAndNvmeMiReceive;
          }
          if (other.SupportVirtualizationMgmt != false) {
            SupportVirtualizationMgmt = other.SupportVirtualizationMgmt;
          }
          if (other.SupportDoorbellBufferConfig != false) {
            SupportDoorbellBufferConfig = other.SupportDoorbellBufferConfig;
          }
          if (other.SupportGetLbaStatus != false) {
            SupportGetLbaStatus = other.SupportGetLbaStatus;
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
                SupportSecuritySendSecurityReceive = input.ReadBool();
                break;
              }
              case 16: {
                SupportFormatNvm = input.ReadBool();
                break;
              }
              case 24: {
                SupportFirmwareActivateFirmwareDownload = input.ReadBool();
                break;
              }
              case 32: {
                SupportNamespaceMgmtAndAttachment = input.ReadBool();
                break;
              }
              case 40: {
                SupportDeviceSelfTest = input.ReadBool();
                break;
              }
              case 48: {
                SupportDirectiveSendAndDirectiveReceive = input.ReadBool();
                break;
              }
              case 56: {
                SupportNvmeMiSendAndNvmeMiReceive = input.ReadBool();
                break;
              }
              case 64: {
                SupportVirtualizationMgmt = input.ReadBool();
                break;
              }
              case 72: {
                SupportDoorbellBufferConfig = input.ReadBool();
                break;
              }
              case 80: {
                SupportGetLbaStatus = input.ReadBool();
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
