/*
 * Defines UsbData, a protocol buffer message describing a USB port or hub and its attached device.
 * The fields are nullable strings, nullable ints, three enums, a Timestamp and three repeated
 * lists. One of those lists holds nested UsbData entries, so a port can contain further ports.
 * Writing runs WriteTo, then WriteRawMessage, then InternalWriteTo, and CalculateSize must count
 * exactly the bytes that InternalWriteTo emits. Reading runs MergeFrom(CodedInputStream), then
 * ReadRawMessage, then InternalMergeFrom, which dispatches on wire tags. A static collection
 * metadata record, built once by CreateMetadata, is exposed on every instance.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
#pragma warning disable CS1591, CS0612, CS3021, CS8981
namespace Torritix.TechHub.Datatypes {
/// <summary>
/// The debugger shows each instance as the JSON text from ToString, without surrounding quotes
/// because of nq. Implementing IBufferMessage routes writing and parsing through the span-based
/// InternalWriteTo and InternalMergeFrom below. IMetadataProvider lets callers read Metadata
/// without parsing any bytes.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class UsbData : pb::IMessage<UsbData>
    , pb::IBufferMessage
	, Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
{
  /// <summary>
  /// Parser calls this factory to get an empty UsbData and then merges input into it. The usb_ports
  /// codec also uses Parser, so nested port entries are read through the same path as the top-level
  /// message.
  /// </summary>
  private static readonly pb::MessageParser<UsbData> _parser = new pb::MessageParser<UsbData>(() => new UsbData());
  /// <summary>
  /// Stays null until a tag with no matching case is read or merged. Equals, GetHashCode,
  /// CalculateSize and InternalWriteTo all treat null as "no unknown fields". When present, those
  /// bytes are written back out unchanged.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Static field initializers run in text order and before any instance exists, so this record is
  /// ready when the instance Metadata property is initialised from it.
  /// </summary>
  private static readonly global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = CreateMetadata();

  /// <summary>
  /// Builds the record once per type from positional arguments: an id made from the braced GUID
  /// string, the type name, a version constant, a commodity kind, the proto file name, an enabled
  /// state, a periodic trigger and a changeable volatility. Two spans of one day and fifteen
  /// seconds follow, and the constructor decides their roles.
  /// </summary>
  private static global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata CreateMetadata() {
    var metadata = new global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{4d897a05-a7c6-4068-82a0-49b7dcd054a7}"),
        "UsbData",
        global::Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        global::Torritix.TechHub.Sdk.Metadata.CommodityType.UsbPort,
        "USBData.proto",
        global::Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        global::Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        global::Torritix.TechHub.Metadata.Volatility.Changeable,
        global::System.TimeSpan.FromDays(1),
        global::System.TimeSpan.FromSeconds(15)) {
      // Description is not a constructor argument, so it is set through the object initializer
      // after construction and before the record is returned.
      Description = "USB",
    };
    return metadata;
  }

  /// <summary>
  /// Each instance reads the value held in the static _metadata when it is constructed. There is no
  /// setter, so it cannot be replaced on one instance.
  /// </summary>
  public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<UsbData> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::Reflection.MessageDescriptor Descriptor {
    // Index 0 picks the first message type declared in the USBData reflection descriptor. If
    // another message were declared before UsbData in that proto file, this index would point to
    // the wrong type.
    get { return global::Torritix.TechHub.Datatypes.USBDataReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
    // The explicit interface member lets generic IMessage code reach the same static descriptor as
    // the public property.
    get { return Descriptor; }
  }

  /// <summary>
  /// On construction every string and nullable int is null, every enum is at its Unknown value, the
  /// Timestamp is null and the three repeated lists are empty. A new message therefore serializes
  /// to zero bytes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public UsbData() {
  }

  /// <summary>
  /// Strings and nullable ints are copied by plain assignment, the Timestamp is deep-cloned when
  /// present, and the three RepeatedField lists are cloned. Adding to or removing from a list on
  /// the copy therefore leaves the source untouched. RepeatedField.Clone also clones message
  /// elements, so nested usb_ports entries become separate objects.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public UsbData(UsbData other) : this() {
    name_ = other.name_;
    deviceInstanceId_ = other.deviceInstanceId_;
    deviceName_ = other.deviceName_;
    location_ = other.location_;
    deviceType_ = other.deviceType_;
    portCount_ = other.portCount_;
    portNumber_ = other.portNumber_;
    description_ = other.description_;
    manufacturer_ = other.manufacturer_;
    deviceBusId_ = other.deviceBusId_;
    service_ = other.service_;
    pnpClass_ = other.pnpClass_;
    driverName_ = other.driverName_;
    driverVersion_ = other.driverVersion_;
    driverProvider_ = other.driverProvider_;
    // The null test is needed because Clone cannot be called on a missing Timestamp; a null date
    // stays null in the copy.
    driverDate_ = other.driverDate_ != null ? other.driverDate_.Clone() : null;
    classGuid_ = other.classGuid_;
    vendorId_ = other.vendorId_;
    productId_ = other.productId_;
    status_ = other.status_;
    usbSpecVersion_ = other.usbSpecVersion_;
    deviceVersion_ = other.deviceVersion_;
    usbDeviceSpeed_ = other.usbDeviceSpeed_;
    uSBMaxBusPowerConsumptionInmA_ = other.uSBMaxBusPowerConsumptionInmA_;
    serialNumber_ = other.serialNumber_;
    infName_ = other.infName_;
    // Each of the three lists gets its own RepeatedField instance, so the readonly fields of the
    // two messages never point at the same list.
    hardwareIds_ = other.hardwareIds_.Clone();
    enumerator_ = other.enumerator_;
    capability_ = other.capability_.Clone();
    usbPorts_ = other.usbPorts_.Clone();
    // Bytes the parser kept without a matching field travel with the copy, so re-serializing the
    // copy reproduces them.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  /// <summary>
  /// Delegates to the copy constructor, so the result is exactly as deep as that constructor:
  /// nested ports and the Timestamp are separate objects.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public UsbData Clone() {
    return new UsbData(this);
  }

  /// <summary>Field number for the "name" field.</summary>
  public const int NameFieldNumber = 1;
  /// <summary>
  /// Tag 10 is field 1 shifted left three bits with wire type 2 (1 &lt;&lt; 3 | 2 = 10). The
  /// wrapper codec writes the string inside a small length-delimited message. That keeps a null
  /// Name (nothing written) distinct from an empty Name (a wrapper holding an empty string).
  /// </summary>
  private static readonly pb::FieldCodec<string> _single_name_codec = pb::FieldCodec.ForClassWrapper<string>(10);
  /// <summary>
  /// Null means the field is absent from the message and from the serialized bytes.
  /// </summary>
  private string name_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string Name {
    get { return name_; }
    set {
      // No validation is done: any string, including null, is stored, and assigning null removes
      // the field from output.
      name_ = value;
    }
  }

  /// <summary>Field number for the "device_instance_id" field.</summary>
  public const int DeviceInstanceIdFieldNumber = 2;
  /// <summary>
  /// Tag 18 is field 2 with wire type 2 (2 &lt;&lt; 3 | 2). Every string codec below follows the
  /// same pattern. If a field number changes, its tag constant and its case label in
  /// InternalMergeFrom must change together.
  /// </summary>
  private static readonly pb::FieldCodec<string> _single_deviceInstanceId_codec = pb::FieldCodec.ForClassWrapper<string>(18);
  private string deviceInstanceId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string DeviceInstanceId {
    get { return deviceInstanceId_; }
    set {
      deviceInstanceId_ = value;
    }
  }

  /// <summary>Field number for the "device_name" field.</summary>
  public const int DeviceNameFieldNumber = 3;
  private static readonly pb::FieldCodec<string> _single_deviceName_codec = pb::FieldCodec.ForClassWrapper<string>(26);
  private string deviceName_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string DeviceName {
    get { return deviceName_; }
    set {
      deviceName_ = value;
    }
  }

  /// <summary>Field number for the "location" field.</summary>
  public const int LocationFieldNumber = 4;
  /// <summary>
  /// Tag 34 = 4 &lt;&lt; 3 | 2, using the same wrapper encoding as Name.
  /// </summary>
  private static readonly pb::FieldCodec<string> _single_location_codec = pb::FieldCodec.ForClassWrapper<string>(34);
  private string location_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string Location {
    get { return location_; }
    set {
      location_ = value;
    }
  }

  /// <summary>Field number for the "device_type" field.</summary>
  public const int DeviceTypeFieldNumber = 5;
  /// <summary>
  /// Defaults to Unknown (0), which InternalWriteTo skips. An explicitly assigned Unknown and a
  /// never-set value therefore produce identical bytes and compare equal.
  /// </summary>
  private global::Torritix.TechHub.Datatypes.UsbData.Types.UsbDeviceType deviceType_ = global::Torritix.TechHub.Datatypes.UsbData.Types.UsbDeviceType.Unknown;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public global::Torritix.TechHub.Datatypes.UsbData.Types.UsbDeviceType DeviceType {
    get { return deviceType_; }
    set {
      deviceType_ = value;
    }
  }

  /// <summary>Field number for the "port_count" field.</summary>
  public const int PortCountFieldNumber = 6;
  /// <summary>
  /// Tag 50 is field 6 with wire type 2, because the int travels inside a wrapper message rather
  /// than as a bare varint. This lets a null PortCount be told apart from a PortCount of 0.
  /// </summary>
  private static readonly pb::FieldCodec<int?> _single_portCount_codec = pb::FieldCodec.ForStructWrapper<int>(50);
  private int? portCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int? PortCount {
    get { return portCount_; }
    set {
      portCount_ = value;
    }
  }

  /// <summary>Field number for the "port_number" field.</summary>
  public const int PortNumberFieldNumber = 7;
  /// <summary>
  /// Same wrapper scheme as PortCount, with tag 58 = 7 &lt;&lt; 3 | 2; null and 0 are different
  /// states on the wire.
  /// </summary>
  private static readonly pb::FieldCodec<int?> _single_portNumber_codec = pb::FieldCodec.ForStructWrapper<int>(58);
  private int? portNumber_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int? PortNumber {
    get { return portNumber_; }
    set {
      portNumber_ = value;
    }
  }

  /// <summary>Field number for the "description" field.</summary>
  public const int DescriptionFieldNumber = 8;
  /// <summary>
  /// Tag 66 = 8 &lt;&lt; 3 | 2.
  /// </summary>
  private static readonly pb::FieldCodec<string> _single_description_codec = pb::FieldCodec.ForClassWrapper<string>(66);
  private string description_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string Description {
    get { return description_; }
    set {
      description_ = value;
    }
  }

  /// <summary>Field number for the "manufacturer" field.</summary>
  public const int ManufacturerFieldNumber = 9;
  private static readonly pb::FieldCodec<string> _single_manufacturer_codec = pb::FieldCodec.ForClassWrapper<string>(74);
  private string manufacturer_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string Manufacturer {
    get { return manufacturer_; }
    set {
      manufacturer_ = value;
    }
  }

  /// <summary>Field number for the "device_bus_id" field.</summary>
  public const int DeviceBusIdFieldNumber = 10;
  /// <summary>
  /// Tag 82 = 10 &lt;&lt; 3 | 2; as with the other wrapped strings, an empty value is still written
  /// when it is non-null.
  /// </summary>
  private static readonly pb::FieldCodec<string> _single_deviceBusId_codec = pb::FieldCodec.ForClassWrapper<string>(82);
  private string deviceBusId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string DeviceBusId {
    get { return deviceBusId_; }
    set {
      deviceBusId_ = value;
    }
  }

  /// <summary>Field number for the "service" field.</summary>
  public const int ServiceFieldNumber = 11;
  private static readonly pb::FieldCodec<string> _single_service_codec = pb::FieldCodec.ForClassWrapper<string>(90);
  private string service_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string Service {
    get { return service_; }
    set {
      service_ = value;
    }
  }

  /// <summary>Field number for the "pnp_class" field.</summary>
  public const int PnpClassFieldNumber = 12;
  private static readonly pb::FieldCodec<string> _single_pnpClass_codec = pb::FieldCodec.ForClassWrapper<string>(98);
  private string pnpClass_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string PnpClass {
    get { return pnpClass_; }
    set {
      pnpClass_ = value;
    }
  }

  /// <summary>Field number for the "driver_name" field.</summary>
  public const int DriverNameFieldNumber = 13;
  private static readonly pb::FieldCodec<string> _single_driverName_codec = pb::FieldCodec.ForClassWrapper<string>(106);
  private string driverName_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string DriverName {
    get { return driverName_; }
    set {
      driverName_ = value;
    }
  }

  /// <summary>Field number for the "driver_version" field.</summary>
  public const int DriverVersionFieldNumber = 14;
  private static readonly pb::FieldCodec<string> _single_driverVersion_codec = pb::FieldCodec.ForClassWrapper<string>(114);
  private string driverVersion_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string DriverVersion {
    get { return driverVersion_; }
    set {
      driverVersion_ = value;
    }
  }

  /// <summary>Field number for the "driver_provider" field.</summary>
  public const int DriverProviderFieldNumber = 15;
  private static readonly pb::FieldCodec<string> _single_driverProvider_codec = pb::FieldCodec.ForClassWrapper<string>(122);
  private string driverProvider_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string DriverProvider {
    get { return driverProvider_; }
    set {
      driverProvider_ = value;
    }
  }

  /// <summary>Field number for the "driver_date" field.</summary>
  public const int DriverDateFieldNumber = 16;
  /// <summary>
  /// Not a wrapper: the Timestamp is a nested message written with its own tag bytes in
  /// InternalWriteTo. A null reference means the field is absent.
  /// </summary>
  private global::Google.Protobuf.WellKnownTypes.Timestamp driverDate_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public global::Google.Protobuf.WellKnownTypes.Timestamp DriverDate {
    get { return driverDate_; }
    set {
      // The setter stores the reference it is given, so later changes a caller makes to that
      // Timestamp object are seen through this message.
      driverDate_ = value;
    }
  }

  /// <summary>Field number for the "class_guid" field.</summary>
  public const int ClassGuidFieldNumber = 17;
  /// <summary>
  /// Tag 138 = 17 &lt;&lt; 3 | 2. Field numbers from 16 upward need two varint bytes for their tag,
  /// and CalculateSizeWithTag counts both.
  /// </summary>
  private static readonly pb::FieldCodec<string> _single_classGuid_codec = pb::FieldCodec.ForClassWrapper<string>(138);
  private string classGuid_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string ClassGuid {
    get { return classGuid_; }
    set {
      classGuid_ = value;
    }
  }

  /// <summary>Field number for the "vendor_id" field.</summary>
  public const int VendorIdFieldNumber = 18;
  private static readonly pb::FieldCodec<string> _single_vendorId_codec = pb::FieldCodec.ForClassWrapper<string>(146);
  private string vendorId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string VendorId {
    get { return vendorId_; }
    set {
      vendorId_ = value;
    }
  }

  /// <summary>Field number for the "product_id" field.</summary>
  public const int ProductIdFieldNumber = 19;
  private static readonly pb::FieldCodec<string> _single_productId_codec = pb::FieldCodec.ForClassWrapper<string>(154);
  private string productId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string ProductId {
    get { return productId_; }
    set {
      productId_ = value;
    }
  }

  /// <summary>Field number for the "status" field.</summary>
  public const int StatusFieldNumber = 20;
  /// <summary>
  /// Unknown (0) is the default and is never written; the listed connection states are in the Types
  /// enum below.
  /// </summary>
  private global::Torritix.TechHub.Datatypes.UsbData.Types.UsbConnectionStatus status_ = global::Torritix.TechHub.Datatypes.UsbData.Types.UsbConnectionStatus.Unknown;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public global::Torritix.TechHub.Datatypes.UsbData.Types.UsbConnectionStatus Status {
    get { return status_; }
    set {
      status_ = value;
    }
  }

  /// <summary>Field number for the "usb_spec_version" field.</summary>
  public const int UsbSpecVersionFieldNumber = 21;
  private static readonly pb::FieldCodec<string> _single_usbSpecVersion_codec = pb::FieldCodec.ForClassWrapper<string>(170);
  private string usbSpecVersion_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string UsbSpecVersion {
    get { return usbSpecVersion_; }
    set {
      usbSpecVersion_ = value;
    }
  }

  /// <summary>Field number for the "device_version" field.</summary>
  public const int DeviceVersionFieldNumber = 22;
  private static readonly pb::FieldCodec<string> _single_deviceVersion_codec = pb::FieldCodec.ForClassWrapper<string>(178);
  private string deviceVersion_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string DeviceVersion {
    get { return deviceVersion_; }
    set {
      deviceVersion_ = value;
    }
  }

  /// <summary>Field number for the "usb_device_speed" field.</summary>
  public const int UsbDeviceSpeedFieldNumber = 23;
  /// <summary>
  /// Field 23 with enum wire type 0 gives tag 184, which needs two bytes because it exceeds 127.
  /// </summary>
  private global::Torritix.TechHub.Datatypes.UsbData.Types.DeviceSpeed usbDeviceSpeed_ = global::Torritix.TechHub.Datatypes.UsbData.Types.DeviceSpeed.Unknown;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public global::Torritix.TechHub.Datatypes.UsbData.Types.DeviceSpeed UsbDeviceSpeed {
    get { return usbDeviceSpeed_; }
    set {
      usbDeviceSpeed_ = value;
    }
  }

  /// <summary>Field number for the "USBMaxBusPowerConsumptionInmA" field.</summary>
  public const int USBMaxBusPowerConsumptionInmAFieldNumber = 24;
  /// <summary>
  /// Tag 194 = 24 &lt;&lt; 3 | 2. Like the other nullable ints, the value sits in a wrapper, so
  /// null and 0 stay distinct.
  /// </summary>
  private static readonly pb::FieldCodec<int?> _single_uSBMaxBusPowerConsumptionInmA_codec = pb::FieldCodec.ForStructWrapper<int>(194);
  private int? uSBMaxBusPowerConsumptionInmA_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int? USBMaxBusPowerConsumptionInmA {
    get { return uSBMaxBusPowerConsumptionInmA_; }
    set {
      uSBMaxBusPowerConsumptionInmA_ = value;
    }
  }

  /// <summary>Field number for the "serial_number" field.</summary>
  public const int SerialNumberFieldNumber = 25;
  private static readonly pb::FieldCodec<string> _single_serialNumber_codec = pb::FieldCodec.ForClassWrapper<string>(202);
  private string serialNumber_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string SerialNumber {
    get { return serialNumber_; }
    set {
      serialNumber_ = value;
    }
  }

  /// <summary>Field number for the "inf_name" field.</summary>
  public const int InfNameFieldNumber = 26;
  private static readonly pb::FieldCodec<string> _single_infName_codec = pb::FieldCodec.ForClassWrapper<string>(210);
  private string infName_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string InfName {
    get { return infName_; }
    set {
      infName_ = value;
    }
  }

  /// <summary>Field number for the "hardware_ids" field.</summary>
  public const int HardwareIdsFieldNumber = 27;
  /// <summary>
  /// Each string entry is encoded as its own tagged wrapper element under tag 218 = 27 &lt;&lt; 3 |
  /// 2. Entries are written in list order and appended in read order.
  /// </summary>
  private static readonly pb::FieldCodec<string> _repeated_hardwareIds_codec
      = pb::FieldCodec.ForClassWrapper<string>(218);
  /// <summary>
  /// Readonly with no setter: callers change this list in place, and Clone, MergeFrom and parsing
  /// all work on this one instance.
  /// </summary>
  private readonly pbc::RepeatedField<string> hardwareIds_ = new pbc::RepeatedField<string>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public pbc::RepeatedField<string> HardwareIds {
    get { return hardwareIds_; }
  }

  /// <summary>Field number for the "enumerator" field.</summary>
  public const int EnumeratorFieldNumber = 28;
  private static readonly pb::FieldCodec<string> _single_enumerator_codec = pb::FieldCodec.ForClassWrapper<string>(226);
  private string enumerator_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string Enumerator {
    get { return enumerator_; }
    set {
      enumerator_ = value;
    }
  }

  /// <summary>Field number for the "capability" field.</summary>
  public const int CapabilityFieldNumber = 29;
  /// <summary>
  /// Tag 234 = 29 &lt;&lt; 3 | 2, with the same per-entry wrapper encoding as hardware_ids.
  /// </summary>
  private static readonly pb::FieldCodec<string> _repeated_capability_codec
      = pb::FieldCodec.ForClassWrapper<string>(234);
  private readonly pbc::RepeatedField<string> capability_ = new pbc::RepeatedField<string>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public pbc::RepeatedField<string> Capability {
    get { return capability_; }
  }

  /// <summary>Field number for the "usb_ports" field.</summary>
  public const int UsbPortsFieldNumber = 30;
  /// <summary>
  /// Each entry is a full UsbData message under tag 242 = 30 &lt;&lt; 3 | 2, read with this same
  /// type's Parser. The structure is therefore recursive: a port entry may itself list ports.
  /// </summary>
  private static readonly pb::FieldCodec<global::Torritix.TechHub.Datatypes.UsbData> _repeated_usbPorts_codec
      = pb::FieldCodec.ForMessage(242, global::Torritix.TechHub.Datatypes.UsbData.Parser);
  /// <summary>
  /// Equals, GetHashCode, CalculateSize, InternalWriteTo and Clone all recurse into these entries,
  /// so their cost grows with the whole tree.
  /// </summary>
  private readonly pbc::RepeatedField<global::Torritix.TechHub.Datatypes.UsbData> usbPorts_ = new pbc::RepeatedField<global::Torritix.TechHub.Datatypes.UsbData>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public pbc::RepeatedField<global::Torritix.TechHub.Datatypes.UsbData> UsbPorts {
    get { return usbPorts_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    // The as-cast turns an argument of any other type into null, which the typed overload then
    // rejects.
    return Equals(other as UsbData);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(UsbData other) {
    // Null never equals an instance.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    // Returning on the same reference skips every field comparison below.
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The string and nullable comparisons treat null and "" as different, matching the wire, where
    // a null wrapper is omitted and an empty one is written.
    if (Name != other.Name) return false;
    if (DeviceInstanceId != other.DeviceInstanceId) return false;
    if (DeviceName != other.DeviceName) return false;
    if (Location != other.Location) return false;
    if (DeviceType != other.DeviceType) return false;
    if (PortCount != other.PortCount) return false;
    if (PortNumber != other.PortNumber) return false;
    if (Description != other.Description) return false;
    if (Manufacturer != other.Manufacturer) return false;
    if (DeviceBusId != other.DeviceBusId) return false;
    if (Service != other.Service) return false;
    if (PnpClass != other.PnpClass) return false;
    if (DriverName != other.DriverName) return false;
    if (DriverVersion != other.DriverVersion) return false;
    if (DriverProvider != other.DriverProvider) return false;
    // object.Equals handles one or both Timestamps being null before it calls Timestamp.Equals.
    if (!object.Equals(DriverDate, other.DriverDate)) return false;
    if (ClassGuid != other.ClassGuid) return false;
    if (VendorId != other.VendorId) return false;
    if (ProductId != other.ProductId) return false;
    if (Status != other.Status) return false;
    if (UsbSpecVersion != other.UsbSpecVersion) return false;
    if (DeviceVersion != other.DeviceVersion) return false;
    if (UsbDeviceSpeed != other.UsbDeviceSpeed) return false;
    if (USBMaxBusPowerConsumptionInmA != other.USBMaxBusPowerConsumptionInmA) return false;
    if (SerialNumber != other.SerialNumber) return false;
    if (InfName != other.InfName) return false;
    // RepeatedField.Equals compares count and elements in order, so the same ids in a different
    // order are unequal.
    if(!hardwareIds_.Equals(other.hardwareIds_)) return false;
    if (Enumerator != other.Enumerator) return false;
    if(!capability_.Equals(other.capability_)) return false;
    // Nested port messages are compared element by element through this same Equals, recursively.
    if(!usbPorts_.Equals(other.usbPorts_)) return false;
    // Unknown fields take part, so two messages with the same known fields but different unparsed
    // bytes are unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    // Combines field hashes by XOR starting from 1, skipping absent fields. Anything Equals treats
    // as equal therefore hashes alike.
    int hash = 1;
    if (name_ != null) hash ^= Name.GetHashCode();
    if (deviceInstanceId_ != null) hash ^= DeviceInstanceId.GetHashCode();
    if (deviceName_ != null) hash ^= DeviceName.GetHashCode();
    if (location_ != null) hash ^= Location.GetHashCode();
    // Enums at Unknown contribute nothing. This stays consistent with Equals because Unknown on
    // both sides compares equal.
    if (DeviceType != global::Torritix.TechHub.Datatypes.UsbData.Types.UsbDeviceType.Unknown) hash ^= DeviceType.GetHashCode();
    if (portCount_ != null) hash ^= PortCount.GetHashCode();
    if (portNumber_ != null) hash ^= PortNumber.GetHashCode();
    if (description_ != null) hash ^= Description.GetHashCode();
    if (manufacturer_ != null) hash ^= Manufacturer.GetHashCode();
    if (deviceBusId_ != null) hash ^= DeviceBusId.GetHashCode();
    if (service_ != null) hash ^= Service.GetHashCode();
    if (pnpClass_ != null) hash ^= PnpClass.GetHashCode();
    if (driverName_ != null) hash ^= DriverName.GetHashCode();
    if (driverVersion_ != null) hash ^= DriverVersion.GetHashCode();
    if (driverProvider_ != null) hash ^= DriverProvider.GetHashCode();
    if (driverDate_ != null) hash ^= DriverDate.GetHashCode();
    if (classGuid_ != null) hash ^= ClassGuid.GetHashCode();
    if (vendorId_ != null) hash ^= VendorId.GetHashCode();
    if (productId_ != null) hash ^= ProductId.GetHashCode();
    if (Status != global::Torritix.TechHub.Datatypes.UsbData.Types.UsbConnectionStatus.Unknown) hash ^= Status.GetHashCode();
    if (usbSpecVersion_ != null) hash ^= UsbSpecVersion.GetHashCode();
    if (deviceVersion_ != null) hash ^= DeviceVersion.GetHashCode();
    if (UsbDeviceSpeed != global::Torritix.TechHub.Datatypes.UsbData.Types.DeviceSpeed.Unknown) hash ^= UsbDeviceSpeed.GetHashCode();
    if (uSBMaxBusPowerConsumptionInmA_ != null) hash ^= USBMaxBusPowerConsumptionInmA.GetHashCode();
    if (serialNumber_ != null) hash ^= SerialNumber.GetHashCode();
    if (infName_ != null) hash ^= InfName.GetHashCode();
    // Repeated fields are always mixed in, even when empty, since an empty list still has a hash
    // of its own.
    hash ^= hardwareIds_.GetHashCode();
    if (enumerator_ != null) hash ^= Enumerator.GetHashCode();
    hash ^= capability_.GetHashCode();
    hash ^= usbPorts_.GetHashCode();
    // Unknown fields contribute only when the set exists, matching Equals, which treats two null
    // sets as equal.
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    // Produces JSON text through JsonFormatter's diagnostic mode; the debugger display uses this
    // string.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage calls back into InternalWriteTo below. When this message is nested, its
    // length prefix comes from CalculateSize, so the two methods must agree.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in ascending field number, each only when present. A null string or int
    // writes nothing, while an empty string or a 0 still writes a wrapper.
    if (name_ != null) {
      _single_name_codec.WriteTagAndValue(ref output, Name);
    }
    if (deviceInstanceId_ != null) {
      _single_deviceInstanceId_codec.WriteTagAndValue(ref output, DeviceInstanceId);
    }
    if (deviceName_ != null) {
      _single_deviceName_codec.WriteTagAndValue(ref output, DeviceName);
    }
    if (location_ != null) {
      _single_location_codec.WriteTagAndValue(ref output, Location);
    }
    if (DeviceType != global::Torritix.TechHub.Datatypes.UsbData.Types.UsbDeviceType.Unknown) {
      // 40 is field 5 with wire type 0 (5 << 3 | 0) and fits in one byte; the enum follows as its
      // int value.
      output.WriteRawTag(40);
      output.WriteEnum((int) DeviceType);
    }
    if (portCount_ != null) {
      _single_portCount_codec.WriteTagAndValue(ref output, PortCount);
    }
    if (portNumber_ != null) {
      _single_portNumber_codec.WriteTagAndValue(ref output, PortNumber);
    }
    if (description_ != null) {
      _single_description_codec.WriteTagAndValue(ref output, Description);
    }
    if (manufacturer_ != null) {
      _single_manufacturer_codec.WriteTagAndValue(ref output, Manufacturer);
    }
    if (deviceBusId_ != null) {
      _single_deviceBusId_codec.WriteTagAndValue(ref output, DeviceBusId);
    }
    if (service_ != null) {
      _single_service_codec.WriteTagAndValue(ref output, Service);
    }
    if (pnpClass_ != null) {
      _single_pnpClass_codec.WriteTagAndValue(ref output, PnpClass);
    }
    if (driverName_ != null) {
      _single_driverName_codec.WriteTagAndValue(ref output, DriverName);
    }
    if (driverVersion_ != null) {
      _single_driverVersion_codec.WriteTagAndValue(ref output, DriverVersion);
    }
    if (driverProvider_ != null) {
      _single_driverProvider_codec.WriteTagAndValue(ref output, DriverProvider);
    }
    if (driverDate_ != null) {
      // Field 16 with wire type 2 gives tag 130. As a varint that is the two bytes 130 and 1 (0x82
      // then 0x01), which is why the raw tag call takes two arguments.
      output.WriteRawTag(130, 1);
      // WriteMessage writes the Timestamp's length followed by its bytes.
      output.WriteMessage(DriverDate);
    }
    if (classGuid_ != null) {
      _single_classGuid_codec.WriteTagAndValue(ref output, ClassGuid);
    }
    if (vendorId_ != null) {
      _single_vendorId_codec.WriteTagAndValue(ref output, VendorId);
    }
    if (productId_ != null) {
      _single_productId_codec.WriteTagAndValue(ref output, ProductId);
    }
    if (Status != global::Torritix.TechHub.Datatypes.UsbData.Types.UsbConnectionStatus.Unknown) {
      // Field 20 with wire type 0 is 160. Its varint bytes are 160 (low seven bits 32 plus the
      // continuation bit 128) and then 1.
      output.WriteRawTag(160, 1);
      output.WriteEnum((int) Status);
    }
    if (usbSpecVersion_ != null) {
      _single_usbSpecVersion_codec.WriteTagAndValue(ref output, UsbSpecVersion);
    }
    if (deviceVersion_ != null) {
      _single_deviceVersion_codec.WriteTagAndValue(ref output, DeviceVersion);
    }
    if (UsbDeviceSpeed != global::Torritix.TechHub.Datatypes.UsbData.Types.DeviceSpeed.Unknown) {
      // Field 23 with wire type 0 is 184. It is encoded the same way as bytes 184 (56 plus 128)
      // and 1.
      output.WriteRawTag(184, 1);
      output.WriteEnum((int) UsbDeviceSpeed);
    }
    if (uSBMaxBusPowerConsumptionInmA_ != null) {
      _single_uSBMaxBusPowerConsumptionInmA_codec.WriteTagAndValue(ref output, USBMaxBusPowerConsumptionInmA);
    }
    if (serialNumber_ != null) {
      _single_serialNumber_codec.WriteTagAndValue(ref output, SerialNumber);
    }
    if (infName_ != null) {
      _single_infName_codec.WriteTagAndValue(ref output, InfName);
    }
    // An empty repeated list writes nothing; otherwise each entry is written with its own tag.
    hardwareIds_.WriteTo(ref output, _repeated_hardwareIds_codec);
    if (enumerator_ != null) {
      _single_enumerator_codec.WriteTagAndValue(ref output, Enumerator);
    }
    capability_.WriteTo(ref output, _repeated_capability_codec);
    usbPorts_.WriteTo(ref output, _repeated_usbPorts_codec);
    // Unparsed fields go last, after all known ones, whatever their field numbers.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    // Must count the same fields under the same presence tests as InternalWriteTo. If one side
    // changes without the other, nested length prefixes and preallocated buffers come out the
    // wrong size.
    int size = 0;
    if (name_ != null) {
      size += _single_name_codec.CalculateSizeWithTag(Name);
    }
    if (deviceInstanceId_ != null) {
      size += _single_deviceInstanceId_codec.CalculateSizeWithTag(DeviceInstanceId);
    }
    if (deviceName_ != null) {
      size += _single_deviceName_codec.CalculateSizeWithTag(DeviceName);
    }
    if (location_ != null) {
      size += _single_location_codec.CalculateSizeWithTag(Location);
    }
    if (DeviceType != global::Torritix.TechHub.Datatypes.UsbData.Types.UsbDeviceType.Unknown) {
      // The 1 is the one-byte tag 40, and ComputeEnumSize adds the varint length of the value. For
      // example, UsbHub (2) gives 1 + 1 = 2 bytes.
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) DeviceType);
    }
    if (portCount_ != null) {
      size += _single_portCount_codec.CalculateSizeWithTag(PortCount);
    }
    if (portNumber_ != null) {
      size += _single_portNumber_codec.CalculateSizeWithTag(PortNumber);
    }
    if (description_ != null) {
      size += _single_description_codec.CalculateSizeWithTag(Description);
    }
    if (manufacturer_ != null) {
      size += _single_manufacturer_codec.CalculateSizeWithTag(Manufacturer);
    }
    if (deviceBusId_ != null) {
      size += _single_deviceBusId_codec.CalculateSizeWithTag(DeviceBusId);
    }
    if (service_ != null) {
      size += _single_service_codec.CalculateSizeWithTag(Service);
    }
    if (pnpClass_ != null) {
      size += _single_pnpClass_codec.CalculateSizeWithTag(PnpClass);
    }
    if (driverName_ != null) {
      size += _single_driverName_codec.CalculateSizeWithTag(DriverName);
    }
    if (driverVersion_ != null) {
      size += _single_driverVersion_codec.CalculateSizeWithTag(DriverVersion);
    }
    if (driverProvider_ != null) {
      size += _single_driverProvider_codec.CalculateSizeWithTag(DriverProvider);
    }
    if (driverDate_ != null) {
      // The 2 covers the two-byte tag (130, 1). ComputeMessageSize adds the length prefix and the
      // Timestamp's own size.
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(DriverDate);
    }
    if (classGuid_ != null) {
      size += _single_classGuid_codec.CalculateSizeWithTag(ClassGuid);
    }
    if (vendorId_ != null) {
      size += _single_vendorId_codec.CalculateSizeWithTag(VendorId);
    }
    if (productId_ != null) {
      size += _single_productId_codec.CalculateSizeWithTag(ProductId);
    }
    if (Status != global::Torritix.TechHub.Datatypes.UsbData.Types.UsbConnectionStatus.Unknown) {
      // Two tag bytes plus the enum varint: DeviceNotEnoughPower (6) gives 2 + 1 = 3 bytes.
      size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) Status);
    }
    if (usbSpecVersion_ != null) {
      size += _single_usbSpecVersion_codec.CalculateSizeWithTag(UsbSpecVersion);
    }
    if (deviceVersion_ != null) {
      size += _single_deviceVersion_codec.CalculateSizeWithTag(DeviceVersion);
    }
    if (UsbDeviceSpeed != global::Torritix.TechHub.Datatypes.UsbData.Types.DeviceSpeed.Unknown) {
      size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) UsbDeviceSpeed);
    }
    if (uSBMaxBusPowerConsumptionInmA_ != null) {
      size += _single_uSBMaxBusPowerConsumptionInmA_codec.CalculateSizeWithTag(USBMaxBusPowerConsumptionInmA);
    }
    if (serialNumber_ != null) {
      size += _single_serialNumber_codec.CalculateSizeWithTag(SerialNumber);
    }
    if (infName_ != null) {
      size += _single_infName_codec.CalculateSizeWithTag(InfName);
    }
    // Sizes every entry together with its tag; an empty list adds 0.
    size += hardwareIds_.CalculateSize(_repeated_hardwareIds_codec);
    if (enumerator_ != null) {
      size += _single_enumerator_codec.CalculateSizeWithTag(Enumerator);
    }
    size += capability_.CalculateSize(_repeated_capability_codec);
    size += usbPorts_.CalculateSize(_repeated_usbPorts_codec);
    // Unknown fields are counted as their raw size, since InternalWriteTo emits them as they were
    // read.
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(UsbData other) {
    // A null source leaves this message unchanged rather than throwing.
    if (other == null) {
      return;
    }
    // A null source string leaves the target alone. A non-null one replaces the target unless it
    // is empty and the target already has a value. Target "Port 1" merged with source "" keeps
    // "Port 1", while target null merged with source "" becomes "".
    if (other.name_ != null) {
      if (name_ == null || other.Name != "") {
        Name = other.Name;
      }
    }
    if (other.deviceInstanceId_ != null) {
      if (deviceInstanceId_ == null || other.DeviceInstanceId != "") {
        DeviceInstanceId = other.DeviceInstanceId;
      }
    }
    if (other.deviceName_ != null) {
      if (deviceName_ == null || other.DeviceName != "") {
        DeviceName = other.DeviceName;
      }
    }
    if (other.location_ != null) {
      if (location_ == null || other.Location != "") {
        Location = other.Location;
      }
    }
    // Enums are copied only when the source is not Unknown, so merging cannot reset a known value
    // back to Unknown.
    if (other.DeviceType != global::Torritix.TechHub.Datatypes.UsbData.Types.UsbDeviceType.Unknown) {
      DeviceType = other.DeviceType;
    }
    if (other.portCount_ != null) {
      // The same rule applies to nullable ints: a source 0 overwrites only a null target. Target 4
      // merged with source 0 stays 4, and target null becomes 0.
      if (portCount_ == null || other.PortCount != 0) {
        PortCount = other.PortCount;
      }
    }
    if (other.portNumber_ != null) {
      if (portNumber_ == null || other.PortNumber != 0) {
        PortNumber = other.PortNumber;
      }
    }
    if (other.description_ != null) {
      if (description_ == null || other.Description != "") {
        Description = other.Description;
      }
    }
    if (other.manufacturer_ != null) {
      if (manufacturer_ == null || other.Manufacturer != "") {
        Manufacturer = other.Manufacturer;
      }
    }
    if (other.deviceBusId_ != null) {
      if (deviceBusId_ == null || other.DeviceBusId != "") {
        DeviceBusId = other.DeviceBusId;
      }
    }
    if (other.service_ != null) {
      if (service_ == null || other.Service != "") {
        Service = other.Service;
      }
    }
    if (other.pnpClass_ != null) {
      if (pnpClass_ == null || other.PnpClass != "") {
        PnpClass = other.PnpClass;
      }
    }
    if (other.driverName_ != null) {
      if (driverName_ == null || other.DriverName != "") {
        DriverName = other.DriverName;
      }
    }
    if (other.driverVersion_ != null) {
      if (driverVersion_ == null || other.DriverVersion != "") {
        DriverVersion = other.DriverVersion;
      }
    }
    if (other.driverProvider_ != null) {
      if (driverProvider_ == null || other.DriverProvider != "") {
        DriverProvider = other.DriverProvider;
      }
    }
    // The source Timestamp is merged into this message's own Timestamp rather than stored. A new
    // empty Timestamp is created first when the target has none, so the source object is never
    // referenced from here.
    if (other.driverDate_ != null) {
      if (driverDate_ == null) {
        DriverDate = new global::Google.Protobuf.WellKnownTypes.Timestamp();
      }
      DriverDate.MergeFrom(other.DriverDate);
    }
    if (other.classGuid_ != null) {
      if (classGuid_ == null || other.ClassGuid != "") {
        ClassGuid = other.ClassGuid;
      }
    }
    if (other.vendorId_ != null) {
      if (vendorId_ == null || other.VendorId != "") {
        VendorId = other.VendorId;
      }
    }
    if (other.productId_ != null) {
      if (productId_ == null || other.ProductId != "") {
        ProductId = other.ProductId;
      }
    }
    if (other.Status != global::Torritix.TechHub.Datatypes.UsbData.Types.UsbConnectionStatus.Unknown) {
      Status = other.Status;
    }
    if (other.usbSpecVersion_ != null) {
      if (usbSpecVersion_ == null || other.UsbSpecVersion != "") {
        UsbSpecVersion = other.UsbSpecVersion;
      }
    }
    if (other.deviceVersion_ != null) {
      if (deviceVersion_ == null || other.DeviceVersion != "") {
        DeviceVersion = other.DeviceVersion;
      }
    }
    if (other.UsbDeviceSpeed != global::Torritix.TechHub.Datatypes.UsbData.Types.DeviceSpeed.Unknown) {
      UsbDeviceSpeed = other.UsbDeviceSpeed;
    }
    if (other.uSBMaxBusPowerConsumptionInmA_ != null) {
      if (uSBMaxBusPowerConsumptionInmA_ == null || other.USBMaxBusPowerConsumptionInmA != 0) {
        USBMaxBusPowerConsumptionInmA = other.USBMaxBusPowerConsumptionInmA;
      }
    }
    if (other.serialNumber_ != null) {
      if (serialNumber_ == null || other.SerialNumber != "") {
        SerialNumber = other.SerialNumber;
      }
    }
    if (other.infName_ != null) {
      if (infName_ == null || other.InfName != "") {
        InfName = other.InfName;
      }
    }
    // Repeated fields append the source entries after the existing ones, so merging the same
    // message twice doubles each list.
    hardwareIds_.Add(other.hardwareIds_);
    if (other.enumerator_ != null) {
      if (enumerator_ == null || other.Enumerator != "") {
        Enumerator = other.Enumerator;
      }
    }
    capability_.Add(other.capability_);
    // Nested port entries from the source are appended after this message's own entries.
    usbPorts_.Add(other.usbPorts_);
    // Unknown fields from both sides are combined into one set.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage drives InternalMergeFrom. Values already set on this instance are the
    // starting point, so parsing into a reused message merges rather than resets.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop. Each tag is the field number
    // shifted left three bits plus the wire type.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Tags with no case are kept in the unknown set and written back out by InternalWriteTo.
          // That includes a known field number arriving with a different wire type, since its tag
          // differs.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          string value = _single_name_codec.Read(ref input);
          // An empty wrapper only fills a null field. A later non-empty value for the same tag
          // replaces an earlier one, so the last non-empty occurrence wins.
          if (name_ == null || value != "") {
            Name = value;
          }
          break;
        }
        case 18: {
          string value = _single_deviceInstanceId_codec.Read(ref input);
          if (deviceInstanceId_ == null || value != "") {
            DeviceInstanceId = value;
          }
          break;
        }
        case 26: {
          string value = _single_deviceName_codec.Read(ref input);
          if (deviceName_ == null || value != "") {
            DeviceName = value;
          }
          break;
        }
        case 34: {
          string value = _single_location_codec.Read(ref input);
          if (location_ == null || value != "") {
            Location = value;
          }
          break;
        }
        case 40: {
          // The int read from the wire is cast straight to the enum, so a number with no named
          // member is stored as that number. A 0 sets Unknown, unlike the merge path, which
          // ignores Unknown.
          DeviceType = (global::Torritix.TechHub.Datatypes.UsbData.Types.UsbDeviceType) input.ReadEnum();
          break;
        }
        case 50: {
          int? value = _single_portCount_codec.Read(ref input);
          // Wrapped ints follow the string rule: a 0 from the wire fills only a null field, so an
          // existing value survives a later 0.
          if (portCount_ == null || value != 0) {
            PortCount = value;
          }
          break;
        }
        case 58: {
          int? value = _single_portNumber_codec.Read(ref input);
          if (portNumber_ == null || value != 0) {
            PortNumber = value;
          }
          break;
        }
        case 66: {
          string value = _single_description_codec.Read(ref input);
          if (description_ == null || value != "") {
            Description = value;
          }
          break;
        }
        case 74: {
          string value = _single_manufacturer_codec.Read(ref input);
          if (manufacturer_ == null || value != "") {
            Manufacturer = value;
          }
          break;
        }
        case 82: {
          string value = _single_deviceBusId_codec.Read(ref input);
          if (deviceBusId_ == null || value != "") {
            DeviceBusId = value;
          }
          break;
        }
        case 90: {
          string value = _single_service_codec.Read(ref input);
          if (service_ == null || value != "") {
            Service = value;
          }
          break;
        }
        case 98: {
          string value = _single_pnpClass_codec.Read(ref input);
          if (pnpClass_ == null || value != "") {
            PnpClass = value;
          }
          break;
        }
        case 106: {
          string value = _single_driverName_codec.Read(ref input);
          if (driverName_ == null || value != "") {
            DriverName = value;
          }
          break;
        }
        case 114: {
          string value = _single_driverVersion_codec.Read(ref input);
          if (driverVersion_ == null || value != "") {
            DriverVersion = value;
          }
          break;
        }
        case 122: {
          string value = _single_driverProvider_codec.Read(ref input);
          if (driverProvider_ == null || value != "") {
            DriverProvider = value;
          }
          break;
        }
        case 130: {
          // The date is merged into any Timestamp already present, so two occurrences of tag 130
          // combine instead of the second object replacing the first.
          if (driverDate_ == null) {
            DriverDate = new global::Google.Protobuf.WellKnownTypes.Timestamp();
          }
          input.ReadMessage(DriverDate);
          break;
        }
        case 138: {
          string value = _single_classGuid_codec.Read(ref input);
          if (classGuid_ == null || value != "") {
            ClassGuid = value;
          }
          break;
        }
        case 146: {
          string value = _single_vendorId_codec.Read(ref input);
          if (vendorId_ == null || value != "") {
            VendorId = value;
          }
          break;
        }
        case 154: {
          string value = _single_productId_codec.Read(ref input);
          if (productId_ == null || value != "") {
            ProductId = value;
          }
          break;
        }
        case 160: {
          // Status is cast from the wire int the same way as DeviceType, with no check against the
          // named members.
          Status = (global::Torritix.TechHub.Datatypes.UsbData.Types.UsbConnectionStatus) input.ReadEnum();
          break;
        }
        case 170: {
          string value = _single_usbSpecVersion_codec.Read(ref input);
          if (usbSpecVersion_ == null || value != "") {
            UsbSpecVersion = value;
          }
          break;
        }
        case 178: {
          string value = _single_deviceVersion_codec.Read(ref input);
          if (deviceVersion_ == null || value != "") {
            DeviceVersion = value;
          }
          break;
        }
        case 184: {
          // Speed uses the same direct cast; a wire value of 0 resets it to Unknown.
          UsbDeviceSpeed = (global::Torritix.TechHub.Datatypes.UsbData.Types.DeviceSpeed) input.ReadEnum();
          break;
        }
        case 194: {
          int? value = _single_uSBMaxBusPowerConsumptionInmA_codec.Read(ref input);
          if (uSBMaxBusPowerConsumptionInmA_ == null || value != 0) {
            USBMaxBusPowerConsumptionInmA = value;
          }
          break;
        }
        case 202: {
          string value = _single_serialNumber_codec.Read(ref input);
          if (serialNumber_ == null || value != "") {
            SerialNumber = value;
          }
          break;
        }
        case 210: {
          string value = _single_infName_codec.Read(ref input);
          if (infName_ == null || value != "") {
            InfName = value;
          }
          break;
        }
        case 218: {
          // Each occurrence of tag 218 appends its entry; entries already in the list are never
          // cleared here.
          hardwareIds_.AddEntriesFrom(ref input, _repeated_hardwareIds_codec);
          break;
        }
        case 226: {
          string value = _single_enumerator_codec.Read(ref input);
          if (enumerator_ == null || value != "") {
            Enumerator = value;
          }
          break;
        }
        case 234: {
          // Capability entries accumulate the same way, across repeated tags and across calls.
          capability_.AddEntriesFrom(ref input, _repeated_capability_codec);
          break;
        }
        case 242: {
          // Each tag 242 entry is parsed as a complete nested UsbData through Parser and appended,
          // so nested ports may themselves contain ports.
          usbPorts_.AddEntriesFrom(ref input, _repeated_usbPorts_codec);
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the UsbData message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static class Types {
    /// <summary>
    /// Zero is Unknown, the default the message never writes. UsbPort (1) and UsbHub (2) are the
    /// values that InternalWriteTo emits under tag 40.
    /// </summary>
    public enum UsbDeviceType {
      /// <summary>
      /// JsonFormatter prints enum values by these attribute names, so UsbDeviceType.Unknown
      /// appears as UsbDeviceTypeUnknown in ToString output.
      /// </summary>
      [pbr::OriginalName("UsbDeviceTypeUnknown")] Unknown = 0,
      [pbr::OriginalName("UsbPort")] UsbPort = 1,
      [pbr::OriginalName("UsbHub")] UsbHub = 2,
    }

    /// <summary>
    /// Values 1 to 9 name connection outcomes. The numbers are the wire format, so renumbering a
    /// member changes how previously stored data decodes.
    /// </summary>
    public enum UsbConnectionStatus {
      [pbr::OriginalName("UsbConnectionStatusUnknown")] Unknown = 0,
      [pbr::OriginalName("NoDeviceConnected")] NoDeviceConnected = 1,
      [pbr::OriginalName("DeviceConnected")] DeviceConnected = 2,
      [pbr::OriginalName("DeviceFailedEnumeration")] DeviceFailedEnumeration = 3,
      [pbr::OriginalName("DeviceGeneralFailure")] DeviceGeneralFailure = 4,
      [pbr::OriginalName("DeviceCausedOvercurrent")] DeviceCausedOvercurrent = 5,
      [pbr::OriginalName("DeviceNotEnoughPower")] DeviceNotEnoughPower = 6,
      [pbr::OriginalName("DeviceNotEnoughBandwidth")] DeviceNotEnoughBandwidth = 7,
      [pbr::OriginalName("DeviceHubNestedTooDeeply")] DeviceHubNestedTooDeeply = 8,
      [pbr::OriginalName("DeviceInLegacyHub")] DeviceInLegacyHub = 9,
    }

    /// <summary>
    /// Speeds run from low (1) to super (4) with Unknown at 0; only the numeric value is
    /// serialized, and the attribute names appear only in JSON.
    /// </summary>
    public enum DeviceSpeed {
      [pbr::OriginalName("DeviceSpeedUnknown")] Unknown = 0,
      [pbr::OriginalName("UsbLowSpeed")] UsbLowSpeed = 1,
      [pbr::OriginalName("UsbFullSpeed")] UsbFullSpeed = 2,
      [pbr::OriginalName("UsbHighSpeed")] UsbHighSpeed = 3,
      [pbr::OriginalName("UsbSuperSpeed")] UsbSuperSpeed = 4,
    }

  }
  #endregion

}
}

#endregion Designer generated code
