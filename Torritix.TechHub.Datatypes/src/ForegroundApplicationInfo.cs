/*
 * Defines the ForegroundApplicationInfo protobuf message, which holds one foreground application's
 * names, versions, focus duration, window data and focus timestamps, plus a fixed
 * collection-metadata record. Every scalar field is a nullable wrapper, where null means absent
 * and an empty string or 0 is still a real value. Serialization flows through CalculateSize and
 * InternalWriteTo. Parsing flows through InternalMergeFrom and handles each field the same way
 * MergeFrom(other) does. Tags it does not recognise are kept in _unknownFields, so WriteTo emits
 * them again and Equals and GetHashCode include them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  #region Messages
  /// <summary>
  /// <datatype_id>{4e3cb25e-97be-4b9e-bc3b-9142f74c9ed9}</datatype_id>
  /// <commodity_type>ApplicationUsage</commodity_type>
  /// <collection_trigger>PeriodicInterval</collection_trigger>
  /// <volatility>Variable</volatility>
  /// <change_interval>0:15:0</change_interval>
  /// <hardware_query_interval>0:3:0</hardware_query_interval>
  /// <version>1.1.0.0</version>
  /// <description>Foreground Application Information</description>
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ForegroundApplicationInfo : pb::IMessage<ForegroundApplicationInfo>
      , pb::IMessage
      , global::System.IEquatable<ForegroundApplicationInfo>
      , pb::IDeepCloneable<ForegroundApplicationInfo>
      , pb::IBufferMessage, Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
  {
    /// <summary>
    /// One parser instance is shared by all callers; its factory produces an empty message, which
    /// ParseFrom then fills through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<ForegroundApplicationInfo> _parser = new pb::MessageParser<ForegroundApplicationInfo>(() => new ForegroundApplicationInfo());
    /// <summary>
    /// Holds fields whose tags the switch in InternalMergeFrom does not know. It stays null until
    /// the first such field arrives, and each null check below treats that as "nothing stored".
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ForegroundApplicationInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks the entry at index 2 of the message types in the file descriptor, so the order of
      // messages in that descriptor must stay in step with this index.
      get { return global::Torritix.TechHub.Datatypes.ForegroundApplicationInfoReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
    /// <summary>Field number for the "full_exe_name" field.</summary>
    public const int FullExeNameFieldNumber = 1;
    /// <summary>
    /// Tags pack the field number and wire type as (number &lt;&lt; 3) | type; here (1 &lt;&lt; 3)
    /// | 2 = 10, because a wrapped string travels as a length-delimited sub-message. Fields 2 to 6
    /// follow the same scheme with tags 18, 26, 34, 42 and 50.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_fullExeName_codec = pb::FieldCodec.ForClassWrapper<string>(10);
    private string fullExeName_;

    /// <summary>Field number for the "application_version" field.</summary>
    public const int ApplicationVersionFieldNumber = 2;
    private static readonly pb::FieldCodec<string> _single_applicationVersion_codec = pb::FieldCodec.ForClassWrapper<string>(18);
    private string applicationVersion_;

    /// <summary>Field number for the "application_description" field.</summary>
    public const int ApplicationDescriptionFieldNumber = 3;
    private static readonly pb::FieldCodec<string> _single_applicationDescription_codec = pb::FieldCodec.ForClassWrapper<string>(26);
    private string applicationDescription_;

    /// <summary>Field number for the "application_icon_image" field.</summary>
    public const int ApplicationIconImageFieldNumber = 4;
    private static readonly pb::FieldCodec<string> _single_applicationIconImage_codec = pb::FieldCodec.ForClassWrapper<string>(34);
    private string applicationIconImage_;

    /// <summary>Field number for the "product_name" field.</summary>
    public const int ProductNameFieldNumber = 5;
    private static readonly pb::FieldCodec<string> _single_productName_codec = pb::FieldCodec.ForClassWrapper<string>(42);
    private string productName_;

    /// <summary>Field number for the "product_version" field.</summary>
    public const int ProductVersionFieldNumber = 6;
    private static readonly pb::FieldCodec<string> _single_productVersion_codec = pb::FieldCodec.ForClassWrapper<string>(50);
    private string productVersion_;

    /// <summary>Field number for the "foreground_sessions" field.</summary>
    public const int ForegroundSessionsFieldNumber = 7;
    /// <summary>
    /// Tag 58 = (7 &lt;&lt; 3) | 2; each session element is written as its own length-delimited
    /// entry under this tag.
    /// </summary>
    private static readonly pb::FieldCodec<global::Torritix.TechHub.Datatypes.ForegroundSession> _repeated_foregroundSessions_codec
        = pb::FieldCodec.ForMessage(58, global::Torritix.TechHub.Datatypes.ForegroundSession.Parser);
    /// <summary>
    /// Readonly and created up front, so the list is never null; an empty list stands for "no
    /// sessions".
    /// </summary>
    private readonly pbc::RepeatedField<global::Torritix.TechHub.Datatypes.ForegroundSession> foregroundSessions_ = new pbc::RepeatedField<global::Torritix.TechHub.Datatypes.ForegroundSession>();

    /// <summary>Field number for the "window_information" field.</summary>
    public const int WindowInformationFieldNumber = 8;
    /// <summary>
    /// A plain sub-message with no codec; InternalWriteTo and CalculateSize handle its tag 66 = (8
    /// &lt;&lt; 3) | 2 directly.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.WindowProperty windowInformation_;

    /// <summary>Field number for the "total_on_focus_duration_in_seconds" field.</summary>
    public const int TotalOnFocusDurationInSecondsFieldNumber = 9;
    /// <summary>
    /// The float travels inside a wrapper message, so its tag is (9 &lt;&lt; 3) | 2 = 74 and not a
    /// 4-byte fixed32 tag.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_totalOnFocusDurationInSeconds_codec = pb::FieldCodec.ForStructWrapper<float>(74);
    /// <summary>
    /// Null means the field was never set, which is distinct from an explicit 0.
    /// </summary>
    private float? totalOnFocusDurationInSeconds_;

    /// <summary>Field number for the "first_got_focus_timestamp" field.</summary>
    public const int FirstGotFocusTimestampFieldNumber = 10;
    /// <summary>
    /// Timestamp sub-messages use tags 82 = (10 &lt;&lt; 3) | 2 and 90 = (11 &lt;&lt; 3) | 2; null
    /// means absent.
    /// </summary>
    private global::Google.Protobuf.WellKnownTypes.Timestamp firstGotFocusTimestamp_;

    /// <summary>Field number for the "last_lost_focus_timestamp" field.</summary>
    public const int LastLostFocusTimestampFieldNumber = 11;
    private global::Google.Protobuf.WellKnownTypes.Timestamp lastLostFocusTimestamp_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ForegroundApplicationInfo() {
    }

    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata =
      new (new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{4e3cb25e-97be-4b9e-bc3b-9142f74c9ed9}"),
           "ForegroundApplicationInfo",
           new System.Version(1, 1, 0, 0),
           Torritix.TechHub.Sdk.Metadata.CommodityType.SoftwareTelemetry,
           "ForegroundApplicationInfo.proto",
           Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
           Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
           Torritix.TechHub.Metadata.Volatility.Changeable,
           System.TimeSpan.FromMinutes(15),
           System.TimeSpan.FromMinutes(3))
      {
        Description = @"Foreground Application Information"
      };

    /// <summary>
    /// Each instance returns the same static metadata object, so changes made through one message
    /// are seen by all of them.
    /// </summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ForegroundApplicationInfo(ForegroundApplicationInfo other) : this() {
      // Strings are immutable, so sharing them between the copy and the source is enough.
      fullExeName_ = other.fullExeName_;
      applicationVersion_ = other.applicationVersion_;
      applicationDescription_ = other.applicationDescription_;
      applicationIconImage_ = other.applicationIconImage_;
      productName_ = other.productName_;
      productVersion_ = other.productVersion_;
      // The list, the window data and the timestamps are each cloned, so adding to or editing
      // these members of the copy does not alter them in other.
      foregroundSessions_ = other.foregroundSessions_.Clone();
      windowInformation_ = other.windowInformation_ != null ? other.windowInformation_.Clone() : null;
      totalOnFocusDurationInSeconds_ = other.totalOnFocusDurationInSeconds_;
      firstGotFocusTimestamp_ = other.firstGotFocusTimestamp_ != null ? other.firstGotFocusTimestamp_.Clone() : null;
      lastLostFocusTimestamp_ = other.lastLostFocusTimestamp_ != null ? other.lastLostFocusTimestamp_.Clone() : null;
      // The unknown fields are cloned as well, so a copy writes exactly what the source would.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ForegroundApplicationInfo Clone() {
      // Delegates to the copy constructor; the result shares no mutable sub-objects with this
      // instance.
      return new ForegroundApplicationInfo(this);
    }

    /// <summary>The full executable name of the foreground application.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string FullExeName {
      get { return fullExeName_; }
      set {
        // No null check: assigning null clears the field, so it is then left out of the output and
        // out of the hash.
        fullExeName_ = value;
      }
    }

    /// <summary>Version of the foreground application.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ApplicationVersion {
      get { return applicationVersion_; }
      set {
        applicationVersion_ = value;
      }
    }

    /// <summary>Brief description of the foreground application.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ApplicationDescription {
      get { return applicationDescription_; }
      set {
        applicationDescription_ = value;
      }
    }

    /// <summary>Base64 encode string of the application Icon.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Obsolete]
    public string ApplicationIconImage {
      get { return applicationIconImage_; }
      set {
        applicationIconImage_ = value;
      }
    }

    /// <summary>The product name of the foreground application.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ProductName {
      get { return productName_; }
      set {
        productName_ = value;
      }
    }

    /// <summary>The product version of the foreground application.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ProductVersion {
      get { return productVersion_; }
      set {
        productVersion_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Obsolete]
    public pbc::RepeatedField<global::Torritix.TechHub.Datatypes.ForegroundSession> ForegroundSessions {
      // Has a getter only; callers add or remove sessions on the returned list in place.
      get { return foregroundSessions_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.WindowProperty WindowInformation {
      get { return windowInformation_; }
      set {
        windowInformation_ = value;
      }
    }

    /// <summary>The total time in seconds of the application staying in the foreground.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? TotalOnFocusDurationInSeconds {
      get { return totalOnFocusDurationInSeconds_; }
      set {
        totalOnFocusDurationInSeconds_ = value;
      }
    }

    /// <summary>The timestamp the application brought to foreground and got focus.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Timestamp FirstGotFocusTimestamp {
      get { return firstGotFocusTimestamp_; }
      set {
        firstGotFocusTimestamp_ = value;
      }
    }

    /// <summary>The timestamp the application lost focus.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Timestamp LastLostFocusTimestamp {
      get { return lastLostFocusTimestamp_; }
      set {
        lastLostFocusTimestamp_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A non-message argument becomes null through the as cast and is rejected by the typed
      // overload.
      return Equals(other as ForegroundApplicationInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ForegroundApplicationInfo other) {
      // Null is never equal and the same reference always is; both checks run before the
      // field-by-field comparison.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (FullExeName != other.FullExeName) return false;
      if (ApplicationVersion != other.ApplicationVersion) return false;
      if (ApplicationDescription != other.ApplicationDescription) return false;
      if (ApplicationIconImage != other.ApplicationIconImage) return false;
      if (ProductName != other.ProductName) return false;
      if (ProductVersion != other.ProductVersion) return false;
      // Compares the lists element by element, so the same sessions in a different order count as
      // unequal.
      if(!foregroundSessions_.Equals(other.foregroundSessions_)) return false;
      if (!object.Equals(WindowInformation, other.WindowInformation)) return false;
      // Compares the float bit patterns, so NaN equals NaN while 0 and -0 differ; two nulls
      // compare equal.
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(TotalOnFocusDurationInSeconds, other.TotalOnFocusDurationInSeconds)) return false;
      if (!object.Equals(FirstGotFocusTimestamp, other.FirstGotFocusTimestamp)) return false;
      if (!object.Equals(LastLostFocusTimestamp, other.LastLostFocusTimestamp)) return false;
      // Messages with identical known fields still differ if they carry different unknown fields.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XOR of each present field's hash, starting from 1. Absent fields add nothing, so a null
      // field and a field whose hash is 0 affect the result the same way.
      int hash = 1;
      if (fullExeName_ != null) hash ^= FullExeName.GetHashCode();
      if (applicationVersion_ != null) hash ^= ApplicationVersion.GetHashCode();
      if (applicationDescription_ != null) hash ^= ApplicationDescription.GetHashCode();
      if (applicationIconImage_ != null) hash ^= ApplicationIconImage.GetHashCode();
      if (productName_ != null) hash ^= ProductName.GetHashCode();
      if (productVersion_ != null) hash ^= ProductVersion.GetHashCode();
      // Mixed in without a null guard because the list always exists.
      hash ^= foregroundSessions_.GetHashCode();
      if (windowInformation_ != null) hash ^= WindowInformation.GetHashCode();
      if (totalOnFocusDurationInSeconds_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(TotalOnFocusDurationInSeconds);
      if (firstGotFocusTimestamp_ != null) hash ^= FirstGotFocusTimestamp.GetHashCode();
      if (lastLostFocusTimestamp_ != null) hash ^= LastLostFocusTimestamp.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON for diagnostics, which the DebuggerDisplay attribute on the
      // class also uses.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to InternalWriteTo through the buffer-message path.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order, and each is skipped when null.
      if (fullExeName_ != null) {
        _single_fullExeName_codec.WriteTagAndValue(ref output, FullExeName);
      }
      if (applicationVersion_ != null) {
        _single_applicationVersion_codec.WriteTagAndValue(ref output, ApplicationVersion);
      }
      if (applicationDescription_ != null) {
        _single_applicationDescription_codec.WriteTagAndValue(ref output, ApplicationDescription);
      }
      if (applicationIconImage_ != null) {
        _single_applicationIconImage_codec.WriteTagAndValue(ref output, ApplicationIconImage);
      }
      if (productName_ != null) {
        _single_productName_codec.WriteTagAndValue(ref output, ProductName);
      }
      if (productVersion_ != null) {
        _single_productVersion_codec.WriteTagAndValue(ref output, ProductVersion);
      }
      // An empty list writes no bytes.
      foregroundSessions_.WriteTo(ref output, _repeated_foregroundSessions_codec);
      if (windowInformation_ != null) {
        // Tag 66 is written by hand, followed by a length prefix and the window data.
        output.WriteRawTag(66);
        output.WriteMessage(WindowInformation);
      }
      if (totalOnFocusDurationInSeconds_ != null) {
        _single_totalOnFocusDurationInSeconds_codec.WriteTagAndValue(ref output, TotalOnFocusDurationInSeconds);
      }
      if (firstGotFocusTimestamp_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(FirstGotFocusTimestamp);
      }
      if (lastLostFocusTimestamp_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(LastLostFocusTimestamp);
      }
      if (_unknownFields != null) {
        // Unknown fields go last, so parsed data that this type does not understand passes through
        // unchanged.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must add up exactly what InternalWriteTo writes, because the length prefixes of enclosing
      // messages rely on it.
      int size = 0;
      if (fullExeName_ != null) {
        size += _single_fullExeName_codec.CalculateSizeWithTag(FullExeName);
      }
      if (applicationVersion_ != null) {
        size += _single_applicationVersion_codec.CalculateSizeWithTag(ApplicationVersion);
      }
      if (applicationDescription_ != null) {
        size += _single_applicationDescription_codec.CalculateSizeWithTag(ApplicationDescription);
      }
      if (applicationIconImage_ != null) {
        size += _single_applicationIconImage_codec.CalculateSizeWithTag(ApplicationIconImage);
      }
      if (productName_ != null) {
        size += _single_productName_codec.CalculateSizeWithTag(ProductName);
      }
      if (productVersion_ != null) {
        size += _single_productVersion_codec.CalculateSizeWithTag(ProductVersion);
      }
      size += foregroundSessions_.CalculateSize(_repeated_foregroundSessions_codec);
      if (windowInformation_ != null) {
        // The 1 is the tag byte: 66 is below 128, so it fits in a single varint byte, and the same
        // holds for 82 and 90.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(WindowInformation);
      }
      if (totalOnFocusDurationInSeconds_ != null) {
        size += _single_totalOnFocusDurationInSeconds_codec.CalculateSizeWithTag(TotalOnFocusDurationInSeconds);
      }
      if (firstGotFocusTimestamp_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FirstGotFocusTimestamp);
      }
      if (lastLostFocusTimestamp_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(LastLostFocusTimestamp);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ForegroundApplicationInfo other) {
      // A null source merges nothing.
      if (other == null) {
        return;
      }
      if (other.fullExeName_ != null) {
        // A present but empty incoming string replaces only an absent value. For example, if the
        // target holds "a.exe" and other holds "", the target keeps "a.exe", but a target holding
        // null becomes "". The same rule applies to the other string fields.
        if (fullExeName_ == null || other.FullExeName != "") {
          FullExeName = other.FullExeName;
        }
      }
      if (other.applicationVersion_ != null) {
        if (applicationVersion_ == null || other.ApplicationVersion != "") {
          ApplicationVersion = other.ApplicationVersion;
        }
      }
      if (other.applicationDescription_ != null) {
        if (applicationDescription_ == null || other.ApplicationDescription != "") {
          ApplicationDescription = other.ApplicationDescription;
        }
      }
      if (other.applicationIconImage_ != null) {
        if (applicationIconImage_ == null || other.ApplicationIconImage != "") {
          ApplicationIconImage = other.ApplicationIconImage;
        }
      }
      if (other.productName_ != null) {
        if (productName_ == null || other.ProductName != "") {
          ProductName = other.ProductName;
        }
      }
      if (other.productVersion_ != null) {
        if (productVersion_ == null || other.ProductVersion != "") {
          ProductVersion = other.ProductVersion;
        }
      }
      // Sessions from other are appended after the existing ones and are not matched or
      // deduplicated.
      foregroundSessions_.Add(other.foregroundSessions_);
      if (other.windowInformation_ != null) {
        // An absent target gets a fresh empty message first, so the merge always goes into an
        // existing instance and combines field by field rather than replacing it.
        if (windowInformation_ == null) {
          WindowInformation = new global::Torritix.TechHub.Datatypes.WindowProperty();
        }
        WindowInformation.MergeFrom(other.WindowInformation);
      }
      if (other.totalOnFocusDurationInSeconds_ != null) {
        // Follows the string rule with 0 as the empty value: an incoming 0 overwrites only when
        // the current value is null.
        if (totalOnFocusDurationInSeconds_ == null || other.TotalOnFocusDurationInSeconds != 0F) {
          TotalOnFocusDurationInSeconds = other.TotalOnFocusDurationInSeconds;
        }
      }
      if (other.firstGotFocusTimestamp_ != null) {
        if (firstGotFocusTimestamp_ == null) {
          FirstGotFocusTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
        }
        FirstGotFocusTimestamp.MergeFrom(other.FirstGotFocusTimestamp);
      }
      if (other.lastLostFocusTimestamp_ != null) {
        if (lastLostFocusTimestamp_ == null) {
          LastLostFocusTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
        }
        LastLostFocusTimestamp.MergeFrom(other.LastLostFocusTimestamp);
      }
      // Combines both sets of unknown fields, creating the set when this message had none.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads the stream through InternalMergeFrom, so parsing into a filled message merges into
      // it rather than resetting it.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 marks the end of the input or the current sub-message, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unmatched tags, including known field numbers arriving with an unexpected wire type,
            // are kept here for round-tripping.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            string value = _single_fullExeName_codec.Read(ref input);
            // Uses the same rule as MergeFrom(other): a decoded "" replaces only a null field, and
            // a later non-empty occurrence of the tag overwrites an earlier one.
            if (fullExeName_ == null || value != "") {
              FullExeName = value;
            }
            break;
          }
          case 18: {
            string value = _single_applicationVersion_codec.Read(ref input);
            if (applicationVersion_ == null || value != "") {
              ApplicationVersion = value;
            }
            break;
          }
          case 26: {
            string value = _single_applicationDescription_codec.Read(ref input);
            if (applicationDescription_ == null || value != "") {
              ApplicationDescription = value;
            }
            break;
          }
          case 34: {
            string value = _single_applicationIconImage_codec.Read(ref input);
            if (applicationIconImage_ == null || value != "") {
              ApplicationIconImage = value;
            }
            break;
          }
          case 42: {
            string value = _single_productName_codec.Read(ref input);
            if (productName_ == null || value != "") {
              ProductName = value;
            }
            break;
          }
          case 50: {
            string value = _single_productVersion_codec.Read(ref input);
            if (productVersion_ == null || value != "") {
              ProductVersion = value;
            }
            break;
          }
          case 58: {
            // Appends the decoded session to the existing list.
            foregroundSessions_.AddEntriesFrom(ref input, _repeated_foregroundSessions_codec);
            break;
          }
          case 66: {
            // A repeated tag 66 merges into the window data already read instead of replacing it.
            if (windowInformation_ == null) {
              WindowInformation = new global::Torritix.TechHub.Datatypes.WindowProperty();
            }
            input.ReadMessage(WindowInformation);
            break;
          }
          case 74: {
            float? value = _single_totalOnFocusDurationInSeconds_codec.Read(ref input);
            // A decoded 0 overwrites only an absent value, matching the rule in MergeFrom.
            if (totalOnFocusDurationInSeconds_ == null || value != 0F) {
              TotalOnFocusDurationInSeconds = value;
            }
            break;
          }
          case 82: {
            if (firstGotFocusTimestamp_ == null) {
              FirstGotFocusTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(FirstGotFocusTimestamp);
            break;
          }
          case 90: {
            if (lastLostFocusTimestamp_ == null) {
              LastLostFocusTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(LastLostFocusTimestamp);
            break;
          }
        }
      }
    }
  }

  #endregion
}
#endregion Designer generated code
