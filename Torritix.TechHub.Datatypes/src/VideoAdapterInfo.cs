#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Datatypes {
  /// <summary>
  /// Data record for one graphics adapter, serialized with protobuf. Most scalar fields are
  /// nullable wrappers: null means "not set" and is kept apart from zero, "" or false, so a
  /// reported 0 survives a round trip. Enum fields have no null; their zero value (the Reserved*
  /// member) stands for "not set" and is never written, hashed or merged. Capability is an
  /// append-only list. The class is not synchronized, so concurrent writers need outside locking.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class VideoAdapterInfo : pb::IMessage<VideoAdapterInfo>
      , pb::IBufferMessage, global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata> {
    /// <summary>
    /// One parser is shared by all callers. Each parse builds a fresh instance through the factory,
    /// so parsed records never share state.
    /// </summary>
    private static readonly pb::MessageParser<VideoAdapterInfo> _parser = new pb::MessageParser<VideoAdapterInfo>(() => new VideoAdapterInfo());
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<VideoAdapterInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 ties this class to the first message declared in its .proto file. If messages are
      // reordered there, the reflection class must be regenerated with it, or this returns another
      // type's descriptor.
      get { return global::Torritix.TechHub.Datatypes.VideoAdapterInfoReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Non-generic interface members forward to the static descriptor, so both routes return the
      // same object.
      get { return Descriptor; }
    }

    /// <summary>
    /// Holds fields whose tags this version does not know. They are written back unchanged, so a
    /// newer sender's data survives a pass through this code.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Built once per process and shared by every instance. It is not part of the wire format,
    /// Equals or GetHashCode, so changing it never changes the bytes or the equality of a record.
    /// The one-day span matches the once-a-day periodic collection. The other arguments are passed
    /// exactly as given here.
    /// </summary>
    private static readonly global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new DatatypeId("{b20047c0-42b1-46d5-8d0b-ab3d7badf467}"),
        "VideoAdapterInfo",
        CommonValues.Version1,
        global::Torritix.TechHub.Sdk.Metadata.CommodityType.Graphics,
        "VideoAdapterInfo.proto",
        global::Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        global::Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        global::Torritix.TechHub.Metadata.Volatility.Nonvolatile,
        global::System.TimeSpan.FromDays(1),
        global::System.TimeSpan.FromSeconds(15)) {
      // Set through an object initializer after the constructor runs, so it is not one of the
      // constructor's arguments.
      Description = "Video Adapter"
    };
    /// <summary>
    /// Every instance, including clones and parsed copies, points at the same shared metadata
    /// object; it is never copied per record.
    /// </summary>
    public Metadata.CollectionDatatypeMetadata Metadata {
      get;
    } = _metadata;


    /// <summary>
    /// A new record starts fully unset: every wrapper field is null, every enum is its Reserved
    /// zero, DriverDate is null and Capability is empty.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public VideoAdapterInfo() {
    }

    /// <summary>
    /// Deep copy. Strings and nullable values are immutable, so assigning them is enough. The
    /// mutable parts (DriverDate, Capability, unknown fields) are cloned so that later edits to
    /// either record do not leak into the other.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public VideoAdapterInfo(VideoAdapterInfo other) : this() {
      // Wrapper fields go through their properties. The setters accept null, so an unset source
      // stays unset in the copy.
      AdapterCompatibility = other.AdapterCompatibility;
      AdapterDACType = other.AdapterDACType;
      AdapterRAMInBytes = other.AdapterRAMInBytes;
      // Enum fields copy the backing field directly, including a Reserved zero or a number the
      // enum does not name.
      availability_ = other.availability_;
      Name = other.Name;
      configManagerErrorCode_ = other.configManagerErrorCode_;
      CurrentBitsPerPixel = other.CurrentBitsPerPixel;
      CurrentRefreshRateInHertz = other.CurrentRefreshRateInHertz;
      CurrentHorizontalResolutionInPixels = other.CurrentHorizontalResolutionInPixels;
      CurrentNumberOfColors = other.CurrentNumberOfColors;
      currentScanMode_ = other.currentScanMode_;
      CurrentVerticalResolutionInPixels = other.CurrentVerticalResolutionInPixels;
      Description = other.Description;
      DeviceID = other.DeviceID;
      ditherType_ = other.ditherType_;
      // The timestamp is cloned rather than shared. A null source stays null instead of becoming
      // an empty timestamp.
      driverDate_ = other.driverDate_ != null ? other.driverDate_.Clone() : null;
      DriverVersion = other.DriverVersion;
      InfFilename = other.InfFilename;
      InfSection = other.InfSection;
      InstalledDisplayDrivers = other.InstalledDisplayDrivers;
      MaxRefreshRateInHertz = other.MaxRefreshRateInHertz;
      MinRefreshRateInHertz = other.MinRefreshRateInHertz;
      Monochrome = other.Monochrome;
      DeviceInstanceId = other.DeviceInstanceId;
      Status = other.Status;
      videoArchitecture_ = other.videoArchitecture_;
      videoMemoryType_ = other.videoMemoryType_;
      VideoModeDescription = other.VideoModeDescription;
      VideoProcessor = other.VideoProcessor;
      Location = other.Location;
      Manufacturer = other.Manufacturer;
      DedicatedVideoMemoryInBytes = other.DedicatedVideoMemoryInBytes;
      SharedAdapterMemoryInBytes = other.SharedAdapterMemoryInBytes;
      // The copy gets its own list with the same entries in the same order. Adding to one record's
      // Capability does not change the other's.
      capability_ = other.capability_.Clone();
      // Unknown fields are cloned so both records can be serialized on their own.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Same as the copy constructor: a deep copy that keeps the unset-versus-default distinction on
    /// every field.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public VideoAdapterInfo Clone() {
      return new VideoAdapterInfo(this);
    }

    /// <summary>Field number for the "AdapterCompatibility" field.</summary>
    public const int AdapterCompatibilityFieldNumber = 1;
    /// <summary>
    /// Tag 10 is (1 &lt;&lt; 3) | 2: field 1 as a length-delimited wrapper message. Each wrapper
    /// codec's tag must match its field number this way, and must match the case label in
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_adapterCompatibility_codec = pb::FieldCodec.ForClassWrapper<string>(10);
    private string adapterCompatibility_;
    /// <summary>
    /// Compatibility information for the video adapter.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string AdapterCompatibility {
      get { return adapterCompatibility_; }
      set {
        adapterCompatibility_ = value;
      }
    }

    /// <summary>Field number for the "AdapterDACType" field.</summary>
    public const int AdapterDACTypeFieldNumber = 2;
    private static readonly pb::FieldCodec<string> _single_adapterDACType_codec = pb::FieldCodec.ForClassWrapper<string>(18);
    private string adapterDACType_;
    /// <summary>
    /// Type of RAMDAC used in the video adapter.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string AdapterDACType {
      get { return adapterDACType_; }
      set {
        adapterDACType_ = value;
      }
    }

    /// <summary>Field number for the "AdapterRAMInBytes" field.</summary>
    public const int AdapterRAMInBytesFieldNumber = 3;
    /// <summary>
    /// Tag 26 is (3 &lt;&lt; 3) | 2. The uint is carried inside a wrapper message, so null (absent)
    /// and 0 (reported as zero) are different values on the wire and after parsing.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_adapterRAMInBytes_codec = pb::FieldCodec.ForStructWrapper<uint>(26);
    private uint? adapterRAMInBytes_;
    /// <summary>
    /// Amount of adapter RAM in bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? AdapterRAMInBytes {
      get { return adapterRAMInBytes_; }
      set {
        adapterRAMInBytes_ = value;
      }
    }

    /// <summary>Field number for the "Availability" field.</summary>
    public const int AvailabilityFieldNumber = 4;
    /// <summary>
    /// Tag 32 is (4 &lt;&lt; 3) | 0, a plain varint. The default ReservedAvailableStatus (0) means
    /// "not set", so a record can never send an explicit 0 for this field.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoAvailability availability_ = global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoAvailability.ReservedAvailableStatus;
    /// <summary>
    /// Availability of the video adapter device.
    /// 1 - Other
    /// 2 - Unknown
    /// 3 - Running/Full Power
    /// 4 - Warning
    /// 5 - In Test
    /// 6 - Not Applicable
    /// 7 - Power Off
    /// 8 - Off-Line
    /// 9 - Off-Duty
    /// 10 - Degraded
    /// 11 - Not Installed
    /// 12 - Install Error
    /// 13 - Power Save - Unknown
    /// 14 - Power Save - Low Power Mode
    /// 15 - Power Save - Standby
    /// 16 - Power Cycle
    /// 17 - Power Save - Warning
    /// 18 - Paused
    /// 19 - Not Ready
    /// 20 - Not Configured
    /// 21 - Quiesced
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoAvailability Availability {
      get { return availability_; }
      set {
        availability_ = value;
      }
    }

    /// <summary>Field number for the "Name" field.</summary>
    public const int NameFieldNumber = 5;
    private static readonly pb::FieldCodec<string> _single_name_codec = pb::FieldCodec.ForClassWrapper<string>(42);
    private string name_;
    /// <summary>
    /// Name of the video adapter.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name {
      get { return name_; }
      set {
        name_ = value;
      }
    }

    /// <summary>Field number for the "ConfigManagerErrorCode" field.</summary>
    public const int ConfigManagerErrorCodeFieldNumber = 6;
    /// <summary>
    /// This field follows the enum below, not the numbered list. Value 0 is ReservedErrorCode and
    /// is treated as unset. A device reported as working is ThisDeviceIsWorkingProperly = 32, and
    /// UnknownErrorCode is 33.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoConfigManagerErrorCode configManagerErrorCode_ = global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoConfigManagerErrorCode.ReservedErrorCode;
    /// <summary>
    /// 0 - The device is working properly.
    /// 1 - The device is not configured correctly.
    /// 2 - Windows cannot load the driver for this device.
    /// 3 - The driver for this device might be corrupted, or the system may be running low on memory or other resources.
    /// 4 - The device is not working properly. One of its drivers or the registry might be corrupted.
    /// 5 - The driver for the device requires a resource that Windows cannot manage.
    /// 6 - The boot configuration for the device conflicts with other devices.
    /// 7 - Cannot filter.
    /// 8 - The driver loader for the device is missing.
    /// 9 - The device is not working properly because the controlling firmware is reporting the resources for the device incorrectly.
    /// 10 - The device cannot start. (Enter Device Manager and view the resources for this device.)
    /// 11 - The device failed. (Enter Device Manager and view the resources for this device.)
    /// 12 - The device cannot find enough free resources that it can use.
    /// 13 - Windows cannot verify the device's resources.
    /// 14 - This device cannot work properly until you restart your computer.
    /// 15 - The device is not working properly because there is probably a re-enumeration problem.
    /// 16 - Windows cannot identify all the resources this device uses.
    /// 17 - This device is asking for an unknown resource type.
    /// 18 - Reinstall the drivers for this device.
    /// 19 - Failure using the VXD loader.
    /// 20 - Your registry might be corrupted.
    /// 21 - System failure: Try changing the driver for this device. If that does not work, see your hardware documentation. (Windows is removing this device.)
    /// 22 - This device is disabled.
    /// 23 - System failure: Try changing the driver for this device. If that doesn't work, see your hardware documentation.
    /// 24 - This device is not present, is not working properly, or does not have all its drivers installed.
    /// 25 - Windows is still setting up this device.
    /// 26 - Windows is still setting up this device.
    /// 27 - This device does not have valid log configuration.
    /// 28 - The drivers for this device are not installed.
    /// 29 - This device is disabled because the firmware of the device did not give it the required resources.
    /// 30 - This device is using an Interrupt Request (IRQ) resource that another device is using.
    /// 31 - This device is not working properly because Windows cannot load the drivers required for this device.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoConfigManagerErrorCode ConfigManagerErrorCode {
      get { return configManagerErrorCode_; }
      set {
        configManagerErrorCode_ = value;
      }
    }

    /// <summary>Field number for the "CurrentBitsPerPixel" field.</summary>
    public const int CurrentBitsPerPixelFieldNumber = 7;
    private static readonly pb::FieldCodec<uint?> _single_currentBitsPerPixel_codec = pb::FieldCodec.ForStructWrapper<uint>(58);
    private uint? currentBitsPerPixel_;
    /// <summary>
    /// Current number of bits used to display each pixel.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? CurrentBitsPerPixel {
      get { return currentBitsPerPixel_; }
      set {
        currentBitsPerPixel_ = value;
      }
    }

    /// <summary>Field number for the "CurrentRefreshRateInHertz" field.</summary>
    public const int CurrentRefreshRateInHertzFieldNumber = 8;
    private static readonly pb::FieldCodec<uint?> _single_currentRefreshRateInHertz_codec = pb::FieldCodec.ForStructWrapper<uint>(66);
    private uint? currentRefreshRateInHertz_;
    /// <summary>
    /// Current refresh rate in hertz of the video adapter.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? CurrentRefreshRateInHertz {
      get { return currentRefreshRateInHertz_; }
      set {
        currentRefreshRateInHertz_ = value;
      }
    }

    /// <summary>Field number for the "CurrentHorizontalResolutionInPixels" field.</summary>
    public const int CurrentHorizontalResolutionInPixelsFieldNumber = 9;
    private static readonly pb::FieldCodec<uint?> _single_currentHorizontalResolutionInPixels_codec = pb::FieldCodec.ForStructWrapper<uint>(74);
    private uint? currentHorizontalResolutionInPixels_;
    /// <summary>
    /// Current horizontal resolution in pixels.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? CurrentHorizontalResolutionInPixels {
      get { return currentHorizontalResolutionInPixels_; }
      set {
        currentHorizontalResolutionInPixels_ = value;
      }
    }

    /// <summary>Field number for the "CurrentNumberOfColors" field.</summary>
    public const int CurrentNumberOfColorsFieldNumber = 10;
    /// <summary>
    /// A ulong, unlike the uint fields, because the count can pass uint.MaxValue. For example,
    /// 4,294,967,296 is one more than 4,294,967,295.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_currentNumberOfColors_codec = pb::FieldCodec.ForStructWrapper<ulong>(82);
    private ulong? currentNumberOfColors_;
    /// <summary>
    /// Current number of colors the video adapter is displaying.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? CurrentNumberOfColors {
      get { return currentNumberOfColors_; }
      set {
        currentNumberOfColors_ = value;
      }
    }

    /// <summary>Field number for the "CurrentScanMode" field.</summary>
    public const int CurrentScanModeFieldNumber = 11;
    /// <summary>
    /// Tag 88 is (11 &lt;&lt; 3) | 0. ReservedScanMode (0) means "not set" and is never written.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoScanMode currentScanMode_ = global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoScanMode.ReservedScanMode;
    /// <summary>
    /// Current scanning mode of the video adapter.
    /// 1 - Other
    /// 2 - Unknown
    /// 3 - InterlacedMode
    /// 4 - Non-InterlacedMode
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoScanMode CurrentScanMode {
      get { return currentScanMode_; }
      set {
        currentScanMode_ = value;
      }
    }

    /// <summary>Field number for the "CurrentVerticalResolutionInPixels" field.</summary>
    public const int CurrentVerticalResolutionInPixelsFieldNumber = 12;
    private static readonly pb::FieldCodec<uint?> _single_currentVerticalResolutionInPixels_codec = pb::FieldCodec.ForStructWrapper<uint>(98);
    private uint? currentVerticalResolutionInPixels_;
    /// <summary>
    /// Current vertical resolution in pixels.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? CurrentVerticalResolutionInPixels {
      get { return currentVerticalResolutionInPixels_; }
      set {
        currentVerticalResolutionInPixels_ = value;
      }
    }

    /// <summary>Field number for the "Description" field.</summary>
    public const int DescriptionFieldNumber = 13;
    private static readonly pb::FieldCodec<string> _single_description_codec = pb::FieldCodec.ForClassWrapper<string>(106);
    private string description_;
    /// <summary>
    /// Human readable description of the video adapter.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Description {
      get { return description_; }
      set {
        description_ = value;
      }
    }

    /// <summary>Field number for the "DeviceID" field.</summary>
    public const int DeviceIDFieldNumber = 14;
    private static readonly pb::FieldCodec<string> _single_deviceID_codec = pb::FieldCodec.ForClassWrapper<string>(114);
    private string deviceID_;
    /// <summary>
    /// Device ID of the adapter (for example, PCI\VEN_1002&abc456).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DeviceID {
      get { return deviceID_; }
      set {
        deviceID_ = value;
      }
    }

    /// <summary>Field number for the "DitherType" field.</summary>
    public const int DitherTypeFieldNumber = 15;
    /// <summary>
    /// Tag 120 is (15 &lt;&lt; 3) | 0, the last enum tag here that fits in one byte.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoDitherType ditherType_ = global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoDitherType.ReservedDitherTypes;
    /// <summary>
    /// Dithering information for the video adapter.
    /// 1 - No dithering
    /// 2 - Coarse brush
    /// 3 - Fine brush
    /// 4 - Line art
    /// 5 - Grayscaling
    /// 6 - Unknown
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoDitherType DitherType {
      get { return ditherType_; }
      set {
        ditherType_ = value;
      }
    }

    /// <summary>Field number for the "DriverDate" field.</summary>
    public const int DriverDateFieldNumber = 16;
    /// <summary>
    /// A nested message, not a wrapper. Null means "not set". The setter stores the given instance
    /// without copying, so a caller that keeps a reference can still change this record's date.
    /// </summary>
    private global::Google.Protobuf.WellKnownTypes.Timestamp driverDate_;
    /// <summary>
    /// Release date for the video driver.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Timestamp DriverDate {
      get { return driverDate_; }
      set {
        driverDate_ = value;
      }
    }

    /// <summary>Field number for the "DriverVersion" field.</summary>
    public const int DriverVersionFieldNumber = 17;
    /// <summary>
    /// Tag 138 is (17 &lt;&lt; 3) | 2. From field 16 on, tags need two varint bytes. The codec
    /// writes and sizes that itself, but hand-written tags below must account for it.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_driverVersion_codec = pb::FieldCodec.ForClassWrapper<string>(138);
    private string driverVersion_;
    /// <summary>
    /// Version of the video adapter driver.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DriverVersion {
      get { return driverVersion_; }
      set {
        driverVersion_ = value;
      }
    }

    /// <summary>Field number for the "InfFilename" field.</summary>
    public const int InfFilenameFieldNumber = 18;
    private static readonly pb::FieldCodec<string> _single_infFilename_codec = pb::FieldCodec.ForClassWrapper<string>(146);
    private string infFilename_;
    /// <summary>
    /// Filename of the video adapter driver INF file.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string InfFilename {
      get { return infFilename_; }
      set {
        infFilename_ = value;
      }
    }

    /// <summary>Field number for the "InfSection" field.</summary>
    public const int InfSectionFieldNumber = 19;
    private static readonly pb::FieldCodec<string> _single_infSection_codec = pb::FieldCodec.ForClassWrapper<string>(154);
    private string infSection_;
    /// <summary>
    /// INF file section to use for installing video drivers.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string InfSection {
      get { return infSection_; }
      set {
        infSection_ = value;
      }
    }

    /// <summary>Field number for the "InstalledDisplayDrivers" field.</summary>
    public const int InstalledDisplayDriversFieldNumber = 20;
    private static readonly pb::FieldCodec<string> _single_installedDisplayDrivers_codec = pb::FieldCodec.ForClassWrapper<string>(162);
    private string installedDisplayDrivers_;
    /// <summary>
    /// Names of the installed display drivers for the video adapter.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string InstalledDisplayDrivers {
      get { return installedDisplayDrivers_; }
      set {
        installedDisplayDrivers_ = value;
      }
    }

    /// <summary>Field number for the "MaxRefreshRateInHertz" field.</summary>
    public const int MaxRefreshRateInHertzFieldNumber = 21;
    private static readonly pb::FieldCodec<uint?> _single_maxRefreshRateInHertz_codec = pb::FieldCodec.ForStructWrapper<uint>(170);
    private uint? maxRefreshRateInHertz_;
    /// <summary>
    /// Maximum refresh rate of the video adapter in hertz.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? MaxRefreshRateInHertz {
      get { return maxRefreshRateInHertz_; }
      set {
        maxRefreshRateInHertz_ = value;
      }
    }

    /// <summary>Field number for the "MinRefreshRateInHertz" field.</summary>
    public const int MinRefreshRateInHertzFieldNumber = 22;
    private static readonly pb::FieldCodec<uint?> _single_minRefreshRateInHertz_codec = pb::FieldCodec.ForStructWrapper<uint>(178);
    private uint? minRefreshRateInHertz_;
    /// <summary>
    /// Minimum refresh rate of the video adapter in hertz.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? MinRefreshRateInHertz {
      get { return minRefreshRateInHertz_; }
      set {
        minRefreshRateInHertz_ = value;
      }
    }

    /// <summary>Field number for the "Monochrome" field.</summary>
    public const int MonochromeFieldNumber = 23;
    /// <summary>
    /// bool? keeps three states: null (not reported), false and true. Merging treats false as a
    /// default value; see MergeFrom.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_monochrome_codec = pb::FieldCodec.ForStructWrapper<bool>(186);
    private bool? monochrome_;
    /// <summary>
    /// Monochrome information for the video adapter.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? Monochrome {
      get { return monochrome_; }
      set {
        monochrome_ = value;
      }
    }

    /// <summary>Field number for the "DeviceInstanceId" field.</summary>
    public const int DeviceInstanceIdFieldNumber = 24;
    private static readonly pb::FieldCodec<string> _single_deviceInstanceId_codec = pb::FieldCodec.ForClassWrapper<string>(194);
    private string deviceInstanceId_;
    /// <summary>
    /// Unique identifier of this object instance which can be used to infer the data's origin, context, CommandOptions, and other attributes.
    /// Examples: Device ID, serial number, property ID, service tag, pass key, driver signing key, NIC ID, PCI Express ID, Central User Handle,
    /// Hardware ID, UWP Container ID, Windows' Device ID, WMI Device ID, Resource Allocation ID, GUID Device ID, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DeviceInstanceId {
      get { return deviceInstanceId_; }
      set {
        deviceInstanceId_ = value;
      }
    }

    /// <summary>Field number for the "Status" field.</summary>
    public const int StatusFieldNumber = 25;
    private static readonly pb::FieldCodec<string> _single_status_codec = pb::FieldCodec.ForClassWrapper<string>(202);
    private string status_;
    /// <summary>
    /// State of the logical device.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Status {
      get { return status_; }
      set {
        status_ = value;
      }
    }

    /// <summary>Field number for the "VideoArchitecture" field.</summary>
    public const int VideoArchitectureFieldNumber = 26;
    /// <summary>
    /// Tag 208 is (26 &lt;&lt; 3) | 0. ReservedArch (0) means "not set". Pc98 = 160 is the only
    /// defined value above 12.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoArchitectureType videoArchitecture_ = global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoArchitectureType.ReservedArch;
    /// <summary>
    /// Architecture of the video adapter.
    /// 0-159: Reserved - 160: PC-98 - 161-65535: Reserved
    /// 1 - Other
    /// 2 - Unknown
    /// 3 - CGA
    /// 4 - EGA
    /// 5 - VGA
    /// 6 - SVGA
    /// 7 - MDA
    /// 8 - HGC
    /// 9 - MCGA
    /// 10 - 8514A
    /// 11 - XGA
    /// 12 - Linear Frame Buffer
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoArchitectureType VideoArchitecture {
      get { return videoArchitecture_; }
      set {
        videoArchitecture_ = value;
      }
    }

    /// <summary>Field number for the "VideoMemoryType" field.</summary>
    public const int VideoMemoryTypeFieldNumber = 27;
    /// <summary>
    /// Tag 216 is (27 &lt;&lt; 3) | 0. ReservedMemoryType (0) means "not set".
    /// </summary>
    private global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoMemoryModuleType videoMemoryType_ = global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoMemoryModuleType.ReservedMemoryType;
    /// <summary>
    /// Type of memory used by the video adapter.
    /// 1 - Other
    /// 2 - Unknown
    /// 3 - VRAM
    /// 4 - DRAM
    /// 5 - SRAM
    /// 6 - WRAM
    /// 7 - EDO RAM
    /// 8 - Burst Synchronous DRAM
    /// 9 - Pipelined Burst SRAM
    /// 10 - CDRAM
    /// 11 - 3DRAM
    /// 12 - SDRAM
    /// 13 - SGRAM
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoMemoryModuleType VideoMemoryType {
      get { return videoMemoryType_; }
      set {
        videoMemoryType_ = value;
      }
    }

    /// <summary>Field number for the "VideoModeDescription" field.</summary>
    public const int VideoModeDescriptionFieldNumber = 28;
    private static readonly pb::FieldCodec<string> _single_videoModeDescription_codec = pb::FieldCodec.ForClassWrapper<string>(226);
    private string videoModeDescription_;
    /// <summary>
    /// Human readable description of the current video adapter mode.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string VideoModeDescription {
      get { return videoModeDescription_; }
      set {
        videoModeDescription_ = value;
      }
    }

    /// <summary>Field number for the "VideoProcessor" field.</summary>
    public const int VideoProcessorFieldNumber = 29;
    private static readonly pb::FieldCodec<string> _single_videoProcessor_codec = pb::FieldCodec.ForClassWrapper<string>(234);
    private string videoProcessor_;
    /// <summary>
    /// Human readable description of the video adapter.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string VideoProcessor {
      get { return videoProcessor_; }
      set {
        videoProcessor_ = value;
      }
    }

    /// <summary>Field number for the "Location" field.</summary>
    public const int LocationFieldNumber = 30;
    private static readonly pb::FieldCodec<string> _single_location_codec = pb::FieldCodec.ForClassWrapper<string>(242);
    private string location_;
    /// <summary>
    /// Location in the system where the video device physically resides. Examples: PCI 08:00.0 / Bus Number 8, Device Number 192, Function Number 0
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Location {
      get { return location_; }
      set {
        location_ = value;
      }
    }

    /// <summary>Field number for the "Manufacturer" field.</summary>
    public const int ManufacturerFieldNumber = 31;
    private static readonly pb::FieldCodec<string> _single_manufacturer_codec = pb::FieldCodec.ForClassWrapper<string>(250);
    private string manufacturer_;
    /// <summary>
    /// Name of the video card or device manufacturer.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Manufacturer {
      get { return manufacturer_; }
      set {
        manufacturer_ = value;
      }
    }

    /// <summary>Field number for the "DedicatedVideoMemoryInBytes" field.</summary>
    public const int DedicatedVideoMemoryInBytesFieldNumber = 32;
    /// <summary>
    /// Null means the value was not reported, and 0 means it was reported as undeterminable. Both
    /// survive serialization as distinct values.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_dedicatedVideoMemoryInBytes_codec = pb::FieldCodec.ForStructWrapper<ulong>(258);
    private ulong? dedicatedVideoMemoryInBytes_;
    /// <summary>
    /// Video memory in bytes dedicated for this adapter provided at initialization. This value is zero if it cannot be determined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? DedicatedVideoMemoryInBytes {
      get { return dedicatedVideoMemoryInBytes_; }
      set {
        dedicatedVideoMemoryInBytes_ = value;
      }
    }

    /// <summary>Field number for the "SharedAdapterMemoryInBytes" field.</summary>
    public const int SharedAdapterMemoryInBytesFieldNumber = 33;
    private static readonly pb::FieldCodec<ulong?> _single_sharedAdapterMemoryInBytes_codec = pb::FieldCodec.ForStructWrapper<ulong>(266);
    /// <summary>
    /// Same rule as DedicatedVideoMemoryInBytes: null is absent, and 0 is a reported "cannot be
    /// determined".
    /// </summary>
    private ulong? sharedAdapterMemoryInBytes_;
    /// <summary>
    /// Total amount of dynamic system memory in bytes that the video adapter can use in addition to any dedicated video memory. This is based on different amounts of system memory that are available to different personal computer sets. The value is zero if it cannot be determined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? SharedAdapterMemoryInBytes {
      get { return sharedAdapterMemoryInBytes_; }
      set {
        sharedAdapterMemoryInBytes_ = value;
      }
    }

    /// <summary>Field number for the "Capability" field.</summary>
    public const int CapabilityFieldNumber = 34;
    /// <summary>
    /// Tag 274 is (34 &lt;&lt; 3) | 2. Each entry is written as its own string wrapper under this
    /// tag.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_capability_codec
        = pb::FieldCodec.ForClassWrapper<string>(274);
    /// <summary>
    /// Readonly with a getter only. Callers change the contents in place, and the list itself can
    /// never be null.
    /// </summary>
    private readonly pbc::RepeatedField<string> capability_ = new pbc::RepeatedField<string>();
    /// <summary>
    /// The properties for accessing video device such as Device Ownership
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Capability {
      get { return capability_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A non-VideoAdapterInfo argument, or null, becomes null through "as" and compares unequal.
      return Equals(other as VideoAdapterInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(VideoAdapterInfo other) {
      // A record is never equal to null.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same reference: skips the field-by-field comparison.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String comparison is ordinal. Null and "" are unequal, so an unset field never equals one
      // set to empty.
      if (AdapterCompatibility != other.AdapterCompatibility) return false;
      if (AdapterDACType != other.AdapterDACType) return false;
      // Lifted nullable comparison: null equals only null, so an unset value differs from a
      // reported 0.
      if (AdapterRAMInBytes != other.AdapterRAMInBytes) return false;
      if (Availability != other.Availability) return false;
      if (Name != other.Name) return false;
      if (ConfigManagerErrorCode != other.ConfigManagerErrorCode) return false;
      if (CurrentBitsPerPixel != other.CurrentBitsPerPixel) return false;
      if (CurrentRefreshRateInHertz != other.CurrentRefreshRateInHertz) return false;
      if (CurrentHorizontalResolutionInPixels != other.CurrentHorizontalResolutionInPixels) return false;
      if (CurrentNumberOfColors != other.CurrentNumberOfColors) return false;
      if (CurrentScanMode != other.CurrentScanMode) return false;
      if (CurrentVerticalResolutionInPixels != other.CurrentVerticalResolutionInPixels) return false;
      if (Description != other.Description) return false;
      if (DeviceID != other.DeviceID) return false;
      if (DitherType != other.DitherType) return false;
      // object.Equals tolerates nulls on either side and then uses the timestamp's own value
      // equality.
      if (!object.Equals(DriverDate, other.DriverDate)) return false;
      if (DriverVersion != other.DriverVersion) return false;
      if (InfFilename != other.InfFilename) return false;
      if (InfSection != other.InfSection) return false;
      if (InstalledDisplayDrivers != other.InstalledDisplayDrivers) return false;
      if (MaxRefreshRateInHertz != other.MaxRefreshRateInHertz) return false;
      if (MinRefreshRateInHertz != other.MinRefreshRateInHertz) return false;
      if (Monochrome != other.Monochrome) return false;
      if (DeviceInstanceId != other.DeviceInstanceId) return false;
      if (Status != other.Status) return false;
      if (VideoArchitecture != other.VideoArchitecture) return false;
      if (VideoMemoryType != other.VideoMemoryType) return false;
      if (VideoModeDescription != other.VideoModeDescription) return false;
      if (VideoProcessor != other.VideoProcessor) return false;
      if (Location != other.Location) return false;
      if (Manufacturer != other.Manufacturer) return false;
      if (DedicatedVideoMemoryInBytes != other.DedicatedVideoMemoryInBytes) return false;
      if (SharedAdapterMemoryInBytes != other.SharedAdapterMemoryInBytes) return false;
      // Element-wise and order-sensitive. ["a","b"] differs from ["b","a"], and duplicates count.
      if(!capability_.Equals(other.capability_)) return false;
      // Unknown fields take part, so two records that differ only in fields this version cannot
      // read are still unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Combines field hashes with XOR. Each guard skips exactly the unset state that Equals treats
    /// as distinct, so equal records always hash alike.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Guards on the backing field, so null adds nothing while "" still adds the empty string's
      // hash. This matches Equals, which keeps them apart.
      if (adapterCompatibility_ != null) hash ^= AdapterCompatibility.GetHashCode();
      if (adapterDACType_ != null) hash ^= AdapterDACType.GetHashCode();
      if (adapterRAMInBytes_ != null) hash ^= AdapterRAMInBytes.GetHashCode();
      // An enum at its Reserved zero adds nothing, the same as an unset wrapper.
      if (Availability != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoAvailability.ReservedAvailableStatus) hash ^= Availability.GetHashCode();
      if (name_ != null) hash ^= Name.GetHashCode();
      if (ConfigManagerErrorCode != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoConfigManagerErrorCode.ReservedErrorCode) hash ^= ConfigManagerErrorCode.GetHashCode();
      if (currentBitsPerPixel_ != null) hash ^= CurrentBitsPerPixel.GetHashCode();
      if (currentRefreshRateInHertz_ != null) hash ^= CurrentRefreshRateInHertz.GetHashCode();
      if (currentHorizontalResolutionInPixels_ != null) hash ^= CurrentHorizontalResolutionInPixels.GetHashCode();
      if (currentNumberOfColors_ != null) hash ^= CurrentNumberOfColors.GetHashCode();
      if (CurrentScanMode != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoScanMode.ReservedScanMode) hash ^= CurrentScanMode.GetHashCode();
      if (currentVerticalResolutionInPixels_ != null) hash ^= CurrentVerticalResolutionInPixels.GetHashCode();
      if (description_ != null) hash ^= Description.GetHashCode();
      if (deviceID_ != null) hash ^= DeviceID.GetHashCode();
      if (DitherType != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoDitherType.ReservedDitherTypes) hash ^= DitherType.GetHashCode();
      if (driverDate_ != null) hash ^= DriverDate.GetHashCode();
      if (driverVersion_ != null) hash ^= DriverVersion.GetHashCode();
      if (infFilename_ != null) hash ^= InfFilename.GetHashCode();
      if (infSection_ != null) hash ^= InfSection.GetHashCode();
      if (installedDisplayDrivers_ != null) hash ^= InstalledDisplayDrivers.GetHashCode();
      if (maxRefreshRateInHertz_ != null) hash ^= MaxRefreshRateInHertz.GetHashCode();
      if (minRefreshRateInHertz_ != null) hash ^= MinRefreshRateInHertz.GetHashCode();
      if (monochrome_ != null) hash ^= Monochrome.GetHashCode();
      if (deviceInstanceId_ != null) hash ^= DeviceInstanceId.GetHashCode();
      if (status_ != null) hash ^= Status.GetHashCode();
      if (VideoArchitecture != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoArchitectureType.ReservedArch) hash ^= VideoArchitecture.GetHashCode();
      if (VideoMemoryType != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoMemoryModuleType.ReservedMemoryType) hash ^= VideoMemoryType.GetHashCode();
      if (videoModeDescription_ != null) hash ^= VideoModeDescription.GetHashCode();
      if (videoProcessor_ != null) hash ^= VideoProcessor.GetHashCode();
      if (location_ != null) hash ^= Location.GetHashCode();
      if (manufacturer_ != null) hash ^= Manufacturer.GetHashCode();
      if (dedicatedVideoMemoryInBytes_ != null) hash ^= DedicatedVideoMemoryInBytes.GetHashCode();
      if (sharedAdapterMemoryInBytes_ != null) hash ^= SharedAdapterMemoryInBytes.GetHashCode();
      // Always mixed in, even when empty. The list's hash depends on its order, like its Equals.
      hash ^= capability_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Diagnostic JSON, also used by the DebuggerDisplay attribute. Not meant for parsing back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Goes through the buffer-based writer below, so both write paths share one encoding.
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes fields in ascending field-number order, then Capability, then unknown fields. Each
    /// condition must match the one in CalculateSize, or a length prefix computed from that size
    /// disagrees with the bytes written here.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Only null is skipped. A set "" or 0 is still written, which is how presence survives the
      // round trip.
      if (adapterCompatibility_ != null) {
        _single_adapterCompatibility_codec.WriteTagAndValue(ref output, AdapterCompatibility);
      }
      if (adapterDACType_ != null) {
        _single_adapterDACType_codec.WriteTagAndValue(ref output, AdapterDACType);
      }
      if (adapterRAMInBytes_ != null) {
        _single_adapterRAMInBytes_codec.WriteTagAndValue(ref output, AdapterRAMInBytes);
      }
      // Enums with their Reserved zero are left out entirely. A reader then sees the default,
      // which is the same "unset" state.
      if (Availability != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoAvailability.ReservedAvailableStatus) {
        // Raw one-byte tag for field 4. It must change if the field number changes.
        output.WriteRawTag(32);
        output.WriteEnum((int) Availability);
      }
      if (name_ != null) {
        _single_name_codec.WriteTagAndValue(ref output, Name);
      }
      if (ConfigManagerErrorCode != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoConfigManagerErrorCode.ReservedErrorCode) {
        output.WriteRawTag(48);
        output.WriteEnum((int) ConfigManagerErrorCode);
      }
      if (currentBitsPerPixel_ != null) {
        _single_currentBitsPerPixel_codec.WriteTagAndValue(ref output, CurrentBitsPerPixel);
      }
      if (currentRefreshRateInHertz_ != null) {
        _single_currentRefreshRateInHertz_codec.WriteTagAndValue(ref output, CurrentRefreshRateInHertz);
      }
      if (currentHorizontalResolutionInPixels_ != null) {
        _single_currentHorizontalResolutionInPixels_codec.WriteTagAndValue(ref output, CurrentHorizontalResolutionInPixels);
      }
      if (currentNumberOfColors_ != null) {
        _single_currentNumberOfColors_codec.WriteTagAndValue(ref output, CurrentNumberOfColors);
      }
      if (CurrentScanMode != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoScanMode.ReservedScanMode) {
        output.WriteRawTag(88);
        output.WriteEnum((int) CurrentScanMode);
      }
      if (currentVerticalResolutionInPixels_ != null) {
        _single_currentVerticalResolutionInPixels_codec.WriteTagAndValue(ref output, CurrentVerticalResolutionInPixels);
      }
      if (description_ != null) {
        _single_description_codec.WriteTagAndValue(ref output, Description);
      }
      if (deviceID_ != null) {
        _single_deviceID_codec.WriteTagAndValue(ref output, DeviceID);
      }
      if (DitherType != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoDitherType.ReservedDitherTypes) {
        output.WriteRawTag(120);
        output.WriteEnum((int) DitherType);
      }
      if (driverDate_ != null) {
        // Encoded bytes of tag 130, (16 << 3) | 2, as a two-byte varint: (130 & 0x7F) | 0x80 =
        // 130, then 130 >> 7 = 1.
        output.WriteRawTag(130, 1);
        output.WriteMessage(DriverDate);
      }
      if (driverVersion_ != null) {
        _single_driverVersion_codec.WriteTagAndValue(ref output, DriverVersion);
      }
      if (infFilename_ != null) {
        _single_infFilename_codec.WriteTagAndValue(ref output, InfFilename);
      }
      if (infSection_ != null) {
        _single_infSection_codec.WriteTagAndValue(ref output, InfSection);
      }
      if (installedDisplayDrivers_ != null) {
        _single_installedDisplayDrivers_codec.WriteTagAndValue(ref output, InstalledDisplayDrivers);
      }
      if (maxRefreshRateInHertz_ != null) {
        _single_maxRefreshRateInHertz_codec.WriteTagAndValue(ref output, MaxRefreshRateInHertz);
      }
      if (minRefreshRateInHertz_ != null) {
        _single_minRefreshRateInHertz_codec.WriteTagAndValue(ref output, MinRefreshRateInHertz);
      }
      if (monochrome_ != null) {
        _single_monochrome_codec.WriteTagAndValue(ref output, Monochrome);
      }
      if (deviceInstanceId_ != null) {
        _single_deviceInstanceId_codec.WriteTagAndValue(ref output, DeviceInstanceId);
      }
      if (status_ != null) {
        _single_status_codec.WriteTagAndValue(ref output, Status);
      }
      if (VideoArchitecture != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoArchitectureType.ReservedArch) {
        // Encoded bytes of tag 208, (26 << 3) | 0: (208 & 0x7F) | 0x80 = 208, then 208 >> 7 = 1.
        output.WriteRawTag(208, 1);
        output.WriteEnum((int) VideoArchitecture);
      }
      if (VideoMemoryType != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoMemoryModuleType.ReservedMemoryType) {
        // Encoded bytes of tag 216, (27 << 3) | 0: (216 & 0x7F) | 0x80 = 216, then 216 >> 7 = 1.
        output.WriteRawTag(216, 1);
        output.WriteEnum((int) VideoMemoryType);
      }
      if (videoModeDescription_ != null) {
        _single_videoModeDescription_codec.WriteTagAndValue(ref output, VideoModeDescription);
      }
      if (videoProcessor_ != null) {
        _single_videoProcessor_codec.WriteTagAndValue(ref output, VideoProcessor);
      }
      if (location_ != null) {
        _single_location_codec.WriteTagAndValue(ref output, Location);
      }
      if (manufacturer_ != null) {
        _single_manufacturer_codec.WriteTagAndValue(ref output, Manufacturer);
      }
      if (dedicatedVideoMemoryInBytes_ != null) {
        _single_dedicatedVideoMemoryInBytes_codec.WriteTagAndValue(ref output, DedicatedVideoMemoryInBytes);
      }
      if (sharedAdapterMemoryInBytes_ != null) {
        _single_sharedAdapterMemoryInBytes_codec.WriteTagAndValue(ref output, SharedAdapterMemoryInBytes);
      }
      // Writes one tagged entry per element, in list order. An empty list writes nothing.
      capability_.WriteTo(ref output, _repeated_capability_codec);
      // Unknown fields go last, after every known field.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Byte count that InternalWriteTo will produce. Each branch mirrors a branch there with the
    /// same condition and the same tag width.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (adapterCompatibility_ != null) {
        size += _single_adapterCompatibility_codec.CalculateSizeWithTag(AdapterCompatibility);
      }
      if (adapterDACType_ != null) {
        size += _single_adapterDACType_codec.CalculateSizeWithTag(AdapterDACType);
      }
      if (adapterRAMInBytes_ != null) {
        size += _single_adapterRAMInBytes_codec.CalculateSizeWithTag(AdapterRAMInBytes);
      }
      if (Availability != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoAvailability.ReservedAvailableStatus) {
        // 1 is the one-byte tag for field 4, plus the varint length of the enum value. Values 0 to
        // 127 take one byte, so e.g. Availability = 3 costs 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Availability);
      }
      if (name_ != null) {
        size += _single_name_codec.CalculateSizeWithTag(Name);
      }
      if (ConfigManagerErrorCode != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoConfigManagerErrorCode.ReservedErrorCode) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ConfigManagerErrorCode);
      }
      if (currentBitsPerPixel_ != null) {
        size += _single_currentBitsPerPixel_codec.CalculateSizeWithTag(CurrentBitsPerPixel);
      }
      if (currentRefreshRateInHertz_ != null) {
        size += _single_currentRefreshRateInHertz_codec.CalculateSizeWithTag(CurrentRefreshRateInHertz);
      }
      if (currentHorizontalResolutionInPixels_ != null) {
        size += _single_currentHorizontalResolutionInPixels_codec.CalculateSizeWithTag(CurrentHorizontalResolutionInPixels);
      }
      if (currentNumberOfColors_ != null) {
        size += _single_currentNumberOfColors_codec.CalculateSizeWithTag(CurrentNumberOfColors);
      }
      if (CurrentScanMode != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoScanMode.ReservedScanMode) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) CurrentScanMode);
      }
      if (currentVerticalResolutionInPixels_ != null) {
        size += _single_currentVerticalResolutionInPixels_codec.CalculateSizeWithTag(CurrentVerticalResolutionInPixels);
      }
      if (description_ != null) {
        size += _single_description_codec.CalculateSizeWithTag(Description);
      }
      if (deviceID_ != null) {
        size += _single_deviceID_codec.CalculateSizeWithTag(DeviceID);
      }
      if (DitherType != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoDitherType.ReservedDitherTypes) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) DitherType);
      }
      if (driverDate_ != null) {
        // 2 is the two-byte tag for field 16, plus the nested message with its length prefix.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(DriverDate);
      }
      if (driverVersion_ != null) {
        size += _single_driverVersion_codec.CalculateSizeWithTag(DriverVersion);
      }
      if (infFilename_ != null) {
        size += _single_infFilename_codec.CalculateSizeWithTag(InfFilename);
      }
      if (infSection_ != null) {
        size += _single_infSection_codec.CalculateSizeWithTag(InfSection);
      }
      if (installedDisplayDrivers_ != null) {
        size += _single_installedDisplayDrivers_codec.CalculateSizeWithTag(InstalledDisplayDrivers);
      }
      if (maxRefreshRateInHertz_ != null) {
        size += _single_maxRefreshRateInHertz_codec.CalculateSizeWithTag(MaxRefreshRateInHertz);
      }
      if (minRefreshRateInHertz_ != null) {
        size += _single_minRefreshRateInHertz_codec.CalculateSizeWithTag(MinRefreshRateInHertz);
      }
      if (monochrome_ != null) {
        size += _single_monochrome_codec.CalculateSizeWithTag(Monochrome);
      }
      if (deviceInstanceId_ != null) {
        size += _single_deviceInstanceId_codec.CalculateSizeWithTag(DeviceInstanceId);
      }
      if (status_ != null) {
        size += _single_status_codec.CalculateSizeWithTag(Status);
      }
      if (VideoArchitecture != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoArchitectureType.ReservedArch) {
        // 2 is the two-byte tag for field 26. For example, Pc98 = 160 needs a two-byte varint, so
        // the field costs 4 bytes.
        size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) VideoArchitecture);
      }
      if (VideoMemoryType != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoMemoryModuleType.ReservedMemoryType) {
        // 2 is the two-byte tag for field 27, plus the enum varint.
        size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) VideoMemoryType);
      }
      if (videoModeDescription_ != null) {
        size += _single_videoModeDescription_codec.CalculateSizeWithTag(VideoModeDescription);
      }
      if (videoProcessor_ != null) {
        size += _single_videoProcessor_codec.CalculateSizeWithTag(VideoProcessor);
      }
      if (location_ != null) {
        size += _single_location_codec.CalculateSizeWithTag(Location);
      }
      if (manufacturer_ != null) {
        size += _single_manufacturer_codec.CalculateSizeWithTag(Manufacturer);
      }
      if (dedicatedVideoMemoryInBytes_ != null) {
        size += _single_dedicatedVideoMemoryInBytes_codec.CalculateSizeWithTag(DedicatedVideoMemoryInBytes);
      }
      if (sharedAdapterMemoryInBytes_ != null) {
        size += _single_sharedAdapterMemoryInBytes_codec.CalculateSizeWithTag(SharedAdapterMemoryInBytes);
      }
      // Sums a tag and a wrapped value for every element. Empty gives 0.
      size += capability_.CalculateSize(_repeated_capability_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Overlays the fields set in other onto this record. Fields unset in other keep their current
    /// values. Capability is appended, not replaced.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(VideoAdapterInfo other) {
      // Merging null is a no-op, not an error.
      if (other == null) {
        return;
      }
      if (other.adapterCompatibility_ != null) {
        // A set value in other replaces this one, except when this one is already set and other's
        // value is the default "". For example, "GPU" merged with "" stays "GPU", while null
        // merged with "" becomes "". The same rule applies to every wrapper field below.
        if (adapterCompatibility_ == null || other.AdapterCompatibility != "") {
          AdapterCompatibility = other.AdapterCompatibility;
        }
      }
      if (other.adapterDACType_ != null) {
        if (adapterDACType_ == null || other.AdapterDACType != "") {
          AdapterDACType = other.AdapterDACType;
        }
      }
      if (other.adapterRAMInBytes_ != null) {
        // Same rule for numbers: an existing 1024 merged with 0 stays 1024, while null merged with
        // 0 becomes 0.
        if (adapterRAMInBytes_ == null || other.AdapterRAMInBytes != 0) {
          AdapterRAMInBytes = other.AdapterRAMInBytes;
        }
      }
      // An enum from other is taken only when it is not Reserved. A merge can therefore change an
      // enum but never reset it to unset.
      if (other.Availability != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoAvailability.ReservedAvailableStatus) {
        Availability = other.Availability;
      }
      if (other.name_ != null) {
        if (name_ == null || other.Name != "") {
          Name = other.Name;
        }
      }
      if (other.ConfigManagerErrorCode != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoConfigManagerErrorCode.ReservedErrorCode) {
        ConfigManagerErrorCode = other.ConfigManagerErrorCode;
      }
      if (other.currentBitsPerPixel_ != null) {
        if (currentBitsPerPixel_ == null || other.CurrentBitsPerPixel != 0) {
          CurrentBitsPerPixel = other.CurrentBitsPerPixel;
        }
      }
      if (other.currentRefreshRateInHertz_ != null) {
        if (currentRefreshRateInHertz_ == null || other.CurrentRefreshRateInHertz != 0) {
          CurrentRefreshRateInHertz = other.CurrentRefreshRateInHertz;
        }
      }
      if (other.currentHorizontalResolutionInPixels_ != null) {
        if (currentHorizontalResolutionInPixels_ == null || other.CurrentHorizontalResolutionInPixels != 0) {
          CurrentHorizontalResolutionInPixels = other.CurrentHorizontalResolutionInPixels;
        }
      }
      if (other.currentNumberOfColors_ != null) {
        if (currentNumberOfColors_ == null || other.CurrentNumberOfColors != 0UL) {
          CurrentNumberOfColors = other.CurrentNumberOfColors;
        }
      }
      if (other.CurrentScanMode != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoScanMode.ReservedScanMode) {
        CurrentScanMode = other.CurrentScanMode;
      }
      if (other.currentVerticalResolutionInPixels_ != null) {
        if (currentVerticalResolutionInPixels_ == null || other.CurrentVerticalResolutionInPixels != 0) {
          CurrentVerticalResolutionInPixels = other.CurrentVerticalResolutionInPixels;
        }
      }
      if (other.description_ != null) {
        if (description_ == null || other.Description != "") {
          Description = other.Description;
        }
      }
      if (other.deviceID_ != null) {
        if (deviceID_ == null || other.DeviceID != "") {
          DeviceID = other.DeviceID;
        }
      }
      if (other.DitherType != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoDitherType.ReservedDitherTypes) {
        DitherType = other.DitherType;
      }
      // DriverDate is merged field by field into this record's own timestamp, never replaced by
      // other's instance. Otherwise both records would share one mutable timestamp.
      if (other.driverDate_ != null) {
        if (driverDate_ == null) {
          // Creates a private instance first when this side is unset, so the merge below has a
          // target.
          DriverDate = new global::Google.Protobuf.WellKnownTypes.Timestamp();
        }
        DriverDate.MergeFrom(other.DriverDate);
      }
      if (other.driverVersion_ != null) {
        if (driverVersion_ == null || other.DriverVersion != "") {
          DriverVersion = other.DriverVersion;
        }
      }
      if (other.infFilename_ != null) {
        if (infFilename_ == null || other.InfFilename != "") {
          InfFilename = other.InfFilename;
        }
      }
      if (other.infSection_ != null) {
        if (infSection_ == null || other.InfSection != "") {
          InfSection = other.InfSection;
        }
      }
      if (other.installedDisplayDrivers_ != null) {
        if (installedDisplayDrivers_ == null || other.InstalledDisplayDrivers != "") {
          InstalledDisplayDrivers = other.InstalledDisplayDrivers;
        }
      }
      if (other.maxRefreshRateInHertz_ != null) {
        if (maxRefreshRateInHertz_ == null || other.MaxRefreshRateInHertz != 0) {
          MaxRefreshRateInHertz = other.MaxRefreshRateInHertz;
        }
      }
      if (other.minRefreshRateInHertz_ != null) {
        if (minRefreshRateInHertz_ == null || other.MinRefreshRateInHertz != 0) {
          MinRefreshRateInHertz = other.MinRefreshRateInHertz;
        }
      }
      if (other.monochrome_ != null) {
        // false counts as the default. An existing true merged with false stays true, while null
        // merged with false becomes false.
        if (monochrome_ == null || other.Monochrome != false) {
          Monochrome = other.Monochrome;
        }
      }
      if (other.deviceInstanceId_ != null) {
        if (deviceInstanceId_ == null || other.DeviceInstanceId != "") {
          DeviceInstanceId = other.DeviceInstanceId;
        }
      }
      if (other.status_ != null) {
        if (status_ == null || other.Status != "") {
          Status = other.Status;
        }
      }
      if (other.VideoArchitecture != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoArchitectureType.ReservedArch) {
        VideoArchitecture = other.VideoArchitecture;
      }
      if (other.VideoMemoryType != global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoMemoryModuleType.ReservedMemoryType) {
        VideoMemoryType = other.VideoMemoryType;
      }
      if (other.videoModeDescription_ != null) {
        if (videoModeDescription_ == null || other.VideoModeDescription != "") {
          VideoModeDescription = other.VideoModeDescription;
        }
      }
      if (other.videoProcessor_ != null) {
        if (videoProcessor_ == null || other.VideoProcessor != "") {
          VideoProcessor = other.VideoProcessor;
        }
      }
      if (other.location_ != null) {
        if (location_ == null || other.Location != "") {
          Location = other.Location;
        }
      }
      if (other.manufacturer_ != null) {
        if (manufacturer_ == null || other.Manufacturer != "") {
          Manufacturer = other.Manufacturer;
        }
      }
      if (other.dedicatedVideoMemoryInBytes_ != null) {
        if (dedicatedVideoMemoryInBytes_ == null || other.DedicatedVideoMemoryInBytes != 0UL) {
          DedicatedVideoMemoryInBytes = other.DedicatedVideoMemoryInBytes;
        }
      }
      if (other.sharedAdapterMemoryInBytes_ != null) {
        if (sharedAdapterMemoryInBytes_ == null || other.SharedAdapterMemoryInBytes != 0UL) {
          SharedAdapterMemoryInBytes = other.SharedAdapterMemoryInBytes;
        }
      }
      // Appends other's entries after the existing ones without removing duplicates. Merging a
      // record into itself twice repeats every capability.
      capability_.Add(other.capability_);
      // Unknown fields from both sides are combined, so neither side's unread data is lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parses into this existing instance, so fields absent from the input keep their current
      // values under the same rules as InternalMergeFrom.
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until the input ends. Case labels are decoded tag values, (field &lt;&lt; 3) |
    /// wire type, not the raw bytes. A tag this version does not know goes to the unknown-field set
    /// instead of failing.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unknown tags are kept for re-serialization. A known field number arriving with an
            // unexpected wire type also lands here, because its tag value differs.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            string value = _single_adapterCompatibility_codec.Read(ref input);
            // The merge rule applies inside one stream too. If field 1 occurs twice, "A" followed
            // by "" leaves "A", while a first and only "" still sets the field.
            if (adapterCompatibility_ == null || value != "") {
              AdapterCompatibility = value;
            }
            break;
          }
          case 18: {
            string value = _single_adapterDACType_codec.Read(ref input);
            if (adapterDACType_ == null || value != "") {
              AdapterDACType = value;
            }
            break;
          }
          case 26: {
            uint? value = _single_adapterRAMInBytes_codec.Read(ref input);
            if (adapterRAMInBytes_ == null || value != 0) {
              AdapterRAMInBytes = value;
            }
            break;
          }
          case 32: {
            // Enums take whatever number the input holds, including 0, which resets them to unset.
            // Unlike MergeFrom(VideoAdapterInfo), a later occurrence always wins. The cast keeps
            // numbers the enum does not name, and they are written back unchanged.
            Availability = (global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoAvailability) input.ReadEnum();
            break;
          }
          case 42: {
            string value = _single_name_codec.Read(ref input);
            if (name_ == null || value != "") {
              Name = value;
            }
            break;
          }
          case 48: {
            ConfigManagerErrorCode = (global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoConfigManagerErrorCode) input.ReadEnum();
            break;
          }
          case 58: {
            uint? value = _single_currentBitsPerPixel_codec.Read(ref input);
            if (currentBitsPerPixel_ == null || value != 0) {
              CurrentBitsPerPixel = value;
            }
            break;
          }
          case 66: {
            uint? value = _single_currentRefreshRateInHertz_codec.Read(ref input);
            if (currentRefreshRateInHertz_ == null || value != 0) {
              CurrentRefreshRateInHertz = value;
            }
            break;
          }
          case 74: {
            uint? value = _single_currentHorizontalResolutionInPixels_codec.Read(ref input);
            if (currentHorizontalResolutionInPixels_ == null || value != 0) {
              CurrentHorizontalResolutionInPixels = value;
            }
            break;
          }
          case 82: {
            ulong? value = _single_currentNumberOfColors_codec.Read(ref input);
            if (currentNumberOfColors_ == null || value != 0UL) {
              CurrentNumberOfColors = value;
            }
            break;
          }
          case 88: {
            CurrentScanMode = (global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoScanMode) input.ReadEnum();
            break;
          }
          case 98: {
            uint? value = _single_currentVerticalResolutionInPixels_codec.Read(ref input);
            if (currentVerticalResolutionInPixels_ == null || value != 0) {
              CurrentVerticalResolutionInPixels = value;
            }
            break;
          }
          case 106: {
            string value = _single_description_codec.Read(ref input);
            if (description_ == null || value != "") {
              Description = value;
            }
            break;
          }
          case 114: {
            string value = _single_deviceID_codec.Read(ref input);
            if (deviceID_ == null || value != "") {
              DeviceID = value;
            }
            break;
          }
          case 120: {
            DitherType = (global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoDitherType) input.ReadEnum();
            break;
          }
          case 130: {
            // Creates the timestamp only when absent, so a repeated field 16 merges into the same
            // instance instead of replacing it.
            if (driverDate_ == null) {
              DriverDate = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            // Decoded tag 130 is field 16, wire type 2. Its wire bytes are 130, 1, as written in
            // InternalWriteTo.
            input.ReadMessage(DriverDate);
            break;
          }
          case 138: {
            string value = _single_driverVersion_codec.Read(ref input);
            if (driverVersion_ == null || value != "") {
              DriverVersion = value;
            }
            break;
          }
          case 146: {
            string value = _single_infFilename_codec.Read(ref input);
            if (infFilename_ == null || value != "") {
              InfFilename = value;
            }
            break;
          }
          case 154: {
            string value = _single_infSection_codec.Read(ref input);
            if (infSection_ == null || value != "") {
              InfSection = value;
            }
            break;
          }
          case 162: {
            string value = _single_installedDisplayDrivers_codec.Read(ref input);
            if (installedDisplayDrivers_ == null || value != "") {
              InstalledDisplayDrivers = value;
            }
            break;
          }
          case 170: {
            uint? value = _single_maxRefreshRateInHertz_codec.Read(ref input);
            if (maxRefreshRateInHertz_ == null || value != 0) {
              MaxRefreshRateInHertz = value;
            }
            break;
          }
          case 178: {
            uint? value = _single_minRefreshRateInHertz_codec.Read(ref input);
            if (minRefreshRateInHertz_ == null || value != 0) {
              MinRefreshRateInHertz = value;
            }
            break;
          }
          case 186: {
            bool? value = _single_monochrome_codec.Read(ref input);
            if (monochrome_ == null || value != false) {
              Monochrome = value;
            }
            break;
          }
          case 194: {
            string value = _single_deviceInstanceId_codec.Read(ref input);
            if (deviceInstanceId_ == null || value != "") {
              DeviceInstanceId = value;
            }
            break;
          }
          case 202: {
            string value = _single_status_codec.Read(ref input);
            if (status_ == null || value != "") {
              Status = value;
            }
            break;
          }
          case 208: {
            // Decoded tag 208 is field 26. Its wire bytes are 208, 1.
            VideoArchitecture = (global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoArchitectureType) input.ReadEnum();
            break;
          }
          case 216: {
            // Decoded tag 216 is field 27. Its wire bytes are 216, 1.
            VideoMemoryType = (global::Torritix.TechHub.Datatypes.VideoAdapterInfo.Types.VideoMemoryModuleType) input.ReadEnum();
            break;
          }
          case 226: {
            string value = _single_videoModeDescription_codec.Read(ref input);
            if (videoModeDescription_ == null || value != "") {
              VideoModeDescription = value;
            }
            break;
          }
          case 234: {
            string value = _single_videoProcessor_codec.Read(ref input);
            if (videoProcessor_ == null || value != "") {
              VideoProcessor = value;
            }
            break;
          }
          case 242: {
            string value = _single_location_codec.Read(ref input);
            if (location_ == null || value != "") {
              Location = value;
            }
            break;
          }
          case 250: {
            string value = _single_manufacturer_codec.Read(ref input);
            if (manufacturer_ == null || value != "") {
              Manufacturer = value;
            }
            break;
          }
          case 258: {
            ulong? value = _single_dedicatedVideoMemoryInBytes_codec.Read(ref input);
            if (dedicatedVideoMemoryInBytes_ == null || value != 0UL) {
              DedicatedVideoMemoryInBytes = value;
            }
            break;
          }
          case 266: {
            ulong? value = _single_sharedAdapterMemoryInBytes_codec.Read(ref input);
            if (sharedAdapterMemoryInBytes_ == null || value != 0UL) {
              SharedAdapterMemoryInBytes = value;
            }
            break;
          }
          case 274: {
            // Appends to the existing list. Parsing into a record that already has capabilities
            // keeps the old ones first.
            capability_.AddEntriesFrom(ref input, _repeated_capability_codec);
            break;
          }
        }
      }
    }
    #region Nested types
    /// <summary>Container for nested types declared in the VideoAdapterInfo message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// Availability of the video adapter device.
      /// 1 - Other
      /// 2 - Unknown
      /// 3 - Running/Full Power
      /// 4 - Warning
      /// 5 - In Test
      /// 6 - Not Applicable
      /// 7 - Power Off
      /// 8 - Off-Line
      /// 9 - Off-Duty
      /// 10 - Degraded
      /// 11 - Not Installed
      /// 12 - Install Error
      /// 13 - Power Save - Unknown
      /// 14 - Power Save - Low Power Mode
      /// 15 - Power Save - Standby
      /// 16 - Power Cycle
      /// 17 - Power Save - Warning
      /// 18 - Paused
      /// 19 - Not Ready
      /// 20 - Not Configured
      /// 21 - Quiesced
      /// </summary>
      public enum VideoAvailability {
        /// <summary>
        /// Zero is the "not set" marker. It is never written, hashed or merged, so do not give it a
        /// real status.
        /// </summary>
        [pbr::OriginalName("ReservedAvailableStatus")] ReservedAvailableStatus = 0,
        [pbr::OriginalName("OtherAvailableStatus")] OtherAvailableStatus = 1,
        [pbr::OriginalName("UnknownAvailableStatus")] UnknownAvailableStatus = 2,
        [pbr::OriginalName("RunningFullPower")] RunningFullPower = 3,
        [pbr::OriginalName("Warning")] Warning = 4,
        [pbr::OriginalName("InTest")] InTest = 5,
        [pbr::OriginalName("NotApplicable")] NotApplicable = 6,
        [pbr::OriginalName("PowerOff")] PowerOff = 7,
        [pbr::OriginalName("OffLine")] OffLine = 8,
        [pbr::OriginalName("OffDuty")] OffDuty = 9,
        [pbr::OriginalName("Degraded")] Degraded = 10,
        [pbr::OriginalName("NotInstalled")] NotInstalled = 11,
        [pbr::OriginalName("InstallError")] InstallError = 12,
        [pbr::OriginalName("PowerSaveUnknown")] PowerSaveUnknown = 13,
        [pbr::OriginalName("PowerSaveLowPowerMode")] PowerSaveLowPowerMode = 14,
        [pbr::OriginalName("PowerSaveStandby")] PowerSaveStandby = 15,
        [pbr::OriginalName("PowerCycle")] PowerCycle = 16,
        [pbr::OriginalName("PowerSaveWarning")] PowerSaveWarning = 17,
        [pbr::OriginalName("Paused")] Paused = 18,
        [pbr::OriginalName("NotReady")] NotReady = 19,
        [pbr::OriginalName("NotConfigured")] NotConfigured = 20,
        [pbr::OriginalName("Quiesced")] Quiesced = 21,
      }

      /// <summary>
      /// Architecture of the video adapter.
      /// 0-159: Reserved - 160: PC-98 - 161-65535: Reserved
      /// 1 - Other
      /// 2 - Unknown
      /// 3 - CGA
      /// 4 - EGA
      /// 5 - VGA
      /// 6 - SVGA
      /// 7 - MDA
      /// 8 - HGC
      /// 9 - MCGA
      /// 10 - 8514A
      /// 11 - XGA
      /// 12 - Linear Frame Buffer
      /// </summary>
      public enum VideoArchitectureType {
        /// <summary>
        /// Zero is the "not set" marker, never written, hashed or merged.
        /// </summary>
        [pbr::OriginalName("ReservedArch")] ReservedArch = 0,
        [pbr::OriginalName("OtherArch")] OtherArch = 1,
        [pbr::OriginalName("UnknownArch")] UnknownArch = 2,
        [pbr::OriginalName("CGA")] Cga = 3,
        [pbr::OriginalName("EGA")] Ega = 4,
        [pbr::OriginalName("VGA")] Vga = 5,
        [pbr::OriginalName("SVGA")] Svga = 6,
        [pbr::OriginalName("MDA")] Mda = 7,
        [pbr::OriginalName("HGC")] Hgc = 8,
        [pbr::OriginalName("MCGA")] Mcga = 9,
        /// <summary>
        /// The name carries a leading underscore because a C# identifier cannot start with a digit.
        /// The wire value stays 10.
        /// </summary>
        [pbr::OriginalName("_8514A")] _8514A = 10,
        [pbr::OriginalName("XGA")] Xga = 11,
        [pbr::OriginalName("LinearFrameBuffer")] LinearFrameBuffer = 12,
        /// <summary>
        /// The only defined value outside 0 to 12. Numbers 13 to 159 have no member, but the cast
        /// on parse keeps them as they are.
        /// </summary>
        [pbr::OriginalName("PC98")] Pc98 = 160,
      }

      /// <summary>
      /// 0 - The device is working properly.
      /// 1 - The device is not configured correctly.
      /// 2 - Windows cannot load the driver for this device.
      /// 3 - The driver for this device might be corrupted, or the system may be running low on memory or other resources.
      /// 4 - The device is not working properly. One of its drivers or the registry might be corrupted.
      /// 5 - The driver for the device requires a resource that Windows cannot manage.
      /// 6 - The boot configuration for the device conflicts with other devices.
      /// 7 - Cannot filter.
      /// 8 - The driver loader for the device is missing.
      /// 9 - The device is not working properly because the controlling firmware is reporting the resources for the device incorrectly.
      /// 10 - The device cannot start. (Enter Device Manager and view the resources for this device.)
      /// 11 - The device failed. (Enter Device Manager and view the resources for this device.)
      /// 12 - The device cannot find enough free resources that it can use.
      /// 13 - Windows cannot verify the device's resources.
      /// 14 - This device cannot work properly until you restart your computer.
      /// 15 - The device is not working properly because there is probably a re-enumeration problem.
      /// 16 - Windows cannot identify all the resources this device uses.
      /// 17 - This device is asking for an unknown resource type.
      /// 18 - Reinstall the drivers for this device.
      /// 19 - Failure using the VXD loader.
      /// 20 - Your registry might be corrupted.
      /// 21 - System failure: Try changing the driver for this device. If that does not work, see your hardware documentation. (Windows is removing this device.)
      /// 22 - This device is disabled.
      /// 23 - System failure: Try changing the driver for this device. If that doesn't work, see your hardware documentation.
      /// 24 - This device is not present, is not working properly, or does not have all its drivers installed.
      /// 25 - Windows is still setting up this device.
      /// 26 - Windows is still setting up this device.
      /// 27 - This device does not have valid log configuration.
      /// 28 - The drivers for this device are not installed.
      /// 29 - This device is disabled because the firmware of the device did not give it the required resources.
      /// 30 - This device is using an Interrupt Request (IRQ) resource that another device is using.
      /// 31 - This device is not working properly because Windows cannot load the drivers required for this device.
      /// </summary>
      public enum VideoConfigManagerErrorCode {
        /// <summary>
        /// Zero is the "not set" marker, not "working properly"; that is 32. Every other number is
        /// written as is.
        /// </summary>
        [pbr::OriginalName("ReservedErrorCode")] ReservedErrorCode = 0,
        [pbr::OriginalName("ThisDeviceIsNotConfiguredCorrectly")] ThisDeviceIsNotConfiguredCorrectly = 1,
        [pbr::OriginalName("WindowsCannotLoadTheDriverForThisDevice")] WindowsCannotLoadTheDriverForThisDevice = 2,
        [pbr::OriginalName("TheDriverForThisDeviceMightBeCorruptedOrYourSystemMayBeRunningLowOnMemoryOrOtherResources")] TheDriverForThisDeviceMightBeCorruptedOrYourSystemMayBeRunningLowOnMemoryOrOtherResources = 3,
        [pbr::OriginalName("ThisDeviceIsNotWorkingProperlyOneOfItsDriversOrYourRegistryMightBeCorrupted")] ThisDeviceIsNotWorkingProperlyOneOfItsDriversOrYourRegistryMightBeCorrupted = 4,
        [pbr::OriginalName("TheDriverForThisDeviceNeedsAResourceThatWindowsCannotManage")] TheDriverForThisDeviceNeedsAresourceThatWindowsCannotManage = 5,
        [pbr::OriginalName("TheBootConfigurationForThisDeviceConflictsWithOtherDevices")] TheBootConfigurationForThisDeviceConflictsWithOtherDevices = 6,
        [pbr::OriginalName("CannotFilter")] CannotFilter = 7,
        [pbr::OriginalName("TheDriverLoaderForTheDeviceIsMissing")] TheDriverLoaderForTheDeviceIsMissing = 8,
        [pbr::OriginalName("ThisDeviceIsNotWorkingProperlyBecauseTheControllingFirmwareIsReportingTheResourcesForTheDeviceIncorrectly")] ThisDeviceIsNotWorkingProperlyBecauseTheControllingFirmwareIsReportingTheResourcesForTheDeviceIncorrectly = 9,
        [pbr::OriginalName("ThisDeviceCannotStart")] ThisDeviceCannotStart = 10,
        [pbr::OriginalName("ThisDeviceFailed")] ThisDeviceFailed = 11,
        [pbr::OriginalName("ThisDeviceCannotFindEnoughFreeResourcesThatItCanUse")] ThisDeviceCannotFindEnoughFreeResourcesThatItCanUse = 12,
        [pbr::OriginalName("WindowsCannotVerifyThisDevicesResources")] WindowsCannotVerifyThisDevicesResources = 13,
        [pbr::OriginalName("ThisDeviceCannotWorkProperlyUntilYouRestartYourComputer")] ThisDeviceCannotWorkProperlyUntilYouRestartYourComputer = 14,
        [pbr::OriginalName("ThisDeviceIsNotWorkingProperlyBecauseThereIsProbablyAReEnumerationProblem")] ThisDeviceIsNotWorkingProperlyBecauseThereIsProbablyAreEnumerationProblem = 15,
        [pbr::OriginalName("WindowsCannotIdentifyAllTheResourcesThisDeviceUses")] WindowsCannotIdentifyAllTheResourcesThisDeviceUses = 16,
        [pbr::OriginalName("ThisDeviceIsAskingForAnUnknownResourceType")] ThisDeviceIsAskingForAnUnknownResourceType = 17,
        [pbr::OriginalName("ReinstallTheDriversForThisDevice")] ReinstallTheDriversForThisDevice = 18,
        [pbr::OriginalName("FailureUsingTheVxDLoader")] FailureUsingTheVxDloader = 19,
        [pbr::OriginalName("YourRegistryMightBeCorrupted")] YourRegistryMightBeCorrupted = 20,
        [pbr::OriginalName("SystemFailureTryChangingTheDriverForThisDeviceIfThatDoesNotWorkSeeYourHardwareDocumentationWindowsIsRemovingThisDevice")] SystemFailureTryChangingTheDriverForThisDeviceIfThatDoesNotWorkSeeYourHardwareDocumentationWindowsIsRemovingThisDevice = 21,
        [pbr::OriginalName("ThisDeviceIsDisabled")] ThisDeviceIsDisabled = 22,
        [pbr::OriginalName("SystemFailureTryChangingTheDriverForThisDeviceIfThatDoesntWorkSeeYourHardwareDocumentation")] SystemFailureTryChangingTheDriverForThisDeviceIfThatDoesntWorkSeeYourHardwareDocumentation = 23,
        [pbr::OriginalName("ThisDeviceIsNotPresentIsNotWorkingProperlyOrDoesNotHaveAllItsDriversInstalled")] ThisDeviceIsNotPresentIsNotWorkingProperlyOrDoesNotHaveAllItsDriversInstalled = 24,
        /// <summary>
        /// 25 and 26 share one message. The numeric suffix keeps the member names distinct.
        /// </summary>
        [pbr::OriginalName("WindowsIsStillSettingUpThisDevice1")] WindowsIsStillSettingUpThisDevice1 = 25,
        [pbr::OriginalName("WindowsIsStillSettingUpThisDevice2")] WindowsIsStillSettingUpThisDevice2 = 26,
        [pbr::OriginalName("ThisDeviceDoesNotHaveValidLogConfiguration")] ThisDeviceDoesNotHaveValidLogConfiguration = 27,
        [pbr::OriginalName("TheDriversForThisDeviceAreNotInstalled")] TheDriversForThisDeviceAreNotInstalled = 28,
        [pbr::OriginalName("ThisDeviceIsDisabledBecauseTheFirmwareOfTheDeviceDidNotGiveItTheRequiredResources")] ThisDeviceIsDisabledBecauseTheFirmwareOfTheDeviceDidNotGiveItTheRequiredResources = 29,
        [pbr::OriginalName("ThisDeviceIsUsingAnInterruptRequestIRQResourceThatAnotherDeviceIsUsing")] ThisDeviceIsUsingAnInterruptRequestIrqresourceThatAnotherDeviceIsUsing = 30,
        [pbr::OriginalName("ThisDeviceIsNotWorkingProperlyBecauseWindowsCannotLoadTheDriversRequiredForThisDevice")] ThisDeviceIsNotWorkingProperlyBecauseWindowsCannotLoadTheDriversRequiredForThisDevice = 31,
        /// <summary>
        /// The "working properly" state lives here rather than at 0, because 0 cannot be sent.
        /// </summary>
        [pbr::OriginalName("ThisDeviceIsWorkingProperly")] ThisDeviceIsWorkingProperly = 32,
        [pbr::OriginalName("UnknownErrorCode")] UnknownErrorCode = 33,
      }

      /// <summary>
      /// Dithering information for the video adapter.
      /// 1 - No dithering
      /// 2 - Coarse brush
      /// 3 - Fine brush
      /// 4 - Line art
      /// 5 - Grayscaling
      /// 6 - Unknown
      /// </summary>
      public enum VideoDitherType {
        /// <summary>
        /// Zero is the "not set" marker, never written, hashed or merged.
        /// </summary>
        [pbr::OriginalName("ReservedDitherTypes")] ReservedDitherTypes = 0,
        [pbr::OriginalName("NoDithering")] NoDithering = 1,
        [pbr::OriginalName("CoarseBrush")] CoarseBrush = 2,
        [pbr::OriginalName("FineBrush")] FineBrush = 3,
        [pbr::OriginalName("LineArt")] LineArt = 4,
        [pbr::OriginalName("Grayscaling")] Grayscaling = 5,
        [pbr::OriginalName("UnknownDitherType")] UnknownDitherType = 6,
      }

      /// <summary>
      /// Type of memory used by the video adapter.
      /// 1 - Other
      /// 2 - Unknown
      /// 3 - VRAM
      /// 4 - DRAM
      /// 5 - SRAM
      /// 6 - WRAM
      /// 7 - EDO RAM
      /// 8 - Burst Synchronous DRAM
      /// 9 - Pipelined Burst SRAM
      /// 10 - CDRAM
      /// 11 - 3DRAM
      /// 12 - SDRAM
      /// 13 - SGRAM
      /// </summary>
      public enum VideoMemoryModuleType {
        /// <summary>
        /// Zero is the "not set" marker, never written, hashed or merged.
        /// </summary>
        [pbr::OriginalName("ReservedMemoryType")] ReservedMemoryType = 0,
        [pbr::OriginalName("OtherMemoryType")] OtherMemoryType = 1,
        [pbr::OriginalName("UnknownMemoryType")] UnknownMemoryType = 2,
        [pbr::OriginalName("VRAM")] Vram = 3,
        [pbr::OriginalName("DRAM")] Dram = 4,
        [pbr::OriginalName("SRAM")] Sram = 5,
        [pbr::OriginalName("WRAM")] Wram = 6,
        [pbr::OriginalName("EDORAM")] Edoram = 7,
        [pbr::OriginalName("BurstSynchronousDRAM")] BurstSynchronousDram = 8,
        [pbr::OriginalName("PipelinedBurstSRAM")] PipelinedBurstSram = 9,
        [pbr::OriginalName("CDRAM")] Cdram = 10,
        /// <summary>
        /// Leading underscore because a C# identifier cannot start with a digit. The wire value
        /// stays 11.
        /// </summary>
        [pbr::OriginalName("_3DRAM")] _3Dram = 11,
        [pbr::OriginalName("SDRAM")] Sdram = 12,
        [pbr::OriginalName("SGRAM")] Sgram = 13,
      }

      /// <summary>
      /// Current scanning mode of the video adapter.
      /// 1 - Other
      /// 2 - Unknown
      /// 3 - InterlacedMode
      /// 4 - Non-InterlacedMode
      /// </summary>
      public enum VideoScanMode {
        /// <summary>
        /// Zero is the "not set" marker, never written, hashed or merged.
        /// </summary>
        [pbr::OriginalName("ReservedScanMode")] ReservedScanMode = 0,
        [pbr::OriginalName("OtherScanMode")] OtherScanMode = 1,
        [pbr::OriginalName("UnknownScanMode")] UnknownScanMode = 2,
        [pbr::OriginalName("Interlaced")] Interlaced = 3,
        [pbr::OriginalName("NonInterlaced")] NonInterlaced = 4,
      }

    }
    #endregion

  }

}

#endregion Designer generated code
