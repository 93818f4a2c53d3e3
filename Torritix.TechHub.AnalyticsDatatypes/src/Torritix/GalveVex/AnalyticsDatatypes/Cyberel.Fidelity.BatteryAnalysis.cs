/*
 * Holds the protobuf message BatteryDwellAnalysis, made of two optional floats and an optional
 * nested NumericalStatistics message. Each optional field counts as present when its backing field
 * is non-null. Serialization runs through the IBufferMessage members: WriteTo and
 * MergeFrom(CodedInputStream) hand off to InternalWriteTo and InternalMergeFrom. CalculateSize
 * must count the same fields in the same way as InternalWriteTo. Tags the parser does not
 * recognize are kept in _unknownFields, so they survive a round trip and also take part in
 * equality, hashing and merging.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {
#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class BatteryDwellAnalysis : pb::IMessage<BatteryDwellAnalysis>, pb::IBufferMessage {
  /// <summary>
  /// A single shared parser whose factory makes an empty message for each parse.
  /// </summary>
  private static readonly pb::MessageParser<BatteryDwellAnalysis> _parser = new pb::MessageParser<BatteryDwellAnalysis>(() => new BatteryDwellAnalysis());
  /// <summary>
  /// Stays null until an unrecognized tag is read or merged in, so every use checks for null first.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<BatteryDwellAnalysis> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 1 selects the second message type declared in the file's reflection descriptor; it
    // must match the declaration order in the schema.
    get { return global::Torritix.TechHub.AnalyticsDatatypes.BatteryAnalysisReflection.Descriptor.MessageTypes[1]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public BatteryDwellAnalysis() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public BatteryDwellAnalysis(BatteryDwellAnalysis other) : this() {
    dwellTimeInMinutes_ = other.dwellTimeInMinutes_;
    dwellRSOCLevelAverage_ = other.dwellRSOCLevelAverage_;
    // The nested message is cloned so the copy and the original never share a mutable
    // NumericalStatistics instance, while the nullable floats are value types and are copied
    // directly.
    dwellTemperaturInKelvin_ = other.dwellTemperaturInKelvin_ != null ? other.dwellTemperaturInKelvin_.Clone() : null;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public BatteryDwellAnalysis Clone() {
    return new BatteryDwellAnalysis(this);
  }

  /// <summary>Field number for the "dwellTimeInMinutes" field.</summary>
  public const int DwellTimeInMinutesFieldNumber = 1;
  /// <summary>
  /// The float is encoded as a wrapper message, not a bare float, so null can be told apart from 0;
  /// tag 10 is field 1 with wire type 2 (length-delimited), computed as (1 &lt;&lt; 3) | 2.
  /// </summary>
  private static readonly pb::FieldCodec<float?> _single_dwellTimeInMinutes_codec = pb::FieldCodec.ForStructWrapper<float>(10);
  private float? dwellTimeInMinutes_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public float? DwellTimeInMinutes {
    get { return dwellTimeInMinutes_; }
    set {
      dwellTimeInMinutes_ = value;
    }
  }

  /// <summary>Field number for the "dwellRSOCLevelAverage" field.</summary>
  public const int DwellRSOCLevelAverageFieldNumber = 2;
  /// <summary>
  /// Tag 18 is field 2 with wire type 2, computed as (2 &lt;&lt; 3) | 2.
  /// </summary>
  private static readonly pb::FieldCodec<float?> _single_dwellRSOCLevelAverage_codec = pb::FieldCodec.ForStructWrapper<float>(18);
  private float? dwellRSOCLevelAverage_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public float? DwellRSOCLevelAverage {
    get { return dwellRSOCLevelAverage_; }
    set {
      dwellRSOCLevelAverage_ = value;
    }
  }

  /// <summary>Field number for the "dwellTemperaturInKelvin" field.</summary>
  public const int DwellTemperaturInKelvinFieldNumber = 3;
  private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics dwellTemperaturInKelvin_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics DwellTemperaturInKelvin {
    get { return dwellTemperaturInKelvin_; }
    set {
      dwellTemperaturInKelvin_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as BatteryDwellAnalysis);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(BatteryDwellAnalysis other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Bitwise comparison treats two NaNs with identical bits as equal and 0.0 and -0.0 as
    // different, unlike the == operator.
    if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(DwellTimeInMinutes, other.DwellTimeInMinutes)) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(DwellRSOCLevelAverage, other.DwellRSOCLevelAverage)) return false;
    // object.Equals returns true when both are null and otherwise defers to the nested message's
    // own Equals.
    if (!object.Equals(DwellTemperaturInKelvin, other.DwellTemperaturInKelvin)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Absent fields add nothing to the hash, so a message with every field null hashes to 1.
    int hash = 1;
    if (dwellTimeInMinutes_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(DwellTimeInMinutes);
    if (dwellRSOCLevelAverage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(DwellRSOCLevelAverage);
    if (dwellTemperaturInKelvin_ != null) hash ^= DwellTemperaturInKelvin.GetHashCode();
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
    // WriteRawMessage calls back into InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in field-number order, and only when present, so an unset field takes no
    // bytes.
    if (dwellTimeInMinutes_ != null) {
      _single_dwellTimeInMinutes_codec.WriteTagAndValue(ref output, DwellTimeInMinutes);
    }
    if (dwellRSOCLevelAverage_ != null) {
      _single_dwellRSOCLevelAverage_codec.WriteTagAndValue(ref output, DwellRSOCLevelAverage);
    }
    if (dwellTemperaturInKelvin_ != null) {
      // Tag 26 is field 3, wire type 2, written before the length-prefixed nested message.
      output.WriteRawTag(26);
      output.WriteMessage(DwellTemperaturInKelvin);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (dwellTimeInMinutes_ != null) {
      size += _single_dwellTimeInMinutes_codec.CalculateSizeWithTag(DwellTimeInMinutes);
    }
    if (dwellRSOCLevelAverage_ != null) {
      size += _single_dwellRSOCLevelAverage_codec.CalculateSizeWithTag(DwellRSOCLevelAverage);
    }
    if (dwellTemperaturInKelvin_ != null) {
      // The 1 counts the single-byte tag 26, and ComputeMessageSize adds the length prefix plus
      // the nested message's size.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(DwellTemperaturInKelvin);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(BatteryDwellAnalysis other) {
    if (other == null) {
      return;
    }
    if (other.dwellTimeInMinutes_ != null) {
      // A present value replaces the current one unless it is 0 and the target already has a
      // value; for example, a target of 5 merged with 0 stays 5, while a null target merged with 0
      // becomes 0.
      if (dwellTimeInMinutes_ == null || other.DwellTimeInMinutes != 0F) {
        DwellTimeInMinutes = other.DwellTimeInMinutes;
      }
    }
    if (other.dwellRSOCLevelAverage_ != null) {
      if (dwellRSOCLevelAverage_ == null || other.DwellRSOCLevelAverage != 0F) {
        DwellRSOCLevelAverage = other.DwellRSOCLevelAverage;
      }
    }
    // The nested message is merged field by field instead of being replaced, and is created empty
    // first when the target has none.
    if (other.dwellTemperaturInKelvin_ != null) {
      if (dwellTemperaturInKelvin_ == null) {
        DwellTemperaturInKelvin = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
      }
      DwellTemperaturInKelvin.MergeFrom(other.DwellTemperaturInKelvin);
    }
    // Unknown fields from both messages are combined, so neither side's unrecognized data is lost.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage calls InternalMergeFrom below, which reads into this instance instead of
    // creating a new one.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or of the current length-limited message, which
    // ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Any unrecognized tag, including a known field number with an unexpected wire type, is
          // stored rather than rejected.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          float? value = _single_dwellTimeInMinutes_codec.Read(ref input);
          // The same zero rule as in MergeFrom applies, so a later 0 in the stream does not
          // overwrite a value already read.
          if (dwellTimeInMinutes_ == null || value != 0F) {
            DwellTimeInMinutes = value;
          }
          break;
        }
        case 18: {
          float? value = _single_dwellRSOCLevelAverage_codec.Read(ref input);
          if (dwellRSOCLevelAverage_ == null || value != 0F) {
            DwellRSOCLevelAverage = value;
          }
          break;
        }
        // A repeated field 3 in the stream merges into the existing nested message rather than
        // replacing it.
        case 26: {
          if (dwellTemperaturInKelvin_ == null) {
            DwellTemperaturInKelvin = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(DwellTemperaturInKelvin);
          break;
        }
      }
    }
  }
}
#endregion Messages
}

#endregion Designer generated code
