/*
 * Describes an alert about an SMI occurrence whose duration stands out, as a protobuf message with
 * four optional fields: an SMI signature, a boundary duration, the outlier duration and the
 * original timestamp. A static holder parses the embedded descriptor, which imports the Duration,
 * Timestamp and SmiOccurrence descriptors, and the message reads its own descriptor from that
 * holder. Writing, sizing, equality, hashing and merging follow one null-means-absent pattern,
 * with WriteTo and Parser routed through InternalWriteTo and InternalMergeFrom. The class also
 * exposes a single static AlertDatatypeMetadata object, shared by every alert instance, that
 * states the type's identity, dependencies and default parameters.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

public static partial class HighSmiDurationAlertReflection {

  #region Descriptor
  /// <summary>File descriptor for HighSmiDurationAlert.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  /// <summary>
  /// Assigned by the static constructor, which runs before any static member of this holder is
  /// first used.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  static HighSmiDurationAlertReflection() {
    // Must stay a valid serialized descriptor whose four field numbers match the tags 10, 18, 26
    // and 34 used below.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "ChpIaWdoU21pRHVyYXRpb25BbGVydC5wcm90bxIfRGVsbC5UZWNoSHViLkFu",
          "YWx5dGljc0RhdGF0eXBlcxoeZ29vZ2xlL3Byb3RvYnVmL2R1cmF0aW9uLnBy",
          "b3RvGh9nb29nbGUvcHJvdG9idWYvdGltZXN0YW1wLnByb3RvGhNTbWlPY2N1",
          "cnJlbmNlLnByb3RvIuQBChRIaWdoU21pRHVyYXRpb25BbGVydBI3CglTaWdu",
          "YXR1cmUYASABKAsyJC5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLlNtaVNpZ25h",
          "dHVyZRIrCghCb3VuZGFyeRgCIAEoCzIZLmdvb2dsZS5wcm90b2J1Zi5EdXJh",
          "dGlvbhIvCgxPdXRsaWVyVmFsdWUYAyABKAsyGS5nb29nbGUucHJvdG9idWYu",
          "RHVyYXRpb24SNQoRT3JpZ2luYWxUaW1lc3RhbXAYBCABKAsyGi5nb29nbGUu",
          "cHJvdG9idWYuVGltZXN0YW1wYgZwcm90bzM="));
    // The three imported descriptors are resolved first, so their holders are initialized along
    // the way. The property names are given in field-number order 1 to 4.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::Torritix.TechHub.Datatypes.SmiOccurrenceReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.HighSmiDurationAlert), global::Torritix.TechHub.AnalyticsDatatypes.HighSmiDurationAlert.Parser, new[]{ "Signature", "Boundary", "OutlierValue", "OriginalTimestamp" }, null, null, null, null)
        }));
  }
  #endregion

}
#region Messages
/// <summary>
/// Describes a high SMI occurrence duration alert.
///
/// This alert is raised when a high SMI occurrence duration is detected as
/// defined by the region's configuration. This alert only details information
/// about the outlier value. The value is termed an outlier if it is more than
/// the defined number of standard deviations from the mean.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class HighSmiDurationAlert : pb::IMessage<HighSmiDurationAlert>
    , pb::IBufferMessage
    , Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata>
{
  /// <summary>
  /// A shared parser whose factory yields an empty alert that InternalMergeFrom then fills.
  /// </summary>
  private static readonly pb::MessageParser<HighSmiDurationAlert> _parser = new pb::MessageParser<HighSmiDurationAlert>(() => new HighSmiDurationAlert());
  /// <summary>
  /// Collects fields with unhandled tags so a parse and rewrite keeps them; null until one appears.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<HighSmiDurationAlert> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // The alert is the one message type in its file descriptor, hence index 0.
    get { return global::Torritix.TechHub.AnalyticsDatatypes.HighSmiDurationAlertReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// All four fields start null, which means not set; OnConstruction runs only if another part of
  /// the class implements it.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public HighSmiDurationAlert() {
    OnConstruction();
  }

  partial void OnConstruction();

  /// <summary>
  /// Each non-null field is taken through its own Clone instead of sharing the reference, and the
  /// unknown fields are cloned too.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public HighSmiDurationAlert(HighSmiDurationAlert other) : this() {
    signature_ = other.signature_ != null ? other.signature_.Clone() : null;
    boundary_ = other.boundary_ != null ? other.boundary_.Clone() : null;
    outlierValue_ = other.outlierValue_ != null ? other.outlierValue_.Clone() : null;
    originalTimestamp_ = other.originalTimestamp_ != null ? other.originalTimestamp_.Clone() : null;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  /// <summary>
  /// The result is a distinct top-level object, so setting a property on it leaves the source's
  /// properties as they were.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public HighSmiDurationAlert Clone() {
    return new HighSmiDurationAlert(this);
  }

  /// <summary>Field number for the "Signature" field.</summary>
  public const int SignatureFieldNumber = 1;
  /// <summary>
  /// Field 1. Null means the field is absent, and the setter stores the given reference without
  /// copying it.
  /// </summary>
  private global::Torritix.TechHub.Datatypes.SmiSignature signature_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.Datatypes.SmiSignature Signature {
    get { return signature_; }
    set {
      signature_ = value;
    }
  }

  /// <summary>Field number for the "Boundary" field.</summary>
  public const int BoundaryFieldNumber = 2;
  /// <summary>
  /// Field 2, a Duration. Null clears the field, and a non-null value is stored by reference.
  /// </summary>
  private global::Google.Protobuf.WellKnownTypes.Duration boundary_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Google.Protobuf.WellKnownTypes.Duration Boundary {
    get { return boundary_; }
    set {
      boundary_ = value;
    }
  }

  /// <summary>Field number for the "OutlierValue" field.</summary>
  public const int OutlierValueFieldNumber = 3;
  /// <summary>
  /// Field 3, also a Duration, so it uses the same message type as Boundary but a different tag.
  /// </summary>
  private global::Google.Protobuf.WellKnownTypes.Duration outlierValue_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Google.Protobuf.WellKnownTypes.Duration OutlierValue {
    get { return outlierValue_; }
    set {
      outlierValue_ = value;
    }
  }

  /// <summary>Field number for the "OriginalTimestamp" field.</summary>
  public const int OriginalTimestampFieldNumber = 4;
  /// <summary>
  /// Field 4, a Timestamp, with the same null and reference rules as the other fields.
  /// </summary>
  private global::Google.Protobuf.WellKnownTypes.Timestamp originalTimestamp_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Google.Protobuf.WellKnownTypes.Timestamp OriginalTimestamp {
    get { return originalTimestamp_; }
    set {
      originalTimestamp_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as HighSmiDurationAlert);
  }

  /// <summary>
  /// Compares all four fields with object.Equals, so two nulls are equal and one null is not. The
  /// unknown fields must match as well.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(HighSmiDurationAlert other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (!object.Equals(Signature, other.Signature)) return false;
    if (!object.Equals(Boundary, other.Boundary)) return false;
    if (!object.Equals(OutlierValue, other.OutlierValue)) return false;
    if (!object.Equals(OriginalTimestamp, other.OriginalTimestamp)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // XORs the hashes of the non-null fields into a start value of 1. Because Boundary and
    // OutlierValue share a type, swapping their values keeps the hash the same, and Equals still
    // separates the two messages.
    int hash = 1;
    if (signature_ != null) hash ^= Signature.GetHashCode();
    if (boundary_ != null) hash ^= Boundary.GetHashCode();
    if (outlierValue_ != null) hash ^= OutlierValue.GetHashCode();
    if (originalTimestamp_ != null) hash ^= OriginalTimestamp.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Gives the JSON text the DebuggerDisplay attribute shows for this alert.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Present fields are written in field order. Tag 10 is (1 << 3) | 2 for the length-delimited
    // field 1, and 18, 26 and 34 are fields 2, 3 and 4 with the same wire type.
    if (signature_ != null) {
      output.WriteRawTag(10);
      output.WriteMessage(Signature);
    }
    if (boundary_ != null) {
      output.WriteRawTag(18);
      output.WriteMessage(Boundary);
    }
    if (outlierValue_ != null) {
      output.WriteRawTag(26);
      output.WriteMessage(OutlierValue);
    }
    if (originalTimestamp_ != null) {
      output.WriteRawTag(34);
      output.WriteMessage(OriginalTimestamp);
    }
    // Unknown fields go after the known ones, so fields this class does not handle survive
    // re-encoding.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    // Each present field costs one tag byte plus ComputeMessageSize, which covers the length
    // prefix and the body. For example, a 3-byte Duration adds 1 + (1 + 3) = 5.
    if (signature_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Signature);
    }
    if (boundary_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Boundary);
    }
    if (outlierValue_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(OutlierValue);
    }
    if (originalTimestamp_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(OriginalTimestamp);
    }
    // Includes the unknown fields so the total matches what InternalWriteTo writes.
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(HighSmiDurationAlert other) {
    // Merging from null does nothing.
    if (other == null) {
      return;
    }
    // For each field set in other, an empty instance is created here if needed and other's value
    // is merged into it. Fields that are null in other are left untouched on this side.
    if (other.signature_ != null) {
      if (signature_ == null) {
        Signature = new global::Torritix.TechHub.Datatypes.SmiSignature();
      }
      Signature.MergeFrom(other.Signature);
    }
    if (other.boundary_ != null) {
      if (boundary_ == null) {
        Boundary = new global::Google.Protobuf.WellKnownTypes.Duration();
      }
      Boundary.MergeFrom(other.Boundary);
    }
    if (other.outlierValue_ != null) {
      if (outlierValue_ == null) {
        OutlierValue = new global::Google.Protobuf.WellKnownTypes.Duration();
      }
      OutlierValue.MergeFrom(other.OutlierValue);
    }
    if (other.originalTimestamp_ != null) {
      if (originalTimestamp_ == null) {
        OriginalTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
      }
      OriginalTimestamp.MergeFrom(other.OriginalTimestamp);
    }
    // Combines the unknown fields of both messages.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Reads the whole input through InternalMergeFrom; on an alert that already has values, this
    // merges rather than resets.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // Stops when ReadTag returns 0 at the end of the input. Any tag other than 10, 18, 26 or 34
    // goes to the default branch and is kept as an unknown field.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
      default:
        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        break;
      case 10: {
        if (signature_ == null) {
          Signature = new global::Torritix.TechHub.Datatypes.SmiSignature();
        }
        input.ReadMessage(Signature);
        break;
      }
      // A second Boundary in the input merges into the Duration created by the first one instead
      // of replacing it.
      case 18: {
        if (boundary_ == null) {
          Boundary = new global::Google.Protobuf.WellKnownTypes.Duration();
        }
        input.ReadMessage(Boundary);
        break;
      }
      case 26: {
        if (outlierValue_ == null) {
          OutlierValue = new global::Google.Protobuf.WellKnownTypes.Duration();
        }
        input.ReadMessage(OutlierValue);
        break;
      }
      case 34: {
        if (originalTimestamp_ == null) {
          OriginalTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
        }
        input.ReadMessage(OriginalTimestamp);
        break;
      }
    }
    }
  }

  private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{4882dc32-91cb-4bbb-bb6f-9c50082000f2}"),
      "HighSmiDurationAlert",
      new System.Version("1.0.0.0"),
      Torritix.TechHub.Sdk.Metadata.CommodityType.BIOS,
      Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      "HighSmiDurationAlert.proto",
      Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      new System.Collections.Generic.List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase> { new Torritix.TechHub.Metadata.Interfaces.AnalysisDependencyRule<SmiDurationAnalysis>(Torritix.TechHub.Metadata.Interfaces.AnalysisType.Daily, Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastSampleLastNDays, 14), new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.SmiOccurrence>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0) },
      typeof(HighSmiDurationAlertParameters))
      {
        // The object initializer runs after the constructor returns, so this instance built with
        // 1.5 is what DefaultAlertParameters holds.
        DefaultAlertParameters = new HighSmiDurationAlertParameters(1.5),
      };
  /// <summary>
  /// Returns the shared static object, not a copy, so a change to DefaultAlertParameters made
  /// through one alert is seen through every alert.
  /// </summary>
  public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata { get { return _metadata; } }
}

#endregion Messages
}

#endregion Designer generated code
