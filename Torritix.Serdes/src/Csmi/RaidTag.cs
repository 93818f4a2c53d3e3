/*
 * A Protocol Buffers message with two string fields and three 32-bit integer fields, plus copying,
 * equality, hashing, sizing, writing and parsing. Parsing reads each tag and sends known tags to
 * the property setters; any other tag goes into the unknown-field set, so it is not lost. Writing
 * emits the non-default fields in field-number order, then any unknown fields, and CalculateSize
 * makes the same choices so the computed size matches the bytes written. Empty strings and zero
 * integers are never written, and merging never copies them, so a field set to its default cannot
 * be told apart from one never set.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Torritix.Serdes.Csmi {

  #region Messages

  /// <summary>
  /// Message that represents the VD identifier on Raid.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class RaidTag : pb::IMessage<RaidTag>, pb::IBufferMessage {
    /// <summary>
    /// Shared by all callers; its factory creates a fresh empty RaidTag for each parse.
    /// </summary>
    private static readonly pb::MessageParser<RaidTag> _parser = new pb::MessageParser<RaidTag>(() => new RaidTag());
    /// <summary>
    /// Stays null until an unrecognized tag is parsed or merged in, which is why every use checks
    /// for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<RaidTag> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up the fifth message type in the CsmiReflection file descriptor, so this index must
      // match the order of messages in that descriptor.
      get { return global::Torritix.Serdes.Csmi.CsmiReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RaidTag() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RaidTag(RaidTag other) : this() {
      // Strings are immutable, so sharing their references is harmless. The unknown-field set is
      // cloned so the copy does not share it with the source.
      volumeDevicePath_ = other.volumeDevicePath_;
      volumeDeviceInstanceId_ = other.volumeDeviceInstanceId_;
      pathId_ = other.pathId_;
      targetId_ = other.targetId_;
      lun_ = other.lun_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RaidTag Clone() {
      return new RaidTag(this);
    }

    /// <summary>Field number for the "VolumeDevicePath" field.</summary>
    public const int VolumeDevicePathFieldNumber = 1;
    /// <summary>
    /// Starts as "" and the setter rejects null, so the Length checks elsewhere never see null.
    /// </summary>
    private string volumeDevicePath_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string VolumeDevicePath {
      get { return volumeDevicePath_; }
      set {
        // Throws ArgumentNullException on null instead of storing it.
        volumeDevicePath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "VolumeDeviceInstanceId" field.</summary>
    public const int VolumeDeviceInstanceIdFieldNumber = 2;
    private string volumeDeviceInstanceId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string VolumeDeviceInstanceId {
      get { return volumeDeviceInstanceId_; }
      set {
        volumeDeviceInstanceId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "PathId" field.</summary>
    public const int PathIdFieldNumber = 3;
    /// <summary>
    /// Zero is the default and is treated as unset when writing, sizing and merging.
    /// </summary>
    private int pathId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int PathId {
      get { return pathId_; }
      set {
        pathId_ = value;
      }
    }

    /// <summary>Field number for the "TargetId" field.</summary>
    public const int TargetIdFieldNumber = 4;
    private int targetId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int TargetId {
      get { return targetId_; }
      set {
        targetId_ = value;
      }
    }

    /// <summary>Field number for the "Lun" field.</summary>
    public const int LunFieldNumber = 5;
    private int lun_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Lun {
      get { return lun_; }
      set {
        lun_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as RaidTag);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(RaidTag other) {
      // A null argument is never equal, which also covers a failed cast in Equals(object).
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String != compares by value, not by reference.
      if (VolumeDevicePath != other.VolumeDevicePath) return false;
      if (VolumeDeviceInstanceId != other.VolumeDeviceInstanceId) return false;
      if (PathId != other.PathId) return false;
      if (TargetId != other.TargetId) return false;
      if (Lun != other.Lun) return false;
      // Static object.Equals treats two null unknown-field sets as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Skipping default fields makes an unset field and one set to "" or 0 hash the same, which
      // agrees with Equals. For example, PathId 0 leaves hash at 1.
      if (VolumeDevicePath.Length != 0) hash ^= VolumeDevicePath.GetHashCode();
      if (VolumeDeviceInstanceId.Length != 0) hash ^= VolumeDeviceInstanceId.GetHashCode();
      if (PathId != 0) hash ^= PathId.GetHashCode();
      if (TargetId != 0) hash ^= TargetId.GetHashCode();
      if (Lun != 0) hash ^= Lun.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Gives the JSON form of the message for debugging, which the DebuggerDisplay attribute on
      // the class also uses.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage hands off to InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (VolumeDevicePath.Length != 0) {
        // Tag 10 is (1 << 3) | 2, meaning field 1 with the length-delimited wire type.
        output.WriteRawTag(10);
        output.WriteString(VolumeDevicePath);
      }
      if (VolumeDeviceInstanceId.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(VolumeDeviceInstanceId);
      }
      if (PathId != 0) {
        // Tag 24 is (3 << 3) | 0, meaning field 3 as a varint. A negative int32 is sign-extended
        // to a 10-byte varint.
        output.WriteRawTag(24);
        output.WriteInt32(PathId);
      }
      if (TargetId != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(TargetId);
      }
      if (Lun != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(Lun);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (VolumeDevicePath.Length != 0) {
        // One byte covers the tag because every field number here is below 16. ComputeStringSize
        // includes the length prefix, so "ab" adds 1 + (1 + 2) = 4.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(VolumeDevicePath);
      }
      if (VolumeDeviceInstanceId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(VolumeDeviceInstanceId);
      }
      if (PathId != 0) {
        // Must use the same zero test as InternalWriteTo, or the precomputed size and the written
        // bytes will differ.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PathId);
      }
      if (TargetId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(TargetId);
      }
      if (Lun != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Lun);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(RaidTag other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so a merge can never reset a field back to "" or 0.
      if (other.VolumeDevicePath.Length != 0) {
        VolumeDevicePath = other.VolumeDevicePath;
      }
      if (other.VolumeDeviceInstanceId.Length != 0) {
        VolumeDeviceInstanceId = other.VolumeDeviceInstanceId;
      }
      if (other.PathId != 0) {
        PathId = other.PathId;
      }
      if (other.TargetId != 0) {
        TargetId = other.TargetId;
      }
      if (other.Lun != 0) {
        Lun = other.Lun;
      }
      // Combines both unknown-field sets. The result stays null if both are null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage hands off to InternalMergeFrom below.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Catches any tag not listed, including a known field number sent with an unexpected
            // wire type, such as 26 for field 3. These are stored rather than dropped, so they are
            // written out again later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If a field appears more than once, each read overwrites the previous one, so the
            // last value wins.
            VolumeDevicePath = input.ReadString();
            break;
          }
          case 18: {
            VolumeDeviceInstanceId = input.ReadString();
            break;
          }
          case 24: {
            PathId = input.ReadInt32();
            break;
          }
          case 32: {
            TargetId = input.ReadInt32();
            break;
          }
          case 40: {
            // Tag 40 is (5 << 3) | 0, meaning field 5 as a varint.
            Lun = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  #endregion

}
