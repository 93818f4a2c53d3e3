/*
 * Holds one thermal analysis result as a protobuf message: a location enum, a nested temperature
 * statistics message, and nine optional percentages for temperature bands running from above 100
 * down to 30 or below. Bytes come in through Parser or MergeFrom(CodedInputStream), which hand off
 * to InternalMergeFrom, and go out through WriteTo, which hands off to InternalWriteTo, while
 * CalculateSize predicts the byte count. Writing, sizing, hashing and merging all treat a null
 * band, null statistics or an Unknown location as absent. Tags that no case matches are kept in
 * _unknownFields and written back out, and Metadata exposes a static catalog entry for the type.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

using Torritix.TechHub.Metadata;

using Torritix.TechHub.Datatypes;
namespace Torritix.TechHub.AnalyticsDatatypes {
  /// <summary>
  /// The set of aggregated computes and related metrics that characterize a "Thermal" event
  /// rollup type: individual. generated automatically, not user editable
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ThermalAnalysis : pb::IMessage<ThermalAnalysis>
      , pb::IBufferMessage, pb::IMessage
      , global::System.IEquatable<ThermalAnalysis>
      , global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<AnalysisDatatypeMetadata>
      , pb::IDeepCloneable<ThermalAnalysis>
  {
    /// <summary>
    /// Shared parser whose factory builds a fresh empty instance for each parse, and
    /// InternalMergeFrom then fills that instance.
    /// </summary>
    private static readonly pb::MessageParser<ThermalAnalysis> _parser = new pb::MessageParser<ThermalAnalysis>(() => new ThermalAnalysis());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ThermalAnalysis> Parser { get { return _parser; } }

    /// <summary>
    /// Holds every field read from the wire whose tag matches no case in InternalMergeFrom. It
    /// stays null until the first such field arrives, so each member that uses it checks for null
    /// first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Takes the first message type declared in the generated reflection descriptor for this
      // proto file. Reordering the messages in that file would change which type index 0 resolves
      // to.
      get { return global::Torritix.TechHub.AnalyticsDatatypes.ThermalAnalysisReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit IMessage implementation that returns the same static descriptor, so code that
      // holds only the interface still sees this message's schema.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ThermalAnalysis() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ThermalAnalysis(ThermalAnalysis other) : this() {
      // The enum is a value type, so assigning it is enough to copy it.
      location_ = other.location_;
      // The statistics sub-message is cloned rather than shared, so a later change to the copy's
      // statistics cannot reach the source, and a null stays null.
      temperatureInCelsius_ = other.temperatureInCelsius_ != null ? other.temperatureInCelsius_.Clone() : null;
      // Each band is a nullable float, a value type, so assigning it copies both the number and
      // whether it is present.
      TemperatureInCelsiusGt100Percentage = other.TemperatureInCelsiusGt100Percentage;
      TemperatureInCelsius90To100Percentage = other.TemperatureInCelsius90To100Percentage;
      TemperatureInCelsius80To90Percentage = other.TemperatureInCelsius80To90Percentage;
      TemperatureInCelsius70To80Percentage = other.TemperatureInCelsius70To80Percentage;
      TemperatureInCelsius60To70Percentage = other.TemperatureInCelsius60To70Percentage;
      TemperatureInCelsius50To60Percentage = other.TemperatureInCelsius50To60Percentage;
      TemperatureInCelsius40To50Percentage = other.TemperatureInCelsius40To50Percentage;
      TemperatureInCelsius30To40Percentage = other.TemperatureInCelsius30To40Percentage;
      TemperatureInCelsiusLe30Percentage = other.TemperatureInCelsiusLe30Percentage;
      // Unknown fields are cloned as well, which keeps a copy byte-for-byte equivalent to its
      // source when it is written out.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ThermalAnalysis Clone() {
      // Deep copy that goes through the copy constructor, so changes made to the clone do not
      // affect this instance.
      return new ThermalAnalysis(this);
    }

    /// <summary>Field number for the "location" field.</summary>
    public const int LocationFieldNumber = 1;
    /// <summary>
    /// Starts at Unknown, and Unknown is the value that InternalWriteTo, CalculateSize, GetHashCode
    /// and MergeFrom(ThermalAnalysis) all treat as not set.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.ThermalLocation location_ = global::Torritix.TechHub.Datatypes.ThermalLocation.Unknown;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.ThermalLocation Location {
      get { return location_; }
      set {
        location_ = value;
      }
    }

    /// <summary>Field number for the "temperatureInCelsius" field.</summary>
    public const int TemperatureInCelsiusFieldNumber = 2;
    /// <summary>
    /// Null means the statistics are absent, so nothing is written for field 2 and a merge leaves
    /// the target's statistics untouched.
    /// </summary>
    private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics temperatureInCelsius_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics TemperatureInCelsius {
      get { return temperatureInCelsius_; }
      set {
        temperatureInCelsius_ = value;
      }
    }

    /// <summary>Field number for the "temperatureInCelsiusGt100Percentage" field.</summary>
    public const int TemperatureInCelsiusGt100PercentageFieldNumber = 3;
    /// <summary>
    /// Codec for the wrapper message on field 3. Its tag 26 is 3 shifted left by 3, plus wire type
    /// 2 for length-delimited data (24 + 2).
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_temperatureInCelsiusGt100Percentage_codec
        = pb::FieldCodec.ForStructWrapper<float>(26);
    /// <summary>
    /// Null means absent, while a value of 0 is still present and is written out, unlike a plain
    /// float field where 0 counts as the default and is skipped.
    /// </summary>
    private float? temperatureInCelsiusGt100Percentage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? TemperatureInCelsiusGt100Percentage {
      get { return temperatureInCelsiusGt100Percentage_; }
      set {
        temperatureInCelsiusGt100Percentage_ = value;
      }
    }

    /// <summary>Field number for the "temperatureInCelsius90To100Percentage" field.</summary>
    public const int TemperatureInCelsius90To100PercentageFieldNumber = 4;
    /// <summary>
    /// Same wrapper codec for field 4, with tag 34 = 4 × 8 + 2. Each of the later band codecs
    /// follows this pattern, up to field 11 with tag 90 = 11 × 8 + 2.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_temperatureInCelsius90To100Percentage_codec
        = pb::FieldCodec.ForStructWrapper<float>(34);
    private float? temperatureInCelsius90To100Percentage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? TemperatureInCelsius90To100Percentage {
      get { return temperatureInCelsius90To100Percentage_; }
      set {
        temperatureInCelsius90To100Percentage_ = value;
      }
    }

    /// <summary>Field number for the "temperatureInCelsius80To90Percentage" field.</summary>
    public const int TemperatureInCelsius80To90PercentageFieldNumber = 5;
    private static readonly pb::FieldCodec<float?> _single_temperatureInCelsius80To90Percentage_codec
        = pb::FieldCodec.ForStructWrapper<float>(42);
    private float? temperatureInCelsius80To90Percentage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? TemperatureInCelsius80To90Percentage {
      get { return temperatureInCelsius80To90Percentage_; }
      set {
        temperatureInCelsius80To90Percentage_ = value;
      }
    }

    /// <summary>Field number for the "temperatureInCelsius70To80Percentage" field.</summary>
    public const int TemperatureInCelsius70To80PercentageFieldNumber = 6;
    private static readonly pb::FieldCodec<float?> _single_temperatureInCelsius70To80Percentage_codec
        = pb::FieldCodec.ForStructWrapper<float>(50);
    private float? temperatureInCelsius70To80Percentage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? TemperatureInCelsius70To80Percentage {
      get { return temperatureInCelsius70To80Percentage_; }
      set {
        temperatureInCelsius70To80Percentage_ = value;
      }
    }

    /// <summary>Field number for the "temperatureInCelsius60To70Percentage" field.</summary>
    public const int TemperatureInCelsius60To70PercentageFieldNumber = 7;
    private static readonly pb::FieldCodec<float?> _single_temperatureInCelsius60To70Percentage_codec
        = pb::FieldCodec.ForStructWrapper<float>(58);
    private float? temperatureInCelsius60To70Percentage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? TemperatureInCelsius60To70Percentage {
      get { return temperatureInCelsius60To70Percentage_; }
      set {
        temperatureInCelsius60To70Percentage_ = value;
      }
    }

    /// <summary>Field number for the "temperatureInCelsius50To60Percentage" field.</summary>
    public const int TemperatureInCelsius50To60PercentageFieldNumber = 8;
    private static readonly pb::FieldCodec<float?> _single_temperatureInCelsius50To60Percentage_codec
        = pb::FieldCodec.ForStructWrapper<float>(66);
    private float? temperatureInCelsius50To60Percentage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? TemperatureInCelsius50To60Percentage {
      get { return temperatureInCelsius50To60Percentage_; }
      set {
        temperatureInCelsius50To60Percentage_ = value;
      }
    }

    /// <summary>Field number for the "temperatureInCelsius40To50Percentage" field.</summary>
    public const int TemperatureInCelsius40To50PercentageFieldNumber = 9;
    private static readonly pb::FieldCodec<float?> _single_temperatureInCelsius40To50Percentage_codec
        = pb::FieldCodec.ForStructWrapper<float>(74);
    private float? temperatureInCelsius40To50Percentage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? TemperatureInCelsius40To50Percentage {
      get { return temperatureInCelsius40To50Percentage_; }
      set {
        temperatureInCelsius40To50Percentage_ = value;
      }
    }

    /// <summary>Field number for the "temperatureInCelsius30To40Percentage" field.</summary>
    public const int TemperatureInCelsius30To40PercentageFieldNumber = 10;
    private static readonly pb::FieldCodec<float?> _single_temperatureInCelsius30To40Percentage_codec
        = pb::FieldCodec.ForStructWrapper<float>(82);
    private float? temperatureInCelsius30To40Percentage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? TemperatureInCelsius30To40Percentage {
      get { return temperatureInCelsius30To40Percentage_; }
      set {
        temperatureInCelsius30To40Percentage_ = value;
      }
    }

    /// <summary>Field number for the "temperatureInCelsiusLe30Percentage" field.</summary>
    public const int TemperatureInCelsiusLe30PercentageFieldNumber = 11;
    /// <summary>
    /// Codec for field 11, the band at 30 or below, with tag 90. InternalMergeFrom must list the
    /// same tag in its switch for this field to be read back.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_temperatureInCelsiusLe30Percentage_codec
        = pb::FieldCodec.ForStructWrapper<float>(90);
    private float? temperatureInCelsiusLe30Percentage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? TemperatureInCelsiusLe30Percentage {
      get { return temperatureInCelsiusLe30Percentage_; }
      set {
        temperatureInCelsiusLe30Percentage_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns an argument of any other type into null, and the typed overload then
      // returns false for it.
      return Equals(other as ThermalAnalysis);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ThermalAnalysis other) {
      // A null argument is never equal to an existing instance.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Identical references are equal without any field being compared.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Location is compared directly, so an Unknown location on one side and a set location on
      // the other counts as a difference.
      if (Location != other.Location) return false;
      // object.Equals treats two null statistics as equal and otherwise defers to the statistics
      // message's own Equals.
      if (!object.Equals(TemperatureInCelsius, other.TemperatureInCelsius)) return false;
      // Compares the raw bits of the float. Two NaNs with the same bits are equal here, while 0
      // and -0 are not, and a null on only one side counts as a difference.
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(TemperatureInCelsiusGt100Percentage, other.TemperatureInCelsiusGt100Percentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(TemperatureInCelsius90To100Percentage, other.TemperatureInCelsius90To100Percentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(TemperatureInCelsius80To90Percentage, other.TemperatureInCelsius80To90Percentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(TemperatureInCelsius70To80Percentage, other.TemperatureInCelsius70To80Percentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(TemperatureInCelsius60To70Percentage, other.TemperatureInCelsius60To70Percentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(TemperatureInCelsius50To60Percentage, other.TemperatureInCelsius50To60Percentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(TemperatureInCelsius40To50Percentage, other.TemperatureInCelsius40To50Percentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(TemperatureInCelsius30To40Percentage, other.TemperatureInCelsius30To40Percentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(TemperatureInCelsiusLe30Percentage, other.TemperatureInCelsiusLe30Percentage)) return false;
      // The static Equals treats two null sets as equal, so two instances that never saw an
      // unknown tag can still match.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each present field. A field that is absent contributes nothing,
      // which keeps the hash in line with what serialization writes.
      int hash = 1;
      // Unknown is skipped, just as it is when writing. Equal instances share the same Location,
      // so skipping it cannot give them different hashes.
      if (Location != global::Torritix.TechHub.Datatypes.ThermalLocation.Unknown) hash ^= Location.GetHashCode();
      // The statistics hash is folded in only when the sub-message exists.
      if (temperatureInCelsius_ != null) hash ^= TemperatureInCelsius.GetHashCode();
      // Uses the same bitwise comparer as Equals, so two values that Equals treats as equal, such
      // as two matching NaNs, also hash alike.
      if (temperatureInCelsiusGt100Percentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(TemperatureInCelsiusGt100Percentage);
      if (temperatureInCelsius90To100Percentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(TemperatureInCelsius90To100Percentage);
      if (temperatureInCelsius80To90Percentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(TemperatureInCelsius80To90Percentage);
      if (temperatureInCelsius70To80Percentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(TemperatureInCelsius70To80Percentage);
      if (temperatureInCelsius60To70Percentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(TemperatureInCelsius60To70Percentage);
      if (temperatureInCelsius50To60Percentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(TemperatureInCelsius50To60Percentage);
      if (temperatureInCelsius40To50Percentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(TemperatureInCelsius40To50Percentage);
      if (temperatureInCelsius30To40Percentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(TemperatureInCelsius30To40Percentage);
      if (temperatureInCelsiusLe30Percentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(TemperatureInCelsiusLe30Percentage);
      // Unknown fields take part in the hash just as they take part in Equals.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text for diagnostics, and this text is what the DebuggerDisplay attribute on
      // the class shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Goes through the buffer-based path, which ends up in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // An Unknown location is never written, so a reader that sees no field 1 gets Unknown back
      // by default.
      if (Location != global::Torritix.TechHub.Datatypes.ThermalLocation.Unknown) {
        // Tag 8 is field 1 shifted left by 3 with wire type 0 for a varint.
        output.WriteRawTag(8);
        output.WriteEnum((int) Location);
      }
      // The statistics are written only when present. Tag 18 = 2 × 8 + 2 marks a length-delimited
      // sub-message.
      if (temperatureInCelsius_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(TemperatureInCelsius);
      }
      // Each band is written only when non-null, and its codec adds the tag and wraps the float.
      // Fields go out in field-number order, and CalculateSize must test presence the same way so
      // that length prefixes computed for this message stay correct.
      if (temperatureInCelsiusGt100Percentage_ != null) {
        _single_temperatureInCelsiusGt100Percentage_codec.WriteTagAndValue(ref output, TemperatureInCelsiusGt100Percentage);
      }
      if (temperatureInCelsius90To100Percentage_ != null) {
        _single_temperatureInCelsius90To100Percentage_codec.WriteTagAndValue(ref output, TemperatureInCelsius90To100Percentage);
      }
      if (temperatureInCelsius80To90Percentage_ != null) {
        _single_temperatureInCelsius80To90Percentage_codec.WriteTagAndValue(ref output, TemperatureInCelsius80To90Percentage);
      }
      if (temperatureInCelsius70To80Percentage_ != null) {
        _single_temperatureInCelsius70To80Percentage_codec.WriteTagAndValue(ref output, TemperatureInCelsius70To80Percentage);
      }
      if (temperatureInCelsius60To70Percentage_ != null) {
        _single_temperatureInCelsius60To70Percentage_codec.WriteTagAndValue(ref output, TemperatureInCelsius60To70Percentage);
      }
      if (temperatureInCelsius50To60Percentage_ != null) {
        _single_temperatureInCelsius50To60Percentage_codec.WriteTagAndValue(ref output, TemperatureInCelsius50To60Percentage);
      }
      if (temperatureInCelsius40To50Percentage_ != null) {
        _single_temperatureInCelsius40To50Percentage_codec.WriteTagAndValue(ref output, TemperatureInCelsius40To50Percentage);
      }
      if (temperatureInCelsius30To40Percentage_ != null) {
        _single_temperatureInCelsius30To40Percentage_codec.WriteTagAndValue(ref output, TemperatureInCelsius30To40Percentage);
      }
      if (temperatureInCelsiusLe30Percentage_ != null) {
        _single_temperatureInCelsiusLe30Percentage_codec.WriteTagAndValue(ref output, TemperatureInCelsiusLe30Percentage);
      }
      // Unknown fields are appended last, which keeps data that this schema does not know about
      // from being lost on a round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // The presence tests here must match InternalWriteTo exactly, because an enclosing message
      // writes this total as the length prefix before the bytes.
      int size = 0;
      if (Location != global::Torritix.TechHub.Datatypes.ThermalLocation.Unknown) {
        // The 1 is the tag byte: every tag in this message is below 128, so each fits in a single
        // varint byte.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Location);
      }
      if (temperatureInCelsius_ != null) {
        // One tag byte, plus the sub-message size with its own length prefix as counted by
        // ComputeMessageSize.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TemperatureInCelsius);
      }
      if (temperatureInCelsiusGt100Percentage_ != null) {
        // The codec counts the tag, the length prefix and the wrapped float together.
        size += _single_temperatureInCelsiusGt100Percentage_codec.CalculateSizeWithTag(TemperatureInCelsiusGt100Percentage);
      }
      if (temperatureInCelsius90To100Percentage_ != null) {
        size += _single_temperatureInCelsius90To100Percentage_codec.CalculateSizeWithTag(TemperatureInCelsius90To100Percentage);
      }
      if (temperatureInCelsius80To90Percentage_ != null) {
        size += _single_temperatureInCelsius80To90Percentage_codec.CalculateSizeWithTag(TemperatureInCelsius80To90Percentage);
      }
      if (temperatureInCelsius70To80Percentage_ != null) {
        size += _single_temperatureInCelsius70To80Percentage_codec.CalculateSizeWithTag(TemperatureInCelsius70To80Percentage);
      }
      if (temperatureInCelsius60To70Percentage_ != null) {
        size += _single_temperatureInCelsius60To70Percentage_codec.CalculateSizeWithTag(TemperatureInCelsius60To70Percentage);
      }
      if (temperatureInCelsius50To60Percentage_ != null) {
        size += _single_temperatureInCelsius50To60Percentage_codec.CalculateSizeWithTag(TemperatureInCelsius50To60Percentage);
      }
      if (temperatureInCelsius40To50Percentage_ != null) {
        size += _single_temperatureInCelsius40To50Percentage_codec.CalculateSizeWithTag(TemperatureInCelsius40To50Percentage);
      }
      if (temperatureInCelsius30To40Percentage_ != null) {
        size += _single_temperatureInCelsius30To40Percentage_codec.CalculateSizeWithTag(TemperatureInCelsius30To40Percentage);
      }
      if (temperatureInCelsiusLe30Percentage_ != null) {
        size += _single_temperatureInCelsiusLe30Percentage_codec.CalculateSizeWithTag(TemperatureInCelsiusLe30Percentage);
      }
      // Unknown fields add their stored bytes to the total.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ThermalAnalysis other) {
      // A null source is ignored, so merging null changes nothing.
      if (other == null) {
        return;
      }
      // Only a set location overwrites. Merging a source whose location is Unknown keeps this
      // instance's value.
      if (other.Location != global::Torritix.TechHub.Datatypes.ThermalLocation.Unknown) {
        Location = other.Location;
      }
      if (other.temperatureInCelsius_ != null) {
        // The statistics object is created before merging when this side has none, so that
        // MergeFrom always has a target.
        if (temperatureInCelsius_ == null) {
          TemperatureInCelsius = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
        }
        // Merges field by field into the existing statistics rather than replacing them, so values
        // the source lacks survive.
        TemperatureInCelsius.MergeFrom(other.TemperatureInCelsius);
      }
      if (other.temperatureInCelsiusGt100Percentage_ != null) {
        // A source value of 0 fills an empty slot but does not overwrite a value already present.
        // With 0.4 here and 0 in the source, 0.4 stays; with null here and 0 in the source, the
        // result is 0. Every band below follows the same rule.
        if (temperatureInCelsiusGt100Percentage_ == null || other.TemperatureInCelsiusGt100Percentage != 0F) {
          TemperatureInCelsiusGt100Percentage = other.TemperatureInCelsiusGt100Percentage;
        }
      }
      if (other.temperatureInCelsius90To100Percentage_ != null) {
        if (temperatureInCelsius90To100Percentage_ == null || other.TemperatureInCelsius90To100Percentage != 0F) {
          TemperatureInCelsius90To100Percentage = other.TemperatureInCelsius90To100Percentage;
        }
      }
      if (other.temperatureInCelsius80To90Percentage_ != null) {
        if (temperatureInCelsius80To90Percentage_ == null || other.TemperatureInCelsius80To90Percentage != 0F) {
          TemperatureInCelsius80To90Percentage = other.TemperatureInCelsius80To90Percentage;
        }
      }
      if (other.temperatureInCelsius70To80Percentage_ != null) {
        if (temperatureInCelsius70To80Percentage_ == null || other.TemperatureInCelsius70To80Percentage != 0F) {
          TemperatureInCelsius70To80Percentage = other.TemperatureInCelsius70To80Percentage;
        }
      }
      if (other.temperatureInCelsius60To70Percentage_ != null) {
        if (temperatureInCelsius60To70Percentage_ == null || other.TemperatureInCelsius60To70Percentage != 0F) {
          TemperatureInCelsius60To70Percentage = other.TemperatureInCelsius60To70Percentage;
        }
      }
      if (other.temperatureInCelsius50To60Percentage_ != null) {
        if (temperatureInCelsius50To60Percentage_ == null || other.TemperatureInCelsius50To60Percentage != 0F) {
          TemperatureInCelsius50To60Percentage = other.TemperatureInCelsius50To60Percentage;
        }
      }
      if (other.temperatureInCelsius40To50Percentage_ != null) {
        if (temperatureInCelsius40To50Percentage_ == null || other.TemperatureInCelsius40To50Percentage != 0F) {
          TemperatureInCelsius40To50Percentage = other.TemperatureInCelsius40To50Percentage;
        }
      }
      if (other.temperatureInCelsius30To40Percentage_ != null) {
        if (temperatureInCelsius30To40Percentage_ == null || other.TemperatureInCelsius30To40Percentage != 0F) {
          TemperatureInCelsius30To40Percentage = other.TemperatureInCelsius30To40Percentage;
        }
      }
      if (other.temperatureInCelsiusLe30Percentage_ != null) {
        if (temperatureInCelsiusLe30Percentage_ == null || other.TemperatureInCelsiusLe30Percentage != 0F) {
          TemperatureInCelsiusLe30Percentage = other.TemperatureInCelsiusLe30Percentage;
        }
      }
      // Unknown fields from both sides are combined rather than one replacing the other.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Delegates to the buffer-based reader, which calls InternalMergeFrom.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Fields can arrive in any
      // order and may repeat.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag that no case matches is stored rather than dropped, so it is written back
            // out unchanged later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The number read is cast straight to the enum with no range check, so a value this
            // build does not define is kept as a plain number.
            Location = (global::Torritix.TechHub.Datatypes.ThermalLocation) input.ReadEnum();
            break;
          }
          case 18: {
            // A repeated field 2 merges into the statistics already read instead of replacing
            // them.
            if (temperatureInCelsius_ == null) {
              TemperatureInCelsius = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
            }
            input.ReadMessage(TemperatureInCelsius);
            break;
          }
          case 26: {
            float? value = _single_temperatureInCelsiusGt100Percentage_codec.Read(ref input);
            // Same rule as MergeFrom: a 0 read from the wire is stored only if the band was still
            // null. So if the same tag appears twice, a later 0 does not erase an earlier non-zero
            // value.
            if (temperatureInCelsiusGt100Percentage_ == null || value != 0F) {
              TemperatureInCelsiusGt100Percentage = value;
            }
            break;
          }
          case 34: {
            float? value = _single_temperatureInCelsius90To100Percentage_codec.Read(ref input);
            if (temperatureInCelsius90To100Percentage_ == null || value != 0F) {
              TemperatureInCelsius90To100Percentage = value;
            }
            break;
          }
          case 42: {
            float? value = _single_temperatureInCelsius80To90Percentage_codec.Read(ref input);
            if (temperatureInCelsius80To90Percentage_ == null || value != 0F) {
              TemperatureInCelsius80To90Percentage = value;
            }
            break;
          }
          case 50: {
            float? value = _single_temperatureInCelsius70To80Percentage_codec.Read(ref input);
            if (temperatureInCelsius70To80Percentage_ == null || value != 0F) {
              TemperatureInCelsius70To80Percentage = value;
            }
            break;
          }
          case 58: {
            float? value = _single_temperatureInCelsius60To70Percentage_codec.Read(ref input);
            if (temperatureInCelsius60To70Percentage_ == null || value != 0F) {
              TemperatureInCelsius60To70Percentage = value;
            }
            break;
          }
          case 66: {
            float? value = _single_temperatureInCelsius50To60Percentage_codec.Read(ref input);
            if (temperatureInCelsius50To60Percentage_ == null || value != 0F) {
              TemperatureInCelsius50To60Percentage = value;
            }
            break;
          }
          case 74: {
            float? value = _single_temperatureInCelsius40To50Percentage_codec.Read(ref input);
            if (temperatureInCelsius40To50Percentage_ == null || value != 0F) {
              TemperatureInCelsius40To50Percentage = value;
            }
            break;
          }
          case 82: {
            float? value = _single_temperatureInCelsius30To40Percentage_codec.Read(ref input);
            if (temperatureInCelsius30To40Percentage_ == null || value != 0F) {
              TemperatureInCelsius30To40Percentage = value;
            }
            break;
          }
          // Field 11, the band at 30 or below. Its tag must match the one given to this field's
          // codec, or the field lands in _unknownFields.
          case 90: {
            float? value = _single_temperatureInCelsiusLe30Percentage_codec.Read(ref input);
            if (temperatureInCelsiusLe30Percentage_ == null || value != 0F) {
              TemperatureInCelsiusLe30Percentage = value;
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// This is the catalog entry for the type: its id, name, version, commodity, state and source
    /// proto file. The single dependency rule ties each analysis to ThermalInfo records retrieved
    /// as the last N samples; the trailing 1 is passed to the rule as the sample count.
    /// </summary>
    private static readonly AnalysisDatatypeMetadata _metadata = new AnalysisDatatypeMetadata(new global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{85b7c47d-f34a-472d-a1f7-45376b24e6d7}"), "ThermalAnalysis", new System.Version("1.0.0.0"), Torritix.TechHub.Sdk.Metadata.CommodityType.Thermistor, Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled, "ThermalAnalysis.proto", new System.Collections.Generic.List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>{
      new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<global::Torritix.TechHub.Datatypes.ThermalInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1)
     });

    /// <summary>
    /// Returns the shared static catalog entry, so every instance reports the same id, version and
    /// dependency rule.
    /// </summary>
    public AnalysisDatatypeMetadata Metadata => _metadata;

  }

}

#endregion Designer generated code
