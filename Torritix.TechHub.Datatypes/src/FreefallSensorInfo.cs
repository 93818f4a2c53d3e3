/*
 * Holds one freefall sensor info record as a protobuf message with an enum State and five optional
 * fields, where null means the field is absent. Manufacturer and Model are strings, and the other
 * three are unsigned integers. Parsing goes through Parser and InternalMergeFrom, and
 * serialization goes through WriteTo, CalculateSize and InternalWriteTo. Both directions apply the
 * same presence tests, so an absent field is neither written nor counted. MergeFrom and the parser
 * share one rule: a present but empty or zero value fills an absent field but never replaces a
 * value already held. The class also exposes a fixed collection metadata object, and a separate
 * static class builds the reflection descriptor for a reading message.
 */
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System;
using System.Diagnostics;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Torritix.TechHub.Datatypes
{
    /// <summary>
    /// The debugger shows the JSON diagnostic text from ToString, and nq drops the surrounding
    /// quotes.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class FreefallSensorInfo : IMessage<FreefallSensorInfo>, IMessage, IEquatable<FreefallSensorInfo>, IDeepCloneable<FreefallSensorInfo>, IBufferMessage,
        IMetadataProvider<CollectionDatatypeMetadata>
    {
        /// <summary>
        /// One parser is shared by all callers, and its factory creates a fresh empty instance for
        /// every parse before merging input into it.
        /// </summary>
        private static readonly MessageParser<FreefallSensorInfo> _parser = new MessageParser<FreefallSensorInfo>(() => new FreefallSensorInfo());
        /// <summary>
        /// Stays null until an unrecognized tag is read. It then travels through cloning, merging,
        /// equality, hashing, sizing and writing, so unknown data survives a parse and write round
        /// trip.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<FreefallSensorInfo> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor {
            // Index 0 selects the first message type in the FreefallSensorInfoReflection file
            // descriptor.
            get { return FreefallSensorInfoReflection.Descriptor.MessageTypes[0]; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor {
            // Forwards the interface member to the static descriptor, so every instance reports
            // the same one.
            get { return Descriptor; }
        }

        /// <summary>
        /// Every instance returns the same shared _metadata object. The static field is initialized
        /// before any instance is built, even though it is declared at the end of the class.
        /// </summary>
        public CollectionDatatypeMetadata Metadata { get; } = _metadata;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FreefallSensorInfo() {
        }

        /// <summary>
        /// Copy constructor used by Clone, giving a deep copy.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FreefallSensorInfo(FreefallSensorInfo other) : this() {
            // Strings are immutable and the numeric fields are nullable value types, so plain
            // assignment already yields an independent copy of each field.
            state_ = other.state_;
            Manufacturer = other.Manufacturer;
            Model = other.Model;
            AccelerometerOutputDataRateInHertz = other.AccelerometerOutputDataRateInHertz;
            ThresholdInMilligravity = other.ThresholdInMilligravity;
            ConfiguredDurationInMillisecond = other.ConfiguredDurationInMillisecond;
            // The unknown field set is cloned so that the copy and the source do not share one
            // mutable set.
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FreefallSensorInfo Clone() {
            // The result equals this instance under Equals, and later changes to either one do not
            // affect the other.
            return new FreefallSensorInfo(this);
        }

        /// <summary>Field number for the "State" field.</summary>
        public const int StateFieldNumber = 1;
        /// <summary>
        /// NoFreefallSensorState is the default. It is never written, and MergeFrom never copies it,
        /// so a merge cannot reset State back to it.
        /// </summary>
        private FreefallSensorState state_ = FreefallSensorState.NoFreefallSensorState;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public FreefallSensorState State {
            get { return state_; }
            set {
                // Any enum value is stored, including values outside the declared members, since
                // the parser casts raw integers into this type.
                state_ = value;
            }
        }


        /// <summary>Field number for the "Manufacturer" field.</summary>
        public const int ManufacturerFieldNumber = 2;
        /// <summary>
        /// Tag 18 is (2 &lt;&lt; 3) | 2, meaning field 2 with the length-delimited wire type. The
        /// class wrapper nests the string in its own message, so null (absent) and "" (present but
        /// empty) stay distinct on the wire.
        /// </summary>
        private static readonly pb::FieldCodec<string> _single_manufacturer_codec = pb::FieldCodec.ForClassWrapper<string>(18);
        /// <summary>
        /// Null means Manufacturer is absent. Every presence test in this class checks this backing
        /// field, not the property value.
        /// </summary>
        private string manufacturer_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Manufacturer {
            get { return manufacturer_; }
            set {
                manufacturer_ = value;
            }
        }

        /// <summary>Field number for the "Model" field.</summary>
        public const int ModelFieldNumber = 3;
        /// <summary>
        /// Tag 26 is (3 &lt;&lt; 3) | 2, meaning field 3 with the length-delimited wire type,
        /// wrapped in the same way as Manufacturer.
        /// </summary>
        private static readonly pb::FieldCodec<string> _single_model_codec = pb::FieldCodec.ForClassWrapper<string>(26);
        private string model_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Model {
            get { return model_; }
            set {
                model_ = value;
            }
        }

        /// <summary>Field number for the "AccelerometerOutputDataRateInHertz" field.</summary>
        public const int AccelerometerOutputDataRateInHertzFieldNumber = 4;
        /// <summary>
        /// Tag 34 is (4 &lt;&lt; 3) | 2. The struct wrapper lets the nullable uint separate absent
        /// (null) from an explicit 0.
        /// </summary>
        private static readonly pb::FieldCodec<uint?> _single_accelerometerOutputDataRateInHertz_codec = pb::FieldCodec.ForStructWrapper<uint>(34);
        private uint? accelerometerOutputDataRateInHertz_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint? AccelerometerOutputDataRateInHertz {
            get { return accelerometerOutputDataRateInHertz_; }
            set {
                accelerometerOutputDataRateInHertz_ = value;
            }
        }

        /// <summary>Field number for the "ThresholdInMilligravity" field.</summary>
        public const int ThresholdInMilligravityFieldNumber = 5;
        /// <summary>
        /// Tag 42 is (5 &lt;&lt; 3) | 2, meaning field 5 in a nested wrapper message.
        /// </summary>
        private static readonly pb::FieldCodec<uint?> _single_thresholdInMilligravity_codec = pb::FieldCodec.ForStructWrapper<uint>(42);
        private uint? thresholdInMilligravity_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint? ThresholdInMilligravity {
            get { return thresholdInMilligravity_; }
            set {
                thresholdInMilligravity_ = value;
            }
        }

        /// <summary>Field number for the "ConfiguredDurationInMillisecond" field.</summary>
        public const int ConfiguredDurationInMillisecondFieldNumber = 6;
        /// <summary>
        /// Tag 50 is (6 &lt;&lt; 3) | 2, meaning field 6 in a nested wrapper message.
        /// </summary>
        private static readonly pb::FieldCodec<uint?> _single_configuredDurationInMillisecond_codec = pb::FieldCodec.ForStructWrapper<uint>(50);
        private uint? configuredDurationInMillisecond_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint? ConfiguredDurationInMillisecond {
            get { return configuredDurationInMillisecond_; }
            set {
                configuredDurationInMillisecond_ = value;
            }
        }



        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            // The as cast turns any object of another type into null, and the typed overload
            // returns false for null.
            return Equals(other as FreefallSensorInfo);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(FreefallSensorInfo other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // The comparisons are lifted over nullable values, so an absent field and a field
            // holding 0 or "" count as different. Strings compare by ordinal value.
            if (State != other.State) return false;
            if (Manufacturer != other.Manufacturer) return false;
            if (Model != other.Model) return false;
            if (AccelerometerOutputDataRateInHertz != other.AccelerometerOutputDataRateInHertz) return false;
            if (ThresholdInMilligravity != other.ThresholdInMilligravity) return false;
            if (ConfiguredDurationInMillisecond != other.ConfiguredDurationInMillisecond) return false;
            // The static object.Equals treats two null unknown-field sets as equal, so a message
            // without unknown fields matches another without them.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            // Starts at 1 and XORs in the hash of each field that is present or, for State, not at
            // its default. Fields that are absent or default leave the hash unchanged, so equal
            // messages always hash alike.
            int hash = 1;
            if (State != FreefallSensorState.NoFreefallSensorState) hash ^= State.GetHashCode();
            if (manufacturer_ != null) hash ^= Manufacturer.GetHashCode();
            if (model_ != null) hash ^= Model.GetHashCode();
            if (accelerometerOutputDataRateInHertz_ != null) hash ^= AccelerometerOutputDataRateInHertz.GetHashCode();
            if (thresholdInMilligravity_ != null) hash ^= ThresholdInMilligravity.GetHashCode();
            if (configuredDurationInMillisecond_ != null) hash ^= ConfiguredDurationInMillisecond.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            // WriteRawMessage routes the call into InternalWriteTo below through the
            // IBufferMessage interface.
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            // Fields are written in ascending field number, and unknown fields come last. State is
            // skipped at its default, and tag 8 is (1 << 3) | 0, the varint wire type.
            if (State != FreefallSensorState.NoFreefallSensorState) {
                output.WriteRawTag(8);
                output.WriteEnum((int)State);
            }
            // Presence depends on the backing field being non-null, so an explicit "" or 0 is
            // still written as a wrapped value.
            if (manufacturer_ != null) {
                _single_manufacturer_codec.WriteTagAndValue(ref output, Manufacturer);
            }
            if (model_ != null) {
                _single_model_codec.WriteTagAndValue(ref output, Model);
            }
            if (accelerometerOutputDataRateInHertz_ != null) {
                _single_accelerometerOutputDataRateInHertz_codec.WriteTagAndValue(ref output, AccelerometerOutputDataRateInHertz);
            }
            if (thresholdInMilligravity_ != null) {
                _single_thresholdInMilligravity_codec.WriteTagAndValue(ref output, ThresholdInMilligravity);
            }
            if (configuredDurationInMillisecond_ != null) {
                _single_configuredDurationInMillisecond_codec.WriteTagAndValue(ref output, ConfiguredDurationInMillisecond);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            // Applies exactly the presence tests of InternalWriteTo; if they diverge, length
            // prefixes computed from this size no longer match the written bytes. For example, a
            // State value below 128 costs 1 tag byte plus 1 varint byte, 2 in all.
            if (State != FreefallSensorState.NoFreefallSensorState) {
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int)State);
            }
            if (manufacturer_ != null) {
                size += _single_manufacturer_codec.CalculateSizeWithTag(Manufacturer);
            }
            if (model_ != null) {
                size += _single_model_codec.CalculateSizeWithTag(Model);
            }
            if (accelerometerOutputDataRateInHertz_ != null) {
                size += _single_accelerometerOutputDataRateInHertz_codec.CalculateSizeWithTag(AccelerometerOutputDataRateInHertz);
            }
            if (thresholdInMilligravity_ != null) {
                size += _single_thresholdInMilligravity_codec.CalculateSizeWithTag(ThresholdInMilligravity);
            }
            if (configuredDurationInMillisecond_ != null) {
                size += _single_configuredDurationInMillisecond_codec.CalculateSizeWithTag(ConfiguredDurationInMillisecond);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(FreefallSensorInfo other) {
            // A null source leaves this message unchanged.
            if (other == null) {
                return;
            }
            // A default State in the source never overwrites the current State.
            if (other.State != FreefallSensorState.NoFreefallSensorState) {
                State = other.State;
            }
            if (other.manufacturer_ != null) {
                // A set source value is copied unless it is "" and this field already has a value.
                // For example, "A" merged with "" stays "A", but null merged with "" becomes "".
                if (manufacturer_ == null || other.Manufacturer != "") {
                    Manufacturer = other.Manufacturer;
                }
            }
            if (other.model_ != null) {
                if (model_ == null || other.Model != "") {
                    Model = other.Model;
                }
            }
            if (other.accelerometerOutputDataRateInHertz_ != null) {
                // The same rule applies to numbers: a current 100 merged with a source 0 stays
                // 100, while a current null merged with a source 0 becomes 0. A non-zero source
                // value always wins.
                if (accelerometerOutputDataRateInHertz_ == null || other.AccelerometerOutputDataRateInHertz != 0) {
                    AccelerometerOutputDataRateInHertz = other.AccelerometerOutputDataRateInHertz;
                }
            }
            if (other.thresholdInMilligravity_ != null) {
                if (thresholdInMilligravity_ == null || other.ThresholdInMilligravity != 0) {
                    ThresholdInMilligravity = other.ThresholdInMilligravity;
                }
            }
            if (other.configuredDurationInMillisecond_ != null) {
                if (configuredDurationInMillisecond_ == null || other.ConfiguredDurationInMillisecond != 0) {
                    ConfiguredDurationInMillisecond = other.ConfiguredDurationInMillisecond;
                }
            }
            // Unknown fields from the source are added to those already held.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            // ReadRawMessage drives InternalMergeFrom, so parsed values merge into the existing
            // state rather than replacing the whole message.
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            // ReadTag returns 0 once the input is exhausted, and that ends the loop.
            while ((tag = input.ReadTag()) != 0) {
                switch (tag) {
                    // The cases match the full tag, wire type included. A known field number
                    // arriving with a different wire type therefore lands in the unknown fields.
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8: {
                            // The raw integer is cast without range checking, so undefined State
                            // values are kept as they are.
                            State = (global::Torritix.TechHub.Datatypes.FreefallSensorState)input.ReadEnum();
                            break;
                        }
                    case 18: {
                            string value = _single_manufacturer_codec.Read(ref input);
                            // This is the merge rule applied to repeated occurrences within one
                            // input. A later non-empty value replaces an earlier one, but a later
                            // "" cannot erase an earlier non-empty string.
                            if (manufacturer_ == null || value != "") {
                                Manufacturer = value;
                            }
                            break;
                        }
                    case 26: {
                            string value = _single_model_codec.Read(ref input);
                            // Same rule for Model: "" only fills an absent field.
                            if (model_ == null || value != "") {
                                Model = value;
                            }
                            break;
                        }
                    case 34: {
                            uint? value = _single_accelerometerOutputDataRateInHertz_codec.Read(ref input);
                            // A later 0 for this field does not replace an earlier non-zero value,
                            // but it does fill an absent one.
                            if (accelerometerOutputDataRateInHertz_ == null || value != 0) {
                                AccelerometerOutputDataRateInHertz = value;
                            }
                            break;
                        }
                    case 42: {
                            uint? value = _single_thresholdInMilligravity_codec.Read(ref input);
                            // Same rule as the output data rate: zero only fills an absent field.
                            if (thresholdInMilligravity_ == null || value != 0) {
                                ThresholdInMilligravity = value;
                            }
                            break;
                        }
                    case 50: {
                            uint? value = _single_configuredDurationInMillisecond_codec.Read(ref input);
                            // Same rule again: a non-zero value always replaces, zero only fills
                            // null.
                            if (configuredDurationInMillisecond_ == null || value != 0) {
                                ConfiguredDurationInMillisecond = value;
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Built once and shared by every instance through Metadata. The arguments are positional,
        /// so their order must follow the CollectionDatatypeMetadata constructor, and Description
        /// is set afterwards by the object initializer.
        /// </summary>
        private static readonly CollectionDatatypeMetadata _metadata = new CollectionDatatypeMetadata(
            new DatatypeId("{5eb6710c-431a-4c6c-acaf-9ed6442c3498}"),
            nameof(FreefallSensorInfo),
            CommonValues.Version1,
            CommodityType.FreefallSensor,
            "FreefallSensorInfo.proto",
            Sdk.Metadata.DatatypeState.Enabled,
            CollectionTrigger.Periodic,
            Volatility.Nonvolatile,
            TimeSpan.FromDays(1),
            TimeSpan.FromSeconds(15)
        )
        {
            Description = "Freefall Sensor Information"
        };
    }

    /// <summary>Holder for reflection information generated from FreefallSensorReading.proto</summary>
    public static class FreefallSensorReadingReflection {
        /// <summary>
        /// Assigned once by the static constructor and never changed afterwards.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        public static pbr::FileDescriptor Descriptor {
            // The runtime runs the static constructor before this getter's first use, so callers
            // never see the field unassigned.
            get { return descriptor; }
        }

        static FreefallSensorReadingReflection() {
            // The string pieces are concatenated and Base64-decoded into the serialized file
            // descriptor bytes.
            byte[] descriptorData = global::System.Convert.FromBase64String(
                string.Concat(
                  "ChtGcmVlZmFsbFNlbnNvclJlYWRpbmcucHJvdG8SFkRlbGwuVGVjaEh1Yi5E",
                  "YXRhdHlwZXMaH2dvb2dsZS9wcm90b2J1Zi90aW1lc3RhbXAucHJvdG8aHmdv",
                  "b2dsZS9wcm90b2J1Zi9kdXJhdGlvbi5wcm90byKxAQoVRnJlZWZhbGxTZW5z",
                  "b3JSZWFkaW5nEi0KCVRpbWVzdGFtcBgBIAEoCzIaLmdvb2dsZS5wcm90b2J1",
                  "Zi5UaW1lc3RhbXASPAoGU3RhdHVzGAIgASgOMiwuRGVsbC5UZWNoSHViLkRh",
                  "dGF0eXBlcy5GcmVlZmFsbFNlbnNvclN0YXR1cxIrCghEdXJhdGlvbhgDIAEo",
                  "CzIZLmdvb2dsZS5wcm90b2J1Zi5EdXJhdGlvbipWChRGcmVlZmFsbFNlbnNv",
                  "clN0YXR1cxIZChVJbnZhbGlkRnJlZWZhbGxTdGF0dXMQABILCgdTdGFydGVk",
                  "EAESCwoHT25nb2luZxACEgkKBUVuZGVkEANiBnByb3RvMw=="));
            // Builds the file descriptor with the Timestamp and Duration descriptors as its
            // dependencies, then binds the FreefallSensorStatus enum and the FreefallSensorReading
            // message with its parser. The names Timestamp, Status and Duration bind fields to CLR
            // properties, so renaming a property requires the same change here.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, },
                new pbr::GeneratedClrTypeInfo(new[] { typeof(global::Torritix.TechHub.Datatypes.FreefallSensorStatus), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.FreefallSensorReading), global::Torritix.TechHub.Datatypes.FreefallSensorReading.Parser, new[]{ "Timestamp", "Status", "Duration" }, null, null, null, null)
          }));
        }
    }
}
