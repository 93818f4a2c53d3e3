/*
 * Holds static graphics-adapter data as a protobuf message: name, index, driver and BIOS versions,
 * frame-buffer size in MB, vendor id, description and a list of capability strings. Each scalar
 * uses a wrapper type, so null means unset and is distinct from an empty or zero value.
 * Serialization runs WriteTo → InternalWriteTo, which writes only non-null fields in field-number
 * order. Parsing runs MergeFrom(CodedInputStream) → InternalMergeFrom, which dispatches on wire
 * tags, and CalculateSize follows the same path as the writer so length prefixes match. A static
 * constructor builds collection metadata once, and every instance exposes it through Metadata.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using st = global::System;
using sdm = global::System.Diagnostics;
using systext = global::System.Text;

using Torritix.Serdes;
using Newtonsoft.Json;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common;

namespace Torritix.TechHub.Datatypes {

  #region Messages
  /// <summary>
  /// Amd Graphic Hardware Static Information Class
  /// </summary>
  [sdm::DebuggerDisplay("{ToString(),nq}")]
  public sealed class AmdGraphicStaticInfo : pb::IMessage<AmdGraphicStaticInfo>
      , pb::IBufferMessage, Torritix.TechHub.Sdk.Metadata.IMetadataProvider<CollectionDatatypeMetadata> {
    /// <summary>
    /// One shared parser for the type; its factory gives each parse a fresh empty instance, so
    /// parsed messages never share field state.
    /// </summary>
    private static readonly pb::MessageParser<AmdGraphicStaticInfo> _parser = new pb::MessageParser<AmdGraphicStaticInfo>(() => new AmdGraphicStaticInfo());
    /// <summary>
    /// Holds tags this type does not recognise so they are written back out and survive a
    /// parse-then-serialize round trip; stays null until the first unknown tag is read or merged.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<AmdGraphicStaticInfo> Parser { get { return _parser; } }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 ties this type to the first message in the file descriptor held by
      // AmdGraphicStaticInfoReflection, so that descriptor must declare this message first.
      get { return global::Torritix.TechHub.Datatypes.AmdGraphicStaticInfoReflection.Descriptor.MessageTypes[0]; }
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AmdGraphicStaticInfo() {
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AmdGraphicStaticInfo(AmdGraphicStaticInfo other) : this() {
      // Strings are immutable and the nullable numbers are value types, so plain assignment gives
      // an independent copy; only the list and unknown fields need explicit cloning.
      Name = other.Name;
      Index = other.Index;
      DriverVersion = other.DriverVersion;
      BiosVersion = other.BiosVersion;
      FrameBufferMB = other.FrameBufferMB;
      VendorId = other.VendorId;
      Description = other.Description;
      // Cloned so later edits to either message's capability list do not show up in the other.
      capability_ = other.capability_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AmdGraphicStaticInfo Clone() {
      return new AmdGraphicStaticInfo(this);
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 1;

    /// <summary>Field number for the "index" field.</summary>
    public const int IndexFieldNumber = 2;

    /// <summary>Field number for the "driverVersion" field.</summary>
    public const int DriverVersionFieldNumber = 3;

    /// <summary>Field number for the "biosVersion" field.</summary>
    public const int BiosVersionFieldNumber = 4;

    /// <summary>Field number for the "frameBufferMB" field.</summary>
    public const int FrameBufferMBFieldNumber = 5;

    /// <summary>Field number for the "vendorId" field.</summary>
    public const int VendorIdFieldNumber = 6;

    /// <summary>Field number for the "description" field.</summary>
    public const int DescriptionFieldNumber = 7;

    /// <summary>Field number for the "capability" field.</summary>
    public const int CapabilityFieldNumber = 8;

    /// <summary>
    /// Tag 10 is (field 1 &lt;&lt; 3) | wire type 2: the string wrapper is written as a
    /// length-delimited embedded message, which lets an absent field be told apart from an empty
    /// string.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_name_codec = pb::FieldCodec.ForClassWrapper<string>(10);
    private string name_;
    /// <summary>
    /// Field 2 gives (2 &lt;&lt; 3) | 2 = 18; numeric wrappers also use wire type 2 because the
    /// number sits inside a nested wrapper message.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_index_codec = pb::FieldCodec.ForStructWrapper<uint>(18);
    private uint? index_;
    private static readonly pb::FieldCodec<string> _single_driverVersion_codec = pb::FieldCodec.ForClassWrapper<string>(26);
    private string driverVersion_;
    private static readonly pb::FieldCodec<string> _single_biosVersion_codec = pb::FieldCodec.ForClassWrapper<string>(34);
    private string biosVersion_;
    /// <summary>
    /// Field 5 gives (5 &lt;&lt; 3) | 2 = 42; a ulong holds frame-buffer sizes beyond the uint
    /// range.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_frameBufferMB_codec = pb::FieldCodec.ForStructWrapper<ulong>(42);
    private ulong? frameBufferMB_;
    private static readonly pb::FieldCodec<uint?> _single_vendorId_codec = pb::FieldCodec.ForStructWrapper<uint>(50);
    private uint? vendorId_;
    private static readonly pb::FieldCodec<string> _single_description_codec = pb::FieldCodec.ForClassWrapper<string>(58);
    private string description_;
    /// <summary>
    /// Tag 66 is (8 &lt;&lt; 3) | 2; each list entry is written as its own wrapper message under
    /// this tag.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_capability_codec
        = pb::FieldCodec.ForClassWrapper<string>(66);
    /// <summary>
    /// Readonly and created with the instance, so Capability is never null; callers change its
    /// contents, never the list object itself.
    /// </summary>
    private readonly pbc::RepeatedField<string> capability_ = new pbc::RepeatedField<string>();

    /// <summary>
    /// Assigned once by the static constructor and read into each instance's Metadata property at
    /// construction.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata;

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name {
      get { return name_; }
      set {
        // No null check: assigning null clears the field, after which writing, size calculation
        // and hashing all skip it.
        name_ = value;
      }
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? Index {
      get { return index_; }
      set {
        // Null means unset; 0 is a present value and is still written, unlike proto3 plain
        // scalars.
        index_ = value;
      }
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DriverVersion {
      get { return driverVersion_; }
      set {
        driverVersion_ = value;
      }
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string BiosVersion {
      get { return biosVersion_; }
      set {
        biosVersion_ = value;
      }
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? FrameBufferMB {
      get { return frameBufferMB_; }
      set {
        frameBufferMB_ = value;
      }
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? VendorId {
      get { return vendorId_; }
      set {
        vendorId_ = value;
      }
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Description {
      get { return description_; }
      set {
        description_ = value;
      }
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Capability {
      // Getter only; it returns the live list, so edits through it change this message directly.
      get { return capability_; }
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as AmdGraphicStaticInfo);
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(AmdGraphicStaticInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // These comparisons are null-aware: a null field equals only another null field, so an unset
      // Name and an empty Name are unequal.
      if (Name != other.Name) return false;
      if (Index != other.Index) return false;
      if (DriverVersion != other.DriverVersion) return false;
      if (BiosVersion != other.BiosVersion) return false;
      if (FrameBufferMB != other.FrameBufferMB) return false;
      if (VendorId != other.VendorId) return false;
      if (Description != other.Description) return false;
      // The list comparison checks element count and each element in order.
      if (!capability_.Equals(other.capability_)) return false;
      // Unknown fields count too, so two messages that differ only in unrecognised tags are
      // unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each set field; unset fields are skipped just as
      // Equals treats them, so equal messages hash alike.
      int hash = 1;
      if (name_ != null) hash ^= Name.GetHashCode();
      if (index_ != null) hash ^= Index.GetHashCode();
      if (driverVersion_ != null) hash ^= DriverVersion.GetHashCode();
      if (biosVersion_ != null) hash ^= BiosVersion.GetHashCode();
      if (frameBufferMB_ != null) hash ^= FrameBufferMB.GetHashCode();
      if (vendorId_ != null) hash ^= VendorId.GetHashCode();
      if (description_ != null) hash ^= Description.GetHashCode();
      hash ^= capability_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces a JSON rendering for diagnostics; the DebuggerDisplay attribute on the class
      // shows this text in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the buffer-based write path, which calls InternalWriteTo.
      output.WriteRawMessage(this);
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each field is written only when not null, in ascending field number.
      if (name_ != null) {
        _single_name_codec.WriteTagAndValue(ref output, Name);
      }
      if (index_ != null) {
        _single_index_codec.WriteTagAndValue(ref output, Index);
      }
      if (driverVersion_ != null) {
        _single_driverVersion_codec.WriteTagAndValue(ref output, DriverVersion);
      }
      if (biosVersion_ != null) {
        _single_biosVersion_codec.WriteTagAndValue(ref output, BiosVersion);
      }
      if (frameBufferMB_ != null) {
        _single_frameBufferMB_codec.WriteTagAndValue(ref output, FrameBufferMB);
      }
      if (vendorId_ != null) {
        _single_vendorId_codec.WriteTagAndValue(ref output, VendorId);
      }
      if (description_ != null) {
        _single_description_codec.WriteTagAndValue(ref output, Description);
      }
      // An empty list writes nothing; unknown fields are appended after all known fields.
      capability_.WriteTo(ref output, _repeated_capability_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must add up exactly what InternalWriteTo emits; any mismatch gives wrong length prefixes
      // when this message is nested in another.
      int size = 0;
      if (name_ != null) {
        size += _single_name_codec.CalculateSizeWithTag(Name);
      }
      if (index_ != null) {
        size += _single_index_codec.CalculateSizeWithTag(Index);
      }
      if (driverVersion_ != null) {
        size += _single_driverVersion_codec.CalculateSizeWithTag(DriverVersion);
      }
      if (biosVersion_ != null) {
        size += _single_biosVersion_codec.CalculateSizeWithTag(BiosVersion);
      }
      if (frameBufferMB_ != null) {
        size += _single_frameBufferMB_codec.CalculateSizeWithTag(FrameBufferMB);
      }
      if (vendorId_ != null) {
        size += _single_vendorId_codec.CalculateSizeWithTag(VendorId);
      }
      if (description_ != null) {
        size += _single_description_codec.CalculateSizeWithTag(Description);
      }
      size += capability_.CalculateSize(_repeated_capability_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(AmdGraphicStaticInfo other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      if (other.name_ != null) {
        // A set source string overwrites unless it is empty while this field is already set: this
        // Name "A" with other Name "" keeps "A"; this Name null with other "" becomes "".
        if (name_ == null || other.Name != "") {
          Name = other.Name;
        }
      }
      if (other.index_ != null) {
        // Same rule for numbers: this Index 3 with other Index 0 keeps 3, while other Index 5
        // makes it 5.
        if (index_ == null || other.Index != 0) {
          Index = other.Index;
        }
      }
      if (other.driverVersion_ != null) {
        if (driverVersion_ == null || other.DriverVersion != "") {
          DriverVersion = other.DriverVersion;
        }
      }
      if (other.biosVersion_ != null) {
        if (biosVersion_ == null || other.BiosVersion != "") {
          BiosVersion = other.BiosVersion;
        }
      }
      if (other.frameBufferMB_ != null) {
        if (frameBufferMB_ == null || other.FrameBufferMB != 0UL) {
          FrameBufferMB = other.FrameBufferMB;
        }
      }
      if (other.vendorId_ != null) {
        if (vendorId_ == null || other.VendorId != 0) {
          VendorId = other.VendorId;
        }
      }
      if (other.description_ != null) {
        if (description_ == null || other.Description != "") {
          Description = other.Description;
        }
      }
      // Capabilities are appended, not replaced: [x] merged with [y] gives [x, y].
      capability_.Add(other.capability_);
      // Unknown fields from both messages are combined rather than one replacing the other.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Goes through the buffer-based read path into InternalMergeFrom; values already present are
      // merged into, not cleared first.
      input.ReadRawMessage(this);
    }

    [sdm::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unmatched tags are stored so they can be written back later rather than lost.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            string value = _single_name_codec.Read(ref input);
            // Same rule as MergeFrom: an empty string does not overwrite a value already set, and
            // otherwise a later occurrence of the tag wins.
            if (name_ == null || value != "") {
              Name = value;
            }
            break;
          }
          case 18: {
            uint? value = _single_index_codec.Read(ref input);
            if (index_ == null || value != 0) {
              Index = value;
            }
            break;
          }
          case 26: {
            string value = _single_driverVersion_codec.Read(ref input);
            if (driverVersion_ == null || value != "") {
              DriverVersion = value;
            }
            break;
          }
          case 34: {
            string value = _single_biosVersion_codec.Read(ref input);
            if (biosVersion_ == null || value != "") {
              BiosVersion = value;
            }
            break;
          }
          case 42: {
            ulong? value = _single_frameBufferMB_codec.Read(ref input);
            if (frameBufferMB_ == null || value != 0UL) {
              FrameBufferMB = value;
            }
            break;
          }
          case 50: {
            uint? value = _single_vendorId_codec.Read(ref input);
            if (vendorId_ == null || value != 0) {
              VendorId = value;
            }
            break;
          }
          case 58: {
            string value = _single_description_codec.Read(ref input);
            if (description_ == null || value != "") {
              Description = value;
            }
            break;
          }
          case 66: {
            // Each entry read is appended, so repeated occurrences of tag 66 accumulate.
            capability_.AddEntriesFrom(ref input, _repeated_capability_codec);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Runs once before first use of the type, so all instances share one metadata object.
    /// </summary>
    static AmdGraphicStaticInfo() {
      // Passes a fixed datatype id, the type name, version, Graphics commodity, source proto file
      // name, Enabled state, Periodic trigger, Nonvolatile setting and two spans of 15 minutes and
      // 30 seconds, then sets a description.
      CollectionDatatypeMetadata metadata = new CollectionDatatypeMetadata(
          new DatatypeId("{ccc64e32-ac76-495d-aa97-cad54013fc9f}"),
          "AmdGraphicStaticInfo",
          CommonValues.Version1,
          CommodityType.Graphics,
          "AmdGraphicStaticInfo.proto",
          DatatypeState.Enabled,
          CollectionTrigger.Periodic,
          Volatility.Nonvolatile,
          st::TimeSpan.FromMinutes(15),
          st::TimeSpan.FromSeconds(30)) {
        Description = "AMD Graphic Static information",
      };
      _metadata = metadata;
    }

    /// <summary>
    /// Field Metadata
    /// </summary>
    public CollectionDatatypeMetadata Metadata { get; } = _metadata;
  }

  #endregion

}

#endregion Designer generated code
