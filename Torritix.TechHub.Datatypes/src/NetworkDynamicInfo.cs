/*
 * Defines a protobuf message for a network connection's changing state (connection and DHCP flags,
 * addresses, packet and byte counters, name-service availability and addresses, lease times,
 * speed, radio and power status), along with static datatype metadata. Every scalar field except
 * PowerStatus goes through a wrapper codec, so null means unset, and null fields are skipped by
 * hashing, sizing and writing. Writing runs WriteTo into InternalWriteTo, with CalculateSize
 * counting the same bytes under the same conditions. Parsing runs Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on tags and keeps
 * unrecognised ones in _unknownFields. The copy constructor, Equals, GetHashCode and
 * MergeFrom(other) each walk the same field list, so a new field must be added to all of them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using sdms = Torritix.TechHub.Sdk.Metadata;
using gp = global::Google.Protobuf;

namespace Torritix.TechHub.Datatypes {
  /// <summary>
  /// NetworkDynamicInfo message definition.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
#pragma warning disable 0618
  public sealed class NetworkDynamicInfo : pb::IMessage<NetworkDynamicInfo>
      , pb::IMessage
      , global::System.IEquatable<NetworkDynamicInfo>
      , pb::IDeepCloneable<NetworkDynamicInfo>
      , pb::IBufferMessage
      , sdms::IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
  {
    /// <summary>
    /// Shared parser whose factory lambda supplies a fresh empty instance. Parsing then merges the
    /// input into that instance through InternalMergeFrom, so every parsed message starts with null
    /// wrappers, empty lists, UnknownPowerStatus and no unknown fields.
    /// </summary>
    private static readonly pb::MessageParser<NetworkDynamicInfo> _parser = new pb::MessageParser<NetworkDynamicInfo>(() => new NetworkDynamicInfo());
    /// <summary>
    /// Holds tags that InternalMergeFrom does not recognise. It stays null until one is read or
    /// merged in, and it is written back after the known fields, so unrecognised data survives a
    /// parse-and-write round trip. Equals, GetHashCode, CalculateSize, MergeFrom and the copy
    /// constructor all take it into account.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Built once by the static constructor and exposed on every instance through the Metadata
    /// property. It describes the datatype rather than any message field, so it is never
    /// serialised, compared, hashed or merged.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata;

    /// <summary>
    /// Runs once before the type is first used, so _metadata is already set when any instance's
    /// Metadata initializer reads it.
    /// </summary>
    static NetworkDynamicInfo() {
      // Arguments are positional: a DatatypeId, the type name, a version value,
      // CommodityType.Network, the .proto file name, a DatatypeState, a CollectionTrigger, a
      // Volatility, then a one-hour interval followed by a five-minute interval. Their roles are
      // set by CollectionDatatypeMetadata's constructor, so keep this order when editing.
      // Description is set afterwards by the object initializer.
      var metadata = new Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
          new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{cc5587b7-51f8-4bb0-9a00-acb15a1d09ef}"),
          "NetworkDynamicInfo",
          Torritix.TechHub.Sdk.Common.CommonValues.Version1,
          sdms::CommodityType.Network,
          "NetworkDynamicInfo.proto",
          sdms::DatatypeState.Enabled,
          Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
          Torritix.TechHub.Metadata.Volatility.Changeable,
          global::System.TimeSpan.FromHours(1d),
          global::System.TimeSpan.FromMinutes(5d)) {
        Description = "Network Dynamic",
      };
      // Stored only after the object initializer has run, so code reading _metadata never sees it
      // without its Description.
      _metadata = metadata;
    }

    /// <summary>
    /// Static entry point for parsing, for example Parser.ParseFrom with a byte array. Every call
    /// returns the same shared parser.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<NetworkDynamicInfo> Parser { get { return _parser; } }

    /// <summary>
    /// Reflection descriptor for this message type, which JsonFormatter uses in ToString to find
    /// field names. Index 0 selects the first message type declared in the file descriptor held by
    /// NetworkDynamicInfoReflection.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.TechHub.Datatypes.NetworkDynamicInfoReflection.Descriptor.MessageTypes[0]; }
    }

    /// <summary>
    /// Explicit IMessage implementation that forwards to the static Descriptor, so code holding
    /// only an IMessage reference reaches the same descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves every wrapper field and both Timestamps null, both lists empty, PowerStatus at
    /// UnknownPowerStatus and _unknownFields null. In this state CalculateSize returns 0 and
    /// nothing is written.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NetworkDynamicInfo() {
    }

    /// <summary>
    /// Copy constructor used by Clone. Nullable scalars, strings and the enum are copied by
    /// assignment, which is enough because none of them can be changed in place. The two lists, the
    /// two Timestamps and the unknown-field set are cloned, so later edits to the copy's
    /// collections or times do not reach the source.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NetworkDynamicInfo(NetworkDynamicInfo other) : this() {
      // Goes through the property setters. These only assign, so this has the same effect as
      // copying the backing fields.
      ConnectionStatus = other.ConnectionStatus;
      DHCPEnabled = other.DHCPEnabled;
      IPv4Address = other.IPv4Address;
      // Assigned to the readonly field directly, which a constructor may do. The IPv6Address
      // property has no setter.
      iPv6Address_ = other.iPv6Address_.Clone();
      NumberOfPacketsSent = other.NumberOfPacketsSent;
      NumberOfPacketsReceived = other.NumberOfPacketsReceived;
      NumberOfOutPacketsDiscarded = other.NumberOfOutPacketsDiscarded;
      NumberOfOutPacketsError = other.NumberOfOutPacketsError;
      NumberOfInPacketsDiscarded = other.NumberOfInPacketsDiscarded;
      NumberOfInPacketsError = other.NumberOfInPacketsError;
      WindowsInternetNameServiceAvailability = other.WindowsInternetNameServiceAvailability;
      PrimaryWindowsInternetNameServiceAvailablity = other.PrimaryWindowsInternetNameServiceAvailablity;
      PrimaryWindowsInternetNameServiceAddress = other.PrimaryWindowsInternetNameServiceAddress;
      SecondaryWindowsInternetNameServiceAvailablity = other.SecondaryWindowsInternetNameServiceAvailablity;
      SecondaryWindowsInternetNameServiceAddress = other.SecondaryWindowsInternetNameServiceAddress;
      OtherWindowsInternetNameServiceAddress = other.OtherWindowsInternetNameServiceAddress;
      IPv4Mask = other.IPv4Mask;
      DHCPLeasedTimeInSeconds = other.DHCPLeasedTimeInSeconds;
      DHCPLeaseObtained = other.DHCPLeaseObtained;
      CurrentSpeedInBps = other.CurrentSpeedInBps;
      IPEnabled = other.IPEnabled;
      // Null-checked because Clone cannot be called on a missing Timestamp. An unset time stays
      // null in the copy instead of becoming an empty Timestamp, which would be written, sized and
      // compared differently.
      dHCPLeaseExpiryDataTime_ = other.dHCPLeaseExpiryDataTime_ != null ? other.dHCPLeaseExpiryDataTime_.Clone() : null;
      dHCPLeaseObtainedDateTime_ = other.dHCPLeaseObtainedDateTime_ != null ? other.dHCPLeaseObtainedDateTime_.Clone() : null;
      HasDHCPServer = other.HasDHCPServer;
      DHCPServer = other.DHCPServer;
      gateway_ = other.gateway_.Clone();
      SpeedInMbps = other.SpeedInMbps;
      RadioOn = other.RadioOn;
      BytesTotal = other.BytesTotal;
      // Copied through the backing field. The setter only assigns, so the result is the same as
      // using PowerStatus.
      powerStatus_ = other.powerStatus_;
      BytesReceived = other.BytesReceived;
      BytesSent = other.BytesSent;
      // Unknown fields are cloned as well, so unrecognised data read into the source is carried
      // into the copy and written again by its InternalWriteTo.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Deep copy through the copy constructor. Changing the clone's lists or Timestamps leaves this
    /// instance untouched.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NetworkDynamicInfo Clone() {
      return new NetworkDynamicInfo(this);
    }

    /// <summary>
    /// Network metadata details
    /// </summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;

    /// <summary>
    /// Field number for the "connectionStatus" field.
    /// </summary>
    public const int ConnectionStatusFieldNumber = 1;

    /// <summary>
    /// Codec for field 1, wrapped as a BoolValue. The tag is 10: field number 1 shifted left three
    /// bits plus wire type 2 for length-delimited data, so 1*8+2. The same codec writes, sizes and
    /// reads the field, and its tag must match case 10 in InternalMergeFrom.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_connectionStatus_codec = pb::FieldCodec.ForStructWrapper<bool>(10);
    /// <summary>
    /// Null means unset. The field is then skipped by InternalWriteTo, CalculateSize and
    /// GetHashCode, while Equals treats null as different from false.
    /// </summary>
    private bool? connectionStatus_;
    /// <summary>
    /// Flag indicating whether connection is enabled or not.
    /// empty/null value for connectionStatus means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? ConnectionStatus {
      get { return connectionStatus_; }
      // No validation. Assigning null clears the field, so it is no longer written or hashed.
      set {
        connectionStatus_ = value;
      }
    }

    /// <summary>
    /// Field number for the "DHCPEnabled" field.
    /// </summary>
    public const int DHCPEnabledFieldNumber = 2;

    /// <summary>
    /// Field 2, tag 18 = 2*8+2, which matches case 18 when parsing.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_dHCPEnabled_codec = pb::FieldCodec.ForStructWrapper<bool>(18);
    private bool? dHCPEnabled_;
    /// <summary>
    /// Whether connection uses Dynamic Host Configuration Protocol (DHCP).
    /// empty/null value for dHCPEnabled means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? DHCPEnabled {
      get { return dHCPEnabled_; }
      set {
        dHCPEnabled_ = value;
      }
    }

    /// <summary>
    /// Field number for the "IPv4Address" field.
    /// </summary>
    public const int IPv4AddressFieldNumber = 3;

    /// <summary>
    /// ForClassWrapper&lt;string&gt; puts the string inside a StringValue wrapper, with tag 26 =
    /// 3*8+2. Because only null is skipped when writing, an empty string is still written as a
    /// present wrapper and stays distinct from unset.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_iPv4Address_codec = pb::FieldCodec.ForClassWrapper<string>(26);
    private string iPv4Address_;
    /// <summary>
    /// IPv4 Address
    /// empty/null value for iPv4Address means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string IPv4Address {
      get { return iPv4Address_; }
      // Accepts null, which unsets the field. The address text is not checked for format here.
      set {
        iPv4Address_ = value;
      }
    }

    /// <summary>
    /// Field number for the "IPv6Address" field.
    /// </summary>
    public const int IPv6AddressFieldNumber = 4;

    /// <summary>
    /// Per-element codec for repeated field 4, with tag 34 = 4*8+2. Each list entry is written as
    /// its own tagged wrapper, so the order on the wire is the list order in memory.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_iPv6Address_codec
        = pb::FieldCodec.ForClassWrapper<string>(34);

    /// <summary>
    /// Readonly and created with the instance, so it is never null. Callers change it in place
    /// through IPv6Address, and Equals, GetHashCode, writing and sizing all use it without a null
    /// check.
    /// </summary>
    private readonly pbc::RepeatedField<string> iPv6Address_ = new pbc::RepeatedField<string>();
    /// <summary>
    /// IPv6 Address
    /// The number of elements in IPv6Address will determine IP version support.
    /// IPs will be ordered from most preferred to least. This is the safest approach
    /// when looking for a given IP from customers.
    /// Null / empty list
    /// [ ]          Means no IP address is assigned
    /// [Null]       Means customer status undefined
    /// [V4]         Only IP4 is on this adapter
    /// [V6]         Only IP6 is on this adapter
    /// [V4,V6]      v4 pref
    /// [V6,V4]      v6 pref
    /// [V4,V6,V4]   v4 pref, dual, extra v4
    /// [V6,V4,V6]   v6 pref, dual, extra v6
    /// Lookups should always use the first IP unless connecting to a specific
    /// address version using string tags. See below.
    /// Use the following "tags" for locating specific IPs:
    ///   IPv4Address - Will return the first v4 IP we have or null/empty
    ///   IPv6Address - Will return the first v6 IP we have or null/empty
    ///   IPWithPref  - Return the first IP we have
    ///
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> IPv6Address {
      // No setter. To replace the contents, call Clear and then Add on the returned list.
      get { return iPv6Address_; }
    }

    /// <summary>
    /// Field number for the "numberOfPacketsSent" field.
    /// </summary>
    public const int NumberOfPacketsSentFieldNumber = 5;

    /// <summary>
    /// Field 5, tag 42 = 5*8+2. The long travels inside an Int64Value wrapper rather than as a bare
    /// varint, which is why its wire type is 2 and not 0.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_numberOfPacketsSent_codec = pb::FieldCodec.ForStructWrapper<long>(42);
    private long? numberOfPacketsSent_;
    /// <summary>
    /// Number of packets sent
    /// empty/null value for numberOfPacketsSent means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? NumberOfPacketsSent {
      get { return numberOfPacketsSent_; }
      set {
        numberOfPacketsSent_ = value;
      }
    }

    /// <summary>
    /// Field number for the "numberOfPacketsReceived" field.
    /// </summary>
    public const int NumberOfPacketsReceivedFieldNumber = 6;

    /// <summary>
    /// Field 6, tag 50 = 6*8+2, read back by case 50.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_numberOfPacketsReceived_codec = pb::FieldCodec.ForStructWrapper<long>(50);
    private long? numberOfPacketsReceived_;
    /// <summary>
    /// Number of packets received
    /// empty/null value for numberOfPacketsReceived means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? NumberOfPacketsReceived {
      get { return numberOfPacketsReceived_; }
      set {
        numberOfPacketsReceived_ = value;
      }
    }

    /// <summary>
    /// Field number for the "numberOfOutPacketsDiscarded" field.
    /// </summary>
    public const int NumberOfOutPacketsDiscardedFieldNumber = 7;

    /// <summary>
    /// Field 7, tag 58 = 7*8+2. Like the other counters, a zero here is still written when set,
    /// since only null is skipped.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_numberOfOutPacketsDiscarded_codec = pb::FieldCodec.ForStructWrapper<long>(58);
    private long? numberOfOutPacketsDiscarded_;
    /// <summary>
    /// Number of outgoing packets discarded
    /// empty/null value for numberOfOutPacketsDiscarded means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? NumberOfOutPacketsDiscarded {
      get { return numberOfOutPacketsDiscarded_; }
      set {
        numberOfOutPacketsDiscarded_ = value;
      }
    }

    /// <summary>
    /// Field number for the "numberOfOutPacketsError" field.
    /// </summary>
    public const int NumberOfOutPacketsErrorFieldNumber = 8;

    private static readonly pb::FieldCodec<long?> _single_numberOfOutPacketsError_codec = pb::FieldCodec.ForStructWrapper<long>(66);
    private long? numberOfOutPacketsError_;
    /// <summary>
    /// Number of outgoing packets erroneous
    /// empty/null value for numberOfOutPacketsError means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? NumberOfOutPacketsError {
      get { return numberOfOutPacketsError_; }
      set {
        numberOfOutPacketsError_ = value;
      }
    }

    /// <summary>
    /// Field number for the "numberOfInPacketsDiscarded" field.
    /// </summary>
    public const int NumberOfInPacketsDiscardedFieldNumber = 9;

    /// <summary>
    /// Field 9, tag 74 = 9*8+2, matching case 74 in InternalMergeFrom.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_numberOfInPacketsDiscarded_codec = pb::FieldCodec.ForStructWrapper<long>(74);
    private long? numberOfInPacketsDiscarded_;
    /// <summary>
    /// Number of incoming packets discarded
    /// empty/null value for numberOfInPacketsDiscarded means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? NumberOfInPacketsDiscarded {
      get { return numberOfInPacketsDiscarded_; }
      set {
        numberOfInPacketsDiscarded_ = value;
      }
    }

    /// <summary>
    /// Field number for the "numberOfInPacketsError" field.
    /// </summary>
    public const int NumberOfInPacketsErrorFieldNumber = 10;

    private static readonly pb::FieldCodec<long?> _single_numberOfInPacketsError_codec = pb::FieldCodec.ForStructWrapper<long>(82);
    private long? numberOfInPacketsError_;
    /// <summary>
    /// Number of incoming packets errors
    /// empty/null value for numberOfInPacketsError means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? NumberOfInPacketsError {
      get { return numberOfInPacketsError_; }
      set {
        numberOfInPacketsError_ = value;
      }
    }

    /// <summary>
    /// Field number for the "windowsInternetNameServiceAvailability" field.
    /// </summary>
    public const int WindowsInternetNameServiceAvailabilityFieldNumber = 11;

    /// <summary>
    /// Field 11, tag 90 = 11*8+2, again a BoolValue wrapper whose null state means unset.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_windowsInternetNameServiceAvailability_codec = pb::FieldCodec.ForStructWrapper<bool>(90);
    private bool? windowsInternetNameServiceAvailability_;
    /// <summary>
    /// Availability of windows internet name service
    /// empty/null value for windowsInternetNameServiceAvailability means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? WindowsInternetNameServiceAvailability {
      get { return windowsInternetNameServiceAvailability_; }
      set {
        windowsInternetNameServiceAvailability_ = value;
      }
    }

    /// <summary>
    /// Field number for the "primaryWindowsInternetNameServiceAvailablity" field.
    /// </summary>
    public const int PrimaryWindowsInternetNameServiceAvailablityFieldNumber = 12;

    private static readonly pb::FieldCodec<bool?> _single_primaryWindowsInternetNameServiceAvailablity_codec = pb::FieldCodec.ForStructWrapper<bool>(98);
    private bool? primaryWindowsInternetNameServiceAvailablity_;
    /// <summary>
    /// Availability of primary windows internet name service
    /// empty/null value for primaryWindowsInternetNameServiceAvailablity means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? PrimaryWindowsInternetNameServiceAvailablity {
      get { return primaryWindowsInternetNameServiceAvailablity_; }
      set {
        primaryWindowsInternetNameServiceAvailablity_ = value;
      }
    }

    /// <summary>
    /// Field number for the "primaryWindowsInternetNameServiceAddress" field.
    /// </summary>
    public const int PrimaryWindowsInternetNameServiceAddressFieldNumber = 13;

    /// <summary>
    /// Field 13, tag 106 = 13*8+2. Its string wrapper keeps an empty address distinct from an
    /// absent one.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_primaryWindowsInternetNameServiceAddress_codec = pb::FieldCodec.ForClassWrapper<string>(106);
    private string primaryWindowsInternetNameServiceAddress_;
    /// <summary>
    /// Primary windows internet name service address
    /// empty/null value for primaryWindowsInternetNameServiceAddress means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PrimaryWindowsInternetNameServiceAddress {
      get { return primaryWindowsInternetNameServiceAddress_; }
      set {
        primaryWindowsInternetNameServiceAddress_ = value;
      }
    }

    /// <summary>
    /// Field number for the "secondaryWindowsInternetNameServiceAvailablity" field.
    /// </summary>
    public const int SecondaryWindowsInternetNameServiceAvailablityFieldNumber = 14;

    private static readonly pb::FieldCodec<bool?> _single_secondaryWindowsInternetNameServiceAvailablity_codec = pb::FieldCodec.ForStructWrapper<bool>(114);
    private bool? secondaryWindowsInternetNameServiceAvailablity_;
    /// <summary>
    /// availability of secondary windows internet name service
    /// empty/null value for secondaryWindowsInternetNameServiceAvailablity means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? SecondaryWindowsInternetNameServiceAvailablity {
      get { return secondaryWindowsInternetNameServiceAvailablity_; }
      set {
        secondaryWindowsInternetNameServiceAvailablity_ = value;
      }
    }

    /// <summary>
    /// Field number for the "secondaryWindowsInternetNameServiceAddress" field.
    /// </summary>
    public const int SecondaryWindowsInternetNameServiceAddressFieldNumber = 15;

    private static readonly pb::FieldCodec<string> _single_secondaryWindowsInternetNameServiceAddress_codec = pb::FieldCodec.ForClassWrapper<string>(122);
    private string secondaryWindowsInternetNameServiceAddress_;
    /// <summary>
    /// Secondary windows internet name service address
    /// empty/null value for secondaryWindowsInternetNameServiceAddress means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SecondaryWindowsInternetNameServiceAddress {
      get { return secondaryWindowsInternetNameServiceAddress_; }
      set {
        secondaryWindowsInternetNameServiceAddress_ = value;
      }
    }

    /// <summary>
    /// Field number for the "otherWindowsInternetNameServiceAddress" field.
    /// </summary>
    public const int OtherWindowsInternetNameServiceAddressFieldNumber = 16;

    /// <summary>
    /// Field 16, tag 130 = 16*8+2. From this field on, every tag is 128 or more, so as a varint it
    /// takes two bytes (130 is written as 130, 1). CalculateSizeWithTag accounts for the extra
    /// byte.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_otherWindowsInternetNameServiceAddress_codec = pb::FieldCodec.ForClassWrapper<string>(130);
    private string otherWindowsInternetNameServiceAddress_;
    /// <summary>
    /// Other windows internet name service address
    /// empty/null value for otherWindowsInternetNameServiceAddress means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string OtherWindowsInternetNameServiceAddress {
      get { return otherWindowsInternetNameServiceAddress_; }
      set {
        otherWindowsInternetNameServiceAddress_ = value;
      }
    }

    /// <summary>
    /// Field number for the "IPv4Mask" field.
    /// </summary>
    public const int IPv4MaskFieldNumber = 17;

    /// <summary>
    /// Field 17, tag 138 = 17*8+2, written as the two bytes 138, 1.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_iPv4Mask_codec = pb::FieldCodec.ForClassWrapper<string>(138);
    private string iPv4Mask_;
    /// <summary>
    /// IPv4Mask
    /// empty/null value for iPv4Mask means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string IPv4Mask {
      get { return iPv4Mask_; }
      set {
        iPv4Mask_ = value;
      }
    }

    /// <summary>
    /// Field number for the "DHCPLeasedTimeInSeconds" field.
    /// </summary>
    public const int DHCPLeasedTimeInSecondsFieldNumber = 18;

    /// <summary>
    /// Field 18, tag 146, a signed 64-bit value in an Int64Value wrapper.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_dHCPLeasedTimeInSeconds_codec = pb::FieldCodec.ForStructWrapper<long>(146);
    private long? dHCPLeasedTimeInSeconds_;
    /// <summary>
    /// Time since the IP address was leased to the system in seconds (may be bigger than what is possible to show in DHCPLeaseExpires)
    /// empty/null value for dHCPLeasedTimeInSeconds means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? DHCPLeasedTimeInSeconds {
      get { return dHCPLeasedTimeInSeconds_; }
      set {
        dHCPLeasedTimeInSeconds_ = value;
      }
    }

    /// <summary>
    /// Field number for the "DHCPLeaseObtained" field.
    /// </summary>
    public const int DHCPLeaseObtainedFieldNumber = 19;

    /// <summary>
    /// Field 19, tag 154 = 19*8+2, a BoolValue wrapper.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_dHCPLeaseObtained_codec = pb::FieldCodec.ForStructWrapper<bool>(154);
    private bool? dHCPLeaseObtained_;
    /// <summary>
    /// dhcp lease obtain
    /// empty/null value for dHCPLeaseObtained means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? DHCPLeaseObtained {
      get { return dHCPLeaseObtained_; }
      set {
        dHCPLeaseObtained_ = value;
      }
    }

    /// <summary>
    /// Field number for the "currentSpeedInBps" field.
    /// </summary>
    public const int CurrentSpeedInBpsFieldNumber = 20;

    /// <summary>
    /// Field 20 holds an unsigned 64-bit speed in a UInt64Value wrapper, with tag 162 = 20*8+2.
    /// MergeFrom and the parser compare it with 0UL rather than 0L.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_currentSpeedInBps_codec = pb::FieldCodec.ForStructWrapper<ulong>(162);
    private ulong? currentSpeedInBps_;
    /// <summary>
    /// Current speed of the adapter
    /// empty/null value for currentSpeedInBps means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? CurrentSpeedInBps {
      get { return currentSpeedInBps_; }
      set {
        currentSpeedInBps_ = value;
      }
    }

    /// <summary>
    /// Field number for the "IPEnabled" field.
    /// </summary>
    public const int IPEnabledFieldNumber = 21;

    private static readonly pb::FieldCodec<bool?> _single_iPEnabled_codec = pb::FieldCodec.ForStructWrapper<bool>(170);
    private bool? iPEnabled_;
    /// <summary>
    /// If IP is enabled
    /// empty/null value for iPEnabled means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? IPEnabled {
      get { return iPEnabled_; }
      set {
        iPEnabled_ = value;
      }
    }

    /// <summary>
    /// Field number for the "DHCPLeaseExpiryDataTime" field.
    /// </summary>
    public const int DHCPLeaseExpiryDataTimeFieldNumber = 22;
    /// <summary>
    /// No codec: Timestamp is a message in its own right, so field 22 is written and read by hand
    /// with raw tag 178 = 22*8+2, and a null reference means unset.
    /// </summary>
    private global::Google.Protobuf.WellKnownTypes.Timestamp dHCPLeaseExpiryDataTime_;
    /// <summary>
    /// DateTime when the DHCP lease expires
    /// Null if the date is invalid.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Timestamp DHCPLeaseExpiryDataTime {
      get { return dHCPLeaseExpiryDataTime_; }
      set {
        dHCPLeaseExpiryDataTime_ = value;
      }
    }

    /// <summary>
    /// Field number for the "DHCPLeaseObtainedDateTime" field.
    /// </summary>
    public const int DHCPLeaseObtainedDateTimeFieldNumber = 23;
    /// <summary>
    /// Field 23, handled like field 22 with raw tag 186 = 23*8+2, written as the two bytes 186, 1.
    /// </summary>
    private global::Google.Protobuf.WellKnownTypes.Timestamp dHCPLeaseObtainedDateTime_;
    /// <summary>
    /// Datetime when the DHCP lease was obtained
    /// Null if the date is invalid.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Timestamp DHCPLeaseObtainedDateTime {
      get { return dHCPLeaseObtainedDateTime_; }
      set {
        dHCPLeaseObtainedDateTime_ = value;
      }
    }

    /// <summary>
    /// Field number for the "HasDHCPServer" field.
    /// </summary>
    public const int HasDHCPServerFieldNumber = 24;

    /// <summary>
    /// Field 24, tag 194. It is a separate nullable flag, and nothing in this class ties its value
    /// to whether DHCPServer is set.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_hasDHCPServer_codec = pb::FieldCodec.ForStructWrapper<bool>(194);
    private bool? hasDHCPServer_;
    /// <summary>
    /// dHCPServer wrapper field
    /// empty/null value for hasDHCPServer means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? HasDHCPServer {
      get { return hasDHCPServer_; }
      set {
        hasDHCPServer_ = value;
      }
    }

    /// <summary>
    /// Field number for the "DHCPServer" field.
    /// </summary>
    public const int DHCPServerFieldNumber = 25;

    /// <summary>
    /// Field 25, tag 202 = 25*8+2, a string wrapper.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_dHCPServer_codec = pb::FieldCodec.ForClassWrapper<string>(202);
    private string dHCPServer_;
    /// <summary>
    /// dHCPServer wrapper field
    /// empty/null value for dHCPServer means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DHCPServer {
      get { return dHCPServer_; }
      set {
        dHCPServer_ = value;
      }
    }

    /// <summary>
    /// Field number for the "gateway" field.
    /// </summary>
    public const int GatewayFieldNumber = 26;

    /// <summary>
    /// Per-element codec for repeated field 26, with tag 210 = 26*8+2. As with IPv6Address, each
    /// entry is written as a separate tagged wrapper.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_gateway_codec
        = pb::FieldCodec.ForClassWrapper<string>(210);

    /// <summary>
    /// Never null and changed in place through Gateway. Both MergeFrom overloads append to it
    /// rather than replace it.
    /// </summary>
    private readonly pbc::RepeatedField<string> gateway_ = new pbc::RepeatedField<string>();
    /// <summary>
    /// gateway wrapper field
    /// The number of elements in Gateway will determine IP version support.
    /// IPs will be ordered from most preferred to least. This is the safest approach
    /// when looking for a given IP from customers.
    /// Null / empty list
    /// [ ]          Means no IP address is assigned
    /// [Null]       Means customer status undefined
    /// [V4]         Only IP4 is on this adapter
    /// [V6]         Only IP6 is on this adapter
    /// [V4,V6]      v4 pref
    /// [V6,V4]      v6 pref
    /// [V4,V6,V4]   v4 pref, dual, extra v4
    /// [V6,V4,V6]   v6 pref, dual, extra v6
    /// Lookups should always use the first IP unless connecting to a specific
    /// address version using string tags. See below.
    /// Use the following "tags" for locating specific IPs:
    ///   IPv4Address - Will return the first v4 IP we have or null/empty
    ///   IPv6Address - Will return the first v6 IP we have or null/empty
    ///   IPWithPref  - Return the first IP we have
    ///
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Gateway {
      // Read-only property. The list itself is changed through Add, Clear and similar calls.
      get { return gateway_; }
    }

    /// <summary>
    /// Field number for the "speedInMbps" field.
    /// </summary>
    public const int SpeedInMbpsFieldNumber = 27;

    /// <summary>
    /// Field 27, tag 218 = 27*8+2, an Int64Value wrapper.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_speedInMbps_codec = pb::FieldCodec.ForStructWrapper<long>(218);
    private long? speedInMbps_;
    /// <summary>
    /// SpeedInMbps wrapper field
    /// empty/null value for speedInMbps means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? SpeedInMbps {
      get { return speedInMbps_; }
      set {
        speedInMbps_ = value;
      }
    }

    /// <summary>
    /// Field number for the "radioOn" field.
    /// </summary>
    public const int RadioOnFieldNumber = 28;

    /// <summary>
    /// Field 28, tag 226 = 28*8+2, a BoolValue wrapper.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_radioOn_codec = pb::FieldCodec.ForStructWrapper<bool>(226);
    private bool? radioOn_;
    /// <summary>
    /// RadioOn wrapper field
    /// empty/null value for radioOn means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? RadioOn {
      get { return radioOn_; }
      set {
        radioOn_ = value;
      }
    }

    /// <summary>
    /// Field number for the "bytesTotal" field.
    /// </summary>
    public const int BytesTotalFieldNumber = 29;

    /// <summary>
    /// Field 29, tag 234 = 29*8+2, an Int64Value wrapper.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_bytesTotal_codec = pb::FieldCodec.ForStructWrapper<long>(234);
    private long? bytesTotal_;
    /// <summary>
    /// BytesTotal wrapper field
    /// empty/null value for bytesTotal means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? BytesTotal {
      get { return bytesTotal_; }
      set {
        bytesTotal_ = value;
      }
    }

    /// <summary>
    /// Field number for the "PowerStatus" field.
    /// </summary>
    public const int PowerStatusFieldNumber = 30;
    /// <summary>
    /// The field is not nullable and starts at UnknownPowerStatus, so UnknownPowerStatus doubles as
    /// "not set". It is never written, so after a round trip an explicit UnknownPowerStatus and an
    /// absent field are the same.
    /// </summary>
    private PowerStatus powerStatus_ = global::Torritix.TechHub.Datatypes.PowerStatus.UnknownPowerStatus;
    /// <summary>
    /// PowerStatus wrapper field
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PowerStatus PowerStatus {
      get { return powerStatus_; }
      // Any enum value can be assigned, including numbers with no named member, because the setter
      // only stores the value.
      set {
        powerStatus_ = value;
      }
    }

    /// <summary>
    /// Field number for the "bytesReceived" field.
    /// </summary>
    public const int BytesReceivedFieldNumber = 31;

    /// <summary>
    /// Field 31, tag 250 = 31*8+2. Field 30 between them is the enum, which uses wire type 0
    /// instead.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_bytesReceived_codec = pb::FieldCodec.ForStructWrapper<long>(250);
    private long? bytesReceived_;
    /// <summary>
    /// BytesReceived wrapper field
    /// empty/null value for bytesReceived means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? BytesReceived {
      get { return bytesReceived_; }
      set {
        bytesReceived_ = value;
      }
    }

    /// <summary>
    /// Field number for the "bytesSent" field.
    /// </summary>
    public const int BytesSentFieldNumber = 32;

    /// <summary>
    /// Field 32, tag 258 = 32*8+2, the highest tag in the message. As a varint it is the two bytes
    /// 130, 2.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_bytesSent_codec = pb::FieldCodec.ForStructWrapper<long>(258);
    private long? bytesSent_;
    /// <summary>
    /// BytesSent wrapper field
    /// empty/null value for bytesSent means it is undefined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? BytesSent {
      get { return bytesSent_; }
      set {
        bytesSent_ = value;
      }
    }

    /// <summary>
    /// Object overload. The as cast turns any argument of another type into null, and the typed
    /// overload then returns false.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as NetworkDynamicInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(NetworkDynamicInfo other) {
      // Null is never equal to an existing instance.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same reference is equal without walking the fields.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The lifted != on bool? treats null and false as different. An unset field and one
      // explicitly set to false therefore make two messages unequal, which matches the fact that
      // only the set one is serialised.
      if (ConnectionStatus != other.ConnectionStatus) return false;
      if (DHCPEnabled != other.DHCPEnabled) return false;
      // String != compares contents ordinally, and null differs from the empty string.
      if (IPv4Address != other.IPv4Address) return false;
      // RepeatedField.Equals compares the count and then each element in order, so [a, b] and [b,
      // a] are unequal.
      if(!iPv6Address_.Equals(other.iPv6Address_)) return false;
      if (NumberOfPacketsSent != other.NumberOfPacketsSent) return false;
      if (NumberOfPacketsReceived != other.NumberOfPacketsReceived) return false;
      if (NumberOfOutPacketsDiscarded != other.NumberOfOutPacketsDiscarded) return false;
      if (NumberOfOutPacketsError != other.NumberOfOutPacketsError) return false;
      if (NumberOfInPacketsDiscarded != other.NumberOfInPacketsDiscarded) return false;
      if (NumberOfInPacketsError != other.NumberOfInPacketsError) return false;
      if (WindowsInternetNameServiceAvailability != other.WindowsInternetNameServiceAvailability) return false;
      if (PrimaryWindowsInternetNameServiceAvailablity != other.PrimaryWindowsInternetNameServiceAvailablity) return false;
      if (PrimaryWindowsInternetNameServiceAddress != other.PrimaryWindowsInternetNameServiceAddress) return false;
      if (SecondaryWindowsInternetNameServiceAvailablity != other.SecondaryWindowsInternetNameServiceAvailablity) return false;
      if (SecondaryWindowsInternetNameServiceAddress != other.SecondaryWindowsInternetNameServiceAddress) return false;
      if (OtherWindowsInternetNameServiceAddress != other.OtherWindowsInternetNameServiceAddress) return false;
      if (IPv4Mask != other.IPv4Mask) return false;
      if (DHCPLeasedTimeInSeconds != other.DHCPLeasedTimeInSeconds) return false;
      if (DHCPLeaseObtained != other.DHCPLeaseObtained) return false;
      if (CurrentSpeedInBps != other.CurrentSpeedInBps) return false;
      if (IPEnabled != other.IPEnabled) return false;
      // object.Equals copes with null on either side and otherwise uses the Timestamp's own value
      // equality, so separate instances holding the same time compare equal.
      if (!object.Equals(DHCPLeaseExpiryDataTime, other.DHCPLeaseExpiryDataTime)) return false;
      if (!object.Equals(DHCPLeaseObtainedDateTime, other.DHCPLeaseObtainedDateTime)) return false;
      if (HasDHCPServer != other.HasDHCPServer) return false;
      if (DHCPServer != other.DHCPServer) return false;
      if(!gateway_.Equals(other.gateway_)) return false;
      if (SpeedInMbps != other.SpeedInMbps) return false;
      if (RadioOn != other.RadioOn) return false;
      if (BytesTotal != other.BytesTotal) return false;
      // Plain enum comparison. Unlike the hash and write paths, UnknownPowerStatus is compared
      // like any other value.
      if (PowerStatus != other.PowerStatus) return false;
      if (BytesReceived != other.BytesReceived) return false;
      if (BytesSent != other.BytesSent) return false;
      // The static object.Equals makes two null unknown-field sets equal and a null set unequal to
      // a non-null one.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each set field, skipping nulls as serialisation does.
      // Example: with only ConnectionStatus = true, the result is 1 ^ true.GetHashCode() = 1 ^ 1 =
      // 0. Since false hashes to 0, a field set to false leaves the hash as if it were unset,
      // while Equals still tells the two apart.
      int hash = 1;
      if (connectionStatus_ != null) hash ^= ConnectionStatus.GetHashCode();
      if (dHCPEnabled_ != null) hash ^= DHCPEnabled.GetHashCode();
      if (iPv4Address_ != null) hash ^= IPv4Address.GetHashCode();
      // The lists are hashed unconditionally because they are never null. An empty list still
      // contributes its own hash value.
      hash ^= iPv6Address_.GetHashCode();
      if (numberOfPacketsSent_ != null) hash ^= NumberOfPacketsSent.GetHashCode();
      if (numberOfPacketsReceived_ != null) hash ^= NumberOfPacketsReceived.GetHashCode();
      if (numberOfOutPacketsDiscarded_ != null) hash ^= NumberOfOutPacketsDiscarded.GetHashCode();
      if (numberOfOutPacketsError_ != null) hash ^= NumberOfOutPacketsError.GetHashCode();
      if (numberOfInPacketsDiscarded_ != null) hash ^= NumberOfInPacketsDiscarded.GetHashCode();
      if (numberOfInPacketsError_ != null) hash ^= NumberOfInPacketsError.GetHashCode();
      if (windowsInternetNameServiceAvailability_ != null) hash ^= WindowsInternetNameServiceAvailability.GetHashCode();
      if (primaryWindowsInternetNameServiceAvailablity_ != null) hash ^= PrimaryWindowsInternetNameServiceAvailablity.GetHashCode();
      if (primaryWindowsInternetNameServiceAddress_ != null) hash ^= PrimaryWindowsInternetNameServiceAddress.GetHashCode();
      if (secondaryWindowsInternetNameServiceAvailablity_ != null) hash ^= SecondaryWindowsInternetNameServiceAvailablity.GetHashCode();
      if (secondaryWindowsInternetNameServiceAddress_ != null) hash ^= SecondaryWindowsInternetNameServiceAddress.GetHashCode();
      if (otherWindowsInternetNameServiceAddress_ != null) hash ^= OtherWindowsInternetNameServiceAddress.GetHashCode();
      if (iPv4Mask_ != null) hash ^= IPv4Mask.GetHashCode();
      if (dHCPLeasedTimeInSeconds_ != null) hash ^= DHCPLeasedTimeInSeconds.GetHashCode();
      if (dHCPLeaseObtained_ != null) hash ^= DHCPLeaseObtained.GetHashCode();
      if (currentSpeedInBps_ != null) hash ^= CurrentSpeedInBps.GetHashCode();
      if (iPEnabled_ != null) hash ^= IPEnabled.GetHashCode();
      if (dHCPLeaseExpiryDataTime_ != null) hash ^= DHCPLeaseExpiryDataTime.GetHashCode();
      if (dHCPLeaseObtainedDateTime_ != null) hash ^= DHCPLeaseObtainedDateTime.GetHashCode();
      if (hasDHCPServer_ != null) hash ^= HasDHCPServer.GetHashCode();
      if (dHCPServer_ != null) hash ^= DHCPServer.GetHashCode();
      hash ^= gateway_.GetHashCode();
      if (speedInMbps_ != null) hash ^= SpeedInMbps.GetHashCode();
      if (radioOn_ != null) hash ^= RadioOn.GetHashCode();
      if (bytesTotal_ != null) hash ^= BytesTotal.GetHashCode();
      // UnknownPowerStatus contributes nothing, matching how it is omitted when writing.
      if (PowerStatus != global::Torritix.TechHub.Datatypes.PowerStatus.UnknownPowerStatus) hash ^= PowerStatus.GetHashCode();
      if (bytesReceived_ != null) hash ^= BytesReceived.GetHashCode();
      if (bytesSent_ != null) hash ^= BytesSent.GetHashCode();
      // Included only when present, which keeps the hash consistent with Equals treating null
      // unknown fields as equal.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as diagnostic JSON through JsonFormatter. The class's DebuggerDisplay
      // attribute calls ToString, so this is also what the debugger shows.
      return gp::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Hands the work to the output stream, which calls back into IBufferMessage.InternalWriteTo
    /// below.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    /// <summary>
    /// Writes the set fields in ascending field-number order, each behind the same condition that
    /// CalculateSize checks. Null wrappers and Timestamps are omitted, lists write one tagged entry
    /// per element, and unknown fields go last.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (connectionStatus_ != null) {
        _single_connectionStatus_codec.WriteTagAndValue(ref output, ConnectionStatus);
      }
      if (dHCPEnabled_ != null) {
        _single_dHCPEnabled_codec.WriteTagAndValue(ref output, DHCPEnabled);
      }
      if (iPv4Address_ != null) {
        _single_iPv4Address_codec.WriteTagAndValue(ref output, IPv4Address);
      }
      // No guard needed, because an empty list writes nothing.
      iPv6Address_.WriteTo(ref output, _repeated_iPv6Address_codec);
      if (numberOfPacketsSent_ != null) {
        _single_numberOfPacketsSent_codec.WriteTagAndValue(ref output, NumberOfPacketsSent);
      }
      if (numberOfPacketsReceived_ != null) {
        _single_numberOfPacketsReceived_codec.WriteTagAndValue(ref output, NumberOfPacketsReceived);
      }
      if (numberOfOutPacketsDiscarded_ != null) {
        _single_numberOfOutPacketsDiscarded_codec.WriteTagAndValue(ref output, NumberOfOutPacketsDiscarded);
      }
      if (numberOfOutPacketsError_ != null) {
        _single_numberOfOutPacketsError_codec.WriteTagAndValue(ref output, NumberOfOutPacketsError);
      }
      if (numberOfInPacketsDiscarded_ != null) {
        _single_numberOfInPacketsDiscarded_codec.WriteTagAndValue(ref output, NumberOfInPacketsDiscarded);
      }
      if (numberOfInPacketsError_ != null) {
        _single_numberOfInPacketsError_codec.WriteTagAndValue(ref output, NumberOfInPacketsError);
      }
      if (windowsInternetNameServiceAvailability_ != null) {
        _single_windowsInternetNameServiceAvailability_codec.WriteTagAndValue(ref output, WindowsInternetNameServiceAvailability);
      }
      if (primaryWindowsInternetNameServiceAvailablity_ != null) {
        _single_primaryWindowsInternetNameServiceAvailablity_codec.WriteTagAndValue(ref output, PrimaryWindowsInternetNameServiceAvailablity);
      }
      if (primaryWindowsInternetNameServiceAddress_ != null) {
        _single_primaryWindowsInternetNameServiceAddress_codec.WriteTagAndValue(ref output, PrimaryWindowsInternetNameServiceAddress);
      }
      if (secondaryWindowsInternetNameServiceAvailablity_ != null) {
        _single_secondaryWindowsInternetNameServiceAvailablity_codec.WriteTagAndValue(ref output, SecondaryWindowsInternetNameServiceAvailablity);
      }
      if (secondaryWindowsInternetNameServiceAddress_ != null) {
        _single_secondaryWindowsInternetNameServiceAddress_codec.WriteTagAndValue(ref output, SecondaryWindowsInternetNameServiceAddress);
      }
      if (otherWindowsInternetNameServiceAddress_ != null) {
        _single_otherWindowsInternetNameServiceAddress_codec.WriteTagAndValue(ref output, OtherWindowsInternetNameServiceAddress);
      }
      if (iPv4Mask_ != null) {
        _single_iPv4Mask_codec.WriteTagAndValue(ref output, IPv4Mask);
      }
      if (dHCPLeasedTimeInSeconds_ != null) {
        _single_dHCPLeasedTimeInSeconds_codec.WriteTagAndValue(ref output, DHCPLeasedTimeInSeconds);
      }
      if (dHCPLeaseObtained_ != null) {
        _single_dHCPLeaseObtained_codec.WriteTagAndValue(ref output, DHCPLeaseObtained);
      }
      if (currentSpeedInBps_ != null) {
        _single_currentSpeedInBps_codec.WriteTagAndValue(ref output, CurrentSpeedInBps);
      }
      if (iPEnabled_ != null) {
        _single_iPEnabled_codec.WriteTagAndValue(ref output, IPEnabled);
      }
      if (dHCPLeaseExpiryDataTime_ != null) {
        // Tag 178 for field 22 takes two varint bytes, 178 then 1. WriteMessage then adds the
        // length prefix and the Timestamp body.
        output.WriteRawTag(178, 1);
        output.WriteMessage(DHCPLeaseExpiryDataTime);
      }
      if (dHCPLeaseObtainedDateTime_ != null) {
        output.WriteRawTag(186, 1);
        output.WriteMessage(DHCPLeaseObtainedDateTime);
      }
      if (hasDHCPServer_ != null) {
        _single_hasDHCPServer_codec.WriteTagAndValue(ref output, HasDHCPServer);
      }
      if (dHCPServer_ != null) {
        _single_dHCPServer_codec.WriteTagAndValue(ref output, DHCPServer);
      }
      gateway_.WriteTo(ref output, _repeated_gateway_codec);
      if (speedInMbps_ != null) {
        _single_speedInMbps_codec.WriteTagAndValue(ref output, SpeedInMbps);
      }
      if (radioOn_ != null) {
        _single_radioOn_codec.WriteTagAndValue(ref output, RadioOn);
      }
      if (bytesTotal_ != null) {
        _single_bytesTotal_codec.WriteTagAndValue(ref output, BytesTotal);
      }
      // The enum field 30 uses wire type 0, so its tag is 30*8 = 240, written as the bytes 240, 1
      // and followed by the enum's int as a varint.
      if (PowerStatus != global::Torritix.TechHub.Datatypes.PowerStatus.UnknownPowerStatus) {
        output.WriteRawTag(240, 1);
        output.WriteEnum((int) PowerStatus);
      }
      if (bytesReceived_ != null) {
        _single_bytesReceived_codec.WriteTagAndValue(ref output, BytesReceived);
      }
      if (bytesSent_ != null) {
        _single_bytesSent_codec.WriteTagAndValue(ref output, BytesSent);
      }
      // Unknown fields are appended after all known fields, so their original position among the
      // known fields is not kept.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // This must count exactly the bytes InternalWriteTo emits, under the same null and
      // UnknownPowerStatus conditions. The result becomes the length prefix when this message is nested, so any
      // mismatch corrupts the surrounding stream.
      int size = 0;
      if (connectionStatus_ != null) {
        size += _single_connectionStatus_codec.CalculateSizeWithTag(ConnectionStatus);
      }
      if (dHCPEnabled_ != null) {
        size += _single_dHCPEnabled_codec.CalculateSizeWithTag(DHCPEnabled);
      }
      if (iPv4Address_ != null) {
        size += _single_iPv4Address_codec.CalculateSizeWithTag(IPv4Address);
      }
      // Counts the tag plus the wrapped value for each element, and 0 for an empty list, which
      // mirrors the unguarded WriteTo call.
      size += iPv6Address_.CalculateSize(_repeated_iPv6Address_codec);
      if (numberOfPacketsSent_ != null) {
        size += _single_numberOfPacketsSent_codec.CalculateSizeWithTag(NumberOfPacketsSent);
      }
      if (numberOfPacketsReceived_ != null) {
        size += _single_numberOfPacketsReceived_codec.CalculateSizeWithTag(NumberOfPacketsReceived);
      }
      if (numberOfOutPacketsDiscarded_ != null) {
        size += _single_numberOfOutPacketsDiscarded_codec.CalculateSizeWithTag(NumberOfOutPacketsDiscarded);
      }
      if (numberOfOutPacketsError_ != null) {
        size += _single_numberOfOutPacketsError_codec.CalculateSizeWithTag(NumberOfOutPacketsError);
      }
      if (numberOfInPacketsDiscarded_ != null) {
        size += _single_numberOfInPacketsDiscarded_codec.CalculateSizeWithTag(NumberOfInPacketsDiscarded);
      }
      if (numberOfInPacketsError_ != null) {
        size += _single_numberOfInPacketsError_codec.CalculateSizeWithTag(NumberOfInPacketsError);
      }
      if (windowsInternetNameServiceAvailability_ != null) {
        size += _single_windowsInternetNameServiceAvailability_codec.CalculateSizeWithTag(WindowsInternetNameServiceAvailability);
      }
      if (primaryWindowsInternetNameServiceAvailablity_ != null) {
        size += _single_primaryWindowsInternetNameServiceAvailablity_codec.CalculateSizeWithTag(PrimaryWindowsInternetNameServiceAvailablity);
      }
      if (primaryWindowsInternetNameServiceAddress_ != null) {
        size += _single_primaryWindowsInternetNameServiceAddress_codec.CalculateSizeWithTag(PrimaryWindowsInternetNameServiceAddress);
      }
      if (secondaryWindowsInternetNameServiceAvailablity_ != null) {
        size += _single_secondaryWindowsInternetNameServiceAvailablity_codec.CalculateSizeWithTag(SecondaryWindowsInternetNameServiceAvailablity);
      }
      if (secondaryWindowsInternetNameServiceAddress_ != null) {
        size += _single_secondaryWindowsInternetNameServiceAddress_codec.CalculateSizeWithTag(SecondaryWindowsInternetNameServiceAddress);
      }
      if (otherWindowsInternetNameServiceAddress_ != null) {
        size += _single_otherWindowsInternetNameServiceAddress_codec.CalculateSizeWithTag(OtherWindowsInternetNameServiceAddress);
      }
      if (iPv4Mask_ != null) {
        size += _single_iPv4Mask_codec.CalculateSizeWithTag(IPv4Mask);
      }
      if (dHCPLeasedTimeInSeconds_ != null) {
        size += _single_dHCPLeasedTimeInSeconds_codec.CalculateSizeWithTag(DHCPLeasedTimeInSeconds);
      }
      if (dHCPLeaseObtained_ != null) {
        size += _single_dHCPLeaseObtained_codec.CalculateSizeWithTag(DHCPLeaseObtained);
      }
      if (currentSpeedInBps_ != null) {
        size += _single_currentSpeedInBps_codec.CalculateSizeWithTag(CurrentSpeedInBps);
      }
      if (iPEnabled_ != null) {
        size += _single_iPEnabled_codec.CalculateSizeWithTag(IPEnabled);
      }
      if (dHCPLeaseExpiryDataTime_ != null) {
        // The 2 is the two-byte tag 178, 1. ComputeMessageSize adds the length prefix plus the
        // Timestamp body, matching the WriteRawTag and WriteMessage pair.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(DHCPLeaseExpiryDataTime);
      }
      if (dHCPLeaseObtainedDateTime_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(DHCPLeaseObtainedDateTime);
      }
      if (hasDHCPServer_ != null) {
        size += _single_hasDHCPServer_codec.CalculateSizeWithTag(HasDHCPServer);
      }
      if (dHCPServer_ != null) {
        size += _single_dHCPServer_codec.CalculateSizeWithTag(DHCPServer);
      }
      size += gateway_.CalculateSize(_repeated_gateway_codec);
      if (speedInMbps_ != null) {
        size += _single_speedInMbps_codec.CalculateSizeWithTag(SpeedInMbps);
      }
      if (radioOn_ != null) {
        size += _single_radioOn_codec.CalculateSizeWithTag(RadioOn);
      }
      if (bytesTotal_ != null) {
        size += _single_bytesTotal_codec.CalculateSizeWithTag(BytesTotal);
      }
      if (PowerStatus != global::Torritix.TechHub.Datatypes.PowerStatus.UnknownPowerStatus) {
        // Two bytes for the tag 240, 1, plus the enum's varint. For example, value 1 costs one
        // byte for 3 in total, while a negative value is sign-extended to ten bytes.
        size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) PowerStatus);
      }
      if (bytesReceived_ != null) {
        size += _single_bytesReceived_codec.CalculateSizeWithTag(BytesReceived);
      }
      if (bytesSent_ != null) {
        size += _single_bytesSent_codec.CalculateSizeWithTag(BytesSent);
      }
      // Counts the stored unknown entries that InternalWriteTo appends at the end.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Merges another instance into this one. Lists are appended, Timestamps are merged into an
    /// existing or new instance, PowerStatus is copied unless it is UnknownPowerStatus, unknown
    /// fields are combined, and each nullable scalar follows the rule described at
    /// ConnectionStatus.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(NetworkDynamicInfo other) {
      // A null source does nothing and raises no error.
      if (other == null) {
        return;
      }
      if (other.connectionStatus_ != null) {
        // A set value in other replaces an unset one here even when it is false. Onto a field that
        // is already set, only a non-default value is copied. Examples: this = true with other =
        // false keeps true; this = null with other = false gives false; this = false with other =
        // true gives true.
        if (connectionStatus_ == null || other.ConnectionStatus != false) {
          ConnectionStatus = other.ConnectionStatus;
        }
      }
      if (other.dHCPEnabled_ != null) {
        if (dHCPEnabled_ == null || other.DHCPEnabled != false) {
          DHCPEnabled = other.DHCPEnabled;
        }
      }
      if (other.iPv4Address_ != null) {
        // The same rule applies to strings, with "" as the default: this = "x" with other = ""
        // keeps "x", while this = null with other = "" becomes "".
        if (iPv4Address_ == null || other.IPv4Address != "") {
          IPv4Address = other.IPv4Address;
        }
      }
      // Appends other's entries after this one's without removing duplicates: [a] merged with [a,
      // b] gives [a, a, b].
      iPv6Address_.Add(other.iPv6Address_);
      if (other.numberOfPacketsSent_ != null) {
        // 0L is the default for the long wrappers, so a zero counter in other does not overwrite a
        // counter already set here: this = 500 with other = 0 keeps 500.
        if (numberOfPacketsSent_ == null || other.NumberOfPacketsSent != 0L) {
          NumberOfPacketsSent = other.NumberOfPacketsSent;
        }
      }
      if (other.numberOfPacketsReceived_ != null) {
        if (numberOfPacketsReceived_ == null || other.NumberOfPacketsReceived != 0L) {
          NumberOfPacketsReceived = other.NumberOfPacketsReceived;
        }
      }
      if (other.numberOfOutPacketsDiscarded_ != null) {
        if (numberOfOutPacketsDiscarded_ == null || other.NumberOfOutPacketsDiscarded != 0L) {
          NumberOfOutPacketsDiscarded = other.NumberOfOutPacketsDiscarded;
        }
      }
      if (other.numberOfOutPacketsError_ != null) {
        if (numberOfOutPacketsError_ == null || other.NumberOfOutPacketsError != 0L) {
          NumberOfOutPacketsError = other.NumberOfOutPacketsError;
        }
      }
      if (other.numberOfInPacketsDiscarded_ != null) {
        if (numberOfInPacketsDiscarded_ == null || other.NumberOfInPacketsDiscarded != 0L) {
          NumberOfInPacketsDiscarded = other.NumberOfInPacketsDiscarded;
        }
      }
      if (other.numberOfInPacketsError_ != null) {
        if (numberOfInPacketsError_ == null || other.NumberOfInPacketsError != 0L) {
          NumberOfInPacketsError = other.NumberOfInPacketsError;
        }
      }
      if (other.windowsInternetNameServiceAvailability_ != null) {
        if (windowsInternetNameServiceAvailability_ == null || other.WindowsInternetNameServiceAvailability != false) {
          WindowsInternetNameServiceAvailability = other.WindowsInternetNameServiceAvailability;
        }
      }
      if (other.primaryWindowsInternetNameServiceAvailablity_ != null) {
        if (primaryWindowsInternetNameServiceAvailablity_ == null || other.PrimaryWindowsInternetNameServiceAvailablity != false) {
          PrimaryWindowsInternetNameServiceAvailablity = other.PrimaryWindowsInternetNameServiceAvailablity;
        }
      }
      if (other.primaryWindowsInternetNameServiceAddress_ != null) {
        if (primaryWindowsInternetNameServiceAddress_ == null || other.PrimaryWindowsInternetNameServiceAddress != "") {
          PrimaryWindowsInternetNameServiceAddress = other.PrimaryWindowsInternetNameServiceAddress;
        }
      }
      if (other.secondaryWindowsInternetNameServiceAvailablity_ != null) {
        if (secondaryWindowsInternetNameServiceAvailablity_ == null || other.SecondaryWindowsInternetNameServiceAvailablity != false) {
          SecondaryWindowsInternetNameServiceAvailablity = other.SecondaryWindowsInternetNameServiceAvailablity;
        }
      }
      if (other.secondaryWindowsInternetNameServiceAddress_ != null) {
        if (secondaryWindowsInternetNameServiceAddress_ == null || other.SecondaryWindowsInternetNameServiceAddress != "") {
          SecondaryWindowsInternetNameServiceAddress = other.SecondaryWindowsInternetNameServiceAddress;
        }
      }
      if (other.otherWindowsInternetNameServiceAddress_ != null) {
        if (otherWindowsInternetNameServiceAddress_ == null || other.OtherWindowsInternetNameServiceAddress != "") {
          OtherWindowsInternetNameServiceAddress = other.OtherWindowsInternetNameServiceAddress;
        }
      }
      if (other.iPv4Mask_ != null) {
        if (iPv4Mask_ == null || other.IPv4Mask != "") {
          IPv4Mask = other.IPv4Mask;
        }
      }
      if (other.dHCPLeasedTimeInSeconds_ != null) {
        if (dHCPLeasedTimeInSeconds_ == null || other.DHCPLeasedTimeInSeconds != 0L) {
          DHCPLeasedTimeInSeconds = other.DHCPLeasedTimeInSeconds;
        }
      }
      if (other.dHCPLeaseObtained_ != null) {
        if (dHCPLeaseObtained_ == null || other.DHCPLeaseObtained != false) {
          DHCPLeaseObtained = other.DHCPLeaseObtained;
        }
      }
      if (other.currentSpeedInBps_ != null) {
        // The same rule, checked against 0UL for the unsigned speed.
        if (currentSpeedInBps_ == null || other.CurrentSpeedInBps != 0UL) {
          CurrentSpeedInBps = other.CurrentSpeedInBps;
        }
      }
      if (other.iPEnabled_ != null) {
        if (iPEnabled_ == null || other.IPEnabled != false) {
          IPEnabled = other.IPEnabled;
        }
      }
      if (other.dHCPLeaseExpiryDataTime_ != null) {
        // An empty Timestamp is created only when this side has none, and other's value is then
        // merged into it.
        if (dHCPLeaseExpiryDataTime_ == null) {
          DHCPLeaseExpiryDataTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
        }
        // Merges into the existing object rather than replacing it, so any code holding that
        // Timestamp reference sees the updated time.
        DHCPLeaseExpiryDataTime.MergeFrom(other.DHCPLeaseExpiryDataTime);
      }
      if (other.dHCPLeaseObtainedDateTime_ != null) {
        if (dHCPLeaseObtainedDateTime_ == null) {
          DHCPLeaseObtainedDateTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
        }
        DHCPLeaseObtainedDateTime.MergeFrom(other.DHCPLeaseObtainedDateTime);
      }
      if (other.hasDHCPServer_ != null) {
        if (hasDHCPServer_ == null || other.HasDHCPServer != false) {
          HasDHCPServer = other.HasDHCPServer;
        }
      }
      if (other.dHCPServer_ != null) {
        if (dHCPServer_ == null || other.DHCPServer != "") {
          DHCPServer = other.DHCPServer;
        }
      }
      // Appended like IPv6Address, keeping this list's entries first.
      gateway_.Add(other.gateway_);
      if (other.speedInMbps_ != null) {
        if (speedInMbps_ == null || other.SpeedInMbps != 0L) {
          SpeedInMbps = other.SpeedInMbps;
        }
      }
      if (other.radioOn_ != null) {
        if (radioOn_ == null || other.RadioOn != false) {
          RadioOn = other.RadioOn;
        }
      }
      if (other.bytesTotal_ != null) {
        if (bytesTotal_ == null || other.BytesTotal != 0L) {
          BytesTotal = other.BytesTotal;
        }
      }
      // UnknownPowerStatus in other counts as not set, so a merge never resets PowerStatus to it. Any
      // other value overwrites this one.
      if (other.PowerStatus != global::Torritix.TechHub.Datatypes.PowerStatus.UnknownPowerStatus) {
        PowerStatus = other.PowerStatus;
      }
      if (other.bytesReceived_ != null) {
        if (bytesReceived_ == null || other.BytesReceived != 0L) {
          BytesReceived = other.BytesReceived;
        }
      }
      if (other.bytesSent_ != null) {
        if (bytesSent_ == null || other.BytesSent != 0L) {
          BytesSent = other.BytesSent;
        }
      }
      // UnknownFieldSet.MergeFrom returns the combined set, so its result has to be assigned back.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads from a stream. ReadRawMessage calls back into InternalMergeFrom, so the input is
    /// merged into the current values rather than replacing them.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    /// <summary>
    /// Loops over tags until ReadTag returns 0 at the end of the input, dispatching on the full tag
    /// value (field number and wire type). A known field number arriving with a different wire type
    /// matches no case and is kept as an unknown field.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognised tags are stored rather than skipped, so InternalWriteTo can emit them
            // again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            bool? value = _single_connectionStatus_codec.Read(ref input);
            // When the field is already set, a decoded false is skipped by continue, which jumps
            // to the next loop pass. A field that appears as true and then false ends as true; a
            // single false on an unset field sets false. This mirrors MergeFrom(other).
            if (connectionStatus_ != null && value == false) {
              continue;
            }
            ConnectionStatus = value;
            break;
          }
          case 18: {
            bool? value = _single_dHCPEnabled_codec.Read(ref input);
            if (dHCPEnabled_ != null && value == false) {
              continue;
            }
            DHCPEnabled = value;
            break;
          }
          case 26: {
            string value = _single_iPv4Address_codec.Read(ref input);
            // For strings, an empty value read onto an address that is already set is skipped, so
            // "x" followed by "" in the stream leaves "x".
            if (iPv4Address_ != null && value == "") {
              continue;
            }
            IPv4Address = value;
            break;
          }
          case 34: {
            // AddEntriesFrom reads this entry and appends it, so repeated occurrences build the
            // list in stream order after any entries already present.
            iPv6Address_.AddEntriesFrom(ref input, _repeated_iPv6Address_codec);
            break;
          }
          case 42: {
            long? value = _single_numberOfPacketsSent_codec.Read(ref input);
            // A zero read onto a counter that is already set is ignored, so 500 followed by 0 in
            // the stream leaves 500.
            if (numberOfPacketsSent_ != null && value == 0L) {
              continue;
            }
            NumberOfPacketsSent = value;
            break;
          }
          case 50: {
            long? value = _single_numberOfPacketsReceived_codec.Read(ref input);
            if (numberOfPacketsReceived_ != null && value == 0L) {
              continue;
            }
            NumberOfPacketsReceived = value;
            break;
          }
          case 58: {
            long? value = _single_numberOfOutPacketsDiscarded_codec.Read(ref input);
            if (numberOfOutPacketsDiscarded_ != null && value == 0L) {
              continue;
            }
            NumberOfOutPacketsDiscarded = value;
            break;
          }
          case 66: {
            long? value = _single_numberOfOutPacketsError_codec.Read(ref input);
            if (numberOfOutPacketsError_ != null && value == 0L) {
              continue;
            }
            NumberOfOutPacketsError = value;
            break;
          }
          case 74: {
            long? value = _single_numberOfInPacketsDiscarded_codec.Read(ref input);
            if (numberOfInPacketsDiscarded_ != null && value == 0L) {
              continue;
            }
            NumberOfInPacketsDiscarded = value;
            break;
          }
          case 82: {
            long? value = _single_numberOfInPacketsError_codec.Read(ref input);
            if (numberOfInPacketsError_ != null && value == 0L) {
              continue;
            }
            NumberOfInPacketsError = value;
            break;
          }
          case 90: {
            bool? value = _single_windowsInternetNameServiceAvailability_codec.Read(ref input);
            if (windowsInternetNameServiceAvailability_ != null && value == false) {
              continue;
            }
            WindowsInternetNameServiceAvailability = value;
            break;
          }
          case 98: {
            bool? value = _single_primaryWindowsInternetNameServiceAvailablity_codec.Read(ref input);
            if (primaryWindowsInternetNameServiceAvailablity_ != null && value == false) {
              continue;
            }
            PrimaryWindowsInternetNameServiceAvailablity = value;
            break;
          }
          case 106: {
            string value = _single_primaryWindowsInternetNameServiceAddress_codec.Read(ref input);
            if (primaryWindowsInternetNameServiceAddress_ != null && value == "") {
              continue;
            }
            PrimaryWindowsInternetNameServiceAddress = value;
            break;
          }
          case 114: {
            bool? value = _single_secondaryWindowsInternetNameServiceAvailablity_codec.Read(ref input);
            if (secondaryWindowsInternetNameServiceAvailablity_ != null && value == false) {
              continue;
            }
            SecondaryWindowsInternetNameServiceAvailablity = value;
            break;
          }
          case 122: {
            string value = _single_secondaryWindowsInternetNameServiceAddress_codec.Read(ref input);
            if (secondaryWindowsInternetNameServiceAddress_ != null && value == "") {
              continue;
            }
            SecondaryWindowsInternetNameServiceAddress = value;
            break;
          }
          case 130: {
            string value = _single_otherWindowsInternetNameServiceAddress_codec.Read(ref input);
            if (otherWindowsInternetNameServiceAddress_ != null && value == "") {
              continue;
            }
            OtherWindowsInternetNameServiceAddress = value;
            break;
          }
          case 138: {
            string value = _single_iPv4Mask_codec.Read(ref input);
            if (iPv4Mask_ != null && value == "") {
              continue;
            }
            IPv4Mask = value;
            break;
          }
          case 146: {
            long? value = _single_dHCPLeasedTimeInSeconds_codec.Read(ref input);
            if (dHCPLeasedTimeInSeconds_ != null && value == 0L) {
              continue;
            }
            DHCPLeasedTimeInSeconds = value;
            break;
          }
          case 154: {
            bool? value = _single_dHCPLeaseObtained_codec.Read(ref input);
            if (dHCPLeaseObtained_ != null && value == false) {
              continue;
            }
            DHCPLeaseObtained = value;
            break;
          }
          case 162: {
            ulong? value = _single_currentSpeedInBps_codec.Read(ref input);
            // The unsigned speed is compared with 0UL, following the same keep-if-set rule.
            if (currentSpeedInBps_ != null && value == 0UL) {
              continue;
            }
            CurrentSpeedInBps = value;
            break;
          }
          case 170: {
            bool? value = _single_iPEnabled_codec.Read(ref input);
            if (iPEnabled_ != null && value == false) {
              continue;
            }
            IPEnabled = value;
            break;
          }
          case 178: {
            // A second occurrence of field 22 merges into the Timestamp created by the first
            // rather than replacing it.
            if (dHCPLeaseExpiryDataTime_ == null) {
              DHCPLeaseExpiryDataTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            // ReadMessage reads the length prefix and limits parsing of the Timestamp to that many
            // bytes.
            input.ReadMessage(DHCPLeaseExpiryDataTime);
            break;
          }
          case 186: {
            if (dHCPLeaseObtainedDateTime_ == null) {
              DHCPLeaseObtainedDateTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(DHCPLeaseObtainedDateTime);
            break;
          }
          case 194: {
            bool? value = _single_hasDHCPServer_codec.Read(ref input);
            if (hasDHCPServer_ != null && value == false) {
              continue;
            }
            HasDHCPServer = value;
            break;
          }
          case 202: {
            string value = _single_dHCPServer_codec.Read(ref input);
            if (dHCPServer_ != null && value == "") {
              continue;
            }
            DHCPServer = value;
            break;
          }
          case 210: {
            // Appends to Gateway in stream order, as case 34 does for IPv6Address.
            gateway_.AddEntriesFrom(ref input, _repeated_gateway_codec);
            break;
          }
          case 218: {
            long? value = _single_speedInMbps_codec.Read(ref input);
            if (speedInMbps_ != null && value == 0L) {
              continue;
            }
            SpeedInMbps = value;
            break;
          }
          case 226: {
            bool? value = _single_radioOn_codec.Read(ref input);
            if (radioOn_ != null && value == false) {
              continue;
            }
            RadioOn = value;
            break;
          }
          case 234: {
            long? value = _single_bytesTotal_codec.Read(ref input);
            if (bytesTotal_ != null && value == 0L) {
              continue;
            }
            BytesTotal = value;
            break;
          }
          case 240: {
            // The int is cast straight to the enum, so numbers with no named member are stored as
            // they are. An explicit UnknownPowerStatus read here also overwrites an earlier value,
            // unlike in MergeFrom(other).
            PowerStatus = (global::Torritix.TechHub.Datatypes.PowerStatus) input.ReadEnum();
            break;
          }
          case 250: {
            long? value = _single_bytesReceived_codec.Read(ref input);
            if (bytesReceived_ != null && value == 0L) {
              continue;
            }
            BytesReceived = value;
            break;
          }
          case 258: {
            long? value = _single_bytesSent_codec.Read(ref input);
            if (bytesSent_ != null && value == 0L) {
              // The last known field. A zero read onto an existing byte count is skipped, and any
              // later tag loops back to ReadTag.
              continue;
            }
            BytesSent = value;
            break;
          }
        }
      }
    }
  }
}

#endregion
