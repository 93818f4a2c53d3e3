#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Torritix.TechHub.Datatypes;

/// <summary>
/// Unknown at 0 is the proto3 default, so a message that never set this field reports Unknown
/// rather than Npu or Gpu.
/// </summary>
public enum AcceleratorType {
  [pbr::OriginalName("AcceleratorTypeUnknown")] Unknown = 0,
  [pbr::OriginalName("AcceleratorTypeNPU")] Npu = 1,
  [pbr::OriginalName("AcceleratorTypeGPU")] Gpu = 2,
}

/// <summary>
/// Undefined at 0 is what an unset result reads as, so code must not treat the default as either
/// Matched or Unmatched. BadScan (3) is a separate outcome from Unmatched (2) and needs its own
/// branch in any switch over this type.
/// </summary>
public enum AuthenticationResult {
  [pbr::OriginalName("undefined")] Undefined = 0,
  [pbr::OriginalName("matched")] Matched = 1,
  [pbr::OriginalName("unmatched")] Unmatched = 2,
  [pbr::OriginalName("bad_scan")] BadScan = 3,
}

/// <summary>
/// SensorTypeUnknown at 0 is the default; only the two fingerprint styles have named values.
/// </summary>
public enum BiometricSensorSubType {
  [pbr::OriginalName("SensorTypeUnknown")] SensorTypeUnknown = 0,
  [pbr::OriginalName("FingerprintSensorTypeSwipe")] FingerprintSensorTypeSwipe = 1,
  [pbr::OriginalName("FingerprintSensorTypeTouch")] FingerprintSensorTypeTouch = 2,
}

/// <summary>
/// The numbers are sparse (3, 4, 6, 7, 12 to 18, 20, 22, 23, 26), so a received code such as 5
/// parses into (BiosLedEventCode)5 with no name. Enum.IsDefined returns false for it, and
/// JsonFormatter writes the bare number 5 instead of a string.
/// </summary>
public enum BiosLedEventCode {
  [pbr::OriginalName("BiosLedEventCodeReserved")] Reserved = 0,
  [pbr::OriginalName("BiosLedEventCodeMemory")] Memory = 3,
  [pbr::OriginalName("BiosLedEventCodeModem")] Modem = 4,
  [pbr::OriginalName("BiosLedEventCodeStorage")] Storage = 6,
  [pbr::OriginalName("BiosLedEventCodeUsb")] Usb = 7,
  [pbr::OriginalName("BiosLedEventCodeOptionRoms")] OptionRoms = 12,
  [pbr::OriginalName("BiosLedEventCodeMotherboard")] Motherboard = 13,
  [pbr::OriginalName("BiosLedEventCodeVideo")] Video = 14,
  [pbr::OriginalName("BiosLedEventCodeSmi")] Smi = 15,
  [pbr::OriginalName("BiosLedEventCodeLcdPanel")] LcdPanel = 16,
  [pbr::OriginalName("BiosLedEventCodeCpu")] Cpu = 17,
  [pbr::OriginalName("BiosLedEventCodeAudio")] Audio = 18,
  [pbr::OriginalName("BiosLedEventCodeNic")] Nic = 20,
  [pbr::OriginalName("BiosLedEventCodeNoMemory")] NoMemory = 22,
  [pbr::OriginalName("BiosLedEventCodeMemorySpd")] MemorySpd = 23,
  [pbr::OriginalName("BiosLedEventCodeSuccessfulBoot")] SuccessfulBoot = 26,
}

/// <summary>
/// Values run without gaps from Reserved at 0 through MediumModule at 94. Any number above 94 has
/// no member, so a new cable needs the next free number (95) to keep that range contiguous. The C#
/// names drop the CableName prefix that the attribute strings keep.
/// </summary>
public enum CableName {
  [pbr::OriginalName("CableNameReserved")] Reserved = 0,
  [pbr::OriginalName("CableNamePowerSupply")] PowerSupply = 1,
  [pbr::OriginalName("CableNameCpu")] Cpu = 2,
  [pbr::OriginalName("CableNameGraphicsCard")] GraphicsCard = 3,
  [pbr::OriginalName("CableNameClockGenerator")] ClockGenerator = 4,
  [pbr::OriginalName("CableNameMemoryModule")] MemoryModule = 5,
  [pbr::OriginalName("CableNameFunctionalMemory")] FunctionalMemory = 6,
  [pbr::OriginalName("CableNameMemorySpd")] MemorySpd = 7,
  [pbr::OriginalName("CableNameTouchPad")] TouchPad = 8,
  [pbr::OriginalName("CableNameKeyboard")] Keyboard = 9,
  [pbr::OriginalName("CableNamePowerButtonBoard")] PowerButtonBoard = 10,
  [pbr::OriginalName("CableNameMediaButtonBoard")] MediaButtonBoard = 11,
  [pbr::OriginalName("CableNameAuxiliaryLcdCable")] AuxiliaryLcdCable = 12,
  [pbr::OriginalName("CableNameLcdCable")] LcdCable = 13,
  [pbr::OriginalName("CableNameLcdorInverterCable")] LcdorInverterCable = 14,
  [pbr::OriginalName("CableNameRtcBattery")] RtcBattery = 15,
  [pbr::OriginalName("CableNameSataorPataCable")] SataorPataCable = 16,
  [pbr::OriginalName("CableNameExpressCardCable")] ExpressCardCable = 17,
  [pbr::OriginalName("CableNameGamingLcd")] GamingLcd = 18,
  [pbr::OriginalName("CableNameFan1")] Fan1 = 19,
  [pbr::OriginalName("CableNameFan2")] Fan2 = 20,
  [pbr::OriginalName("CableNameRightIoBoard")] RightIoBoard = 21,
  [pbr::OriginalName("CableNameKeyboardBacklightOption")] KeyboardBacklightOption = 22,
  [pbr::OriginalName("CableNameSubwoofer")] Subwoofer = 23,
  [pbr::OriginalName("CableNameLeftIoBoard")] LeftIoBoard = 24,
  [pbr::OriginalName("CableNameCharger")] Charger = 25,
  [pbr::OriginalName("CableNameWirelessSwitchBoard")] WirelessSwitchBoard = 26,
  [pbr::OriginalName("CableNamePointingStick")] PointingStick = 27,
  [pbr::OriginalName("CableNamePenCable")] PenCable = 28,
  [pbr::OriginalName("CableNameMicrophoneCameraBoardOption")] MicrophoneCameraBoardOption = 29,
  [pbr::OriginalName("CableNameTabletSensor")] TabletSensor = 30,
  [pbr::OriginalName("CableNameSpeaker")] Speaker = 31,
  [pbr::OriginalName("CableNameAudioBoard")] AudioBoard = 32,
  [pbr::OriginalName("CableNameBiometricSensorOption")] BiometricSensorOption = 33,
  [pbr::OriginalName("CableNameHardDrive1Option")] HardDrive1Option = 34,
  [pbr::OriginalName("CableNameHardDrive2Option")] HardDrive2Option = 35,
  [pbr::OriginalName("CableNameOpticalDriveOption")] OpticalDriveOption = 36,
  /// <summary>
  /// The C# name Dc differs in casing from the attribute string; JSON uses the attribute text, so
  /// both spellings must be kept as they are to stay compatible.
  /// </summary>
  [pbr::OriginalName("CableNameDC")] Dc = 37,
  [pbr::OriginalName("CableNameIEEE1394")] Ieee1394 = 38,
  [pbr::OriginalName("CableNameTouchScreenOption")] TouchScreenOption = 39,
  [pbr::OriginalName("CableNameSmartCardAntennaOption")] SmartCardAntennaOption = 40,
  [pbr::OriginalName("CableNameSecureDigitalBoard")] SecureDigitalBoard = 41,
  [pbr::OriginalName("CableNameSerialPort")] SerialPort = 42,
  [pbr::OriginalName("CableNameLEDBoard")] Ledboard = 43,
  [pbr::OriginalName("CableNameBluetoothOption")] BluetoothOption = 44,
  [pbr::OriginalName("CableNameTVtunerminiCard")] TvtunerminiCard = 45,
  [pbr::OriginalName("CableNameWirelessSwitch")] WirelessSwitch = 46,
  [pbr::OriginalName("CableNameWirelessLan")] WirelessLan = 47,
  [pbr::OriginalName("CableNameBluetooth")] Bluetooth = 48,
  [pbr::OriginalName("CableNameWirelessWan")] WirelessWan = 49,
  [pbr::OriginalName("CableNameAmbientLightSensor")] AmbientLightSensor = 50,
  [pbr::OriginalName("CableNameBatteryPowerFailure")] BatteryPowerFailure = 51,
  [pbr::OriginalName("CableNameCollaborationKit")] CollaborationKit = 52,
  [pbr::OriginalName("CableNameEarbudsConnection")] EarbudsConnection = 53,
  [pbr::OriginalName("CableNameEsataTransfer")] EsataTransfer = 54,
  [pbr::OriginalName("CableNameEthernetConnection")] EthernetConnection = 55,
  [pbr::OriginalName("CableNameHeadphonesConnector")] HeadphonesConnector = 56,
  [pbr::OriginalName("CableNameHotPlugUsb3")] HotPlugUsb3 = 57,
  [pbr::OriginalName("CableNameKeyboardUnderLight")] KeyboardUnderLight = 58,
  [pbr::OriginalName("CableNamePowerConnector")] PowerConnector = 59,
  [pbr::OriginalName("CableNameSensorHubOnA")] SensorHubOnA = 60,
  [pbr::OriginalName("CableNameSensorHubOnB")] SensorHubOnB = 61,
  [pbr::OriginalName("CableNameSyncPromotion")] SyncPromotion = 62,
  [pbr::OriginalName("CableNameTouchControl")] TouchControl = 63,
  [pbr::OriginalName("CableNameTouchscreenEnablePad")] TouchscreenEnablePad = 64,
  [pbr::OriginalName("CableNameThunderbolt3")] Thunderbolt3 = 65,
  [pbr::OriginalName("CableNameUsbConnection")] UsbConnection = 66,
  [pbr::OriginalName("CableNameUsbcConnector")] UsbcConnector = 67,
  [pbr::OriginalName("CableNameWlanCable")] WlanCable = 68,
  [pbr::OriginalName("CableNameTypec")] Typec = 69,
  [pbr::OriginalName("CableNamePcie50")] Pcie50 = 70,
  [pbr::OriginalName("CableNameIrRing")] IrRing = 71,
  [pbr::OriginalName("CableNameFpPort")] FpPort = 72,
  [pbr::OriginalName("CableNameWebcamBarrel")] WebcamBarrel = 73,
  [pbr::OriginalName("CableNameCdWriterSupport")] CdWriterSupport = 74,
  [pbr::OriginalName("CableNameMicrosd")] Microsd = 75,
  [pbr::OriginalName("CableNameLightingOverride")] LightingOverride = 76,
  [pbr::OriginalName("CableNamePerformanceButton")] PerformanceButton = 77,
  [pbr::OriginalName("CableNameTouchscreenAttach")] TouchscreenAttach = 78,
  [pbr::OriginalName("CableNameOpiteLanding")] OpiteLanding = 79,
  [pbr::OriginalName("CableNameAcDongle")] AcDongle = 80,
  [pbr::OriginalName("CableNameBoxSwitch")] BoxSwitch = 81,
  [pbr::OriginalName("CableNameBarcode")] Barcode = 82,
  [pbr::OriginalName("CableNamePinEnable")] PinEnable = 83,
  [pbr::OriginalName("CableNameSata")] Sata = 84,
  [pbr::OriginalName("CableNameStorageCap")] StorageCap = 85,
  [pbr::OriginalName("CableNameSmartcard")] Smartcard = 86,
  [pbr::OriginalName("CableNameFvSb")] FvSb = 87,
  [pbr::OriginalName("CableNameMicBoost")] MicBoost = 88,
  [pbr::OriginalName("CableNameSpeakerBoost")] SpeakerBoost = 89,
  [pbr::OriginalName("CableNameTriggerbuttonL")] TriggerbuttonL = 90,
  [pbr::OriginalName("CableNameTriggerbuttonR")] TriggerbuttonR = 91,
  [pbr::OriginalName("CableNameHapticbutton")] Hapticbutton = 92,
  [pbr::OriginalName("CableNameModulePlatform")] ModulePlatform = 93,
  [pbr::OriginalName("CableNameMediumModule")] MediumModule = 94,
}

/// <summary>
/// Reserved at 0 is the unset default. The attribute strings for 1 through 6 carry no CableState
/// prefix, while those for 0 and 7 through 10 do. JSON therefore writes "Installed" for 2 but
/// "CableStatePassed" for 10.
/// </summary>
public enum CableState {
  [pbr::OriginalName("CableStateReserved")] Reserved = 0,
  [pbr::OriginalName("NotSupport")] NotSupport = 1,
  [pbr::OriginalName("Installed")] Installed = 2,
  [pbr::OriginalName("NotInstall")] NotInstall = 3,
  [pbr::OriginalName("SwitchOn")] SwitchOn = 4,
  [pbr::OriginalName("SwitchOff")] SwitchOff = 5,
  [pbr::OriginalName("Disabled")] Disabled = 6,
  /// <summary>
  /// NotTested, Blocked, Failed and Passed (7 to 10) follow the install and switch states 1 to 6 in
  /// the same numeric range, so a single value holds one state from either group, never both.
  /// </summary>
  [pbr::OriginalName("CableStateNotTested")] NotTested = 7,
  [pbr::OriginalName("CableStateBlocked")] Blocked = 8,
  [pbr::OriginalName("CableStateFailed")] Failed = 9,
  [pbr::OriginalName("CableStatePassed")] Passed = 10,
}

/// <summary>
/// Unknown (0) and IsNotDefined (1) are separate members, so an unset field is told apart from an
/// explicit not-defined value.
/// </summary>
public enum ColorBitDepth {
  [pbr::OriginalName("ColorBitDepthUnknown")] Unknown = 0,
  [pbr::OriginalName("IsNotDefined")] IsNotDefined = 1,
  /// <summary>
  /// For members 2 through 7, the bit count in the name equals 2 × value + 2. For example,
  /// TenBitsPerPrimaryColor = 4 gives 10, and SixteenBitsPerPrimaryColor = 7 gives 16.
  /// </summary>
  [pbr::OriginalName("SixBitsPerPrimaryColor")] SixBitsPerPrimaryColor = 2,
  [pbr::OriginalName("EightBitsPerPrimaryColor")] EightBitsPerPrimaryColor = 3,
  [pbr::OriginalName("TenBitsPerPrimaryColor")] TenBitsPerPrimaryColor = 4,
  [pbr::OriginalName("TwelveBitsPerPrimaryColor")] TwelveBitsPerPrimaryColor = 5,
  [pbr::OriginalName("FourteenBitsPerPrimaryColor")] FourteenBitsPerPrimaryColor = 6,
  [pbr::OriginalName("SixteenBitsPerPrimaryColor")] SixteenBitsPerPrimaryColor = 7,
}

/// <summary>
/// Members 0 to 4 and 11 to 14 are named, and 5 to 10 are left without names. A value such as 7
/// therefore parses but has no name, and JsonFormatter writes it as a number.
/// </summary>
public enum ColorEncodingFormat {
  [pbr::OriginalName("ColorEncodingFormatUnknown")] Unknown = 0,
  [pbr::OriginalName("MonochromeGrayscaleDisplay")] MonochromeGrayscaleDisplay = 1,
  /// <summary>
  /// The C# name RgbcoloredDisplay is cased differently from the attribute string; only the
  /// attribute text appears in JSON.
  /// </summary>
  [pbr::OriginalName("RGBColoredDisplay")] RgbcoloredDisplay = 2,
  [pbr::OriginalName("NonRgbColoredDisplay")] NonRgbColoredDisplay = 3,
  [pbr::OriginalName("DisplayTypeUndefined")] DisplayTypeUndefined = 4,
  [pbr::OriginalName("RGB444")] Rgb444 = 11,
  [pbr::OriginalName("RGB444YCrCb444")] Rgb444YcrCb444 = 12,
  [pbr::OriginalName("RGB444CrCb422")] Rgb444CrCb422 = 13,
  [pbr::OriginalName("RGB444YCrCb444YCrCb422")] Rgb444YcrCb444YcrCb422 = 14,
}

/// <summary>
/// Only one vendor has a name after the default at 0, so any other reported vendor number arrives
/// as an unnamed cast value.
/// </summary>
public enum ControlVaultVendorName {
  [pbr::OriginalName("unknown_control_vault_vendor")] UnknownControlVaultVendor = 0,
  [pbr::OriginalName("Broadcom")] Broadcom = 1,
}

/// <summary>
/// UnknownDevice at 0 is what an unset connection reads as; the other three values are named
/// explicitly.
/// </summary>
public enum DeviceConnection {
  [pbr::OriginalName("UnknownDevice")] UnknownDevice = 0,
  [pbr::OriginalName("InternalDevice")] InternalDevice = 1,
  [pbr::OriginalName("ExternalDevice")] ExternalDevice = 2,
  [pbr::OriginalName("VirtualDevice")] VirtualDevice = 3,
}

/// <summary>
/// FormFactorUnspecified (0) and FormFactorUnknown (2) are distinct values. A field never set reads
/// as FormFactorUnspecified, while FormFactorUnknown is only present when a sender chose it.
/// </summary>
public enum DimmFormFactor {
  [pbr::OriginalName("FormFactorUnspecified")] FormFactorUnspecified = 0,
  [pbr::OriginalName("FormFactorOther")] FormFactorOther = 1,
  [pbr::OriginalName("FormFactorUnknown")] FormFactorUnknown = 2,
  [pbr::OriginalName("FormFactorSIMM")] FormFactorSimm = 3,
  [pbr::OriginalName("FormFactorSIP")] FormFactorSip = 4,
  [pbr::OriginalName("FormFactorChip")] FormFactorChip = 5,
  [pbr::OriginalName("FormFactorDIP")] FormFactorDip = 6,
  [pbr::OriginalName("FormFactorZIP")] FormFactorZip = 7,
  [pbr::OriginalName("FormFactorProprietaryCard")] FormFactorProprietaryCard = 8,
  [pbr::OriginalName("FormFactorDIMM")] FormFactorDimm = 9,
  [pbr::OriginalName("FormFactorTSOP")] FormFactorTsop = 10,
  [pbr::OriginalName("FormFactorRowOfChips")] FormFactorRowOfChips = 11,
  [pbr::OriginalName("FormFactorRIMM")] FormFactorRimm = 12,
  [pbr::OriginalName("FormFactorSODIMM")] FormFactorSodimm = 13,
  [pbr::OriginalName("FormFactorSRIMM")] FormFactorSrimm = 14,
  [pbr::OriginalName("FormFactorFBDIMM")] FormFactorFbdimm = 15,
  [pbr::OriginalName("FormFactorDie")] FormFactorDie = 16,
}

/// <summary>
/// Unknown at 0 is the default; NonContinous keeps its spelling both in the C# name and in the
/// attribute string.
/// </summary>
public enum DisplayFrequencyType {
  [pbr::OriginalName("DisplayFrequencyTypeUnknown")] Unknown = 0,
  [pbr::OriginalName("NonContinous")] NonContinous = 1,
  [pbr::OriginalName("Continuous")] Continuous = 2,
}

/// <summary>
/// Values 3 to 6 name other interface standards alongside the DVI entries in one range, so a single
/// value reports exactly one of them.
/// </summary>
public enum DviStandardSupport {
  [pbr::OriginalName("DviStandardSupportUnknown")] Unknown = 0,
  [pbr::OriginalName("DviIsNotDefined")] DviIsNotDefined = 1,
  [pbr::OriginalName("DviIsSupported")] DviIsSupported = 2,
  [pbr::OriginalName("HDMI_aIsSupported")] HdmiAIsSupported = 3,
  [pbr::OriginalName("HDMI_bIsSupported")] HdmiBIsSupported = 4,
  /// <summary>
  /// The C# name MddiisSupported is cased differently from the attribute string; JSON writes the
  /// attribute text.
  /// </summary>
  [pbr::OriginalName("MDDIIsSupported")] MddiisSupported = 5,
  [pbr::OriginalName("DisplayPortIsSupported")] DisplayPortIsSupported = 6,
}

/// <summary>
/// Unspecified at 0 is the unset default. The named modes run 1 to 7 in the order listed.
/// </summary>
public enum EffectivePowerMode {
  [pbr::OriginalName("EffectivePowerModeUnspecified")] Unspecified = 0,
  [pbr::OriginalName("EffectivePowerModeBatterySaver")] BatterySaver = 1,
  [pbr::OriginalName("EffectivePowerModeBetterBattery")] BetterBattery = 2,
  [pbr::OriginalName("EffectivePowerModeBalanced")] Balanced = 3,
  [pbr::OriginalName("EffectivePowerModeHighPerformance")] HighPerformance = 4,
  [pbr::OriginalName("EffectivePowerModeMaxPerformance")] MaxPerformance = 5,
  [pbr::OriginalName("EffectivePowerModeGameMode")] GameMode = 6,
  [pbr::OriginalName("EffectivePowerModeMixedReality")] MixedReality = 7,
}

/// <summary>
/// LogAlways takes 0 and so is also the value of an unset field. The rest run from Critical (1) to
/// Verbose (5). A numeric test such as level &lt;= Warning (3) therefore also admits LogAlways and
/// any never-set level.
/// </summary>
public enum EventSeverityLevel {
  [pbr::OriginalName("LogAlways")] LogAlways = 0,
  [pbr::OriginalName("Critical")] Critical = 1,
  [pbr::OriginalName("Error")] Error = 2,
  [pbr::OriginalName("Warning")] Warning = 3,
  [pbr::OriginalName("Informational")] Informational = 4,
  [pbr::OriginalName("Verbose")] Verbose = 5,
}

/// <summary>
/// Speed states take 0 to 4 and health states 5 to 8 in one range, so a single field reports either
/// a speed or a health state, never both at once.
/// </summary>
public enum FanSensorState {
  [pbr::OriginalName("FanState_Unknown")] FanStateUnknown = 0,
  [pbr::OriginalName("FanOff")] FanOff = 1,
  [pbr::OriginalName("FanLowSpeed")] FanLowSpeed = 2,
  [pbr::OriginalName("FanHighSpeed")] FanHighSpeed = 3,
  [pbr::OriginalName("FanMaxSpeed")] FanMaxSpeed = 4,
  /// <summary>Health states that the fan collector maps; they follow the speed states.</summary>
  [pbr::OriginalName("Normal")] Normal = 5,
  /// <summary>
  /// Warning and Critical share their attribute strings with EventSeverityLevel members, but they
  /// are different C# types with different numbers. For example, Warning is 6 here and 3 there, so
  /// the field's declared type decides which one a JSON string maps to.
  /// </summary>
  [pbr::OriginalName("Warning")] Warning = 6,
  [pbr::OriginalName("Critical")] Critical = 7,
  [pbr::OriginalName("Failed")] Failed = 8,
}

/// <summary>
/// FanTypeUnknown at 0 is the default; the named types are contiguous from 1 to 34.
/// </summary>
public enum FanSensorType {
  [pbr::OriginalName("FanType_Unknown")] FanTypeUnknown = 0,
  [pbr::OriginalName("CpuFan")] CpuFan = 1,
  [pbr::OriginalName("ChassisMotherboardFan")] ChassisMotherboardFan = 2,
  [pbr::OriginalName("VideoFan")] VideoFan = 3,
  [pbr::OriginalName("PowerSupplyFan")] PowerSupplyFan = 4,
  [pbr::OriginalName("ChipsetFan")] ChipsetFan = 5,
  [pbr::OriginalName("MemoryFan")] MemoryFan = 6,
  [pbr::OriginalName("PciFan")] PciFan = 7,
  [pbr::OriginalName("HarddriveFan")] HarddriveFan = 8,
  [pbr::OriginalName("PlatformFan")] PlatformFan = 9,
  [pbr::OriginalName("DockChassisMotherboardFan")] DockChassisMotherboardFan = 10,
  [pbr::OriginalName("DockVideoFan")] DockVideoFan = 11,
  [pbr::OriginalName("DockPowerSupplyFan")] DockPowerSupplyFan = 12,
  [pbr::OriginalName("DockChipsetFan")] DockChipsetFan = 13,
  [pbr::OriginalName("DockFan")] DockFan = 14,
  [pbr::OriginalName("OptionalFan")] OptionalFan = 15,
  [pbr::OriginalName("Cpu2Fan")] Cpu2Fan = 16,
  [pbr::OriginalName("Video2Fan")] Video2Fan = 17,
  /// <summary>Fan types that the fan collector maps; they follow Video2Fan.</summary>
  [pbr::OriginalName("CpuPrimaryMin")] CpuPrimaryMin = 18,
  [pbr::OriginalName("CpuSecondaryMin")] CpuSecondaryMin = 19,
  [pbr::OriginalName("SystemPrimaryMin")] SystemPrimaryMin = 20,
  [pbr::OriginalName("SystemSecondaryMin")] SystemSecondaryMin = 21,
  [pbr::OriginalName("PowerSupplyPrimaryMin")] PowerSupplyPrimaryMin = 22,
  [pbr::OriginalName("PowerSupplySecondaryMin")] PowerSupplySecondaryMin = 23,
  [pbr::OriginalName("PowerSupplyTertiaryMin")] PowerSupplyTertiaryMin = 24,
  [pbr::OriginalName("GraphicsPrimaryMin")] GraphicsPrimaryMin = 25,
  [pbr::OriginalName("GraphicsSecondaryMin")] GraphicsSecondaryMin = 26,
  [pbr::OriginalName("VariableSpeedPrimaryMin")] VariableSpeedPrimaryMin = 27,
  [pbr::OriginalName("VariableSpeedSecondaryMin")] VariableSpeedSecondaryMin = 28,
  [pbr::OriginalName("SystemVane")] SystemVane = 29,
  /// <summary>
  /// RMA, IO, TEC and PCH keep their all-caps names in both the C# member and the attribute string.
  /// </summary>
  [pbr::OriginalName("RMA")] RMA = 30,
  [pbr::OriginalName("IO")] IO = 31,
  [pbr::OriginalName("TEC")] TEC = 32,
  [pbr::OriginalName("FrontMezz")] FrontMezz = 33,
  [pbr::OriginalName("PCH")] PCH = 34,
}

#endregion
