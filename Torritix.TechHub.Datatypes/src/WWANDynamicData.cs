/*
 * Defines a protobuf message with three WWAN values: a ready state enum, a provider name and a
 * signal strength in dBm. Each instance also exposes one shared, static collection registration
 * through Metadata. Parsing runs from Parser through MergeFrom(CodedInputStream) into
 * InternalMergeFrom, which dispatches on wire tags. Writing runs from WriteTo into
 * InternalWriteTo, and CalculateSize applies the same presence checks so that size and output
 * agree. The name and signal strength go through wrapper codecs, so null means absent and is kept
 * distinct from an empty string or zero; unrecognized fields are kept and written back out.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using System;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using wk = global::Google.Protobuf.WellKnownTypes;
namespace Torritix.TechHub.Datatypes {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class WWANDynamicData : pb::IMessage<WWANDynamicData>
      , pb::IMessage
      , IEquatable<WWANDynamicData>
      , pb::IDeepCloneable<WWANDynamicData>
      , pb::IBufferMessage
      , Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
  {
    /// <summary>
    /// The factory makes empty instances, which ReadRawMessage then fills through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<WWANDynamicData> _parser = new pb::MessageParser<WWANDynamicData>(() => new WWANDynamicData());
    /// <summary>
    /// Stays null until an unrecognized tag is read or merged in; while null it adds nothing to
    /// output, size or hash.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Every instance returns the same static registration object, which is set up before any
    /// instance exists because it is a static field.
    /// </summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<WWANDynamicData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is this message's position within the file descriptor. It depends on the
      // declaration order in WWANData.proto.
      get { return global::Torritix.TechHub.Datatypes.WWANDataReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public WWANDynamicData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public WWANDynamicData(WWANDynamicData other) : this() {
      // The string is immutable and long? is a value type, so plain assignment is enough; only the
      // unknown-field set is cloned, so the copy shares no mutable state.
      readyState_ = other.readyState_;
      providerName_ = other.providerName_;
      signalStrengthInDbm_ = other.signalStrengthInDbm_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public WWANDynamicData Clone() {
      return new WWANDynamicData(this);
    }

    /// <summary>Field number for the "readyState" field.</summary>
    public const int ReadyStateFieldNumber = 1;
    /// <summary>
    /// Zero counts as unset: it is not written, not hashed and not merged over an existing value.
    /// </summary>
    private MbnReadyState readyState_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MbnReadyState ReadyState {
      get { return readyState_; }
      set {
        readyState_ = value;
      }
    }

    /// <summary>Field number for the "providerName" field.</summary>
    public const int ProviderNameFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 shifted left by three with wire type 2. The wrapper codec writes the
    /// string as an embedded length-delimited message, so an empty string can still be sent and
    /// told apart from null.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_providerName_codec = pb::FieldCodec.ForClassWrapper<string>(18);
    private string providerName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ProviderName {
      get { return providerName_; }
      set {
        providerName_ = value;
      }
    }

    /// <summary>Field number for the "signalStrengthInDbm" field.</summary>
    public const int SignalStrengthInDbmFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 shifted left by three (24) plus wire type 2, because the wrapped int64
    /// travels as an embedded message rather than a bare varint.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_signalStrengthInDbm_codec = pb::FieldCodec.ForStructWrapper<long>(26);
    private long? signalStrengthInDbm_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? SignalStrengthInDbm {
      get { return signalStrengthInDbm_; }
      set {
        signalStrengthInDbm_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as WWANDynamicData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(WWANDynamicData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String equality compares by value, and the nullable comparison makes null and 0 differ, so
      // an absent signal strength never equals a zero one.
      if (ReadyState != other.ReadyState) return false;
      if (ProviderName != other.ProviderName) return false;
      if (SignalStrengthInDbm != other.SignalStrengthInDbm) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Each present field is XORed into a seed of 1, so two messages equal under Equals also get
      // equal hashes.
      int hash = 1;
      if (ReadyState != 0) hash ^= ReadyState.GetHashCode();
      if (providerName_ != null) hash ^= ProviderName.GetHashCode();
      if (signalStrengthInDbm_ != null) hash ^= SignalStrengthInDbm.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (ReadyState != 0) {
        // Tag 8 is field 1 shifted left by three with wire type 0 (varint).
        output.WriteRawTag(8);
        output.WriteEnum((int) ReadyState);
      }
      if (providerName_ != null) {
        _single_providerName_codec.WriteTagAndValue(ref output, ProviderName);
      }
      if (signalStrengthInDbm_ != null) {
        _single_signalStrengthInDbm_codec.WriteTagAndValue(ref output, SignalStrengthInDbm);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (ReadyState != 0) {
        // One byte for tag 8 plus the varint length of the enum value; for example, a value of 3
        // adds 1 + 1 = 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ReadyState);
      }
      if (providerName_ != null) {
        size += _single_providerName_codec.CalculateSizeWithTag(ProviderName);
      }
      if (signalStrengthInDbm_ != null) {
        size += _single_signalStrengthInDbm_codec.CalculateSizeWithTag(SignalStrengthInDbm);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(WWANDynamicData other) {
      if (other == null) {
        return;
      }
      // Only a nonzero ready state overwrites, so merging a default message leaves the current
      // state as it is.
      if (other.ReadyState != 0) {
        ReadyState = other.ReadyState;
      }
      if (other.providerName_ != null) {
        // A present name in other replaces ours, unless it is empty and ours is already set. Ours
        // "A" with other "" stays "A", while ours null with other "" becomes "".
        if (providerName_ == null || other.ProviderName != "") {
          ProviderName = other.ProviderName;
        }
      }
      if (other.signalStrengthInDbm_ != null) {
        // This follows the same rule as the name. A present zero fills only an absent value, so
        // ours -70 with other 0 stays -70.
        if (signalStrengthInDbm_ == null || other.SignalStrengthInDbm != 0) {
          SignalStrengthInDbm = other.SignalStrengthInDbm;
        }
      }
      // Unknown fields from both messages are combined instead of replaced, so data this type does
      // not recognize survives the merge.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Fields may arrive in any
      // order and may repeat.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Tags with no case are stored for round-tripping rather than rejected. The default
            // label's position in the switch does not change matching.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The integer is cast directly, so values outside the declared MbnReadyState members
            // are still stored and written back.
            ReadyState = (global::Torritix.TechHub.Datatypes.MbnReadyState) input.ReadEnum();
            break;
          }
          case 18: {
            var value = _single_providerName_codec.Read(ref input);
            // This is the same guard as MergeFrom. When field 2 occurs more than once, the last
            // non-empty value wins, and an empty value only fills an absent name.
            if (providerName_ == null || value != "") {
              ProviderName = value;
            }
            break;
          }
          case 26: {
            var value = _single_signalStrengthInDbm_codec.Read(ref input);
            // A repeated field 3 follows the same rule: the last nonzero value wins, and a zero
            // only fills an absent value.
            if (signalStrengthInDbm_ == null || value != 0L) {
              SignalStrengthInDbm = value;
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// Registration for the collectable datatype. It is collected every hour by default, and
    /// collections are at least five minutes apart. The identifier string keys this datatype, so
    /// changing it would make the type a different one.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata =
      new Torritix.TechHub.Metadata.CollectionDatatypeMetadata (
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{f40c7c68-f128-497d-b92a-77ab1ad47530}"),
        "WWANDynamicData",
        global::Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        global::Torritix.TechHub.Sdk.Metadata.CommodityType.WirelessNetwork,
        "WWANData.proto",
        global::Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        global::Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        global::Torritix.TechHub.Metadata.Volatility.Changeable,
        TimeSpan.FromHours (1),
        TimeSpan.FromMinutes (5)){
           Description = "WWAN dynamic data"
        };

    }

}

#endregion Designer generated code
