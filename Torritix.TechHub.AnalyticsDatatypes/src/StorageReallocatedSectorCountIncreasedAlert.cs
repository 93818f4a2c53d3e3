/*
 * Defines a Protocol Buffers message for a disk alert that carries an identifier string, a
 * previous and a current reallocated-sector count, and a threshold. Each field uses a wrapper
 * codec, so an unset field (null) stays distinct from zero or an empty string. Parsing runs
 * through Parser into InternalMergeFrom, which reads tags one at a time, and writing runs through
 * WriteTo into InternalWriteTo, while CalculateSize repeats the same per-field presence checks.
 * Unrecognised tags are kept in _unknownFields and take part in writing, equality and hashing. The
 * class also exposes static alert metadata, whose default ceiling is read from another alert
 * type's defaults when this type is initialized.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbo = global::Google.Protobuf.WellKnownTypes;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  #region Messages
  /// <summary>
  /// Sealed message class that serves both as a wire-format record and as an alert metadata
  /// provider through the Metadata property; the debugger shows each instance through ToString as
  /// diagnostic JSON.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class StorageReallocatedSectorCountIncreasedAlert : pb::IMessage<StorageReallocatedSectorCountIncreasedAlert>
      , pb::IMessage
      , global::System.IEquatable<StorageReallocatedSectorCountIncreasedAlert>
      , pb::IDeepCloneable<StorageReallocatedSectorCountIncreasedAlert>
      , pb::IBufferMessage
      , Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {
    /// <summary>
    /// Shared parser whose factory builds an empty instance for each parse, which InternalMergeFrom
    /// then fills.
    /// </summary>
    private static readonly pb::MessageParser<StorageReallocatedSectorCountIncreasedAlert> _parser = new pb::MessageParser<StorageReallocatedSectorCountIncreasedAlert>(() => new StorageReallocatedSectorCountIncreasedAlert());
    /// <summary>
    /// Stays null until a tag this type does not recognise is read or merged in, so messages with
    /// only known fields carry no extra set.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public static pb::MessageParser<StorageReallocatedSectorCountIncreasedAlert> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public static pbr::MessageDescriptor Descriptor {
      // Picks the message type by position, the sixth entry in the reflection class's descriptor
      // list, rather than by name.
      get { return global::Torritix.TechHub.AnalyticsDatatypes.StorageAlertReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public StorageReallocatedSectorCountIncreasedAlert() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public StorageReallocatedSectorCountIncreasedAlert(StorageReallocatedSectorCountIncreasedAlert other) : this() {
      // Direct field copies are enough here because strings are immutable and the nullable numbers
      // are value types.
      eppid_ = other.eppid_;
      previousReallocSectorCount_ = other.previousReallocSectorCount_;
      currentReallocSectorCount_ = other.currentReallocSectorCount_;
      reallocatedSectorCountIncreasedThreshold_ = other.reallocatedSectorCountIncreasedThreshold_;
      // Unknown fields are cloned so that the copy and the source do not share one mutable set.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public StorageReallocatedSectorCountIncreasedAlert Clone() {
      return new StorageReallocatedSectorCountIncreasedAlert(this);
    }

    /// <summary>Field number for the "eppid" field.</summary>
    public const int EppidFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field number 1 shifted left by three bits, combined with wire type 2
    /// (length-delimited), because wrapper values are written as embedded messages.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_eppid_codec = pb::FieldCodec.ForClassWrapper<string>(10);
    /// <summary>
    /// Null means the field is absent; an empty string is a separate, present value.
    /// </summary>
    private string eppid_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public string Eppid {
      get { return eppid_; }
      set {
        eppid_ = value;
      }
    }

    /// <summary>Field number for the "previous_realloc_sector_count" field.</summary>
    public const int PreviousReallocSectorCountFieldNumber = 2;
    /// <summary>
    /// Tag 18 = (2 &lt;&lt; 3) | 2: field 2, written as a length-delimited wrapper message.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_previousReallocSectorCount_codec = pb::FieldCodec.ForStructWrapper<ulong>(18);
    private ulong? previousReallocSectorCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public ulong? PreviousReallocSectorCount {
      get { return previousReallocSectorCount_; }
      set {
        previousReallocSectorCount_ = value;
      }
    }

    /// <summary>Field number for the "current_realloc_sector_count" field.</summary>
    public const int CurrentReallocSectorCountFieldNumber = 3;
    /// <summary>
    /// Tag 26 = (3 &lt;&lt; 3) | 2: field 3, written as a length-delimited wrapper message.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_currentReallocSectorCount_codec = pb::FieldCodec.ForStructWrapper<ulong>(26);
    private ulong? currentReallocSectorCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public ulong? CurrentReallocSectorCount {
      get { return currentReallocSectorCount_; }
      set {
        currentReallocSectorCount_ = value;
      }
    }

    /// <summary>Field number for the "reallocated_sector_count_increased_threshold" field.</summary>
    public const int ReallocatedSectorCountIncreasedThresholdFieldNumber = 4;
    /// <summary>
    /// Tag 34 = (4 &lt;&lt; 3) | 2: field 4, written as a length-delimited wrapper message; the
    /// value type is 32-bit, unlike the two 64-bit counts.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_reallocatedSectorCountIncreasedThreshold_codec = pb::FieldCodec.ForStructWrapper<uint>(34);
    private uint? reallocatedSectorCountIncreasedThreshold_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public uint? ReallocatedSectorCountIncreasedThreshold {
      get { return reallocatedSectorCountIncreasedThreshold_; }
      set {
        reallocatedSectorCountIncreasedThreshold_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public override bool Equals(object other) {
      return Equals(other as StorageReallocatedSectorCountIncreasedAlert);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public bool Equals(StorageReallocatedSectorCountIncreasedAlert other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String != compares by value, and lifted nullable != treats null as equal only to null, so
      // a count of 0 and an absent count compare unequal.
      if (Eppid != other.Eppid) return false;
      if (PreviousReallocSectorCount != other.PreviousReallocSectorCount) return false;
      if (CurrentReallocSectorCount != other.CurrentReallocSectorCount) return false;
      if (ReallocatedSectorCountIncreasedThreshold != other.ReallocatedSectorCountIncreasedThreshold) return false;
      // The static object.Equals returns true when both sets are null.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public override int GetHashCode() {
      int hash = 1;
      // Absent fields leave the hash unchanged; a present 0 also hashes to 0, so it yields the
      // same hash as an absent field even though Equals tells the two apart.
      if (eppid_ != null) hash ^= Eppid.GetHashCode();
      if (previousReallocSectorCount_ != null) hash ^= PreviousReallocSectorCount.GetHashCode();
      if (currentReallocSectorCount_ != null) hash ^= CurrentReallocSectorCount.GetHashCode();
      if (reallocatedSectorCountIncreasedThreshold_ != null) hash ^= ReallocatedSectorCountIncreasedThreshold.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public override string ToString() {
      // Output is JSON meant for logs and debugging, not for exchange.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage hands control to InternalWriteTo through the IBufferMessage interface.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order and absent ones are skipped entirely; a present
      // zero or empty value is still written, because the wrapper marks it as set.
      if (eppid_ != null) {
        _single_eppid_codec.WriteTagAndValue(ref output, Eppid);
      }
      if (previousReallocSectorCount_ != null) {
        _single_previousReallocSectorCount_codec.WriteTagAndValue(ref output, PreviousReallocSectorCount);
      }
      if (currentReallocSectorCount_ != null) {
        _single_currentReallocSectorCount_codec.WriteTagAndValue(ref output, CurrentReallocSectorCount);
      }
      if (reallocatedSectorCountIncreasedThreshold_ != null) {
        _single_reallocatedSectorCountIncreasedThreshold_codec.WriteTagAndValue(ref output, ReallocatedSectorCountIncreasedThreshold);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public int CalculateSize() {
      // Each condition must match InternalWriteTo exactly, otherwise a length prefix computed from
      // this size would disagree with the bytes actually written.
      int size = 0;
      if (eppid_ != null) {
        size += _single_eppid_codec.CalculateSizeWithTag(Eppid);
      }
      if (previousReallocSectorCount_ != null) {
        size += _single_previousReallocSectorCount_codec.CalculateSizeWithTag(PreviousReallocSectorCount);
      }
      if (currentReallocSectorCount_ != null) {
        size += _single_currentReallocSectorCount_codec.CalculateSizeWithTag(CurrentReallocSectorCount);
      }
      if (reallocatedSectorCountIncreasedThreshold_ != null) {
        size += _single_reallocatedSectorCountIncreasedThreshold_codec.CalculateSizeWithTag(ReallocatedSectorCountIncreasedThreshold);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public void MergeFrom(StorageReallocatedSectorCountIncreasedAlert other) {
      if (other == null) {
        return;
      }
      if (other.eppid_ != null) {
        // A present incoming value replaces the current one unless it is the default while this
        // side already holds a value. Example: with this.PreviousReallocSectorCount = 7 and
        // other's = 0, the result stays 7; if this side were null, it would become 0.
        if (eppid_ == null || other.Eppid != "") {
          Eppid = other.Eppid;
        }
      }
      if (other.previousReallocSectorCount_ != null) {
        if (previousReallocSectorCount_ == null || other.PreviousReallocSectorCount != 0UL) {
          PreviousReallocSectorCount = other.PreviousReallocSectorCount;
        }
      }
      if (other.currentReallocSectorCount_ != null) {
        if (currentReallocSectorCount_ == null || other.CurrentReallocSectorCount != 0UL) {
          CurrentReallocSectorCount = other.CurrentReallocSectorCount;
        }
      }
      if (other.reallocatedSectorCountIncreasedThreshold_ != null) {
        if (reallocatedSectorCountIncreasedThreshold_ == null || other.ReallocatedSectorCountIncreasedThreshold != 0) {
          ReallocatedSectorCountIncreasedThreshold = other.ReallocatedSectorCountIncreasedThreshold;
        }
      }
      // Unknown fields from both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.4")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 once the input or the current length limit is exhausted, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any unmatched tag, including a known field sent with a different wire type, is
            // stored as unknown so that it survives a re-write.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            string value = _single_eppid_codec.Read(ref input);
            // When a field occurs more than once in the stream, a later value wins unless it is
            // empty while a value is already set, the same rule MergeFrom uses.
            if (eppid_ == null || value != "") {
              Eppid = value;
            }
            break;
          }
          case 18: {
            ulong? value = _single_previousReallocSectorCount_codec.Read(ref input);
            // Comparing the nullable value with 0UL means a decoded 0 overwrites only an absent
            // count.
            if (previousReallocSectorCount_ == null || value != 0UL) {
              PreviousReallocSectorCount = value;
            }
            break;
          }
          case 26: {
            ulong? value = _single_currentReallocSectorCount_codec.Read(ref input);
            if (currentReallocSectorCount_ == null || value != 0UL) {
              CurrentReallocSectorCount = value;
            }
            break;
          }
          case 34: {
            uint? value = _single_reallocatedSectorCountIncreasedThreshold_codec.Read(ref input);
            if (reallocatedSectorCountIncreasedThreshold_ == null || value != 0) {
              ReallocatedSectorCountIncreasedThreshold = value;
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// Creates a TooHigh alert instance only to read its default parameters; if those are not of
    /// the expected parameter type, the fallback ceiling is 5000. Because the result is used by the
    /// static _metadata initializer, this runs once during type initialization and also triggers
    /// the other alert type's initialization.
    /// </summary>
    private static ulong GetReallocatedSectorCountCeiling() {
      StorageReallocatedSectorCountTooHighAlert ALERT = new StorageReallocatedSectorCountTooHighAlert();
      if (ALERT.Metadata.DefaultAlertParameters is ReallocatedSectorCountTooHighAlertParameters parameters) {
        return parameters.ReallocatedSectorCountCeiling;
      }
      return 5000;
    }

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// One metadata object is shared by every instance; the Metadata property returns this same
    /// reference each time.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{e46822a6-5852-4248-9704-ebc18d24748f}"),
      name: "StorageReallocatedSectorCountIncreasedAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.Disk,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "StorageAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          // Declares that computing this alert needs the last two SmartDynamicInfo samples and the
          // last single SmartStaticInfo sample.
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.SmartDynamicInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 2),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.SmartStaticInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1)
        },
      alertParametersType: typeof(ReallocatedSectorCountIncreasedAlertParameters))
    {
      // Default parameters set the increase threshold to 150 and take the ceiling from
      // GetReallocatedSectorCountCeiling, so the ceiling follows the TooHigh alert's default
      // rather than a fixed number here.
      DefaultAlertParameters = new ReallocatedSectorCountIncreasedAlertParameters()
      {
        ReallocatedSectorCountIncreasedThreshold = 150,
        ReallocatedSectorCountCeiling = GetReallocatedSectorCountCeiling()
      },
      Description = "Reallocated sector count has increased."
    };
  }
  #endregion
}

#endregion Designer generated code
