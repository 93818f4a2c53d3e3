/*
 * Holds one touchscreen record as a protobuf message. It has ten optional string fields sent as
 * StringValue wrappers, an optional Timestamp and a repeated list of wrapped Capability strings.
 * Parser and MergeFrom(CodedInputStream) feed bytes into InternalMergeFrom, while WriteTo feeds
 * InternalWriteTo, and CalculateSize must count exactly what InternalWriteTo emits. A null field
 * means absent: it is skipped when writing, ignored by merges and left out of hashing, whereas an
 * empty string is a real value that is sent and compared. Tags the code does not recognize go into
 * _unknownFields and are written back out, so they survive a round trip. Every instance also
 * exposes one shared CollectionDatatypeMetadata object that describes how the datatype is
 * collected.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using TechHub = Torritix.TechHub;
using TechMetadata = Torritix.TechHub.Metadata;
using TechSdk = Torritix.TechHub.Sdk;
using TechSdkCommon = Torritix.TechHub.Sdk.Common;
using DatatypeId = Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId;

namespace Torritix.TechHub.Datatypes
{

    /// <summary>
    /// The debugger display calls ToString, which renders the message as diagnostic JSON through
    /// JsonFormatter.
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantNameQualifier"), SuppressMessage("ReSharper", "PartialTypeWithSinglePart"), SuppressMessage("ReSharper", "CheckNamespace"), SuppressMessage("ReSharper", "ConvertToAutoProperty"), SuppressMessage("ReSharper", "ConvertToAutoPropertyWithPrivateSetter"), SuppressMessage("ReSharper", "ConvertIfStatementToReturnStatement"), SuppressMessage("ReSharper", "ConvertConstructorToMemberInitializers"), SuppressMessage("ReSharper", "ConvertToPrimaryConstructor"), SuppressMessage("ReSharper", "NotAccessedPositionalProperty.Global"), SuppressMessage("ReSharper", "NotAccessedVariable"), SuppressMessage("ReSharper", "EmptyNamespace"), SuppressMessage("ReSharper", "EmptyConstructor"), SuppressMessage("Style", "IDE0036"), SuppressMessage("Style", "IDE0040"), SuppressMessage("Style", "IDE0060"), SuppressMessage("Style", "IDE0290"), SuppressMessage("Style", "IDE1006"), SuppressMessage("SonarLint", "S101"), SuppressMessage("SonarLint", "S3459"), SuppressMessage("SonarLint", "S1104"), SuppressMessage("SonarLint", "S1107")]
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class TouchScreenInfo : pb::IMessage<TouchScreenInfo>
    , pb::IMessage
    , global::System.IEquatable<TouchScreenInfo>
    , pb::IDeepCloneable<TouchScreenInfo>
    , pb::IBufferMessage
    , global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
    {
        /// <summary>
        /// One parser is shared by all callers. Its factory creates an empty instance, which
        /// parsing then fills through InternalMergeFrom.
        /// </summary>
        private static readonly pb::MessageParser<TouchScreenInfo> _parser = new pb::MessageParser<TouchScreenInfo>(() => new TouchScreenInfo());
        /// <summary>
        /// Stays null until a parse meets a tag outside the known cases, which is why writing,
        /// sizing and hashing all check it for null first.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        /// <summary>Field number for the "Name" field.</summary>
        public const int NameFieldNumber = 1;
        /// <summary>
        /// The tag is (field number &lt;&lt; 3) | wire type 2 (length-delimited). For field 1 that
        /// gives (1 &lt;&lt; 3) | 2 = 10. ForClassWrapper encodes the string inside a StringValue
        /// message, which lets a null string stay unwritten while an empty string is still sent.
        /// </summary>
        private static readonly pb::FieldCodec<string> _single_name_codec = pb::FieldCodec.ForClassWrapper<string>(10);
        private string name_;

        /// <summary>Field number for the "Description" field.</summary>
        public const int DescriptionFieldNumber = 2;
        /// <summary>
        /// Field 2 gives (2 &lt;&lt; 3) | 2 = 18. The same rule produces 26, 34 and 42 for fields 3
        /// to 5.
        /// </summary>
        private static readonly pb::FieldCodec<string> _single_description_codec = pb::FieldCodec.ForClassWrapper<string>(18);
        private string description_;

        /// <summary>Field number for the "DeviceInstanceId" field.</summary>
        public const int DeviceInstanceIdFieldNumber = 3;
        private static readonly pb::FieldCodec<string> _single_deviceInstanceId_codec = pb::FieldCodec.ForClassWrapper<string>(26);
        private string deviceInstanceId_;

        /// <summary>Field number for the "HardwareId" field.</summary>
        public const int HardwareIdFieldNumber = 4;
        private static readonly pb::FieldCodec<string> _single_hardwareId_codec = pb::FieldCodec.ForClassWrapper<string>(34);
        private string hardwareId_;

        /// <summary>Field number for the "Manufacturer" field.</summary>
        public const int ManufacturerFieldNumber = 5;
        private static readonly pb::FieldCodec<string> _single_manufacturer_codec = pb::FieldCodec.ForClassWrapper<string>(42);
        private string manufacturer_;

        /// <summary>Field number for the "DriverDate" field.</summary>
        public const int DriverDateFieldNumber = 6;
        /// <summary>
        /// No codec is used for this field, because Timestamp is written and read as an ordinary
        /// nested message under tag (6 &lt;&lt; 3) | 2 = 50.
        /// </summary>
        private global::Google.Protobuf.WellKnownTypes.Timestamp driverDate_;

        /// <summary>Field number for the "DriverVersion" field.</summary>
        public const int DriverVersionFieldNumber = 7;
        /// <summary>
        /// Field 7 gives (7 &lt;&lt; 3) | 2 = 58, and fields 8 to 10 follow the same pattern with
        /// 66, 74 and 82.
        /// </summary>
        private static readonly pb::FieldCodec<string> _single_driverVersion_codec = pb::FieldCodec.ForClassWrapper<string>(58);
        private string driverVersion_;

        /// <summary>Field number for the "InfName" field.</summary>
        public const int InfNameFieldNumber = 8;
        private static readonly pb::FieldCodec<string> _single_infName_codec = pb::FieldCodec.ForClassWrapper<string>(66);
        private string infName_;

        /// <summary>Field number for the "DriverProvider" field.</summary>
        public const int DriverProviderFieldNumber = 9;
        private static readonly pb::FieldCodec<string> _single_driverProvider_codec = pb::FieldCodec.ForClassWrapper<string>(74);
        private string driverProvider_;

        /// <summary>Field number for the "VendorId" field.</summary>
        public const int VendorIdFieldNumber = 10;
        private static readonly pb::FieldCodec<string> _single_vendorId_codec = pb::FieldCodec.ForClassWrapper<string>(82);
        private string vendorId_;

        /// <summary>Field number for the "Capability" field.</summary>
        public const int CapabilityFieldNumber = 11;
        /// <summary>
        /// Field 11 gives (11 &lt;&lt; 3) | 2 = 90. Each list element is wrapped in its own
        /// StringValue and written under this tag.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_capability_codec = pb::FieldCodec.ForClassWrapper<string>(90);
        /// <summary>
        /// Readonly and created at construction, so Capability is never null. Callers change its
        /// contents instead of replacing it.
        /// </summary>
        private readonly pbc::RepeatedField<string> capability_ = new pbc::RepeatedField<string>();

        /// <summary>
        /// Built once and shared by every instance through the Metadata property, so setting
        /// Description or any other settable member on it changes what all instances report. The
        /// constructor arguments are positional, so their order must match the
        /// CollectionDatatypeMetadata constructor.
        /// </summary>
        private static readonly TechMetadata.CollectionDatatypeMetadata _metadata = new TechMetadata.CollectionDatatypeMetadata(new
            DatatypeId
            (
              "{6ea248d3-8065-4502-a50f-5c1a7ad6174a}"
            )
        , "TouchScreenInfo"
        , TechSdkCommon.CommonValues.Version1
        , TechSdk.Metadata.CommodityType.Touchscreen
        , "TouchScreenInfo.proto"
        , TechSdk.Metadata.DatatypeState.Enabled
        , TechMetadata.CollectionTrigger.Periodic
        , TechMetadata.Volatility.Changeable
        , TimeSpan.FromDays(1)
        , TimeSpan.FromMinutes(15)
        ) { Description = "TouchScreen" };

        /// <summary>
        /// Returns the shared parser. A typical call is Parser.ParseFrom(bytes), which builds a new
        /// instance and merges the bytes into it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<TouchScreenInfo> Parser {
            get { return _parser; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // Relies on this message being the first message type in TouchScreenInfoReflection's
            // file descriptor. Adding a message before it in that descriptor would change which
            // entry index 0 returns.
            get { return global::Torritix.TechHub.Datatypes.TouchScreenInfoReflection.Descriptor.MessageTypes[0]; }
        }

        /// <summary>
        /// Explicit implementation of IMessage.Descriptor, so code that works with messages only
        /// through IMessage gets the same descriptor as the static property.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        /// <summary>
        /// gets this instance's <see cref="TechMetadata.CollectionDatatypeMetadata"/> value.
        /// </summary>
        public TechMetadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;

        #region Constructors
        /// <summary>
        /// Leaves every optional field null, Capability empty and _unknownFields null, which is the
        /// state parsing and merging start from.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TouchScreenInfo() {
        }

        /// <summary>
        /// Makes a deep copy. Strings are immutable, so assigning them shares them safely. The
        /// Timestamp, the Capability list and the unknown fields are cloned, so changing the copy
        /// never changes the source and the reverse also holds.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TouchScreenInfo(TouchScreenInfo other) : this() {
            Name = other.Name;
            Description = other.Description;
            DeviceInstanceId = other.DeviceInstanceId;
            HardwareId = other.HardwareId;
            Manufacturer = other.Manufacturer;
            // The null check keeps an absent date absent in the copy instead of calling Clone on
            // null.
            driverDate_ = other.driverDate_ != null ? other.driverDate_.Clone() : null;
            DriverVersion = other.DriverVersion;
            InfName = other.InfName;
            DriverProvider = other.DriverProvider;
            VendorId = other.VendorId;
            // Assigns the readonly field directly, which a constructor is allowed to do, to
            // replace the empty list created by the field initializer.
            capability_ = other.capability_.Clone();
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        /// Part of IDeepCloneable; returns a copy built by the copy constructor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TouchScreenInfo Clone() {
            return new TouchScreenInfo(this);
        }
        #endregion

        /// <summary>
        /// Null means the field is absent and will not be written. Setting "" marks it present with
        /// an empty value, which is serialized.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Name {
            get { return name_; }
            set {
                name_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Description {
            get { return description_; }
            set {
                description_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string DeviceInstanceId {
            get { return deviceInstanceId_; }
            set {
                deviceInstanceId_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string HardwareId {
            get { return hardwareId_; }
            set {
                hardwareId_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Manufacturer {
            get { return manufacturer_; }
            set {
                manufacturer_ = value;
            }
        }

        /// <summary>
        /// Returns the stored instance itself, so changing the returned Timestamp changes this
        /// message. Setting null removes the field from the output.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.WellKnownTypes.Timestamp DriverDate {
            get { return driverDate_; }
            set {
                driverDate_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string DriverVersion {
            get { return driverVersion_; }
            set {
                driverVersion_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string InfName {
            get { return infName_; }
            set {
                infName_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string DriverProvider {
            get { return driverProvider_; }
            set {
                driverProvider_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string VendorId {
            get { return vendorId_; }
            set {
                vendorId_ = value;
            }
        }

        /// <summary>
        /// Read-only property. Callers add, remove or clear items on the returned list, which is
        /// the same list every time.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<string> Capability {
            get { return capability_; }
        }

        /// <summary>
        /// Uses as, so a null argument or an object of another type reaches the typed overload as
        /// null and returns false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as TouchScreenInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(TouchScreenInfo other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            if (DeviceInstanceId != other.DeviceInstanceId) return false;
            if (HardwareId != other.HardwareId) return false;
            if (Manufacturer != other.Manufacturer) return false;
            // object.Equals handles nulls on either side before comparing the Timestamp values, so
            // two absent dates count as equal.
            if (!object.Equals(DriverDate, other.DriverDate)) return false;
            if (DriverVersion != other.DriverVersion) return false;
            if (InfName != other.InfName) return false;
            if (DriverProvider != other.DriverProvider) return false;
            if (VendorId != other.VendorId) return false;
            // Compares the lists item by item in order, so ["a","b"] and ["b","a"] are not equal.
            if(!capability_.Equals(other.capability_)) return false;
            // Unknown fields take part too, so two messages with the same known fields but
            // different unrecognized data are not equal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            if (name_ != null) hash ^= Name.GetHashCode();
            if (description_ != null) hash ^= Description.GetHashCode();
            if (deviceInstanceId_ != null) hash ^= DeviceInstanceId.GetHashCode();
            if (hardwareId_ != null) hash ^= HardwareId.GetHashCode();
            if (manufacturer_ != null) hash ^= Manufacturer.GetHashCode();
            if (driverDate_ != null) hash ^= DriverDate.GetHashCode();
            if (driverVersion_ != null) hash ^= DriverVersion.GetHashCode();
            if (infName_ != null) hash ^= InfName.GetHashCode();
            if (driverProvider_ != null) hash ^= DriverProvider.GetHashCode();
            if (vendorId_ != null) hash ^= VendorId.GetHashCode();
            hash ^= capability_.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            // Produces JSON for diagnostics, so the text is for display and should not be parsed
            // back into a message.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            if (name_ != null) {
                _single_name_codec.WriteTagAndValue(ref output, Name);
            }
            if (description_ != null) {
                _single_description_codec.WriteTagAndValue(ref output, Description);
            }
            if (deviceInstanceId_ != null) {
                _single_deviceInstanceId_codec.WriteTagAndValue(ref output, DeviceInstanceId);
            }
            if (hardwareId_ != null) {
                _single_hardwareId_codec.WriteTagAndValue(ref output, HardwareId);
            }
            if (manufacturer_ != null) {
                _single_manufacturer_codec.WriteTagAndValue(ref output, Manufacturer);
            }
            if (driverDate_ != null) {
                // 50 is the tag for field 6. WriteMessage then writes the Timestamp with a length
                // prefix.
                output.WriteRawTag(50);
                output.WriteMessage(DriverDate);
            }
            if (driverVersion_ != null) {
                _single_driverVersion_codec.WriteTagAndValue(ref output, DriverVersion);
            }
            if (infName_ != null) {
                _single_infName_codec.WriteTagAndValue(ref output, InfName);
            }
            if (driverProvider_ != null) {
                _single_driverProvider_codec.WriteTagAndValue(ref output, DriverProvider);
            }
            if (vendorId_ != null) {
                _single_vendorId_codec.WriteTagAndValue(ref output, VendorId);
            }
            // Each element is written with its own tag 90 and its own StringValue wrapper.
            capability_.WriteTo(ref output, _repeated_capability_codec);
            if (_unknownFields != null) {
                // Writes the unrecognized fields back unchanged, so data from a newer schema
                // survives being read and re-sent.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (name_ != null) {
                size += _single_name_codec.CalculateSizeWithTag(Name);
            }
            if (description_ != null) {
                size += _single_description_codec.CalculateSizeWithTag(Description);
            }
            if (deviceInstanceId_ != null) {
                size += _single_deviceInstanceId_codec.CalculateSizeWithTag(DeviceInstanceId);
            }
            if (hardwareId_ != null) {
                size += _single_hardwareId_codec.CalculateSizeWithTag(HardwareId);
            }
            if (manufacturer_ != null) {
                size += _single_manufacturer_codec.CalculateSizeWithTag(Manufacturer);
            }
            if (driverDate_ != null) {
                // The 1 covers tag 50, which fits in a single varint byte because it is below 128.
                // ComputeMessageSize adds the Timestamp body and its length prefix.
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(DriverDate);
            }
            if (driverVersion_ != null) {
                size += _single_driverVersion_codec.CalculateSizeWithTag(DriverVersion);
            }
            if (infName_ != null) {
                size += _single_infName_codec.CalculateSizeWithTag(InfName);
            }
            if (driverProvider_ != null) {
                size += _single_driverProvider_codec.CalculateSizeWithTag(DriverProvider);
            }
            if (vendorId_ != null) {
                size += _single_vendorId_codec.CalculateSizeWithTag(VendorId);
            }
            size += capability_.CalculateSize(_repeated_capability_codec);
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(TouchScreenInfo other) {
            if (other == null) {
                return;
            }
            if (other.name_ != null) {
                if (name_ == null || other.Name != "") {
                    Name = other.Name;
                }
            }
            if (other.description_ != null) {
                if (description_ == null || other.Description != "") {
                    Description = other.Description;
                }
            }
            if (other.deviceInstanceId_ != null) {
                if (deviceInstanceId_ == null || other.DeviceInstanceId != "") {
                    DeviceInstanceId = other.DeviceInstanceId;
                }
            }
            if (other.hardwareId_ != null) {
                if (hardwareId_ == null || other.HardwareId != "") {
                    HardwareId = other.HardwareId;
                }
            }
            if (other.manufacturer_ != null) {
                if (manufacturer_ == null || other.Manufacturer != "") {
                    Manufacturer = other.Manufacturer;
                }
            }
            // Merges into the existing Timestamp instead of replacing it, and creates an empty one
            // first if this message has none. Fields that other leaves at zero do not reset values
            // already here.
            if (other.driverDate_ != null) {
                if (driverDate_ == null) {
                    DriverDate = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                }
                DriverDate.MergeFrom(other.DriverDate);
            }
            if (other.driverVersion_ != null) {
                if (driverVersion_ == null || other.DriverVersion != "") {
                    DriverVersion = other.DriverVersion;
                }
            }
            if (other.infName_ != null) {
                if (infName_ == null || other.InfName != "") {
                    InfName = other.InfName;
                }
            }
            if (other.driverProvider_ != null) {
                if (driverProvider_ == null || other.DriverProvider != "") {
                    DriverProvider = other.DriverProvider;
                }
            }
            if (other.vendorId_ != null) {
                if (vendorId_ == null || other.VendorId != "") {
                    VendorId = other.VendorId;
                }
            }
            // Appends other's items after ours and keeps duplicates. For example, ["a"] merged
            // with ["a","b"] gives ["a","a","b"].
            capability_.Add(other.capability_);
            // Combines both sets of unrecognized fields, so neither side's unknown data is lost.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                switch(tag) {
                    default:
                        // Any tag not listed below, including a known field number sent with
                        // another wire type, is stored so it can be written back out unchanged.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        string value = _single_name_codec.Read(ref input);
                        // A decoded "" is kept only if the field is still absent. This stops an
                        // empty repeat of field 1 from erasing a value read earlier in the same
                        // input.
                        if (name_ == null || value != "") {
                            Name = value;
                        }
                        break;
                    }
                    case 18: {
                        string value = _single_description_codec.Read(ref input);
                        if (description_ == null || value != "") {
                            Description = value;
                        }
                        break;
                    }
                    case 26: {
                        string value = _single_deviceInstanceId_codec.Read(ref input);
                        if (deviceInstanceId_ == null || value != "") {
                            DeviceInstanceId = value;
                        }
                        break;
                    }
                    case 34: {
                        string value = _single_hardwareId_codec.Read(ref input);
                        if (hardwareId_ == null || value != "") {
                            HardwareId = value;
                        }
                        break;
                    }
                    case 42: {
                        string value = _single_manufacturer_codec.Read(ref input);
                        if (manufacturer_ == null || value != "") {
                            Manufacturer = value;
                        }
                        break;
                    }
                    case 50: {
                        // Repeated occurrences of tag 50 are merged into one Timestamp instead of
                        // the last one replacing the others.
                        if (driverDate_ == null) {
                            DriverDate = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                        }
                        input.ReadMessage(DriverDate);
                        break;
                    }
                    case 58: {
                        string value = _single_driverVersion_codec.Read(ref input);
                        if (driverVersion_ == null || value != "") {
                            DriverVersion = value;
                        }
                        break;
                    }
                    case 66: {
                        string value = _single_infName_codec.Read(ref input);
                        if (infName_ == null || value != "") {
                            InfName = value;
                        }
                        break;
                    }
                    case 74: {
                        string value = _single_driverProvider_codec.Read(ref input);
                        if (driverProvider_ == null || value != "") {
                            DriverProvider = value;
                        }
                        break;
                    }
                    case 82: {
                        string value = _single_vendorId_codec.Read(ref input);
                        if (vendorId_ == null || value != "") {
                            VendorId = value;
                        }
                        break;
                    }
                    case 90: {
                        // Appends every entry found at this tag to the existing list, so parsing
                        // into a message that already has items adds to them.
                        capability_.AddEntriesFrom(ref input, _repeated_capability_codec);
                        break;
                    }
                }
            }
        }
    }
}
