/*
 * Defines Prelude, a protobuf message with two string fields, DevicePath as field 1 and
 * DataSourceIdentifier as field 2, plus the copy, equality, hashing, sizing, writing and merging
 * members the Google.Protobuf runtime calls. Both fields default to the empty string, reject null
 * on assignment and are left off the wire when empty, so an empty value and an absent one read
 * back the same. Parsing goes through the static Parser, which creates a fresh instance and fills
 * it via InternalMergeFrom. Writing goes through InternalWriteTo, and fields with unrecognized
 * tags are kept in _unknownFields and written back out.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
namespace Torritix.Serdes {

#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class Prelude : pb::IMessage<Prelude>, pb::IBufferMessage {
  /// <summary>
  /// Stays null until an unrecognized tag is read or merged in. Its contents take part in Equals,
  /// GetHashCode, size calculation and output.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<Prelude> Parser { get { return _parser; } }
/// <summary>
/// The factory builds a new, empty Prelude for each parse, so parsed messages never share state.
/// </summary>
private static readonly pb::MessageParser<Prelude> _parser = new pb::MessageParser<Prelude>(() => new Prelude());

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Uses the first message type of the descriptor held by PreludeReflection, which ties this
    // class to that position in its schema.
    get { return global::Torritix.Serdes.PreludeReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public Prelude() {
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public Prelude(Prelude other) : this() {
    // Strings are assigned by reference, which is enough because .NET strings are immutable.
    devicePath_ = other.devicePath_;
    dataSourceIdentifier_ = other.dataSourceIdentifier_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public Prelude Clone() {
    return new Prelude(this);
  }

  /// <summary>Field number for the "DevicePath" field.</summary>
  public const int DevicePathFieldNumber = 1;
  private string devicePath_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DevicePath {
    get { return devicePath_; }
    set {
      // CheckNotNull throws ArgumentNullException for null. This keeps the field non-null, which
      // GetHashCode, CalculateSize and InternalWriteTo rely on when they read Length.
      devicePath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "DataSourceIdentifier" field.</summary>
  public const int DataSourceIdentifierFieldNumber = 2;
  private string dataSourceIdentifier_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string DataSourceIdentifier {
    get { return dataSourceIdentifier_; }
    set {
      dataSourceIdentifier_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as Prelude);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(Prelude other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The != comparison on strings is ordinal, so values that differ only in case are unequal; two
    // messages also need matching unknown fields to be equal.
    if (DevicePath != other.DevicePath) return false;
    if (DataSourceIdentifier != other.DataSourceIdentifier) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Empty fields are skipped, which agrees with Equals, so equal messages give equal hashes.
    // With both fields empty and no unknown fields, the result is 1.
    if (DevicePath.Length != 0) hash ^= DevicePath.GetHashCode();
    if (DataSourceIdentifier.Length != 0) hash ^= DataSourceIdentifier.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage reaches InternalWriteTo through IBufferMessage, so CalculateSize must count
    // exactly the bytes that method writes.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (DevicePath.Length != 0) {
      // Tag 10 is field 1 with wire type 2 (length-delimited): 1 << 3 | 2 = 10. Likewise, 18 for
      // field 2 is 2 << 3 | 2.
      output.WriteRawTag(10);
      output.WriteString(DevicePath);
    }
    if (DataSourceIdentifier.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(DataSourceIdentifier);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (DevicePath.Length != 0) {
      // Each tag takes one byte, and ComputeStringSize adds the length prefix and the UTF-8 bytes;
      // for "abc" that gives 1 + 1 + 3 = 5 bytes.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DevicePath);
    }
    if (DataSourceIdentifier.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DataSourceIdentifier);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(Prelude other) {
    if (other == null) {
      return;
    }
    // Only non-empty values overwrite, so merging in a message whose DevicePath is empty keeps the
    // current DevicePath.
    if (other.DevicePath.Length != 0) {
      DevicePath = other.DevicePath;
    }
    if (other.DataSourceIdentifier.Length != 0) {
      DataSourceIdentifier = other.DataSourceIdentifier;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop. If a field appears more than
    // once, the last value read wins, because each case simply assigns.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Any tag other than 10 or 18 is stored rather than rejected, so it survives a round
          // trip. This includes field 1 or 2 sent with a different wire type.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          DevicePath = input.ReadString();
          break;
        }
        case 18: {
          DataSourceIdentifier = input.ReadString();
          break;
        }
      }
    }
  }
}

#endregion

}

#endregion Designer generated code
