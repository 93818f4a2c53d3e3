/*
 * Defines two protocol buffer messages: an alert holding a previous and a current address string,
 * and an analysis holding two optional float averages. It also defines static holders that build
 * file descriptors from embedded serialized bytes. Each message reads input through
 * InternalMergeFrom, writes through InternalWriteTo and measures its output through CalculateSize,
 * and these three must agree field by field. Each field is nullable, so null means absent: absent
 * fields are skipped on write, and tags that are not recognized are kept in an unknown-field set
 * for round trips. Each message also exposes per-type metadata through IMetadataProvider, built
 * once per type, that lists the other datatypes it depends on.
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
  /// The debugger shows the JSON form from ToString. Instances are mutable, and every member reads
  /// and writes the same backing fields with no locking.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class BluetoothMacChangeAlert : pb::IMessage<BluetoothMacChangeAlert>, pb::IMessage, global::System.IEquatable<BluetoothMacChangeAlert>, pb::IDeepCloneable<BluetoothMacChangeAlert>, pb::IBufferMessage, global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.AlertDatatypeMetadata> {
    /// <summary>
    /// The factory creates a new empty instance for each parse, and ReadRawMessage then fills it
    /// through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<BluetoothMacChangeAlert> _parser = new pb::MessageParser<BluetoothMacChangeAlert>(() => new BluetoothMacChangeAlert());
    /// <summary>
    /// Holds every tag that InternalMergeFrom did not match, so the tag is written back out
    /// unchanged. It stays null until the first unknown tag arrives, which is why every member
    /// checks it for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<BluetoothMacChangeAlert> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 picks the first message declared in the holder's file descriptor, so this index
      // depends on the order in which that file declares its messages.
      get { return global::Torritix.TechHub.AnalyticsDatatypes.BluetoothMacChangeAlertReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public BluetoothMacChangeAlert() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public BluetoothMacChangeAlert(BluetoothMacChangeAlert other) : this() {
      // Strings are immutable, so sharing the references is enough. A null source stays null, so a
      // field that is absent in the source is also absent in the copy.
      PreviousMacAddress = other.PreviousMacAddress;
      CurrentMacAddress = other.CurrentMacAddress;
      // The unknown fields are cloned rather than shared, so a later merge into the copy does not
      // change the source's set.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public BluetoothMacChangeAlert Clone() {
      return new BluetoothMacChangeAlert(this);
    }

    /// <summary>Field number for the "PreviousMacAddress" field.</summary>
    public const int PreviousMacAddressFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field number 1 shifted left three bits plus wire type 2 (length-delimited): 1*8+2
    /// = 10. The wrapper codec writes the string inside a nested wrapper message, which is what
    /// lets null mean absent while "" stays a present value.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_previousMacAddress_codec = pb::FieldCodec.ForClassWrapper<string>(10);
    /// <summary>
    /// Null means not set. InternalWriteTo, CalculateSize and GetHashCode test this field directly
    /// instead of going through the property.
    /// </summary>
    private string previousMacAddress_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string PreviousMacAddress {
      get { return previousMacAddress_; }
      set {
        // There is no null check, so assigning null clears the field and InternalWriteTo then
        // omits it.
        previousMacAddress_ = value;
      }
    }

    /// <summary>Field number for the "CurrentMacAddress" field.</summary>
    public const int CurrentMacAddressFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field number 2 with wire type 2: 2*8+2 = 18.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_currentMacAddress_codec = pb::FieldCodec.ForClassWrapper<string>(18);
    private string currentMacAddress_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string CurrentMacAddress {
      get { return currentMacAddress_; }
      set {
        currentMacAddress_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // Null and objects of any other type become null through the as cast, so the typed overload
      // returns false for them.
      return Equals(other as BluetoothMacChangeAlert);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(BluetoothMacChangeAlert other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // This is an ordinal string comparison, so null and "" are unequal: an absent address and an
      // empty one do not match.
      if (PreviousMacAddress != other.PreviousMacAddress) return false;
      if (CurrentMacAddress != other.CurrentMacAddress) return false;
      // Unknown fields count toward equality, so two messages with the same addresses but
      // different unrecognized tags are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1, and each present field is XORed in. Absent fields add nothing, which
      // keeps the hash consistent with Equals.
      int hash = 1;
      if (previousMacAddress_ != null) hash ^= PreviousMacAddress.GetHashCode();
      if (currentMacAddress_ != null) hash ^= CurrentMacAddress.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo with a write context over the stream.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, and unknown fields go last. A null field writes
      // no bytes at all, while "" still writes a tag and an empty wrapper.
      if (previousMacAddress_ != null) {
        _single_previousMacAddress_codec.WriteTagAndValue(ref output, PreviousMacAddress);
      }
      if (currentMacAddress_ != null) {
        _single_currentMacAddress_codec.WriteTagAndValue(ref output, CurrentMacAddress);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // The total must equal exactly the bytes InternalWriteTo emits. Any field added to or
      // dropped from one of the two methods needs the same change in the other.
      int size = 0;
      if (previousMacAddress_ != null) {
        size += _single_previousMacAddress_codec.CalculateSizeWithTag(PreviousMacAddress);
      }
      if (currentMacAddress_ != null) {
        size += _single_currentMacAddress_codec.CalculateSizeWithTag(CurrentMacAddress);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(BluetoothMacChangeAlert other) {
      // Merging null is a no-op and leaves every field unchanged.
      if (other == null) {
        return;
      }
      if (other.previousMacAddress_ != null) {
        // A set value in other replaces ours unless ours is already set and other's value is "".
        // For example, ours "A" and other "" gives "A"; ours null and other "" gives ""; ours "A"
        // and other "B" gives "B".
        if (previousMacAddress_ == null || other.PreviousMacAddress != "") {
          PreviousMacAddress = other.PreviousMacAddress;
        }
      }
      if (other.currentMacAddress_ != null) {
        if (currentMacAddress_ == null || other.CurrentMacAddress != "") {
          CurrentMacAddress = other.CurrentMacAddress;
        }
      }
      // The result holds the unknown fields of both messages, ours first and then other's.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reading into an existing instance merges into it rather than replacing it, following the
      // same rules as InternalMergeFrom.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 ends the loop; ReadTag returns it at the end of the input or of the current
      // length limit.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag other than 10 or 18 lands here. That includes field 1 or 2 sent with another
            // wire type, which is kept as unknown rather than rejected.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            string value = _single_previousMacAddress_codec.Read(ref input);
            // This is the same rule as MergeFrom. If the field appears twice, a later non-empty
            // value wins, and "" only fills a field that is still absent.
            if (previousMacAddress_ == null || value != "") {
              PreviousMacAddress = value;
            }
            break;
          }
          case 18: {
            string value = _single_currentMacAddress_codec.Read(ref input);
            if (currentMacAddress_ == null || value != "") {
              CurrentMacAddress = value;
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// Static, so a single object is shared by all instances. It is assigned once, at the end of
    /// the static constructor.
    /// </summary>
    private static global::Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata;

    /// <summary>
    /// An instance property is needed for the interface, but it returns the same shared object for
    /// every instance.
    /// </summary>
    public global::Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata {
      get { return _metadata; }
    }

    /// <summary>
    /// The runtime runs this once, before the type's first use, so Metadata never returns an object
    /// that has only been partly built.
    /// </summary>
    static BluetoothMacChangeAlert() {
      var metadata = new global::Torritix.TechHub.Metadata.AlertDatatypeMetadata(
          new global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{aee47c87-e4f7-456c-a336-bd909deb8d78}"),
          "BluetoothMacChangeAlert",
          new global::System.Version("1.0.0.0"),
          (global::Torritix.TechHub.Sdk.Metadata.CommodityType)6,
          (global::Torritix.TechHub.Sdk.Metadata.DatatypeState)1,
          "BluetoothMacChangeAlert.proto",
          (global::Torritix.TechHub.Metadata.Interfaces.AlertType)1,
          new scg::List<global::Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase> {
            // This is the only dependency rule, and it targets BluetoothStaticInfo. The enum casts
            // and the trailing 1 are passed exactly as they stand.
            new global::Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<global::Torritix.TechHub.Datatypes.BluetoothStaticInfo>((global::Torritix.TechHub.Metadata.Interfaces.RetrievalOptions)2, 1)
          },
          typeof(BluetoothMacChangeAlertParameters)) {
        // Default parameters and the description are set in the initializer, because the
        // constructor does not take them. _metadata is only published once both are in place.
        DefaultAlertParameters = new BluetoothMacChangeAlertParameters(),
        Description = "Bluetooth adapter address change detected."
      };
      _metadata = metadata;
    }

  }

  #endregion

  /// <summary>Holder for reflection information generated from BrightnessAnalysis.proto</summary>
  public static class BrightnessAnalysisReflection {

    #region Descriptor
    /// <summary>File descriptor for BrightnessAnalysis.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor has finished before this getter can run, so the value is the
      // descriptor built there.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Touching the wrappers descriptor in the call below first runs that holder's own
    /// initialization, so the dependency is ready before this file links to it.
    /// </summary>
    static BrightnessAnalysisReflection() {
      // The serialized descriptor is embedded as Base64 split into pieces. The pieces are joined,
      // then decoded into bytes.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChhCcmlnaHRuZXNzQW5hbHlzaXMucHJvdG8SH0RlbGwuVGVjaEh1Yi5BbmFs",
            "eXRpY3NEYXRhdHlwZXMaHmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90",
            "byKOAQoSQnJpZ2h0bmVzc0FuYWx5c2lzEjsKFkJyaWdodG5lc3NBdmdPbkFk",
            "YXB0ZXIYASABKAsyGy5nb29nbGUucHJvdG9idWYuRmxvYXRWYWx1ZRI7ChZC",
            "cmlnaHRuZXNzQXZnT25CYXR0ZXJ5GAIgASgLMhsuZ29vZ2xlLnByb3RvYnVm",
            "LkZsb2F0VmFsdWViBnByb3RvMw=="));
      // This links the decoded descriptor to the CLR type and parser. The names array maps field
      // declarations, in order, to the properties BrightnessAvgOnAdapter and
      // BrightnessAvgOnBattery, so reordering it would pair fields with the wrong properties.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.BrightnessAnalysis), global::Torritix.TechHub.AnalyticsDatatypes.BrightnessAnalysis.Parser, new[]{ "BrightnessAvgOnAdapter", "BrightnessAvgOnBattery" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// Brightness analysis (average of the distributed brightness data).
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class BrightnessAnalysis : pb::IMessage<BrightnessAnalysis>, pb::IMessage, global::System.IEquatable<BrightnessAnalysis>, pb::IDeepCloneable<BrightnessAnalysis>, pb::IBufferMessage, global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.AnalysisDatatypeMetadata> {
    /// <summary>
    /// A new empty instance is created for each parse, the same way as for the alert parser.
    /// </summary>
    private static readonly pb::MessageParser<BrightnessAnalysis> _parser = new pb::MessageParser<BrightnessAnalysis>(() => new BrightnessAnalysis());
    /// <summary>
    /// Null until an unrecognized tag is read. It is checked before every use, as in the alert.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<BrightnessAnalysis> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.TechHub.AnalyticsDatatypes.BrightnessAnalysisReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public BrightnessAnalysis() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public BrightnessAnalysis(BrightnessAnalysis other) : this() {
      // Nullable floats are value types, so this copies the values, and null stays null.
      BrightnessAvgOnAdapter = other.BrightnessAvgOnAdapter;
      BrightnessAvgOnBattery = other.BrightnessAvgOnBattery;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public BrightnessAnalysis Clone() {
      return new BrightnessAnalysis(this);
    }

    /// <summary>Field number for the "BrightnessAvgOnAdapter" field.</summary>
    public const int BrightnessAvgOnAdapterFieldNumber = 1;
    /// <summary>
    /// The float is written inside a wrapper message, so null means absent and 0 is still a present
    /// value. Tag 10 is field 1 with wire type 2.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_brightnessAvgOnAdapter_codec = pb::FieldCodec.ForStructWrapper<float>(10);
    private float? brightnessAvgOnAdapter_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float? BrightnessAvgOnAdapter {
      get { return brightnessAvgOnAdapter_; }
      set {
        brightnessAvgOnAdapter_ = value;
      }
    }

    /// <summary>Field number for the "BrightnessAvgOnBattery" field.</summary>
    public const int BrightnessAvgOnBatteryFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2, so the float is again carried inside a wrapper message.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_brightnessAvgOnBattery_codec = pb::FieldCodec.ForStructWrapper<float>(18);
    private float? brightnessAvgOnBattery_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float? BrightnessAvgOnBattery {
      get { return brightnessAvgOnBattery_; }
      set {
        brightnessAvgOnBattery_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BrightnessAnalysis);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(BrightnessAnalysis other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // This compares bit patterns rather than using ==. NaN equals a NaN with identical bits, and
      // 0 and -0 are unequal; two nulls are equal.
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(BrightnessAvgOnAdapter, other.BrightnessAvgOnAdapter)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(BrightnessAvgOnBattery, other.BrightnessAvgOnBattery)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Hashing uses the same bitwise comparer, so hashes stay consistent with Equals, including
      // for NaN and -0.
      if (brightnessAvgOnAdapter_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(BrightnessAvgOnAdapter);
      if (brightnessAvgOnBattery_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(BrightnessAvgOnBattery);
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // A null average writes nothing. A present 0 still writes a tag and a wrapper.
      if (brightnessAvgOnAdapter_ != null) {
        _single_brightnessAvgOnAdapter_codec.WriteTagAndValue(ref output, BrightnessAvgOnAdapter);
      }
      if (brightnessAvgOnBattery_ != null) {
        _single_brightnessAvgOnBattery_codec.WriteTagAndValue(ref output, BrightnessAvgOnBattery);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // This must match the bytes written by InternalWriteTo.
      if (brightnessAvgOnAdapter_ != null) {
        size += _single_brightnessAvgOnAdapter_codec.CalculateSizeWithTag(BrightnessAvgOnAdapter);
      }
      if (brightnessAvgOnBattery_ != null) {
        size += _single_brightnessAvgOnBattery_codec.CalculateSizeWithTag(BrightnessAvgOnBattery);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(BrightnessAnalysis other) {
      if (other == null) {
        return;
      }
      if (other.brightnessAvgOnAdapter_ != null) {
        // A present 0 from other does not overwrite a set value. Because -0F == 0F in C#, -0 does
        // not overwrite either, while NaN != 0F is true, so NaN does. For example, ours 0.5 and
        // other 0 gives 0.5; ours null and other 0 gives 0.
        if (brightnessAvgOnAdapter_ == null || other.BrightnessAvgOnAdapter != 0F) {
          BrightnessAvgOnAdapter = other.BrightnessAvgOnAdapter;
        }
      }
      if (other.brightnessAvgOnBattery_ != null) {
        if (brightnessAvgOnBattery_ == null || other.BrightnessAvgOnBattery != 0F) {
          BrightnessAvgOnBattery = other.BrightnessAvgOnBattery;
        }
      }
      // Appends other's unknown fields after ours.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // The loop ends on tag 0, at the end of the input or of the current limit.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag other than 10 or 18 is kept here, so it is written back out unchanged.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            float? value = _single_brightnessAvgOnAdapter_codec.Read(ref input);
            // Applies the same rule as MergeFrom to values read from input: a later 0 cannot
            // replace an average that is already set.
            if (brightnessAvgOnAdapter_ == null || value != 0F) {
              BrightnessAvgOnAdapter = value;
            }
            break;
          }
          case 18: {
            float? value = _single_brightnessAvgOnBattery_codec.Read(ref input);
            if (brightnessAvgOnBattery_ == null || value != 0F) {
              BrightnessAvgOnBattery = value;
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// Built by a static field initializer during type initialization and shared by all instances.
    /// No default parameters or description are set on it here.
    /// </summary>
    private static global::Torritix.TechHub.Metadata.AnalysisDatatypeMetadata _metadata = new global::Torritix.TechHub.Metadata.AnalysisDatatypeMetadata(
        new global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{ef5e56cc-4803-4160-87d1-c17e17143501}"),
        "BrightnessAnalysis",
        new global::System.Version("1.0.0.0"),
        (global::Torritix.TechHub.Sdk.Metadata.CommodityType)4,
        (global::Torritix.TechHub.Sdk.Metadata.DatatypeState)1,
        "BrightnessAnalysis.proto",
        new scg::List<global::Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase> {
          // Declares the single dependency, on BuiltInDisplayInfo. The enum cast and the trailing
          // 1 are passed as they stand.
          new global::Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<global::Torritix.TechHub.Datatypes.BuiltInDisplayInfo>((global::Torritix.TechHub.Metadata.Interfaces.RetrievalOptions)1, 1)
        });

    public global::Torritix.TechHub.Metadata.AnalysisDatatypeMetadata Metadata {
      get { return _metadata; }
    }

  }

  #endregion

  /// <summary>Holder for reflection information generated from CableStatusChangeAlert.proto</summary>
  public static class CableStatusChangeAlertReflection {

    #region Descriptor
    /// <summary>File descriptor for CableStatusChangeAlert.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor has run by the time this getter returns.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Reading CableInfoReflection.Descriptor first runs that holder's initialization, so the
    /// descriptor this file depends on exists before linking.
    /// </summary>
    static CableStatusChangeAlertReflection() {
      // Base64 pieces are joined and then decoded into the serialized descriptor bytes.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChxDYWJsZVN0YXR1c0NoYW5nZUFsZXJ0LnByb3RvEh9EZWxsLlRlY2hIdWIu",
            "QW5hbHl0aWNzRGF0YXR5cGVzGg9DYWJsZUluZm8ucHJvdG8ivgEKFkNhYmxl",
            "U3RhdHVzQ2hhbmdlQWxlcnQSLwoETmFtZRgBIAEoDjIhLkRlbGwuVGVjaEh1",
            "Yi5EYXRhdHlwZXMuQ2FibGVOYW1lEjgKDEN1cnJlbnRTdGF0ZRgCIAEoDjIi",
            "LkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuQ2FibGVTdGF0ZRI5Cg1QcmV2aW91",
            "c1N0YXRlGAMgASgOMiIuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5DYWJsZVN0",
            "YXRlYgZwcm90bzM="));
      // The names Name, CurrentState and PreviousState are mapped in order to the properties of
      // CableStatusChangeAlert. The list must follow the file's field order.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Torritix.TechHub.Datatypes.CableInfoReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.CableStatusChangeAlert), global::Torritix.TechHub.AnalyticsDatatypes.CableStatusChangeAlert.Parser, new[]{ "Name", "CurrentState", "PreviousState" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
