/*
 * Holds one graphics analysis result as a protobuf message with fifteen optional fields: ten
 * nested NumericalStatistics messages and five nullable floats carried as float wrapper messages.
 * Parsing enters through Parser or MergeFrom(CodedInputStream), both of which reach
 * InternalMergeFrom. Serialization enters through WriteTo, which reaches InternalWriteTo, and
 * CalculateSize predicts the byte count of that same output. The read switch, the write path and
 * the size sum share one tag numbering, and each field's null state decides whether it is read,
 * written, sized, hashed or compared. Tags the message does not recognise are kept in
 * _unknownFields, so a parse-and-write round trip keeps them, and a static metadata object
 * declares to the SDK what input the type is built from.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {
#region Messages
/// <summary>
/// Every field is optional and null means absent, so callers must null-check the nested statistics
/// before reading them. IBufferMessage is the interface the protobuf library's span-based reader
/// and writer use to call InternalMergeFrom and InternalWriteTo.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class NvidiaGraphicsAnalysis : pb::IMessage<NvidiaGraphicsAnalysis>
    , pb::IBufferMessage
    , global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.AnalysisDatatypeMetadata>
{
  /// <summary>Field number for the "GpuUtilization" field.</summary>
  public const int GpuUtilizationFieldNumber = 1;
  /// <summary>
  /// Stays null until it is assigned or read from input; InternalWriteTo, CalculateSize and
  /// GetHashCode all skip it while it is null.
  /// </summary>
  private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics gpuUtilization_;

  /// <summary>Field number for the "GpuUtilization_0_InPct" field.</summary>
  public const int GpuUtilization0InPctFieldNumber = 2;
  /// <summary>
  /// Tag 18 is field 2 shifted left three bits, combined with wire type 2 for length-delimited
  /// data: (2 &lt;&lt; 3) | 2 = 18. It must match case 18 in InternalMergeFrom.
  /// </summary>
  private static readonly pb::FieldCodec<float?> _single_gpuUtilization0InPct_codec = pb::FieldCodec.ForStructWrapper<float>(18);
  /// <summary>
  /// Nullable so that an absent value (null) stays distinct from a present 0; the wrapper encoding
  /// is what lets a present 0 travel on the wire at all.
  /// </summary>
  private float? gpuUtilization0InPct_;

  /// <summary>Field number for the "GpuFrequencyInKhz" field.</summary>
  public const int GpuFrequencyInKhzFieldNumber = 3;
  /// <summary>
  /// Written under tag 26 = (3 &lt;&lt; 3) | 2.
  /// </summary>
  private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics gpuFrequencyInKhz_;

  /// <summary>Field number for the "MemoryUtilization" field.</summary>
  public const int MemoryUtilizationFieldNumber = 4;
  /// <summary>
  /// Written under tag 34 = (4 &lt;&lt; 3) | 2.
  /// </summary>
  private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics memoryUtilization_;

  /// <summary>Field number for the "MemoryUtilization_0_InPct" field.</summary>
  public const int MemoryUtilization0InPctFieldNumber = 5;
  /// <summary>
  /// Tag 42 = (5 &lt;&lt; 3) | 2; it must match case 42 in InternalMergeFrom.
  /// </summary>
  private static readonly pb::FieldCodec<float?> _single_memoryUtilization0InPct_codec = pb::FieldCodec.ForStructWrapper<float>(42);
  /// <summary>
  /// Same absent-versus-zero distinction as gpuUtilization0InPct_.
  /// </summary>
  private float? memoryUtilization0InPct_;

  /// <summary>Field number for the "AvailableMemoryInMb" field.</summary>
  public const int AvailableMemoryInMbFieldNumber = 6;
  /// <summary>
  /// Written under tag 50 = (6 &lt;&lt; 3) | 2.
  /// </summary>
  private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics availableMemoryInMb_;

  /// <summary>Field number for the "TotalMemoryInMb" field.</summary>
  public const int TotalMemoryInMbFieldNumber = 7;
  /// <summary>
  /// Written under tag 58 = (7 &lt;&lt; 3) | 2.
  /// </summary>
  private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics totalMemoryInMb_;

  /// <summary>Field number for the "MemoryFrequencyInKhz" field.</summary>
  public const int MemoryFrequencyInKhzFieldNumber = 8;
  /// <summary>
  /// Written under tag 66 = (8 &lt;&lt; 3) | 2.
  /// </summary>
  private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics memoryFrequencyInKhz_;

  /// <summary>Field number for the "EngineUtilization" field.</summary>
  public const int EngineUtilizationFieldNumber = 9;
  /// <summary>
  /// Written under tag 74 = (9 &lt;&lt; 3) | 2.
  /// </summary>
  private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics engineUtilization_;

  /// <summary>Field number for the "EngineUtilization_0_InPct" field.</summary>
  public const int EngineUtilization0InPctFieldNumber = 10;
  /// <summary>
  /// Tag 82 = (10 &lt;&lt; 3) | 2.
  /// </summary>
  private static readonly pb::FieldCodec<float?> _single_engineUtilization0InPct_codec = pb::FieldCodec.ForStructWrapper<float>(82);
  private float? engineUtilization0InPct_;

  /// <summary>Field number for the "BusUtilization" field.</summary>
  public const int BusUtilizationFieldNumber = 11;
  /// <summary>
  /// Written under tag 90 = (11 &lt;&lt; 3) | 2.
  /// </summary>
  private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics busUtilization_;

  /// <summary>Field number for the "BusUtilization_0_InPct" field.</summary>
  public const int BusUtilization0InPctFieldNumber = 12;
  /// <summary>
  /// Tag 98 = (12 &lt;&lt; 3) | 2.
  /// </summary>
  private static readonly pb::FieldCodec<float?> _single_busUtilization0InPct_codec = pb::FieldCodec.ForStructWrapper<float>(98);
  private float? busUtilization0InPct_;

  /// <summary>Field number for the "TemperatureInCelsius" field.</summary>
  public const int TemperatureInCelsiusFieldNumber = 13;
  /// <summary>
  /// Written under tag 106 = (13 &lt;&lt; 3) | 2.
  /// </summary>
  private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics temperatureInCelsius_;

  /// <summary>Field number for the "FanSpeedInRpm" field.</summary>
  public const int FanSpeedInRpmFieldNumber = 14;
  /// <summary>
  /// Written under tag 114 = (14 &lt;&lt; 3) | 2.
  /// </summary>
  private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics fanSpeedInRpm_;

  /// <summary>Field number for the "FanSpeed_0_InPct" field.</summary>
  public const int FanSpeed0InPctFieldNumber = 15;
  /// <summary>
  /// Tag 122 = (15 &lt;&lt; 3) | 2, the highest tag here and still below 128, so it fits in one
  /// varint byte.
  /// </summary>
  private static readonly pb::FieldCodec<float?> _single_fanSpeed0InPct_codec = pb::FieldCodec.ForStructWrapper<float>(122);
  private float? fanSpeed0InPct_;

  /// <summary>
  /// Collects every tag that InternalMergeFrom has no case for. It stays null until the first such
  /// tag arrives, is written after the known fields, and counts in size, equality and hashing.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>
  /// The factory lambda gives each parse a fresh, empty instance, so parsed messages never share
  /// field objects.
  /// </summary>
  private static readonly pb::MessageParser<NvidiaGraphicsAnalysis> _parser = new pb::MessageParser<NvidiaGraphicsAnalysis>(() => new NvidiaGraphicsAnalysis());
  /// <summary>
  /// Gets the parser.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<NvidiaGraphicsAnalysis> Parser { get { return _parser; } }

  /// <summary>
  /// Gets the descriptor for this message.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 0 selects the first message type in this file's reflection descriptor.
    get { return global::Torritix.TechHub.AnalyticsDatatypes.NvidiaGraphicsAnalysisReflection.Descriptor.MessageTypes[0]; }
  }

  /// <summary>
  /// Explicit IMessage member that forwards to the static descriptor, so instance and type-level
  /// lookups return the same object.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Constructor
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public NvidiaGraphicsAnalysis() {
  }

  /// <summary>
  /// Constructor
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public NvidiaGraphicsAnalysis(NvidiaGraphicsAnalysis other) : this() {
    // Nested statistics are cloned rather than shared, so changing the copy cannot alter the
    // source; a null source field stays null.
    gpuUtilization_ = other.gpuUtilization_ != null ? other.gpuUtilization_.Clone() : null;
    // float? is a value type, so plain assignment already gives an independent copy.
    gpuUtilization0InPct_ = other.gpuUtilization0InPct_;
    gpuFrequencyInKhz_ = other.gpuFrequencyInKhz_ != null ? other.gpuFrequencyInKhz_.Clone() : null;
    memoryUtilization_ = other.memoryUtilization_ != null ? other.memoryUtilization_.Clone() : null;
    memoryUtilization0InPct_ = other.memoryUtilization0InPct_;
    availableMemoryInMb_ = other.availableMemoryInMb_ != null ? other.availableMemoryInMb_.Clone() : null;
    totalMemoryInMb_ = other.totalMemoryInMb_ != null ? other.totalMemoryInMb_.Clone() : null;
    memoryFrequencyInKhz_ = other.memoryFrequencyInKhz_ != null ? other.memoryFrequencyInKhz_.Clone() : null;
    engineUtilization_ = other.engineUtilization_ != null ? other.engineUtilization_.Clone() : null;
    engineUtilization0InPct_ = other.engineUtilization0InPct_;
    busUtilization_ = other.busUtilization_ != null ? other.busUtilization_.Clone() : null;
    busUtilization0InPct_ = other.busUtilization0InPct_;
    temperatureInCelsius_ = other.temperatureInCelsius_ != null ? other.temperatureInCelsius_.Clone() : null;
    fanSpeedInRpm_ = other.fanSpeedInRpm_ != null ? other.fanSpeedInRpm_.Clone() : null;
    fanSpeed0InPct_ = other.fanSpeed0InPct_;
    // Unknown fields are cloned as well, so the copy serializes to the same bytes as the source.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  /// <summary>
  /// Clones this instance.
  /// </summary>
  /// <returns>Returns a deep copy of this instance.</returns>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public NvidiaGraphicsAnalysis Clone() {
    // Deep copy through the copy constructor; mutating the result's nested statistics leaves this
    // instance untouched.
    return new NvidiaGraphicsAnalysis(this);
  }

  /// <summary>
  /// The setter stores the reference as given, with no copy and no null check. A caller that keeps
  /// the reference and mutates it changes this message, and assigning null removes the field from
  /// the output.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics GpuUtilization {
    get { return gpuUtilization_; }
    set {
      gpuUtilization_ = value;
    }
  }

  /// <summary>
  /// Setting null marks the value absent. Setting 0 keeps it present, because InternalWriteTo only
  /// skips this field when it is null.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public float? GpuUtilization0InPct {
    get { return gpuUtilization0InPct_; }
    set {
      gpuUtilization0InPct_ = value;
    }
  }

  /// <summary>
  /// Same reference semantics as GpuUtilization: stored as given, and null means not serialized.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics GpuFrequencyInKhz {
    get { return gpuFrequencyInKhz_; }
    set {
      gpuFrequencyInKhz_ = value;
    }
  }

  /// <summary>
  /// Stored by reference; MergeFrom and parsing mutate whatever instance is held here.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics MemoryUtilization {
    get { return memoryUtilization_; }
    set {
      memoryUtilization_ = value;
    }
  }

  /// <summary>
  /// Null means absent; any float, including 0 or NaN, counts as present.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public float? MemoryUtilization0InPct {
    get { return memoryUtilization0InPct_; }
    set {
      memoryUtilization0InPct_ = value;
    }
  }

  /// <summary>
  /// Stored by reference, with null meaning absent.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics AvailableMemoryInMb {
    get { return availableMemoryInMb_; }
    set {
      availableMemoryInMb_ = value;
    }
  }

  /// <summary>
  /// Stored by reference, with null meaning absent.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics TotalMemoryInMb {
    get { return totalMemoryInMb_; }
    set {
      totalMemoryInMb_ = value;
    }
  }

  /// <summary>
  /// Stored by reference, with null meaning absent.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics MemoryFrequencyInKhz {
    get { return memoryFrequencyInKhz_; }
    set {
      memoryFrequencyInKhz_ = value;
    }
  }

  /// <summary>
  /// Stored by reference, with null meaning absent.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics EngineUtilization {
    get { return engineUtilization_; }
    set {
      engineUtilization_ = value;
    }
  }

  /// <summary>
  /// Null means absent; a present 0 still serializes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public float? EngineUtilization0InPct {
    get { return engineUtilization0InPct_; }
    set {
      engineUtilization0InPct_ = value;
    }
  }

  /// <summary>
  /// Stored by reference, with null meaning absent.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics BusUtilization {
    get { return busUtilization_; }
    set {
      busUtilization_ = value;
    }
  }

  /// <summary>
  /// Null means absent; a present 0 still serializes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public float? BusUtilization0InPct {
    get { return busUtilization0InPct_; }
    set {
      busUtilization0InPct_ = value;
    }
  }

  /// <summary>
  /// Stored by reference, with null meaning absent.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics TemperatureInCelsius {
    get { return temperatureInCelsius_; }
    set {
      temperatureInCelsius_ = value;
    }
  }

  /// <summary>
  /// Stored by reference, with null meaning absent.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics FanSpeedInRpm {
    get { return fanSpeedInRpm_; }
    set {
      fanSpeedInRpm_ = value;
    }
  }

  /// <summary>
  /// Null means absent; a present 0 still serializes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public float? FanSpeed0InPct {
    get { return fanSpeed0InPct_; }
    set {
      fanSpeed0InPct_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // Any argument that is not an NvidiaGraphicsAnalysis becomes null through the as cast, so the
    // typed overload returns false.
    return Equals(other as NvidiaGraphicsAnalysis);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(NvidiaGraphicsAnalysis other) {
    // Null is never equal to an instance.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    // The same reference is equal without comparing any field.
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // object.Equals treats two nulls as equal and otherwise defers to NumericalStatistics.Equals.
    // Absent on both sides therefore matches, but absent on only one side does not.
    if (!object.Equals(GpuUtilization, other.GpuUtilization)) return false;
    // Compares the float bit patterns: NaN equals a NaN with the same bits, while 0.0 and -0.0 are
    // unequal. Null equals only null.
    if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(GpuUtilization0InPct, other.GpuUtilization0InPct)) return false;
    if (!object.Equals(GpuFrequencyInKhz, other.GpuFrequencyInKhz)) return false;
    if (!object.Equals(MemoryUtilization, other.MemoryUtilization)) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(MemoryUtilization0InPct, other.MemoryUtilization0InPct)) return false;
    if (!object.Equals(AvailableMemoryInMb, other.AvailableMemoryInMb)) return false;
    if (!object.Equals(TotalMemoryInMb, other.TotalMemoryInMb)) return false;
    if (!object.Equals(MemoryFrequencyInKhz, other.MemoryFrequencyInKhz)) return false;
    if (!object.Equals(EngineUtilization, other.EngineUtilization)) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(EngineUtilization0InPct, other.EngineUtilization0InPct)) return false;
    if (!object.Equals(BusUtilization, other.BusUtilization)) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(BusUtilization0InPct, other.BusUtilization0InPct)) return false;
    if (!object.Equals(TemperatureInCelsius, other.TemperatureInCelsius)) return false;
    if (!object.Equals(FanSpeedInRpm, other.FanSpeedInRpm)) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(FanSpeed0InPct, other.FanSpeed0InPct)) return false;
    // Unknown fields take part too, so two messages with identical known fields but different
    // unparsed extra tags are unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each present field, skipping absent ones, so messages
    // that Equals accepts hash alike. For example, a message with only GpuUtilization set hashes
    // to 1 ^ GpuUtilization.GetHashCode().
    int hash = 1;
    if (gpuUtilization_ != null) hash ^= GpuUtilization.GetHashCode();
    // Uses the same bitwise comparer as Equals so hash and equality agree, even for NaN and
    // negative zero.
    if (gpuUtilization0InPct_.HasValue) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(GpuUtilization0InPct);
    if (gpuFrequencyInKhz_ != null) hash ^= GpuFrequencyInKhz.GetHashCode();
    if (memoryUtilization_ != null) hash ^= MemoryUtilization.GetHashCode();
    if (memoryUtilization0InPct_.HasValue) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(MemoryUtilization0InPct);
    if (availableMemoryInMb_ != null) hash ^= AvailableMemoryInMb.GetHashCode();
    if (totalMemoryInMb_ != null) hash ^= TotalMemoryInMb.GetHashCode();
    if (memoryFrequencyInKhz_ != null) hash ^= MemoryFrequencyInKhz.GetHashCode();
    if (engineUtilization_ != null) hash ^= EngineUtilization.GetHashCode();
    if (engineUtilization0InPct_.HasValue) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(EngineUtilization0InPct);
    if (busUtilization_ != null) hash ^= BusUtilization.GetHashCode();
    if (busUtilization0InPct_.HasValue) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(BusUtilization0InPct);
    if (temperatureInCelsius_ != null) hash ^= TemperatureInCelsius.GetHashCode();
    if (fanSpeedInRpm_ != null) hash ^= FanSpeedInRpm.GetHashCode();
    if (fanSpeed0InPct_.HasValue) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(FanSpeed0InPct);
    // Unknown fields join the hash for the same reason they join Equals.
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  /// <summary>
  /// Gets the string representation of this instance.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Produces diagnostic JSON text; the DebuggerDisplay attribute on the class shows this string
    // in the debugger.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  /// <summary>
  /// Write the message contents using a writer.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Routes through WriteRawMessage, which calls InternalWriteTo with a buffer-based write
    // context.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields go out in ascending field-number order. Each nested message is written as one tag
    // byte followed by its length-prefixed body; tag 10 = (1 << 3) | 2.
    if (gpuUtilization_ != null) {
      output.WriteRawTag(10);
      output.WriteMessage(GpuUtilization);
    }
    // The codec writes tag 18, a length and the wrapped float. Only null is skipped, so a present
    // 0 still appears on the wire.
    if (gpuUtilization0InPct_ != null) {
      _single_gpuUtilization0InPct_codec.WriteTagAndValue(ref output, GpuUtilization0InPct);
    }
    if (gpuFrequencyInKhz_ != null) {
      output.WriteRawTag(26);
      output.WriteMessage(GpuFrequencyInKhz);
    }
    if (memoryUtilization_ != null) {
      output.WriteRawTag(34);
      output.WriteMessage(MemoryUtilization);
    }
    if (memoryUtilization0InPct_ != null) {
      _single_memoryUtilization0InPct_codec.WriteTagAndValue(ref output, MemoryUtilization0InPct);
    }
    if (availableMemoryInMb_ != null) {
      output.WriteRawTag(50);
      output.WriteMessage(AvailableMemoryInMb);
    }
    if (totalMemoryInMb_ != null) {
      output.WriteRawTag(58);
      output.WriteMessage(TotalMemoryInMb);
    }
    if (memoryFrequencyInKhz_ != null) {
      output.WriteRawTag(66);
      output.WriteMessage(MemoryFrequencyInKhz);
    }
    if (engineUtilization_ != null) {
      output.WriteRawTag(74);
      output.WriteMessage(EngineUtilization);
    }
    if (engineUtilization0InPct_ != null) {
      _single_engineUtilization0InPct_codec.WriteTagAndValue(ref output, EngineUtilization0InPct);
    }
    if (busUtilization_ != null) {
      output.WriteRawTag(90);
      output.WriteMessage(BusUtilization);
    }
    if (busUtilization0InPct_ != null) {
      _single_busUtilization0InPct_codec.WriteTagAndValue(ref output, BusUtilization0InPct);
    }
    // Tag 106 is field 13.
    if (temperatureInCelsius_ != null) {
      output.WriteRawTag(106);
      output.WriteMessage(TemperatureInCelsius);
    }
    if (fanSpeedInRpm_ != null) {
      output.WriteRawTag(114);
      output.WriteMessage(FanSpeedInRpm);
    }
    if (fanSpeed0InPct_ != null) {
      _single_fanSpeed0InPct_codec.WriteTagAndValue(ref output, FanSpeed0InPct);
    }
    // Unknown fields go last, so their bytes follow every known field even if they came earlier in
    // the parsed input.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  /// <summary>
  /// Gets the number of bytes required to encode this message.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Must mirror InternalWriteTo branch for branch; any mismatch would make the length prefix an
    // enclosing message writes for this one wrong.
    int size = 0;
    if (gpuUtilization_ != null) {
      // The 1 is the tag byte, since every tag here is below 128 and its varint takes one byte.
      // ComputeMessageSize adds the length prefix to the nested body, so a 20-byte body costs 1 +
      // 1 + 20 = 22.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(GpuUtilization);
    }
    if (gpuUtilization0InPct_ != null) {
      // The codec size covers the tag, the length and the wrapped float. For 1.5 that is 1 tag
      // byte + 1 length byte + 1 inner tag byte + 4 fixed bytes = 7.
      size += _single_gpuUtilization0InPct_codec.CalculateSizeWithTag(GpuUtilization0InPct);
    }
    if (gpuFrequencyInKhz_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(GpuFrequencyInKhz);
    }
    if (memoryUtilization_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(MemoryUtilization);
    }
    if (memoryUtilization0InPct_ != null) {
      size += _single_memoryUtilization0InPct_codec.CalculateSizeWithTag(MemoryUtilization0InPct);
    }
    if (availableMemoryInMb_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(AvailableMemoryInMb);
    }
    if (totalMemoryInMb_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(TotalMemoryInMb);
    }
    if (memoryFrequencyInKhz_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(MemoryFrequencyInKhz);
    }
    if (engineUtilization_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(EngineUtilization);
    }
    if (engineUtilization0InPct_ != null) {
      size += _single_engineUtilization0InPct_codec.CalculateSizeWithTag(EngineUtilization0InPct);
    }
    if (busUtilization_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(BusUtilization);
    }
    if (busUtilization0InPct_ != null) {
      size += _single_busUtilization0InPct_codec.CalculateSizeWithTag(BusUtilization0InPct);
    }
    if (temperatureInCelsius_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(TemperatureInCelsius);
    }
    if (fanSpeedInRpm_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanSpeedInRpm);
    }
    if (fanSpeed0InPct_ != null) {
      size += _single_fanSpeed0InPct_codec.CalculateSizeWithTag(FanSpeed0InPct);
    }
    if (_unknownFields != null) {
      // Unknown fields add their own encoded size, matching the bytes InternalWriteTo emits for
      // them.
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(NvidiaGraphicsAnalysis other) {
    // A null source merges nothing and leaves this instance unchanged.
    if (other == null) {
      return;
    }
    // Nested statistics merge recursively into the existing object instead of replacing it. A
    // fresh instance is created first when this side is absent, so the values of both messages
    // combine by NumericalStatistics.MergeFrom.
    if (other.gpuUtilization_ != null) {
      if (gpuUtilization_ == null) {
        GpuUtilization = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
      }
      GpuUtilization.MergeFrom(other.GpuUtilization);
    }
    if (other.gpuUtilization0InPct_ != null) {
      // A present 0 from other only fills an absent value and never overwrites an existing one.
      // For example, this = 42 and other = 0 keeps 42, this = null and other = 0 gives 0, and this
      // = 42 and other = 7 gives 7.
      if (gpuUtilization0InPct_ == null || other.GpuUtilization0InPct != 0F) {
        GpuUtilization0InPct = other.GpuUtilization0InPct;
      }
    }
    if (other.gpuFrequencyInKhz_ != null) {
      if (gpuFrequencyInKhz_ == null) {
        GpuFrequencyInKhz = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
      }
      GpuFrequencyInKhz.MergeFrom(other.GpuFrequencyInKhz);
    }
    if (other.memoryUtilization_ != null) {
      if (memoryUtilization_ == null) {
        MemoryUtilization = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
      }
      MemoryUtilization.MergeFrom(other.MemoryUtilization);
    }
    if (other.memoryUtilization0InPct_ != null) {
      if (memoryUtilization0InPct_ == null || other.MemoryUtilization0InPct != 0F) {
        MemoryUtilization0InPct = other.MemoryUtilization0InPct;
      }
    }
    if (other.availableMemoryInMb_ != null) {
      if (availableMemoryInMb_ == null) {
        AvailableMemoryInMb = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
      }
      AvailableMemoryInMb.MergeFrom(other.AvailableMemoryInMb);
    }
    if (other.totalMemoryInMb_ != null) {
      if (totalMemoryInMb_ == null) {
        TotalMemoryInMb = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
      }
      TotalMemoryInMb.MergeFrom(other.TotalMemoryInMb);
    }
    if (other.memoryFrequencyInKhz_ != null) {
      if (memoryFrequencyInKhz_ == null) {
        MemoryFrequencyInKhz = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
      }
      MemoryFrequencyInKhz.MergeFrom(other.MemoryFrequencyInKhz);
    }
    if (other.engineUtilization_ != null) {
      if (engineUtilization_ == null) {
        EngineUtilization = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
      }
      EngineUtilization.MergeFrom(other.EngineUtilization);
    }
    if (other.engineUtilization0InPct_ != null) {
      if (engineUtilization0InPct_ == null || other.EngineUtilization0InPct != 0F) {
        EngineUtilization0InPct = other.EngineUtilization0InPct;
      }
    }
    if (other.busUtilization_ != null) {
      if (busUtilization_ == null) {
        BusUtilization = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
      }
      BusUtilization.MergeFrom(other.BusUtilization);
    }
    if (other.busUtilization0InPct_ != null) {
      if (busUtilization0InPct_ == null || other.BusUtilization0InPct != 0F) {
        BusUtilization0InPct = other.BusUtilization0InPct;
      }
    }
    if (other.temperatureInCelsius_ != null) {
      if (temperatureInCelsius_ == null) {
        TemperatureInCelsius = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
      }
      TemperatureInCelsius.MergeFrom(other.TemperatureInCelsius);
    }
    if (other.fanSpeedInRpm_ != null) {
      if (fanSpeedInRpm_ == null) {
        FanSpeedInRpm = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
      }
      FanSpeedInRpm.MergeFrom(other.FanSpeedInRpm);
    }
    if (other.fanSpeed0InPct_ != null) {
      if (fanSpeed0InPct_ == null || other.FanSpeed0InPct != 0F) {
        FanSpeed0InPct = other.FanSpeed0InPct;
      }
    }
    // Unknown fields from both messages are combined rather than replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Reads through InternalMergeFrom. Fields already set on this instance are merged with the
    // incoming ones, not reset, so call it on a fresh instance to get a plain parse.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of input, which ends the loop; no valid field tag is 0.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Any tag without a case is stored whole in _unknownFields instead of being dropped.
          // That includes a known field number sent with another wire type, such as field 1 as a
          // varint (tag 8).
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        // ReadMessage merges into the existing instance, so a field that occurs more than once in
        // the input accumulates rather than being replaced.
        case 10: {
          if (gpuUtilization_ == null) {
            GpuUtilization = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(GpuUtilization);
          break;
        }
        case 18: {
          // Decodes the wrapper into a nullable float before applying the merge rule.
          float? value = _single_gpuUtilization0InPct_codec.Read(ref input);
          // Same rule as MergeFrom: a decoded 0 only fills an absent value, so a later 0 in the
          // stream cannot erase an earlier non-zero one.
          if (gpuUtilization0InPct_ == null || value != 0F) {
            GpuUtilization0InPct = value;
          }
          break;
        }
        case 26: {
          if (gpuFrequencyInKhz_ == null) {
            GpuFrequencyInKhz = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(GpuFrequencyInKhz);
          break;
        }
        case 34: {
          if (memoryUtilization_ == null) {
            MemoryUtilization = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(MemoryUtilization);
          break;
        }
        case 42: {
          // Tag 42 is field 5, decoded the same way as case 18.
          float? value = _single_memoryUtilization0InPct_codec.Read(ref input);
          if (memoryUtilization0InPct_ == null || value != 0F) {
            MemoryUtilization0InPct = value;
          }
          break;
        }
        case 50: {
          if (availableMemoryInMb_ == null) {
            AvailableMemoryInMb = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(AvailableMemoryInMb);
          break;
        }
        case 58: {
          if (totalMemoryInMb_ == null) {
            TotalMemoryInMb = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(TotalMemoryInMb);
          break;
        }
        case 66: {
          if (memoryFrequencyInKhz_ == null) {
            MemoryFrequencyInKhz = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(MemoryFrequencyInKhz);
          break;
        }
        // Tag 74 is field 9, merged into any instance already held.
        case 74: {
          if (engineUtilization_ == null) {
            EngineUtilization = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(EngineUtilization);
          break;
        }
        case 82: {
          // Tag 82 is field 10, with the same absent-or-non-zero rule.
          float? value = _single_engineUtilization0InPct_codec.Read(ref input);
          if (engineUtilization0InPct_ == null || value != 0F) {
            EngineUtilization0InPct = value;
          }
          break;
        }
        case 90: {
          if (busUtilization_ == null) {
            BusUtilization = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(BusUtilization);
          break;
        }
        case 98: {
          // Tag 98 is field 12, with the same absent-or-non-zero rule.
          float? value = _single_busUtilization0InPct_codec.Read(ref input);
          if (busUtilization0InPct_ == null || value != 0F) {
            BusUtilization0InPct = value;
          }
          break;
        }
        case 106: {
          if (temperatureInCelsius_ == null) {
            TemperatureInCelsius = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(TemperatureInCelsius);
          break;
        }
        case 114: {
          if (fanSpeedInRpm_ == null) {
            FanSpeedInRpm = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(FanSpeedInRpm);
          break;
        }
        case 122: {
          // Tag 122 is field 15, the last case; after it the loop reads the next tag.
          float? value = _single_fanSpeed0InPct_codec.Read(ref input);
          if (fanSpeed0InPct_ == null || value != 0F) {
            FanSpeed0InPct = value;
          }
          break;
        }
      }
    }
  }

  /// <summary>
  /// The metadata is used by the SDK to initialize the analysis output type.
  /// </summary>
  private static global::Torritix.TechHub.Metadata.AnalysisDatatypeMetadata _metadata = new global::Torritix.TechHub.Metadata.AnalysisDatatypeMetadata(new global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{7f1587ec-91f9-4875-98f5-1c0fb483581e}"), // Id
            "NvidiaGraphicsAnalysis", // Name
            new global::System.Version("1.0.0.0"), // Version
            global::Torritix.TechHub.Sdk.Metadata.CommodityType.DiscreteGraphics, // Commodity
            global::Torritix.TechHub.Sdk.Metadata.DatatypeState.Disabled, // State
            "NvidiaGraphicsAnalysis.proto", // Proto filename
            new global::System.Collections.Generic.List<global::Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
            {
                // Define the type of collection used for the analysis input.
                new global::Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<global::Torritix.TechHub.Datatypes.NvidiaGraphicDynamicInfo>(global::Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1),
            });
  /// <summary>
  /// Every instance returns the same static metadata object. It declares the type as Disabled and
  /// as fed by one NvidiaGraphicDynamicInfo, fetched with RetrievalOptions.LastNSamples and a count
  /// of 1.
  /// </summary>
  public global::Torritix.TechHub.Metadata.AnalysisDatatypeMetadata Metadata { get => _metadata; }

}

#endregion

}

#endregion Designer generated code
