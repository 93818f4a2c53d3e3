/*
 * Holds one AI accelerator utilization result as a protobuf message: a device instance id, an
 * accelerator type, average and maximum utilization, and eleven utilization-band shares, plus
 * static metadata naming the collections the analysis draws on. Every value except the enum
 * travels as a wrapper message, so each has a nullable backing field where null means absent and a
 * present zero stays distinct from it. Bytes come in through Parser or
 * MergeFrom(CodedInputStream), which lead to InternalMergeFrom, and go out through WriteTo, which
 * leads to InternalWriteTo; CalculateSize must report exactly the bytes InternalWriteTo emits. The
 * copy constructor, Equals, GetHashCode and both merge paths each list every field, so a field
 * added to one must be added to all of them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using System.Diagnostics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.AnalyticsDatatypes {
  /// <summary>
  /// Contains analysis about AI accelerator utilization based on process telemetry and hardware info
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class AIAcceleratorAnalysis : pb::IMessage<AIAcceleratorAnalysis>
      , pb::IBufferMessage
      , IMetadataProvider<AnalysisDatatypeMetadata> {
    /// <summary>
    /// Shared by all callers; its factory builds an empty message for parsing to fill, so every
    /// parsed instance starts with all wrapper fields null and the type at Unknown.
    /// </summary>
    private static readonly pb::MessageParser<AIAcceleratorAnalysis> _parser = new pb::MessageParser<AIAcceleratorAnalysis>(() => new AIAcceleratorAnalysis());
    /// <summary>
    /// Gathers fields whose tags this class does not recognize while parsing. It stays null until
    /// one arrives, and it is written back after the known fields so unrecognized data survives a
    /// parse-and-write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Entry point for building a new instance from bytes or a stream; the result is the empty
    /// message from _parser's factory merged with the input.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<AIAcceleratorAnalysis> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks the descriptor by position, so it relies on this message being the first type
      // declared in its proto file.
      get { return global::Torritix.TechHub.AnalyticsDatatypes.AIAcceleratorAnalysisReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Lets code that holds the message only as an IMessage reach the same static descriptor.
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves every wrapper field null and the type at Unknown, so a fresh instance serializes to
    /// zero bytes and CalculateSize returns 0.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AIAcceleratorAnalysis() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AIAcceleratorAnalysis(AIAcceleratorAnalysis other) : this() {
      // Strings are immutable and the nullable floats and the enum are value types, so plain
      // assignment gives an independent copy. The unknown-field set is the only reference data
      // that parsing changes in place, so it is cloned rather than shared.
      deviceInstanceId_ = other.deviceInstanceId_;
      acceleratorType_ = other.acceleratorType_;
      avgUtilizationPercentage_ = other.avgUtilizationPercentage_;
      maxUtilizationPercentage_ = other.maxUtilizationPercentage_;
      utilization0InPercentage_ = other.utilization0InPercentage_;
      utilization1To10InPercentage_ = other.utilization1To10InPercentage_;
      utilization11To20InPercentage_ = other.utilization11To20InPercentage_;
      utilization21To30InPercentage_ = other.utilization21To30InPercentage_;
      utilization31To40InPercentage_ = other.utilization31To40InPercentage_;
      utilization41To50InPercentage_ = other.utilization41To50InPercentage_;
      utilization51To60InPercentage_ = other.utilization51To60InPercentage_;
      utilization61To70InPercentage_ = other.utilization61To70InPercentage_;
      utilization71To80InPercentage_ = other.utilization71To80InPercentage_;
      utilization81To90InPercentage_ = other.utilization81To90InPercentage_;
      utilization91To100InPercentage_ = other.utilization91To100InPercentage_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AIAcceleratorAnalysis Clone() {
      // Goes through the copy constructor, so a clone compares Equal to its source until either
      // one is changed.
      return new AIAcceleratorAnalysis(this);
    }

    /// <summary>Field number for the "device_instance_id" field.</summary>
    public const int DeviceInstanceIdFieldNumber = 1;
    /// <summary>
    /// Field 1 is read and written as a string wrapper message. Its tag is 10, which is (1 &lt;&lt;
    /// 3) | 2: the field number shifted left three bits, with the length-delimited wire type in the
    /// low bits.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_deviceInstanceId_codec = pb::FieldCodec.ForClassWrapper<string>(10);
    /// <summary>
    /// Null means the id is absent from the wire. An empty string counts as a present value and is
    /// written, which a plain proto3 string field would skip.
    /// </summary>
    private string deviceInstanceId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DeviceInstanceId {
      get { return deviceInstanceId_; }
      set {
        // Assigning null clears the field, so it is then left out of writing, sizing and hashing.
        deviceInstanceId_ = value;
      }
    }

    /// <summary>Field number for the "accelerator_type" field.</summary>
    public const int AcceleratorTypeFieldNumber = 2;
    /// <summary>
    /// Defaults to Unknown, which the code treats as unset: Unknown is skipped when writing, sizing
    /// and hashing, and when merging from another message.
    /// </summary>
    private Torritix.TechHub.Datatypes.AcceleratorType acceleratorType_ = global::Torritix.TechHub.Datatypes.AcceleratorType.Unknown;
    /// <summary>
    /// AI accelerator type
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Torritix.TechHub.Datatypes.AcceleratorType AcceleratorType {
      get { return acceleratorType_; }
      set {
        acceleratorType_ = value;
      }
    }

    /// <summary>Field number for the "avg_utilization_percentage" field.</summary>
    public const int AvgUtilizationPercentageFieldNumber = 3;
    /// <summary>
    /// Tag 26 is (3 &lt;&lt; 3) | 2, for field 3 with the length-delimited wire type, because the
    /// float travels inside a wrapper message rather than as a bare fixed32. Each later utilization
    /// codec follows the same rule, with the tag rising by 8 for each field number.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_avgUtilizationPercentage_codec = pb::FieldCodec.ForStructWrapper<float>(26);
    /// <summary>
    /// Null means no average was recorded. A value of 0 is a real reading and is still written.
    /// </summary>
    private float? avgUtilizationPercentage_;
    /// <summary>
    ///Utilization information
    /// The average utilization percentage over the entire analysis
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? AvgUtilizationPercentage {
      get { return avgUtilizationPercentage_; }
      set {
        avgUtilizationPercentage_ = value;
      }
    }

    /// <summary>Field number for the "max_utilization_percentage" field.</summary>
    public const int MaxUtilizationPercentageFieldNumber = 4;
    private static readonly pb::FieldCodec<float?> _single_maxUtilizationPercentage_codec = pb::FieldCodec.ForStructWrapper<float>(34);
    /// <summary>
    /// Like the average, null and zero differ here. Nothing in this class checks that the value is
    /// at least the average or lies within 0 to 100.
    /// </summary>
    private float? maxUtilizationPercentage_;
    /// <summary>
    ///The max utilization percentage observed over entire analysis
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? MaxUtilizationPercentage {
      get { return maxUtilizationPercentage_; }
      set {
        maxUtilizationPercentage_ = value;
      }
    }

    /// <summary>Field number for the "utilization_0_in_percentage" field.</summary>
    public const int Utilization0InPercentageFieldNumber = 5;
    private static readonly pb::FieldCodec<float?> _single_utilization0InPercentage_codec = pb::FieldCodec.ForStructWrapper<float>(42);
    private float? utilization0InPercentage_;
    /// <summary>
    /// Percent of the analysis where the utilization was in the range of 0-0%
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Utilization0InPercentage {
      get { return utilization0InPercentage_; }
      set {
        utilization0InPercentage_ = value;
      }
    }

    /// <summary>Field number for the "utilization_1_to_10_in_percentage" field.</summary>
    public const int Utilization1To10InPercentageFieldNumber = 6;
    private static readonly pb::FieldCodec<float?> _single_utilization1To10InPercentage_codec = pb::FieldCodec.ForStructWrapper<float>(50);
    /// <summary>
    /// This band and the others through field 15 each store their share on their own. The class
    /// keeps no rule that the eleven shares add up to 100, so readers cannot assume they form a
    /// complete histogram.
    /// </summary>
    private float? utilization1To10InPercentage_;
    /// <summary>
    /// Percent of the analysis where the utilization was in the range of 1-10%
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Utilization1To10InPercentage {
      get { return utilization1To10InPercentage_; }
      set {
        utilization1To10InPercentage_ = value;
      }
    }

    /// <summary>Field number for the "utilization_11_to_20_in_percentage" field.</summary>
    public const int Utilization11To20InPercentageFieldNumber = 7;
    private static readonly pb::FieldCodec<float?> _single_utilization11To20InPercentage_codec = pb::FieldCodec.ForStructWrapper<float>(58);
    private float? utilization11To20InPercentage_;
    /// <summary>
    /// Percent of the analysis where the utilization was in the range of 11-20%
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Utilization11To20InPercentage {
      get { return utilization11To20InPercentage_; }
      set {
        utilization11To20InPercentage_ = value;
      }
    }

    /// <summary>Field number for the "utilization_21_to_30_in_percentage" field.</summary>
    public const int Utilization21To30InPercentageFieldNumber = 8;
    private static readonly pb::FieldCodec<float?> _single_utilization21To30InPercentage_codec = pb::FieldCodec.ForStructWrapper<float>(66);
    private float? utilization21To30InPercentage_;
    /// <summary>
    /// Percent of the analysis where the utilization was in the range of 21-30%
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Utilization21To30InPercentage {
      get { return utilization21To30InPercentage_; }
      set {
        utilization21To30InPercentage_ = value;
      }
    }

    /// <summary>Field number for the "utilization_31_to_40_in_percentage" field.</summary>
    public const int Utilization31To40InPercentageFieldNumber = 9;
    private static readonly pb::FieldCodec<float?> _single_utilization31To40InPercentage_codec = pb::FieldCodec.ForStructWrapper<float>(74);
    private float? utilization31To40InPercentage_;
    /// <summary>
    /// Percent of the analysis where the utilization was in the range of 31-40%
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Utilization31To40InPercentage {
      get { return utilization31To40InPercentage_; }
      set {
        utilization31To40InPercentage_ = value;
      }
    }

    /// <summary>Field number for the "utilization_41_to_50_in_percentage" field.</summary>
    public const int Utilization41To50InPercentageFieldNumber = 10;
    private static readonly pb::FieldCodec<float?> _single_utilization41To50InPercentage_codec = pb::FieldCodec.ForStructWrapper<float>(82);
    private float? utilization41To50InPercentage_;
    /// <summary>
    /// Percent of the analysis where the utilization was in the range of 41-50%
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Utilization41To50InPercentage {
      get { return utilization41To50InPercentage_; }
      set {
        utilization41To50InPercentage_ = value;
      }
    }

    /// <summary>Field number for the "utilization_51_to_60_in_percentage" field.</summary>
    public const int Utilization51To60InPercentageFieldNumber = 11;
    private static readonly pb::FieldCodec<float?> _single_utilization51To60InPercentage_codec = pb::FieldCodec.ForStructWrapper<float>(90);
    private float? utilization51To60InPercentage_;
    /// <summary>
    /// Percent of the analysis where the utilization was in the range of 51-60%
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Utilization51To60InPercentage {
      get { return utilization51To60InPercentage_; }
      set {
        utilization51To60InPercentage_ = value;
      }
    }

    /// <summary>Field number for the "utilization_61_to_70_in_percentage" field.</summary>
    public const int Utilization61To70InPercentageFieldNumber = 12;
    private static readonly pb::FieldCodec<float?> _single_utilization61To70InPercentage_codec = pb::FieldCodec.ForStructWrapper<float>(98);
    private float? utilization61To70InPercentage_;
    /// <summary>
    /// Percent of the analysis where the utilization was in the range of 61-70%
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Utilization61To70InPercentage {
      get { return utilization61To70InPercentage_; }
      set {
        utilization61To70InPercentage_ = value;
      }
    }

    /// <summary>Field number for the "utilization_71_to_80_in_percentage" field.</summary>
    public const int Utilization71To80InPercentageFieldNumber = 13;
    private static readonly pb::FieldCodec<float?> _single_utilization71To80InPercentage_codec = pb::FieldCodec.ForStructWrapper<float>(106);
    private float? utilization71To80InPercentage_;
    /// <summary>
    /// Percent of the analysis where the utilization was in the range of 71-80%
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Utilization71To80InPercentage {
      get { return utilization71To80InPercentage_; }
      set {
        utilization71To80InPercentage_ = value;
      }
    }

    /// <summary>Field number for the "utilization_81_to_90_in_percentage" field.</summary>
    public const int Utilization81To90InPercentageFieldNumber = 14;
    private static readonly pb::FieldCodec<float?> _single_utilization81To90InPercentage_codec = pb::FieldCodec.ForStructWrapper<float>(114);
    private float? utilization81To90InPercentage_;
    /// <summary>
    /// Percent of the analysis where the utilization was in the range of 81-90%
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Utilization81To90InPercentage {
      get { return utilization81To90InPercentage_; }
      set {
        utilization81To90InPercentage_ = value;
      }
    }

    /// <summary>Field number for the "utilization_91_to_100_in_percentage" field.</summary>
    public const int Utilization91To100InPercentageFieldNumber = 15;
    /// <summary>
    /// Tag 122 is (15 &lt;&lt; 3) | 2. It still fits in one varint byte because it stays below 128,
    /// which is why every tag in this message costs a single byte.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_utilization91To100InPercentage_codec = pb::FieldCodec.ForStructWrapper<float>(122);
    private float? utilization91To100InPercentage_;
    /// <summary>
    /// Percent of the analysis where the utilization was in the range of 91-100%
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Utilization91To100InPercentage {
      get { return utilization91To100InPercentage_; }
      set {
        utilization91To100InPercentage_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // An argument of any other type becomes null through the as cast and therefore compares
      // false.
      return Equals(other as AIAcceleratorAnalysis);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(AIAcceleratorAnalysis other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String != compares by value, and null equals only null, so an absent id and an empty id
      // are unequal.
      if (DeviceInstanceId != other.DeviceInstanceId) return false;
      if (AcceleratorType != other.AcceleratorType) return false;
      // Floats are compared by bit pattern, not with ==. Two NaN readings with the same bits are
      // equal, 0.0 and -0.0 are not, and null matches only null. GetHashCode uses the same
      // comparer, so equal messages hash alike.
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(AvgUtilizationPercentage, other.AvgUtilizationPercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(MaxUtilizationPercentage, other.MaxUtilizationPercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Utilization0InPercentage, other.Utilization0InPercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Utilization1To10InPercentage, other.Utilization1To10InPercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Utilization11To20InPercentage, other.Utilization11To20InPercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Utilization21To30InPercentage, other.Utilization21To30InPercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Utilization31To40InPercentage, other.Utilization31To40InPercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Utilization41To50InPercentage, other.Utilization41To50InPercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Utilization51To60InPercentage, other.Utilization51To60InPercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Utilization61To70InPercentage, other.Utilization61To70InPercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Utilization71To80InPercentage, other.Utilization71To80InPercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Utilization81To90InPercentage, other.Utilization81To90InPercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Utilization91To100InPercentage, other.Utilization91To100InPercentage)) return false;
      // Unknown fields count too, so two messages with identical known values but different
      // unrecognized data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each set field. Fields that are null or Unknown add
      // nothing, in line with Equals treating them as equal only to the same unset state. XOR
      // ignores order, so two fields whose hashes match cancel out of the result without breaking
      // the Equals contract.
      int hash = 1;
      if (deviceInstanceId_ != null) hash ^= DeviceInstanceId.GetHashCode();
      // The type is hashed only when it is not Unknown; with an Unknown type on both sides, Equals
      // passes and the hash is unaffected.
      if (AcceleratorType != global::Torritix.TechHub.Datatypes.AcceleratorType.Unknown) hash ^= AcceleratorType.GetHashCode();
      if (avgUtilizationPercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(AvgUtilizationPercentage);
      if (maxUtilizationPercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(MaxUtilizationPercentage);
      if (utilization0InPercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Utilization0InPercentage);
      if (utilization1To10InPercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Utilization1To10InPercentage);
      if (utilization11To20InPercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Utilization11To20InPercentage);
      if (utilization21To30InPercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Utilization21To30InPercentage);
      if (utilization31To40InPercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Utilization31To40InPercentage);
      if (utilization41To50InPercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Utilization41To50InPercentage);
      if (utilization51To60InPercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Utilization51To60InPercentage);
      if (utilization61To70InPercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Utilization61To70InPercentage);
      if (utilization71To80InPercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Utilization71To80InPercentage);
      if (utilization81To90InPercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Utilization81To90InPercentage);
      if (utilization91To100InPercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Utilization91To100InPercentage);
      // Unrecognized data takes part in the hash, matching its role in Equals.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON for diagnostics. The DebuggerDisplay attribute on the class
      // shows this same text in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Passes the stream to the library, which calls back into InternalWriteTo through the
      // IBufferMessage interface.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, each only when present. A wrapper field holding
      // 0 is still written because the test is on null, not on the value.
      if (deviceInstanceId_ != null) {
        _single_deviceInstanceId_codec.WriteTagAndValue(ref output, DeviceInstanceId);
      }
      if (AcceleratorType != global::Torritix.TechHub.Datatypes.AcceleratorType.Unknown) {
        // 16 is the tag for field 2 with the varint wire type: (2 << 3) | 0. The enum goes out as
        // its integer value, so a cast number that names no enum member is emitted unchanged.
        output.WriteRawTag(16);
        output.WriteEnum((int) AcceleratorType);
      }
      if (avgUtilizationPercentage_ != null) {
        _single_avgUtilizationPercentage_codec.WriteTagAndValue(ref output, AvgUtilizationPercentage);
      }
      if (maxUtilizationPercentage_ != null) {
        _single_maxUtilizationPercentage_codec.WriteTagAndValue(ref output, MaxUtilizationPercentage);
      }
      if (utilization0InPercentage_ != null) {
        _single_utilization0InPercentage_codec.WriteTagAndValue(ref output, Utilization0InPercentage);
      }
      if (utilization1To10InPercentage_ != null) {
        _single_utilization1To10InPercentage_codec.WriteTagAndValue(ref output, Utilization1To10InPercentage);
      }
      if (utilization11To20InPercentage_ != null) {
        _single_utilization11To20InPercentage_codec.WriteTagAndValue(ref output, Utilization11To20InPercentage);
      }
      if (utilization21To30InPercentage_ != null) {
        _single_utilization21To30InPercentage_codec.WriteTagAndValue(ref output, Utilization21To30InPercentage);
      }
      if (utilization31To40InPercentage_ != null) {
        _single_utilization31To40InPercentage_codec.WriteTagAndValue(ref output, Utilization31To40InPercentage);
      }
      if (utilization41To50InPercentage_ != null) {
        _single_utilization41To50InPercentage_codec.WriteTagAndValue(ref output, Utilization41To50InPercentage);
      }
      if (utilization51To60InPercentage_ != null) {
        _single_utilization51To60InPercentage_codec.WriteTagAndValue(ref output, Utilization51To60InPercentage);
      }
      if (utilization61To70InPercentage_ != null) {
        _single_utilization61To70InPercentage_codec.WriteTagAndValue(ref output, Utilization61To70InPercentage);
      }
      if (utilization71To80InPercentage_ != null) {
        _single_utilization71To80InPercentage_codec.WriteTagAndValue(ref output, Utilization71To80InPercentage);
      }
      if (utilization81To90InPercentage_ != null) {
        _single_utilization81To90InPercentage_codec.WriteTagAndValue(ref output, Utilization81To90InPercentage);
      }
      if (utilization91To100InPercentage_ != null) {
        _single_utilization91To100InPercentage_codec.WriteTagAndValue(ref output, Utilization91To100InPercentage);
      }
      if (_unknownFields != null) {
        // Unrecognized fields kept from parsing go last, after every known field.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Mirrors InternalWriteTo branch for branch. If a presence test or codec differs between the
      // two, the reported size will disagree with the bytes written.
      int size = 0;
      if (deviceInstanceId_ != null) {
        size += _single_deviceInstanceId_codec.CalculateSizeWithTag(DeviceInstanceId);
      }
      if (AcceleratorType != global::Torritix.TechHub.Datatypes.AcceleratorType.Unknown) {
        // One byte for tag 16 plus the varint length of the enum's integer value. For example, a
        // value of 3 needs 1 byte, giving 2 in all, while a negative value takes 10 varint bytes,
        // giving 11.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) AcceleratorType);
      }
      if (avgUtilizationPercentage_ != null) {
        // The codec counts the wrapper's tag, its length prefix and the inner float field. For a
        // nonzero value that is 1 + 1 + 5 = 7 bytes, where the 5 is an inner tag byte plus a
        // 4-byte fixed32.
        size += _single_avgUtilizationPercentage_codec.CalculateSizeWithTag(AvgUtilizationPercentage);
      }
      if (maxUtilizationPercentage_ != null) {
        size += _single_maxUtilizationPercentage_codec.CalculateSizeWithTag(MaxUtilizationPercentage);
      }
      if (utilization0InPercentage_ != null) {
        size += _single_utilization0InPercentage_codec.CalculateSizeWithTag(Utilization0InPercentage);
      }
      if (utilization1To10InPercentage_ != null) {
        size += _single_utilization1To10InPercentage_codec.CalculateSizeWithTag(Utilization1To10InPercentage);
      }
      if (utilization11To20InPercentage_ != null) {
        size += _single_utilization11To20InPercentage_codec.CalculateSizeWithTag(Utilization11To20InPercentage);
      }
      if (utilization21To30InPercentage_ != null) {
        size += _single_utilization21To30InPercentage_codec.CalculateSizeWithTag(Utilization21To30InPercentage);
      }
      if (utilization31To40InPercentage_ != null) {
        size += _single_utilization31To40InPercentage_codec.CalculateSizeWithTag(Utilization31To40InPercentage);
      }
      if (utilization41To50InPercentage_ != null) {
        size += _single_utilization41To50InPercentage_codec.CalculateSizeWithTag(Utilization41To50InPercentage);
      }
      if (utilization51To60InPercentage_ != null) {
        size += _single_utilization51To60InPercentage_codec.CalculateSizeWithTag(Utilization51To60InPercentage);
      }
      if (utilization61To70InPercentage_ != null) {
        size += _single_utilization61To70InPercentage_codec.CalculateSizeWithTag(Utilization61To70InPercentage);
      }
      if (utilization71To80InPercentage_ != null) {
        size += _single_utilization71To80InPercentage_codec.CalculateSizeWithTag(Utilization71To80InPercentage);
      }
      if (utilization81To90InPercentage_ != null) {
        size += _single_utilization81To90InPercentage_codec.CalculateSizeWithTag(Utilization81To90InPercentage);
      }
      if (utilization91To100InPercentage_ != null) {
        size += _single_utilization91To100InPercentage_codec.CalculateSizeWithTag(Utilization91To100InPercentage);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(AIAcceleratorAnalysis other) {
      // A null source is ignored rather than thrown on, so merging null leaves this message
      // unchanged.
      if (other == null) {
        return;
      }
      // For each wrapper field, a present value in other is copied when this field is still unset
      // or the incoming value is non-empty. So merging a present empty id into a message that
      // already has an id keeps the old id.
      if (other.deviceInstanceId_ != null) {
        if (deviceInstanceId_ == null || other.DeviceInstanceId != "") {
          DeviceInstanceId = other.DeviceInstanceId;
        }
      }
      // Only a type other than Unknown replaces this one, so merging a message with no type keeps
      // the current type.
      if (other.AcceleratorType != global::Torritix.TechHub.Datatypes.AcceleratorType.Unknown) {
        AcceleratorType = other.AcceleratorType;
      }
      if (other.avgUtilizationPercentage_ != null) {
        // The same rule applies to floats. With this value at 40 and other's at 0, the test (null
        // or 0 != 0) is false and 40 stays; with other's at 55 the field becomes 55; with this
        // field null, other's 0 is copied and the field becomes a present 0. A NaN from other
        // passes the != 0F test and overwrites.
        if (avgUtilizationPercentage_ == null || other.AvgUtilizationPercentage != 0F) {
          AvgUtilizationPercentage = other.AvgUtilizationPercentage;
        }
      }
      if (other.maxUtilizationPercentage_ != null) {
        if (maxUtilizationPercentage_ == null || other.MaxUtilizationPercentage != 0F) {
          MaxUtilizationPercentage = other.MaxUtilizationPercentage;
        }
      }
      if (other.utilization0InPercentage_ != null) {
        if (utilization0InPercentage_ == null || other.Utilization0InPercentage != 0F) {
          Utilization0InPercentage = other.Utilization0InPercentage;
        }
      }
      if (other.utilization1To10InPercentage_ != null) {
        if (utilization1To10InPercentage_ == null || other.Utilization1To10InPercentage != 0F) {
          Utilization1To10InPercentage = other.Utilization1To10InPercentage;
        }
      }
      if (other.utilization11To20InPercentage_ != null) {
        if (utilization11To20InPercentage_ == null || other.Utilization11To20InPercentage != 0F) {
          Utilization11To20InPercentage = other.Utilization11To20InPercentage;
        }
      }
      if (other.utilization21To30InPercentage_ != null) {
        if (utilization21To30InPercentage_ == null || other.Utilization21To30InPercentage != 0F) {
          Utilization21To30InPercentage = other.Utilization21To30InPercentage;
        }
      }
      if (other.utilization31To40InPercentage_ != null) {
        if (utilization31To40InPercentage_ == null || other.Utilization31To40InPercentage != 0F) {
          Utilization31To40InPercentage = other.Utilization31To40InPercentage;
        }
      }
      if (other.utilization41To50InPercentage_ != null) {
        if (utilization41To50InPercentage_ == null || other.Utilization41To50InPercentage != 0F) {
          Utilization41To50InPercentage = other.Utilization41To50InPercentage;
        }
      }
      if (other.utilization51To60InPercentage_ != null) {
        if (utilization51To60InPercentage_ == null || other.Utilization51To60InPercentage != 0F) {
          Utilization51To60InPercentage = other.Utilization51To60InPercentage;
        }
      }
      if (other.utilization61To70InPercentage_ != null) {
        if (utilization61To70InPercentage_ == null || other.Utilization61To70InPercentage != 0F) {
          Utilization61To70InPercentage = other.Utilization61To70InPercentage;
        }
      }
      if (other.utilization71To80InPercentage_ != null) {
        if (utilization71To80InPercentage_ == null || other.Utilization71To80InPercentage != 0F) {
          Utilization71To80InPercentage = other.Utilization71To80InPercentage;
        }
      }
      if (other.utilization81To90InPercentage_ != null) {
        if (utilization81To90InPercentage_ == null || other.Utilization81To90InPercentage != 0F) {
          Utilization81To90InPercentage = other.Utilization81To90InPercentage;
        }
      }
      if (other.utilization91To100InPercentage_ != null) {
        if (utilization91To100InPercentage_ == null || other.Utilization91To100InPercentage != 0F) {
          Utilization91To100InPercentage = other.Utilization91To100InPercentage;
        }
      }
      // Unknown fields from both sides are combined, not replaced, so none of this message's
      // unrecognized data is lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Merges fields read from the stream into this instance through InternalMergeFrom; fields
      // already set follow the keep-or-replace rules applied there.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Each tag packs the field
      // number and wire type together, so a known field sent with an unexpected wire type matches
      // no case and is kept among the unknown fields.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Stores the raw bytes of an unrecognized tag so that writing the message emits them
            // again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            string value = _single_deviceInstanceId_codec.Read(ref input);
            // Repeated occurrences of the tag apply in order, but a later empty string does not
            // displace an earlier non-empty id. While the field is still null, any value is taken,
            // even an empty one.
            if (deviceInstanceId_ == null || value != "") {
              DeviceInstanceId = value;
            }
            break;
          }
          case 16: {
            // Unlike the wrapper fields, the enum is taken as read, so each later occurrence
            // overwrites the earlier one. Any integer is cast without checking that it names a
            // member.
            AcceleratorType = (global::Torritix.TechHub.Datatypes.AcceleratorType) input.ReadEnum();
            break;
          }
          case 26: {
            float? value = _single_avgUtilizationPercentage_codec.Read(ref input);
            // Wrapper values follow the same rule as MergeFrom. For example, reading 12.5 and then
            // 0 for this tag leaves 12.5, while reading 0 alone sets the field to a present 0.
            if (avgUtilizationPercentage_ == null || value != 0F) {
              AvgUtilizationPercentage = value;
            }
            break;
          }
          case 34: {
            float? value = _single_maxUtilizationPercentage_codec.Read(ref input);
            if (maxUtilizationPercentage_ == null || value != 0F) {
              MaxUtilizationPercentage = value;
            }
            break;
          }
          case 42: {
            float? value = _single_utilization0InPercentage_codec.Read(ref input);
            if (utilization0InPercentage_ == null || value != 0F) {
              Utilization0InPercentage = value;
            }
            break;
          }
          case 50: {
            float? value = _single_utilization1To10InPercentage_codec.Read(ref input);
            if (utilization1To10InPercentage_ == null || value != 0F) {
              Utilization1To10InPercentage = value;
            }
            break;
          }
          case 58: {
            float? value = _single_utilization11To20InPercentage_codec.Read(ref input);
            if (utilization11To20InPercentage_ == null || value != 0F) {
              Utilization11To20InPercentage = value;
            }
            break;
          }
          case 66: {
            float? value = _single_utilization21To30InPercentage_codec.Read(ref input);
            if (utilization21To30InPercentage_ == null || value != 0F) {
              Utilization21To30InPercentage = value;
            }
            break;
          }
          case 74: {
            float? value = _single_utilization31To40InPercentage_codec.Read(ref input);
            if (utilization31To40InPercentage_ == null || value != 0F) {
              Utilization31To40InPercentage = value;
            }
            break;
          }
          case 82: {
            float? value = _single_utilization41To50InPercentage_codec.Read(ref input);
            if (utilization41To50InPercentage_ == null || value != 0F) {
              Utilization41To50InPercentage = value;
            }
            break;
          }
          case 90: {
            float? value = _single_utilization51To60InPercentage_codec.Read(ref input);
            if (utilization51To60InPercentage_ == null || value != 0F) {
              Utilization51To60InPercentage = value;
            }
            break;
          }
          case 98: {
            float? value = _single_utilization61To70InPercentage_codec.Read(ref input);
            if (utilization61To70InPercentage_ == null || value != 0F) {
              Utilization61To70InPercentage = value;
            }
            break;
          }
          case 106: {
            float? value = _single_utilization71To80InPercentage_codec.Read(ref input);
            if (utilization71To80InPercentage_ == null || value != 0F) {
              Utilization71To80InPercentage = value;
            }
            break;
          }
          case 114: {
            float? value = _single_utilization81To90InPercentage_codec.Read(ref input);
            if (utilization81To90InPercentage_ == null || value != 0F) {
              Utilization81To90InPercentage = value;
            }
            break;
          }
          case 122: {
            float? value = _single_utilization91To100InPercentage_codec.Read(ref input);
            if (utilization91To100InPercentage_ == null || value != 0F) {
              Utilization91To100InPercentage = value;
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// One metadata object shared by every instance and kept outside the protobuf fields, so it is
    /// never serialized, compared, hashed or cloned. It carries a datatype id, name, version,
    /// commodity type, state and proto file name, along with the rules for the input collections.
    /// </summary>
    private static AnalysisDatatypeMetadata _metadata = new AnalysisDatatypeMetadata(
          new DatatypeId("{a7b11a78-c800-410f-bc9e-c45343a14f7e}"), "AIAcceleratorAnalysis", new System.Version("1.0.0.0"), CommodityType.Npu, DatatypeState.Dormant, "AIAcceleratorAnalysis.proto",
          new scg::List<DependencyRulesBase>()
          {
            // Declares two input collections, process information sets and AI accelerator static
            // info, each with RetrievalOptions.LastNSamples and a count of 1. Changing which
            // inputs the analysis draws on means editing this list.
            new CollectionDependencyRule<ProcessInformationSet>(RetrievalOptions.LastNSamples, 1),
            new CollectionDependencyRule<AIAcceleratorStaticInfo>(RetrievalOptions.LastNSamples, 1),
          });
    
    /// <summary>
    /// Satisfies IMetadataProvider by returning the static object, so every instance reports the
    /// same reference.
    /// </summary>
    public AnalysisDatatypeMetadata Metadata {
      get { return _metadata; }
    }
  }

}

#endregion Designer generated code
