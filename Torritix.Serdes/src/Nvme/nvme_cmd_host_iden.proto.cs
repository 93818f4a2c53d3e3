#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

#region Messages
public sealed partial class IdentifyControllerData : pb::IMessage<IdentifyControllerData> {

  #region Nested types
  public static partial class Types {
    public sealed partial class ReadRecoveryLevelsSupported : pb::IMessage<ReadRecoveryLevelsSupported>, pb::IBufferMessage {
      /// <summary>
      /// A plain read/write flag with no checks in the setter. InternalWriteTo writes it under tag
      /// 64, which is field 8 with the varint wire type (8 × 8 + 0), and only when it is true.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool Level7 {
        get { return level7_; }
        set {
          level7_ = value;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool Level8 {
        get { return level8_; }
        set {
          level8_ = value;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool Level9 {
        get { return level9_; }
        set {
          level9_ = value;
        }
      }

      /// <summary>
      /// Written under tag 88, which is field 11. Like every Level flag here, setting it to false
      /// removes it from the encoded bytes instead of writing an explicit false.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool Level10 {
        get { return level10_; }
        set {
          level10_ = value;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool Level11 {
        get { return level11_; }
        set {
          level11_ = value;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool Level12 {
        get { return level12_; }
        set {
          level12_ = value;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool Level13 {
        get { return level13_; }
        set {
          level13_ = value;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool Level14 {
        get { return level14_; }
        set {
          level14_ = value;
        }
      }

      /// <summary>
      /// The one flag whose field number, 16, needs a two-byte tag. Its tag 128 goes out as the
      /// bytes 128, 1, which is why its size term in CalculateSize is 2 + 1 rather than 1 + 1.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool Level15 {
        get { return level15_; }
        set {
          level15_ = value;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public override bool Equals(object other) {
        // The as cast turns null or an object of another type into null, so the typed overload
        // returns false for both instead of throwing.
        return Equals(other as ReadRecoveryLevelsSupported);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool Equals(ReadRecoveryLevelsSupported other) {
        // A null argument is never equal, so the field reads below never touch a null reference.
        if (ReferenceEquals(other, null)) {
          return false;
        }
        // Comparing an instance with itself skips every field comparison.
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Flags are compared in field order and the first mismatch returns false. A flag that is
        // added to the type must also be added to this chain, or two messages differing only in it
        // would compare equal.
        if (Level0 != other.Level0) return false;
        if (Level1 != other.Level1) return false;
        if (Level2 != other.Level2) return false;
        if (Level3 != other.Level3) return false;
        if (Level4 != other.Level4) return false;
        if (Level5 != other.Level5) return false;
        if (Level6 != other.Level6) return false;
        if (Level7 != other.Level7) return false;
        if (Level8 != other.Level8) return false;
        if (Level9 != other.Level9) return false;
        if (Level10 != other.Level10) return false;
        if (Level11 != other.Level11) return false;
        if (Level12 != other.Level12) return false;
        if (Level13 != other.Level13) return false;
        if (Level14 != other.Level14) return false;
        if (Level15 != other.Level15) return false;
        // The static object.Equals counts two null unknown-field sets as equal and otherwise
        // defers to UnknownFieldSet.Equals. Two messages with the same flags but different
        // preserved unknown data are therefore unequal.
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public override int GetHashCode() {
        // Starts at 1 and XORs in the hash of each true flag. False flags are skipped, matching
        // how they are left out of the encoding. A true bool hashes to 1. So with only Level0 true
        // the result is 1 ^ 1 = 0, and with Level0 and Level1 true it is 1 ^ 1 ^ 1 = 1. Without
        // unknown fields the value depends only on whether the count of true flags is odd or even.
        // Equal messages still always hash alike.
        int hash = 1;
        if (Level0 != false) hash ^= Level0.GetHashCode();
        if (Level1 != false) hash ^= Level1.GetHashCode();
        if (Level2 != false) hash ^= Level2.GetHashCode();
        if (Level3 != false) hash ^= Level3.GetHashCode();
        if (Level4 != false) hash ^= Level4.GetHashCode();
        if (Level5 != false) hash ^= Level5.GetHashCode();
        if (Level6 != false) hash ^= Level6.GetHashCode();
        if (Level7 != false) hash ^= Level7.GetHashCode();
        if (Level8 != false) hash ^= Level8.GetHashCode();
        if (Level9 != false) hash ^= Level9.GetHashCode();
        if (Level10 != false) hash ^= Level10.GetHashCode();
        if (Level11 != false) hash ^= Level11.GetHashCode();
        if (Level12 != false) hash ^= Level12.GetHashCode();
        if (Level13 != false) hash ^= Level13.GetHashCode();
        if (Level14 != false) hash ^= Level14.GetHashCode();
        if (Level15 != false) hash ^= Level15.GetHashCode();
        // Unknown fields contribute only when present, which matches Equals treating two null sets
        // as equal.
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public override string ToString() {
        // Renders the flags as JSON text for display. This is separate from the binary encoding
        // that WriteTo and InternalWriteTo produce.
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        // WriteRawMessage calls back into InternalWriteTo through IBufferMessage, so the actual
        // byte layout lives in that method.
        output.WriteRawMessage(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // Each true flag is written as a one-byte tag followed by a one-byte bool. The tag is
        // field number × 8 plus wire type 0, so Level0, field 1, uses 8. A false flag is omitted,
        // and a reader then sees the default false.
        if (Level0 != false) {
          output.WriteRawTag(8);
          output.WriteBool(Level0);
        }
        if (Level1 != false) {
          output.WriteRawTag(16);
          output.WriteBool(Level1);
        }
        if (Level2 != false) {
          output.WriteRawTag(24);
          output.WriteBool(Level2);
        }
        if (Level3 != false) {
          output.WriteRawTag(32);
          output.WriteBool(Level3);
        }
        if (Level4 != false) {
          output.WriteRawTag(40);
          output.WriteBool(Level4);
        }
        if (Level5 != false) {
          output.WriteRawTag(48);
          output.WriteBool(Level5);
        }
        if (Level6 != false) {
          output.WriteRawTag(56);
          output.WriteBool(Level6);
        }
        if (Level7 != false) {
          output.WriteRawTag(64);
          output.WriteBool(Level7);
        }
        if (Level8 != false) {
          output.WriteRawTag(72);
          output.WriteBool(Level8);
        }
        if (Level9 != false) {
          output.WriteRawTag(80);
          output.WriteBool(Level9);
        }
        if (Level10 != false) {
          output.WriteRawTag(88);
          output.WriteBool(Level10);
        }
        if (Level11 != false) {
          output.WriteRawTag(96);
          output.WriteBool(Level11);
        }
        if (Level12 != false) {
          output.WriteRawTag(104);
          output.WriteBool(Level12);
        }
        if (Level13 != false) {
          output.WriteRawTag(112);
          output.WriteBool(Level13);
        }
        if (Level14 != false) {
          output.WriteRawTag(120);
          output.WriteBool(Level14);
        }
        if (Level15 != false) {
          // Field 16 gives tag 16 × 8 = 128. As a varint that takes two bytes, 0x80 and then 0x01,
          // hence the two-argument WriteRawTag.
          output.WriteRawTag(128, 1);
          output.WriteBool(Level15);
        }
        // Unknown fields kept from earlier parsing are appended after all known fields.
        // Re-encoding therefore carries along data this type has no property for.
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public int CalculateSize() {
        // Must add bytes under exactly the conditions InternalWriteTo uses to write them. If a
        // flag is handled in one method and not the other, the predicted size disagrees with the
        // bytes actually produced.
        int size = 0;
        if (Level0 != false) {
          // One tag byte plus one bool byte. For example, if only Level0 and Level3 are true and
          // there are no unknown fields, the total is 2 + 2 = 4.
          size += 1 + 1;
        }
        if (Level1 != false) {
          size += 1 + 1;
        }
        if (Level2 != false) {
          size += 1 + 1;
        }
        if (Level3 != false) {
          size += 1 + 1;
        }
        if (Level4 != false) {
          size += 1 + 1;
        }
        if (Level5 != false) {
          size += 1 + 1;
        }
        if (Level6 != false) {
          size += 1 + 1;
        }
        if (Level7 != false) {
          size += 1 + 1;
        }
        if (Level8 != false) {
          size += 1 + 1;
        }
        if (Level9 != false) {
          size += 1 + 1;
        }
        if (Level10 != false) {
          size += 1 + 1;
        }
        if (Level11 != false) {
          size += 1 + 1;
        }
        if (Level12 != false) {
          size += 1 + 1;
        }
        if (Level13 != false) {
          size += 1 + 1;
        }
        if (Level14 != false) {
          size += 1 + 1;
        }
        if (Level15 != false) {
          // Two tag bytes for field 16 plus one value byte. With all sixteen flags true and no
          // unknown fields, the size is 15 × 2 + 3 = 33.
          size += 2 + 1;
        }
        if (_unknownFields != null) {
          // Unknown fields report their own encoded size, including their tags.
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public void MergeFrom(ReadRecoveryLevelsSupported other) {
        // Merging from null leaves this instance unchanged.
        if (other == null) {
          return;
        }
        // Only true values are copied, so a merge can set a flag but never clear one. This Level0
        // true merged with other's false stays true, and false merged with true becomes true. Each
        // flag ends as the logical OR of the two.
        if (other.Level0 != false) {
          Level0 = other.Level0;
        }
        if (other.Level1 != false) {
          Level1 = other.Level1;
        }
        if (other.Level2 != false) {
          Level2 = other.Level2;
        }
        if (other.Level3 != false) {
          Level3 = other.Level3;
        }
        if (other.Level4 != false) {
          Level4 = other.Level4;
        }
        if (other.Level5 != false) {
          Level5 = other.Level5;
        }
        if (other.Level6 != false) {
          Level6 = other.Level6;
        }
        if (other.Level7 != false) {
          Level7 = other.Level7;
        }
        if (other.Level8 != false) {
          Level8 = other.Level8;
        }
        if (other.Level9 != false) {
          Level9 = other.Level9;
        }
        if (other.Level10 != false) {
          Level10 = other.Level10;
        }
        if (other.Level11 != false) {
          Level11 = other.Level11;
        }
        if (other.Level12 != false) {
          Level12 = other.Level12;
        }
        if (other.Level13 != false) {
          Level13 = other.Level13;
        }
        if (other.Level14 != false) {
          Level14 = other.Level14;
        }
        if (other.Level15 != false) {
          Level15 = other.Level15;
        }
        // Assigned back because this field may start out null and the static call returns the set
        // to keep.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        // ReadRawMessage drives parsing through InternalMergeFrom. Values go into this existing
        // instance, so flags absent from the input keep whatever they held before.
        input.ReadRawMessage(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        // ReadTag returns 0 once the input is used up, which ends the loop.
        while ((tag = input.ReadTag()) != 0) {
          // A case matches field number and wire type together. Field 1 sent with wire type 2
          // arrives as tag 10, not 8, so it reaches default and is kept as unknown instead of
          // being read as a bool.
          switch(tag) {
            default:
              // An unrecognised tag is not dropped. MergeFieldFrom reads that field's payload into
              // the unknown set, which InternalWriteTo and CalculateSize later include.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 8: {
              // A field that appears more than once is overwritten, so the last value in the
              // stream wins. Unlike MergeFrom(other), an explicit false on the wire does clear the
              // flag here.
              Level0 = input.ReadBool();
              break;
            }
            case 16: {
              Level1 = input.ReadBool();
              break;
            }
            case 24: {
              Level2 = input.ReadBool();
              break;
            }
            case 32: {
              Level3 = input.ReadBool();
              break;
            }
            case 40: {
              Level4 = input.ReadBool();
              break;
            }
            case 48: {
              Level5 = input.ReadBool();
              break;
            }
            case 56: {
              Level6 = input.ReadBool();
              break;
            }
            case 64: {
              Level7 = input.ReadBool();
              break;
            }
            case 72: {
              Level8 = input.ReadBool();
              break;
            }
            case 80: {
              Level9 = input.ReadBool();
              break;
            }
            case 88: {
              Level10 = input.ReadBool();
              break;
            }
            case 96: {
              Level11 = input.ReadBool();
              break;
            }
            case 104: {
              Level12 = input.ReadBool();
              break;
            }
            case 112: {
              Level13 = input.ReadBool();
              break;
            }
            case 120: {
              Level14 = input.ReadBool();
              break;
            }
            // By this point ReadTag has already decoded the two bytes 128, 1 into the single value
            // 128, which is field 16 with wire type 0.
            case 128: {
              Level15 = input.ReadBool();
              break;
            }
          }
        }
      }

      /// <summary>
      /// The factory lambda gives the shared parser a new, empty instance to fill on each parse.
      /// </summary>
      private static readonly pb::MessageParser<ReadRecoveryLevelsSupported> _parser = new pb::MessageParser<ReadRecoveryLevelsSupported>(() => new ReadRecoveryLevelsSupported());
    }

    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed partial class OptionalAdminCommandSupport : pb::IMessage<OptionalAdminCommandSupport>, pb::IBufferMessage {
      /// <summary>
      /// Holds fields that arrived without a matching property. It stays null when there are none,
      /// and Equals, GetHashCode, CalculateSize and InternalWriteTo each handle that null.
      /// </summary>
      private pb::UnknownFieldSet _unknownFields;
      /// <summary>
      /// One static parser instance serves every parse of this type.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public static pb::MessageParser<OptionalAdminCommandSupport> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Found by position among the parent descriptor's nested types, so index 5 must keep
        // pointing at the entry for this message.
        get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[5]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        // The interface member forwards to the static descriptor, so both routes give the same
        // object.
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public OptionalAdminCommandSupport() {
      }

      /// <summary>
      /// Builds an independent copy: the ten flags are value types and are copied directly.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public OptionalAdminCommandSupport(OptionalAdminCommandSupport other) : this() {
        supportSecuritySendSecurityReceive_ = other.supportSecuritySendSecurityReceive_;
        supportFormatNvm_ = other.supportFormatNvm_;
        supportFirmwareActivateFirmwareDownload_ = other.supportFirmwareActivateFirmwareDownload_;
        supportNamespaceMgmtAndAttachment_ = other.supportNamespaceMgmtAndAttachment_;
        supportDeviceSelfTest_ = other.supportDeviceSelfTest_;
        supportDirectiveSendAndDirectiveReceive_ = other.supportDirectiveSendAndDirectiveReceive_;
        supportNvmeMiSendAndNvmeMiReceive_ = other.supportNvmeMiSendAndNvmeMiReceive_;
        supportVirtualizationMgmt_ = other.supportVirtualizationMgmt_;
        supportDoorbellBufferConfig_ = other.supportDoorbellBufferConfig_;
        supportGetLbaStatus_ = other.supportGetLbaStatus_;
        // The unknown-field set is cloned rather than shared, so merging into the copy later does
        // not change the source's preserved data.
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public OptionalAdminCommandSupport Clone() {
        // Delegates to the copy constructor, so the clone shares no mutable state with this
        // instance.
        return new OptionalAdminCommandSupport(this);
      }

      /// <summary>Field number for the "SupportSecuritySendSecurityReceive" field.</summary>
      public const int SupportSecuritySendSecurityReceiveFieldNumber = 1;
      /// <summary>
      /// Field 1, so it is written under tag 1 × 8 = 8 when true.
      /// </summary>
      private bool supportSecuritySendSecurityReceive_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool SupportSecuritySendSecurityReceive {
        get { return supportSecuritySendSecurityReceive_; }
        set {
          supportSecuritySendSecurityReceive_ = value;
        }
      }

      /// <summary>Field number for the "SupportFormatNvm" field.</summary>
      public const int SupportFormatNvmFieldNumber = 2;
      private bool supportFormatNvm_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool SupportFormatNvm {
        get { return supportFormatNvm_; }
        set {
          supportFormatNvm_ = value;
        }
      }

      /// <summary>Field number for the "SupportFirmwareActivateFirmwareDownload" field.</summary>
      public const int SupportFirmwareActivateFirmwareDownloadFieldNumber = 3;
      private bool supportFirmwareActivateFirmwareDownload_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool SupportFirmwareActivateFirmwareDownload {
        get { return supportFirmwareActivateFirmwareDownload_; }
        set {
          supportFirmwareActivateFirmwareDownload_ = value;
        }
      }

      /// <summary>Field number for the "SupportNamespaceMgmtAndAttachment" field.</summary>
      public const int SupportNamespaceMgmtAndAttachmentFieldNumber = 4;
      /// <summary>
      /// Field 4, written under tag 32. As with the other flags, false and never-set cannot be told
      /// apart once encoded.
      /// </summary>
      private bool supportNamespaceMgmtAndAttachment_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool SupportNamespaceMgmtAndAttachment {
        get { return supportNamespaceMgmtAndAttachment_; }
        set {
          supportNamespaceMgmtAndAttachment_ = value;
        }
      }

      /// <summary>Field number for the "SupportDeviceSelfTest" field.</summary>
      public const int SupportDeviceSelfTestFieldNumber = 5;
      private bool supportDeviceSelfTest_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool SupportDeviceSelfTest {
        get { return supportDeviceSelfTest_; }
        set {
          supportDeviceSelfTest_ = value;
        }
      }

      /// <summary>Field number for the "SupportDirectiveSendAndDirectiveReceive" field.</summary>
      public const int SupportDirectiveSendAndDirectiveReceiveFieldNumber = 6;
      private bool supportDirectiveSendAndDirectiveReceive_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool SupportDirectiveSendAndDirectiveReceive {
        get { return supportDirectiveSendAndDirectiveReceive_; }
        set {
          supportDirectiveSendAndDirectiveReceive_ = value;
        }
      }

      /// <summary>Field number for the "SupportNvmeMiSendAndNvmeMiReceive" field.</summary>
      public const int SupportNvmeMiSendAndNvmeMiReceiveFieldNumber = 7;
      private bool supportNvmeMiSendAndNvmeMiReceive_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool SupportNvmeMiSendAndNvmeMiReceive {
        get { return supportNvmeMiSendAndNvmeMiReceive_; }
        set {
          supportNvmeMiSendAndNvmeMiReceive_ = value;
        }
      }

      /// <summary>Field number for the "SupportVirtualizationMgmt" field.</summary>
      public const int SupportVirtualizationMgmtFieldNumber = 8;
      private bool supportVirtualizationMgmt_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool SupportVirtualizationMgmt {
        get { return supportVirtualizationMgmt_; }
        set {
          supportVirtualizationMgmt_ = value;
        }
      }

      /// <summary>Field number for the "SupportDoorbellBufferConfig" field.</summary>
      public const int SupportDoorbellBufferConfigFieldNumber = 9;
      private bool supportDoorbellBufferConfig_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool SupportDoorbellBufferConfig {
        get { return supportDoorbellBufferConfig_; }
        set {
          supportDoorbellBufferConfig_ = value;
        }
      }

      /// <summary>Field number for the "SupportGetLbaStatus" field.</summary>
      public const int SupportGetLbaStatusFieldNumber = 10;
      /// <summary>
      /// Field 10, the highest here, with tag 80. Since 80 is below 128, every tag in this message
      /// fits in one byte.
      /// </summary>
      private bool supportGetLbaStatus_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool SupportGetLbaStatus {
        get { return supportGetLbaStatus_; }
        set {
          supportGetLbaStatus_ = value;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public override bool Equals(object other) {
        // Same pattern as the typed overload below: null or a different type yields false.
        return Equals(other as OptionalAdminCommandSupport);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public bool Equals(OptionalAdminCommandSupport other) {
        // Null is never equal; the same reference is always equal.
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // The ten flags are compared in field order, and then the unknown-field sets, as in the
        // message above.
        if (SupportSecuritySendSecurityReceive != other.SupportSecuritySendSecurityReceive) return false;
        if (SupportFormatNvm != other.SupportFormatNvm) return false;
        if (SupportFirmwareActivateFirmwareDownload != other.SupportFirmwareActivateFirmwareDownload) return false;
        if (SupportNamespaceMgmtAndAttachment != other.SupportNamespaceMgmtAndAttachment) return false;
        if (SupportDeviceSelfTest != other.SupportDeviceSelfTest) return false;
        if (SupportDirectiveSendAndDirectiveReceive != other.SupportDirectiveSendAndDirectiveReceive) return false;
        if (SupportNvmeMiSendAndNvmeMiReceive != other.SupportNvmeMiSendAndNvmeMiReceive) return false;
        if (SupportVirtualizationMgmt != other.SupportVirtualizationMgmt) return false;
        if (SupportDoorbellBufferConfig != other.SupportDoorbellBufferConfig) return false;
        if (SupportGetLbaStatus != other.SupportGetLbaStatus) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public override int GetHashCode() {
        // Same XOR scheme as above. Only true flags and a non-null unknown set change the starting
        // value 1. For example, SupportFormatNvm true alone gives 1 ^ 1 = 0.
        int hash = 1;
        if (SupportSecuritySendSecurityReceive != false) hash ^= SupportSecuritySendSecurityReceive.GetHashCode();
        if (SupportFormatNvm != false) hash ^= SupportFormatNvm.GetHashCode();
        if (SupportFirmwareActivateFirmwareDownload != false) hash ^= SupportFirmwareActivateFirmwareDownload.GetHashCode();
        if (SupportNamespaceMgmtAndAttachment != false) hash ^= SupportNamespaceMgmtAndAttachment.GetHashCode();
        if (SupportDeviceSelfTest != false) hash ^= SupportDeviceSelfTest.GetHashCode();
        if (SupportDirectiveSendAndDirectiveReceive != false) hash ^= SupportDirectiveSendAndDirectiveReceive.GetHashCode();
        if (SupportNvmeMiSendAndNvmeMiReceive != false) hash ^= SupportNvmeMiSendAndNvmeMiReceive.GetHashCode();
        if (SupportVirtualizationMgmt != false) hash ^= SupportVirtualizationMgmt.GetHashCode();
        if (SupportDoorbellBufferConfig != false) hash ^= SupportDoorbellBufferConfig.GetHashCode();
        if (SupportGetLbaStatus != false) hash ^= SupportGetLbaStatus.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public override string ToString() {
        // Gives the JSON form that the DebuggerDisplay attribute shows in the debugger.
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        // Encoding is done by InternalWriteTo, which WriteRawMessage calls back.
        output.WriteRawMessage(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // True flags are written in field order as tag field × 8 with a one-byte bool, from 8 for
        // field 1 up to 80 for field 10. False flags produce no bytes.
        if (SupportSecuritySendSecurityReceive != false) {
          output.WriteRawTag(8);
          output.WriteBool(SupportSecuritySendSecurityReceive);
        }
        if (SupportFormatNvm != false) {
          output.WriteRawTag(16);
          output.WriteBool(SupportFormatNvm);
        }
        if (SupportFirmwareActivateFirmwareDownload != false) {
          output.WriteRawTag(24);
          output.WriteBool(SupportFirmwareActivateFirmwareDownload);
        }
        if (SupportNamespaceMgmtAndAttachment != false) {
          output.WriteRawTag(32);
          output.WriteBool(SupportNamespaceMgmtAndAttachment);
        }
        if (SupportDeviceSelfTest != false) {
          output.WriteRawTag(40);
          output.WriteBool(SupportDeviceSelfTest);
        }
        if (SupportDirectiveSendAndDirectiveReceive != false) {
          output.WriteRawTag(48);
          output.WriteBool(SupportDirectiveSendAndDirectiveReceive);
        }
        if (SupportNvmeMiSendAndNvmeMiReceive != false) {
          output.WriteRawTag(56);
          output.WriteBool(SupportNvmeMiSendAndNvmeMiReceive);
        }
        if (SupportVirtualizationMgmt != false) {
          output.WriteRawTag(64);
          output.WriteBool(SupportVirtualizationMgmt);
        }
        if (SupportDoorbellBufferConfig != false) {
          output.WriteRawTag(72);
          output.WriteBool(SupportDoorbellBufferConfig);
        }
        if (SupportGetLbaStatus != false) {
          output.WriteRawTag(80);
          output.WriteBool(SupportGetLbaStatus);
        }
        // Preserved unknown fields go last, after the ten known flags.
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public int CalculateSize() {
        // Mirrors InternalWriteTo condition by condition. Every true flag costs 2 bytes, so all
        // ten true with no unknown fields gives 20, and an all-false message with no unknown
        // fields gives 0.
        int size = 0;
        if (SupportSecuritySendSecurityReceive != false) {
          size += 1 + 1;
        }
        if (SupportFormatNvm != false) {
          size += 1 + 1;
        }
        if (SupportFirmwareActivateFirmwareDownload != false) {
          size += 1 + 1;
        }
        if (SupportNamespaceMgmtAndAttachment != false) {
          size += 1 + 1;
        }
        if (SupportDeviceSelfTest != false) {
          size += 1 + 1;
        }
        if (SupportDirectiveSendAndDirectiveReceive != false) {
          size += 1 + 1;
        }
        if (SupportNvmeMiSendAndNvmeMiReceive != false) {
          size += 1 + 1;
        }
        if (SupportVirtualizationMgmt != false) {
          size += 1 + 1;
        }
        if (SupportDoorbellBufferConfig != false) {
          size += 1 + 1;
        }
        if (SupportGetLbaStatus != false) {
          size += 1 + 1;
        }
        if (_unknownFields != null) {
          // Adds the exact encoded size of the preserved unknown fields so the total matches what
          // InternalWriteTo writes.
          size += _unknownFields.CalculateSize();
        }
        return size;
      }
    }

  }
  #endregion

}

#endregion

}

#endregion Designer generated code
