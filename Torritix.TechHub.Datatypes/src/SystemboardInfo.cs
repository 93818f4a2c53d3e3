/*
 * Holds one system board's description as a protobuf message: optional strings and nullable
 * booleans, two string lists, and a static block of collection metadata. Each single field is
 * stored as a nullable value and travels on the wire as a wrapper message, so "absent" is kept
 * apart from "" or false. InternalMergeFrom reads tags into the fields, and InternalWriteTo writes
 * them back in field-number order. CalculateSize must add up exactly the bytes InternalWriteTo
 * emits. The copy constructor, MergeFrom, Equals and GetHashCode all visit the same fields, plus
 * the unknown-field set, so a new field has to be added to each of them.
 */
namespace Torritix.TechHub.Datatypes
{
	using Torritix.TechHub.Sdk.Common;
	using Torritix.TechHub.Metadata;
	using Torritix.TechHub.Sdk.Metadata;
	using Torritix.TechHub.Sdk.Common.Identifiers;
	using global::System;
	using pb = global::Google.Protobuf;
	using pbc = global::Google.Protobuf.Collections;
	using pbr = global::Google.Protobuf.Reflection;

	/// <summary>
	/// The debugger shows the JSON diagnostic string from ToString, so every set field is visible
	/// at a glance while debugging.
	/// </summary>
	[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
	public sealed class SystemboardInfo : pb::IMessage<SystemboardInfo>
		, pb::IMessage
		, global::System.IEquatable<SystemboardInfo>
		, pb::IDeepCloneable<SystemboardInfo>
		, pb::IBufferMessage
		, IMetadataProvider<CollectionDatatypeMetadata>
	{
		/// <summary>
		/// The parser builds each instance through the parameterless constructor and then fills it
		/// by merging from the input, so parsing starts from all fields unset.
		/// </summary>
		private static readonly pb::MessageParser<SystemboardInfo> _parser = new pb::MessageParser<SystemboardInfo>(() => new SystemboardInfo());
		/// <summary>
		/// Stays null until a tag that no case recognises is read or merged in. It is then carried
		/// through cloning, equality, hashing, sizing and writing, so unknown data survives a
		/// read-then-write round trip.
		/// </summary>
		private pb::UnknownFieldSet _unknownFields;

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public static pb::MessageParser<SystemboardInfo> Parser { get { return _parser; } }

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public static pbr::MessageDescriptor Descriptor {
			// Returns the first message type in the SystemboardInfoReflection file descriptor;
			// this depends on that descriptor listing this message at index 0.
			get { return SystemboardInfoReflection.Descriptor.MessageTypes[0]; }
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		pbr::MessageDescriptor pb::IMessage.Descriptor {
			get { return Descriptor; }
		}

		/// <summary>
		/// Every instance returns the same static _metadata object, so changing it in one place
		/// affects all messages of this type.
		/// </summary>
		public CollectionDatatypeMetadata Metadata { get; } = _metadata;

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public SystemboardInfo() {
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public SystemboardInfo(SystemboardInfo other) : this() {
			bootMode_ = other.bootMode_;
			isUEFISecureBoot_ = other.isUEFISecureBoot_;
			manufacturer_ = other.manufacturer_;
			name_ = other.name_;
			version_ = other.version_;
			serialNumber_ = other.serialNumber_;
			isHostingBoard_ = other.isHostingBoard_;
			isHotSwappable_ = other.isHotSwappable_;
			isPoweredOn_ = other.isPoweredOn_;
			isRemovable_ = other.isRemovable_;
			isReplaceable_ = other.isReplaceable_;
			isRequiresDaughterBoard_ = other.isRequiresDaughterBoard_;
			featureFlags_ = other.featureFlags_.Clone();
			baseboardEPPID_ = other.baseboardEPPID_;
			baseboardPPID_ = other.baseboardPPID_;
			capability_ = other.capability_.Clone();
			description_ = other.description_;
			_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public SystemboardInfo Clone() {
			// Goes through the copy constructor, so the clone owns its own lists and unknown-field
			// set.
			return new SystemboardInfo(this);
		}

		/// <summary>Field number for the "BootMode" field.</summary>
		public const int BootModeFieldNumber = 1;
		/// <summary>
		/// The tag is the field number shifted left by three, ORed with wire type 2
		/// (length-delimited): (1 &lt;&lt; 3) | 2 = 10. The string travels inside a wrapper message
		/// instead of as a plain string.
		/// </summary>
		private static readonly pb::FieldCodec<string> _single_bootMode_codec = pb::FieldCodec.ForClassWrapper<string>(10);
		/// <summary>
		/// Null means the field was never set and is left out of writing, sizing and hashing; an
		/// empty string is a present value and is written.
		/// </summary>
		private string bootMode_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public string BootMode {
			get { return bootMode_; }
			set {
				bootMode_ = value;
			}
		}

		/// <summary>Field number for the "IsUEFISecureBoot" field.</summary>
		public const int IsUEFISecureBootFieldNumber = 2;
		/// <summary>
		/// Worked tag: (2 &lt;&lt; 3) | 2 = 18. The bool? keeps three states: null (unset), false
		/// and true, and each non-null state is written as a wrapper.
		/// </summary>
		private static readonly pb::FieldCodec<bool?> _single_isUEFISecureBoot_codec = pb::FieldCodec.ForStructWrapper<bool>(18);
		private bool? isUEFISecureBoot_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public bool? IsUEFISecureBoot {
			get { return isUEFISecureBoot_; }
			set {
				isUEFISecureBoot_ = value;
			}
		}

		/// <summary>Field number for the "Manufacturer" field.</summary>
		public const int ManufacturerFieldNumber = 3;
		private static readonly pb::FieldCodec<string> _single_manufacturer_codec = pb::FieldCodec.ForClassWrapper<string>(26);
		private string manufacturer_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public string Manufacturer {
			get { return manufacturer_; }
			set {
				manufacturer_ = value;
			}
		}

		/// <summary>Field number for the "Name" field.</summary>
		public const int NameFieldNumber = 4;
		private static readonly pb::FieldCodec<string> _single_name_codec = pb::FieldCodec.ForClassWrapper<string>(34);
		private string name_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public string Name {
			get { return name_; }
			set {
				name_ = value;
			}
		}

		/// <summary>Field number for the "Version" field.</summary>
		public const int VersionFieldNumber = 5;
		private static readonly pb::FieldCodec<string> _single_version_codec = pb::FieldCodec.ForClassWrapper<string>(42);
		private string version_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public string Version {
			get { return version_; }
			set {
				version_ = value;
			}
		}

		/// <summary>Field number for the "SerialNumber" field.</summary>
		public const int SerialNumberFieldNumber = 6;
		private static readonly pb::FieldCodec<string> _single_serialNumber_codec = pb::FieldCodec.ForClassWrapper<string>(50);
		private string serialNumber_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public string SerialNumber {
			get { return serialNumber_; }
			set {
				serialNumber_ = value;
			}
		}

		/// <summary>Field number for the "IsHostingBoard" field.</summary>
		public const int IsHostingBoardFieldNumber = 7;
		/// <summary>
		/// Worked tag: (7 &lt;&lt; 3) | 2 = 58. Every later single field follows the same pattern,
		/// up to Description at 138.
		/// </summary>
		private static readonly pb::FieldCodec<bool?> _single_isHostingBoard_codec = pb::FieldCodec.ForStructWrapper<bool>(58);
		private bool? isHostingBoard_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public bool? IsHostingBoard {
			get { return isHostingBoard_; }
			set {
				isHostingBoard_ = value;
			}
		}

		/// <summary>Field number for the "IsHotSwappable" field.</summary>
		public const int IsHotSwappableFieldNumber = 8;
		private static readonly pb::FieldCodec<bool?> _single_isHotSwappable_codec = pb::FieldCodec.ForStructWrapper<bool>(66);
		private bool? isHotSwappable_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public bool? IsHotSwappable {
			get { return isHotSwappable_; }
			set {
				isHotSwappable_ = value;
			}
		}

		/// <summary>Field number for the "IsPoweredOn" field.</summary>
		public const int IsPoweredOnFieldNumber = 9;
		private static readonly pb::FieldCodec<bool?> _single_isPoweredOn_codec = pb::FieldCodec.ForStructWrapper<bool>(74);
		private bool? isPoweredOn_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public bool? IsPoweredOn {
			get { return isPoweredOn_; }
			set {
				isPoweredOn_ = value;
			}
		}

		/// <summary>Field number for the "IsRemovable" field.</summary>
		public const int IsRemovableFieldNumber = 10;
		private static readonly pb::FieldCodec<bool?> _single_isRemovable_codec = pb::FieldCodec.ForStructWrapper<bool>(82);
		private bool? isRemovable_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public bool? IsRemovable {
			get { return isRemovable_; }
			set {
				isRemovable_ = value;
			}
		}

		/// <summary>Field number for the "IsReplaceable" field.</summary>
		public const int IsReplaceableFieldNumber = 11;
		private static readonly pb::FieldCodec<bool?> _single_isReplaceable_codec = pb::FieldCodec.ForStructWrapper<bool>(90);
		private bool? isReplaceable_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public bool? IsReplaceable {
			get { return isReplaceable_; }
			set {
				isReplaceable_ = value;
			}
		}

		/// <summary>Field number for the "IsRequiresDaughterBoard" field.</summary>
		public const int IsRequiresDaughterBoardFieldNumber = 12;
		private static readonly pb::FieldCodec<bool?> _single_isRequiresDaughterBoard_codec = pb::FieldCodec.ForStructWrapper<bool>(98);
		private bool? isRequiresDaughterBoard_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public bool? IsRequiresDaughterBoard {
			get { return isRequiresDaughterBoard_; }
			set {
				isRequiresDaughterBoard_ = value;
			}
		}

		/// <summary>Field number for the "FeatureFlags" field.</summary>
		public const int FeatureFlagsFieldNumber = 13;
		/// <summary>
		/// Each list element is written as its own wrapper message under tag (13 &lt;&lt; 3) | 2 =
		/// 106, so an empty list emits no bytes.
		/// </summary>
		private static readonly pb::FieldCodec<string> _repeated_featureFlags_codec
			= pb::FieldCodec.ForClassWrapper<string>(106);
		/// <summary>
		/// This field is readonly and has no setter, so it is never null. Callers change its
		/// contents in place, and Clone and the copy constructor copy it through
		/// RepeatedField.Clone.
		/// </summary>
		private readonly pbc::RepeatedField<string> featureFlags_ = new pbc::RepeatedField<string>();
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public pbc::RepeatedField<string> FeatureFlags {
			get { return featureFlags_; }
		}

		/// <summary>Field number for the "BaseboardEPPID" field.</summary>
		public const int BaseboardEPPIDFieldNumber = 14;
		private static readonly pb::FieldCodec<string> _single_baseboardEPPID_codec = pb::FieldCodec.ForClassWrapper<string>(114);
		private string baseboardEPPID_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public string BaseboardEPPID {
			get { return baseboardEPPID_; }
			set {
				baseboardEPPID_ = value;
			}
		}

		/// <summary>Field number for the "BaseboardPPID" field.</summary>
		public const int BaseboardPPIDFieldNumber = 15;
		private static readonly pb::FieldCodec<string> _single_baseboardPPID_codec = pb::FieldCodec.ForClassWrapper<string>(122);
		private string baseboardPPID_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public string BaseboardPPID {
			get { return baseboardPPID_; }
			set {
				baseboardPPID_ = value;
			}
		}

		/// <summary>Field number for the "Capability" field.</summary>
		public const int CapabilityFieldNumber = 16;
		/// <summary>
		/// Worked tag: (16 &lt;&lt; 3) | 2 = 130. This is past 127, so the tag takes two varint
		/// bytes on the wire; CalculateSizeWithTag accounts for that.
		/// </summary>
		private static readonly pb::FieldCodec<string> _repeated_capability_codec
			= pb::FieldCodec.ForClassWrapper<string>(130);
		private readonly pbc::RepeatedField<string> capability_ = new pbc::RepeatedField<string>();
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public pbc::RepeatedField<string> Capability {
			get { return capability_; }
		}

		/// <summary>Field number for the "Description" field.</summary>
		public const int DescriptionFieldNumber = 17;
		/// <summary>
		/// Worked tag: (17 &lt;&lt; 3) | 2 = 138, which is also two varint bytes.
		/// </summary>
		private static readonly pb::FieldCodec<string> _single_description_codec = pb::FieldCodec.ForClassWrapper<string>(138);
		private string description_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public string Description {
			get { return description_; }
			set {
				description_ = value;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public override bool Equals(object other) {
			// The "as" cast turns a null argument or a different type into null, and the typed
			// overload then returns false.
			return Equals(other as SystemboardInfo);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public bool Equals(SystemboardInfo other) {
			// A null argument is never equal. The reference check that follows is a shortcut for
			// comparing an instance with itself.
			if (ReferenceEquals(other, null)) {
				return false;
			}
			if (ReferenceEquals(other, this)) {
				return true;
			}
			// String != compares by value, and null differs from "", so an unset BootMode is not
			// equal to an empty one.
			if (BootMode != other.BootMode) return false;
			// Lifted comparison on bool?: null equals only null, so an unset flag is not equal to
			// false.
			if (IsUEFISecureBoot != other.IsUEFISecureBoot) return false;
			if (Manufacturer != other.Manufacturer) return false;
			if (Name != other.Name) return false;
			if (Version != other.Version) return false;
			if (SerialNumber != other.SerialNumber) return false;
			if (IsHostingBoard != other.IsHostingBoard) return false;
			if (IsHotSwappable != other.IsHotSwappable) return false;
			if (IsPoweredOn != other.IsPoweredOn) return false;
			if (IsRemovable != other.IsRemovable) return false;
			if (IsReplaceable != other.IsReplaceable) return false;
			if (IsRequiresDaughterBoard != other.IsRequiresDaughterBoard) return false;
			// RepeatedField equality checks length and then each element in order, so ["a","b"] is
			// not equal to ["b","a"].
			if(!featureFlags_.Equals(other.featureFlags_)) return false;
			if (BaseboardEPPID != other.BaseboardEPPID) return false;
			if (BaseboardPPID != other.BaseboardPPID) return false;
			if(!capability_.Equals(other.capability_)) return false;
			if (Description != other.Description) return false;
			// The static object.Equals returns true when both sets are null and false when only
			// one is null, before it compares contents.
			return Equals(_unknownFields, other._unknownFields);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public override int GetHashCode() {
			// Starts at 1 and XORs in the hash of each set field. The same fields that Equals
			// compares feed the hash, so equal messages give equal hashes.
			int hash = 1;
			// Unset fields are skipped, so a null field adds nothing. An empty string still adds
			// its own string hash, which keeps null and "" apart here as Equals does.
			if (bootMode_ != null) hash ^= BootMode.GetHashCode();
			if (isUEFISecureBoot_ != null) hash ^= IsUEFISecureBoot.GetHashCode();
			if (manufacturer_ != null) hash ^= Manufacturer.GetHashCode();
			if (name_ != null) hash ^= Name.GetHashCode();
			if (version_ != null) hash ^= Version.GetHashCode();
			if (serialNumber_ != null) hash ^= SerialNumber.GetHashCode();
			if (isHostingBoard_ != null) hash ^= IsHostingBoard.GetHashCode();
			if (isHotSwappable_ != null) hash ^= IsHotSwappable.GetHashCode();
			if (isPoweredOn_ != null) hash ^= IsPoweredOn.GetHashCode();
			if (isRemovable_ != null) hash ^= IsRemovable.GetHashCode();
			if (isReplaceable_ != null) hash ^= IsReplaceable.GetHashCode();
			if (isRequiresDaughterBoard_ != null) hash ^= IsRequiresDaughterBoard.GetHashCode();
			// Both lists are always mixed in, even when empty, because the list field itself is
			// never null.
			hash ^= featureFlags_.GetHashCode();
			if (baseboardEPPID_ != null) hash ^= BaseboardEPPID.GetHashCode();
			if (baseboardPPID_ != null) hash ^= BaseboardPPID.GetHashCode();
			hash ^= capability_.GetHashCode();
			if (description_ != null) hash ^= Description.GetHashCode();
			if (_unknownFields != null) {
				hash ^= _unknownFields.GetHashCode();
			}
			return hash;
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public override string ToString() {
			// Formats the message as JSON through the protobuf JsonFormatter diagnostic path,
			// which the DebuggerDisplay attribute above relies on.
			return pb::JsonFormatter.ToDiagnosticString(this);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public void WriteTo(pb::CodedOutputStream output) {
			// WriteRawMessage ends up calling InternalWriteTo through the IBufferMessage
			// interface, so every field-writing rule lives in that one method.
			output.WriteRawMessage(this);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
			// Writing follows field-number order, and a null field produces no bytes at all. A
			// present "" or false is still written as a wrapper, so the reader can tell it apart
			// from "unset".
			if (bootMode_ != null) {
				_single_bootMode_codec.WriteTagAndValue(ref output, BootMode);
			}
			if (isUEFISecureBoot_ != null) {
				_single_isUEFISecureBoot_codec.WriteTagAndValue(ref output, IsUEFISecureBoot);
			}
			if (manufacturer_ != null) {
				_single_manufacturer_codec.WriteTagAndValue(ref output, Manufacturer);
			}
			if (name_ != null) {
				_single_name_codec.WriteTagAndValue(ref output, Name);
			}
			if (version_ != null) {
				_single_version_codec.WriteTagAndValue(ref output, Version);
			}
			if (serialNumber_ != null) {
				_single_serialNumber_codec.WriteTagAndValue(ref output, SerialNumber);
			}
			if (isHostingBoard_ != null) {
				_single_isHostingBoard_codec.WriteTagAndValue(ref output, IsHostingBoard);
			}
			if (isHotSwappable_ != null) {
				_single_isHotSwappable_codec.WriteTagAndValue(ref output, IsHotSwappable);
			}
			if (isPoweredOn_ != null) {
				_single_isPoweredOn_codec.WriteTagAndValue(ref output, IsPoweredOn);
			}
			if (isRemovable_ != null) {
				_single_isRemovable_codec.WriteTagAndValue(ref output, IsRemovable);
			}
			if (isReplaceable_ != null) {
				_single_isReplaceable_codec.WriteTagAndValue(ref output, IsReplaceable);
			}
			if (isRequiresDaughterBoard_ != null) {
				_single_isRequiresDaughterBoard_codec.WriteTagAndValue(ref output, IsRequiresDaughterBoard);
			}
			// Writes one tagged wrapper per element in list order; an empty list writes nothing.
			featureFlags_.WriteTo(ref output, _repeated_featureFlags_codec);
			if (baseboardEPPID_ != null) {
				_single_baseboardEPPID_codec.WriteTagAndValue(ref output, BaseboardEPPID);
			}
			if (baseboardPPID_ != null) {
				_single_baseboardPPID_codec.WriteTagAndValue(ref output, BaseboardPPID);
			}
			capability_.WriteTo(ref output, _repeated_capability_codec);
			if (description_ != null) {
				_single_description_codec.WriteTagAndValue(ref output, Description);
			}
			// Unknown fields are written last, after every known field, so data this type could
			// not interpret is passed on unchanged.
			if (_unknownFields != null) {
				_unknownFields.WriteTo(ref output);
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public int CalculateSize() {
			// Must apply the same null checks and codecs as InternalWriteTo in the same order. If
			// the two drift apart, the length prefix written for this message no longer matches
			// its bytes, and the enclosing stream cannot be read.
			int size = 0;
			if (bootMode_ != null) {
				size += _single_bootMode_codec.CalculateSizeWithTag(BootMode);
			}
			if (isUEFISecureBoot_ != null) {
				size += _single_isUEFISecureBoot_codec.CalculateSizeWithTag(IsUEFISecureBoot);
			}
			if (manufacturer_ != null) {
				size += _single_manufacturer_codec.CalculateSizeWithTag(Manufacturer);
			}
			if (name_ != null) {
				size += _single_name_codec.CalculateSizeWithTag(Name);
			}
			if (version_ != null) {
				size += _single_version_codec.CalculateSizeWithTag(Version);
			}
			if (serialNumber_ != null) {
				size += _single_serialNumber_codec.CalculateSizeWithTag(SerialNumber);
			}
			if (isHostingBoard_ != null) {
				size += _single_isHostingBoard_codec.CalculateSizeWithTag(IsHostingBoard);
			}
			if (isHotSwappable_ != null) {
				size += _single_isHotSwappable_codec.CalculateSizeWithTag(IsHotSwappable);
			}
			if (isPoweredOn_ != null) {
				size += _single_isPoweredOn_codec.CalculateSizeWithTag(IsPoweredOn);
			}
			if (isRemovable_ != null) {
				size += _single_isRemovable_codec.CalculateSizeWithTag(IsRemovable);
			}
			if (isReplaceable_ != null) {
				size += _single_isReplaceable_codec.CalculateSizeWithTag(IsReplaceable);
			}
			if (isRequiresDaughterBoard_ != null) {
				size += _single_isRequiresDaughterBoard_codec.CalculateSizeWithTag(IsRequiresDaughterBoard);
			}
			size += featureFlags_.CalculateSize(_repeated_featureFlags_codec);
			if (baseboardEPPID_ != null) {
				size += _single_baseboardEPPID_codec.CalculateSizeWithTag(BaseboardEPPID);
			}
			if (baseboardPPID_ != null) {
				size += _single_baseboardPPID_codec.CalculateSizeWithTag(BaseboardPPID);
			}
			// Sums the tag and wrapper size of each element, and returns 0 for an empty list.
			size += capability_.CalculateSize(_repeated_capability_codec);
			if (description_ != null) {
				size += _single_description_codec.CalculateSizeWithTag(Description);
			}
			if (_unknownFields != null) {
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public void MergeFrom(SystemboardInfo other) {
			// Merging null is a no-op and leaves every field as it was.
			if (other == null) {
				return;
			}
			if (other.bootMode_ != null) {
				// A present value from other replaces ours unless ours is already set and other's
				// is "". Worked cases: ours "A", other "" → stays "A"; ours null, other "" →
				// becomes ""; ours "A", other "B" → becomes "B".
				if (bootMode_ == null || other.BootMode != "") {
					BootMode = other.BootMode;
				}
			}
			if (other.isUEFISecureBoot_ != null) {
				// The same rule for booleans: an existing value is replaced only by true. Worked
				// cases: ours true, other false → stays true; ours null, other false → becomes
				// false; ours false, other true → becomes true.
				if (isUEFISecureBoot_ == null || other.IsUEFISecureBoot != false) {
					IsUEFISecureBoot = other.IsUEFISecureBoot;
				}
			}
			if (other.manufacturer_ != null) {
				if (manufacturer_ == null || other.Manufacturer != "") {
					Manufacturer = other.Manufacturer;
				}
			}
			if (other.name_ != null) {
				if (name_ == null || other.Name != "") {
					Name = other.Name;
				}
			}
			if (other.version_ != null) {
				if (version_ == null || other.Version != "") {
					Version = other.Version;
				}
			}
			if (other.serialNumber_ != null) {
				if (serialNumber_ == null || other.SerialNumber != "") {
					SerialNumber = other.SerialNumber;
				}
			}
			if (other.isHostingBoard_ != null) {
				if (isHostingBoard_ == null || other.IsHostingBoard != false) {
					IsHostingBoard = other.IsHostingBoard;
				}
			}
			if (other.isHotSwappable_ != null) {
				if (isHotSwappable_ == null || other.IsHotSwappable != false) {
					IsHotSwappable = other.IsHotSwappable;
				}
			}
			if (other.isPoweredOn_ != null) {
				if (isPoweredOn_ == null || other.IsPoweredOn != false) {
					IsPoweredOn = other.IsPoweredOn;
				}
			}
			if (other.isRemovable_ != null) {
				if (isRemovable_ == null || other.IsRemovable != false) {
					IsRemovable = other.IsRemovable;
				}
			}
			if (other.isReplaceable_ != null) {
				if (isReplaceable_ == null || other.IsReplaceable != false) {
					IsReplaceable = other.IsReplaceable;
				}
			}
			if (other.isRequiresDaughterBoard_ != null) {
				if (isRequiresDaughterBoard_ == null || other.IsRequiresDaughterBoard != false) {
					IsRequiresDaughterBoard = other.IsRequiresDaughterBoard;
				}
			}
			// Appends other's elements after ours with no de-duplication, so merging ["x"] into
			// ["x"] gives ["x","x"].
			featureFlags_.Add(other.featureFlags_);
			if (other.baseboardEPPID_ != null) {
				if (baseboardEPPID_ == null || other.BaseboardEPPID != "") {
					BaseboardEPPID = other.BaseboardEPPID;
				}
			}
			if (other.baseboardPPID_ != null) {
				if (baseboardPPID_ == null || other.BaseboardPPID != "") {
					BaseboardPPID = other.BaseboardPPID;
				}
			}
			capability_.Add(other.capability_);
			if (other.description_ != null) {
				if (description_ == null || other.Description != "") {
					Description = other.Description;
				}
			}
			// Combines both unknown-field sets into one, so unknown data from either side is kept.
			_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		public void MergeFrom(pb::CodedInputStream input) {
			// Goes through ReadRawMessage into InternalMergeFrom. This merges into the current
			// state instead of replacing it, so values already set stay unless the input
			// overwrites them under the rules below.
			input.ReadRawMessage(this);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
		void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
			uint tag;
			// ReadTag returns 0 once the input is used up, which ends the loop. Each case consumes
			// exactly its own field's bytes, so the next ReadTag starts at the following tag.
			while ((tag = input.ReadTag()) != 0) {
			switch(tag) {
					default:
						// Any tag without a case, including a known field number arriving with a
						// different wire type, is kept in the unknown-field set instead of being
						// dropped.
						_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;
					case 10: {
						string value = _single_bootMode_codec.Read(ref input);
						// Uses the same rule as MergeFrom when a field repeats in the input. For
						// example, reading tag 10 with "A" and then tag 10 with "" leaves BootMode
						// as "A", while "A" followed by "B" leaves "B".
						if (bootMode_ == null || value != "") {
							BootMode = value;
						}
						break;
					}
					case 18: {
						bool? value = _single_isUEFISecureBoot_codec.Read(ref input);
						// An existing true is not cleared by a later false on the wire. A null
						// field takes whatever value arrives, false included.
						if (isUEFISecureBoot_ == null || value != false) {
							IsUEFISecureBoot = value;
						}
						break;
					}
					case 26: {
						string value = _single_manufacturer_codec.Read(ref input);
						if (manufacturer_ == null || value != "") {
							Manufacturer = value;
						}
						break;
					}
					case 34: {
						string value = _single_name_codec.Read(ref input);
						if (name_ == null || value != "") {
							Name = value;
						}
						break;
					}
					case 42: {
						string value = _single_version_codec.Read(ref input);
						if (version_ == null || value != "") {
							Version = value;
						}
						break;
					}
					case 50: {
						string value = _single_serialNumber_codec.Read(ref input);
						if (serialNumber_ == null || value != "") {
							SerialNumber = value;
						}
						break;
					}
					case 58: {
						bool? value = _single_isHostingBoard_codec.Read(ref input);
						if (isHostingBoard_ == null || value != false) {
							IsHostingBoard = value;
						}
						break;
					}
					case 66: {
						bool? value = _single_isHotSwappable_codec.Read(ref input);
						if (isHotSwappable_ == null || value != false) {
							IsHotSwappable = value;
						}
						break;
					}
					case 74: {
						bool? value = _single_isPoweredOn_codec.Read(ref input);
						if (isPoweredOn_ == null || value != false) {
							IsPoweredOn = value;
						}
						break;
					}
					case 82: {
						bool? value = _single_isRemovable_codec.Read(ref input);
						if (isRemovable_ == null || value != false) {
							IsRemovable = value;
						}
						break;
					}
					case 90: {
						bool? value = _single_isReplaceable_codec.Read(ref input);
						if (isReplaceable_ == null || value != false) {
							IsReplaceable = value;
						}
						break;
					}
					case 98: {
						bool? value = _single_isRequiresDaughterBoard_codec.Read(ref input);
						if (isRequiresDaughterBoard_ == null || value != false) {
							IsRequiresDaughterBoard = value;
						}
						break;
					}
					case 106: {
						// Appends every element carried by this occurrence of tag 106; repeated
						// occurrences keep adding to the same list.
						featureFlags_.AddEntriesFrom(ref input, _repeated_featureFlags_codec);
						break;
					}
					case 114: {
						string value = _single_baseboardEPPID_codec.Read(ref input);
						if (baseboardEPPID_ == null || value != "") {
							BaseboardEPPID = value;
						}
						break;
					}
					case 122: {
						string value = _single_baseboardPPID_codec.Read(ref input);
						if (baseboardPPID_ == null || value != "") {
							BaseboardPPID = value;
						}
						break;
					}
					case 130: {
						// Appends to Capability in the same way, so input order is kept and
						// duplicates stay.
						capability_.AddEntriesFrom(ref input, _repeated_capability_codec);
						break;
					}
					case 138: {
						string value = _single_description_codec.Read(ref input);
						if (description_ == null || value != "") {
							Description = value;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// A single static description of how this datatype is collected. It gives a fixed
		/// identifier, the name, CommonValues.Version1, a system-device commodity type, the .proto
		/// file name, an enabled state, a periodic trigger, changeable volatility, and two TimeSpan
		/// values (one day and fifteen seconds) whose roles are set by the
		/// CollectionDatatypeMetadata constructor. Static initializers finish before any instance
		/// exists, so the instance Metadata property never reads it as null.
		/// </summary>
		private static readonly CollectionDatatypeMetadata _metadata = new CollectionDatatypeMetadata(new DatatypeId("{70350172-f987-4e0b-9b9b-3192d8fdf17d}"), "SystemboardInfo", CommonValues.Version1, CommodityType.SystemDevice, "SystemboardInfo.proto", DatatypeState.Enabled, CollectionTrigger.Periodic, Volatility.Changeable, TimeSpan.FromDays(1), TimeSpan.FromSeconds(15)) { Description = "System Board" };
	}
}
