#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Torritix.TechHub.Datatypes {

#region Enums
/// <summary>Enum for the rj45 connectivity types. In certain cases in client BIOS we aren't able to tell if an RJ45 is connected via a built in adapter, or connected via a USB RJ45. This enum gives the ability to tell what connectivity type an RJ45 is for. </summary>
public enum Rj45ConnectivityType {
  /// <summary>
  /// Zero is also what an unset field reads as, so UnknownConnectivity covers both "not reported"
  /// and "could not tell". ConnectivityDisconnected at 1 stays distinct from that default.
  /// </summary>
  [pbr::OriginalName("UnknownConnectivity")] UnknownConnectivity = 0,
  [pbr::OriginalName("ConnectivityDisconnected")] ConnectivityDisconnected = 1,
  [pbr::OriginalName("ConnectedByBuiltIn")] ConnectedByBuiltIn = 2,
  [pbr::OriginalName("ConnectedByUsb")] ConnectedByUsb = 3,
  /// <summary>
  /// Values 2 to 4 each name how a connected port is attached. A larger number still parses as that
  /// integer cast to the enum, but it matches no member, so a switch over this type needs a default
  /// branch.
  /// </summary>
  [pbr::OriginalName("ConnectedByDockingStation")] ConnectedByDockingStation = 4,
}

/// <summary>Physical medium type of the LAN interface</summary>
public enum PhysicalMedium {
  /// <summary>
  /// The schema name here is the bare "Unknown". Protobuf enum value names are scoped to the
  /// package, not to the enum. A second bare "Unknown" in the same package would clash, and the
  /// other enums here use prefixed forms such as SmiTriggerUnknown.
  /// </summary>
  [pbr::OriginalName("Unknown")] Unknown = 0,
  [pbr::OriginalName("Virtual")] Virtual = 1,
  /// <summary>
  /// JSON output and name-based parsing use "WiredLAN", not "WiredLan", so string matching against
  /// serialized JSON must use the schema spelling.
  /// </summary>
  [pbr::OriginalName("WiredLAN")] WiredLan = 2,
  [pbr::OriginalName("WirelessLAN")] WirelessLan = 3,
  [pbr::OriginalName("WirelessWAN")] WirelessWan = 4,
}

/// <summary>Power Event Codes</summary>
public enum PowerEventCode {
  /// <summary>
  /// The list jumps from 1 to 17 and also skips 2–16, 33, 77, 81–83 and 92–95. An event carrying
  /// one of those numbers still parses. Enum.IsDefined returns false for it, and ToString yields
  /// its digits rather than a name.
  /// </summary>
  [pbr::OriginalName("PowerEventCodeReserved")] Reserved = 0,
  [pbr::OriginalName("PowerEventCodePowerOn")] PowerOn = 1,
  /// <summary>
  /// ProgressEventCode also has a BiosFlashUpdate, numbered 4149. The two are separate types, so
  /// casting the integer from one to the other gives a different, or undefined, member.
  /// </summary>
  [pbr::OriginalName("PowerEventCodeBiosFlashUpdate")] BiosFlashUpdate = 17,
  [pbr::OriginalName("PowerEventCodeAcRemoved")] AcRemoved = 18,
  [pbr::OriginalName("PowerEventCodeBatteryRemoved")] BatteryRemoved = 19,
  [pbr::OriginalName("PowerEventCodeOcp")] Ocp = 20,
  [pbr::OriginalName("PowerEventCodeLowBattery")] LowBattery = 21,
  [pbr::OriginalName("PowerEventCodePwrbInPost")] PwrbInPost = 22,
  [pbr::OriginalName("PowerEventCodeSpiTamperDetected")] SpiTamperDetected = 23,
  [pbr::OriginalName("PowerEventCodeForceImmediate")] ForceImmediate = 24,
  [pbr::OriginalName("PowerEventCodeForceTimer")] ForceTimer = 25,
  [pbr::OriginalName("PowerEventCodePwrGoodFail")] PwrGoodFail = 26,
  [pbr::OriginalName("PowerEventCodeWdt")] Wdt = 27,
  [pbr::OriginalName("PowerEventCodeBatOvp")] BatOvp = 28,
  [pbr::OriginalName("PowerEventCodeBatVoltage")] BatVoltage = 29,
  [pbr::OriginalName("PowerEventCodeBatTemperature")] BatTemperature = 30,
  [pbr::OriginalName("PowerEventCodeBatTs")] BatTs = 31,
  [pbr::OriginalName("PowerEventCodeTpmError")] TpmError = 32,
  [pbr::OriginalName("PowerEventCodeForceThermal")] ForceThermal = 34,
  [pbr::OriginalName("PowerEventCodeErrCode")] ErrCode = 35,
  [pbr::OriginalName("PowerEventCodeThermalPoll")] ThermalPoll = 36,
  [pbr::OriginalName("PowerEventCodePaidCpuPeci")] PaidCpuPeci = 37,
  [pbr::OriginalName("PowerEventCodeRtcFailure")] RtcFailure = 38,
  [pbr::OriginalName("PowerEventCodePaidPwrgd")] PaidPwrgd = 39,
  [pbr::OriginalName("PowerEventCodePaidCpu")] PaidCpu = 40,
  [pbr::OriginalName("PowerEventCodePaidGfx")] PaidGfx = 41,
  [pbr::OriginalName("PowerEventCodePaidClk")] PaidClk = 42,
  [pbr::OriginalName("PowerEventCodePaidMemory")] PaidMemory = 43,
  [pbr::OriginalName("PowerEventCodePaidMemoryError")] PaidMemoryError = 44,
  [pbr::OriginalName("PowerEventCodePaidMemorySpd")] PaidMemorySpd = 45,
  [pbr::OriginalName("PowerEventCodeBiosRomFailure")] BiosRomFailure = 46,
  [pbr::OriginalName("PowerEventCodeLcdFailure")] LcdFailure = 47,
  [pbr::OriginalName("PowerEventCodeTpmReq")] TpmReq = 48,
  [pbr::OriginalName("PowerEventCodeAcpi")] Acpi = 49,
  [pbr::OriginalName("PowerEventCodeApm")] Apm = 50,
  [pbr::OriginalName("PowerEventCodeBootPassword")] BootPassword = 51,
  [pbr::OriginalName("PowerEventCodeDiskPassword")] DiskPassword = 52,
  [pbr::OriginalName("PowerEventCodeDock")] Dock = 53,
  [pbr::OriginalName("PowerEventCodePowerButton")] PowerButton = 54,
  [pbr::OriginalName("PowerEventCodePowerCycle")] PowerCycle = 55,
  [pbr::OriginalName("PowerEventCodeModule")] Module = 56,
  [pbr::OriginalName("PowerEventCodeNoVideo")] NoVideo = 57,
  [pbr::OriginalName("PowerEventCodePnp")] Pnp = 58,
  [pbr::OriginalName("PowerEventCodeHardReset")] HardReset = 59,
  [pbr::OriginalName("PowerEventCodeBiosRecoveryFileNotFound")] BiosRecoveryFileNotFound = 60,
  [pbr::OriginalName("PowerEventCodeBiosRecoveryFileNotValid")] BiosRecoveryFileNotValid = 61,
  [pbr::OriginalName("PowerEventCodeMd")] Md = 62,
  [pbr::OriginalName("PowerEventCodeFSMI")] Fsmi = 63,
  [pbr::OriginalName("PowerEventCodePaidSpiVolumeErr")] PaidSpiVolumeErr = 64,
  [pbr::OriginalName("PowerEventCodeThermalTrip")] ThermalTrip = 65,
  [pbr::OriginalName("PowerEventCodeNoS5")] NoS5 = 66,
  [pbr::OriginalName("PowerEventCodePwrbInLoop")] PwrbInLoop = 67,
  /// <summary>
  /// A C# identifier cannot start with a digit, so the member takes a leading underscore. Its
  /// OriginalName keeps "PowerEventCode4SPwrb", which is what JSON carries.
  /// </summary>
  [pbr::OriginalName("PowerEventCode4SPwrb")] _4Spwrb = 68,
  [pbr::OriginalName("PowerEventCodeAsf2ForceOff")] Asf2ForceOff = 69,
  [pbr::OriginalName("PowerEventCodePaidMeErr")] PaidMeErr = 70,
  [pbr::OriginalName("PowerEventCodeEcPowerRailFailure")] EcPowerRailFailure = 71,
  [pbr::OriginalName("PowerEventCodePwrbThermal")] PwrbThermal = 72,
  [pbr::OriginalName("PowerEventCodeMrcBiosAction")] MrcBiosAction = 73,
  [pbr::OriginalName("PowerEventCodeEcReset")] EcReset = 74,
  [pbr::OriginalName("PowerEventCodeNotUsedAoacTimer")] NotUsedAoacTimer = 75,
  [pbr::OriginalName("PowerEventCodePowerLcdFailure")] PowerLcdFailure = 76,
  [pbr::OriginalName("PowerEventCodeInvalidBatteryVoltage")] InvalidBatteryVoltage = 78,
  [pbr::OriginalName("PowerEventCodeBatteryService")] BatteryService = 79,
  [pbr::OriginalName("PowerEventCodeMemoryPowerRailFailure")] MemoryPowerRailFailure = 80,
  [pbr::OriginalName("PowerEventCodeIfuseFailure")] IfuseFailure = 84,
  [pbr::OriginalName("PowerEventCodeCpuPowerRailFailure")] CpuPowerRailFailure = 85,
  [pbr::OriginalName("PowerEventCodeHingeCable1Ocp")] HingeCable1Ocp = 86,
  [pbr::OriginalName("PowerEventCodeHingeCable2Ocp")] HingeCable2Ocp = 87,
  [pbr::OriginalName("PowerEventCodePwrbBatColdTemperature")] PwrbBatColdTemperature = 88,
  [pbr::OriginalName("PowerEventCodeForceBatColdTemperature")] ForceBatColdTemperature = 89,
  [pbr::OriginalName("PowerEventCodeAmdGlobalReset")] AmdGlobalReset = 90,
  [pbr::OriginalName("PowerEventCodeSmokelessOvpUvp")] SmokelessOvpUvp = 91,
  /// <summary>
  /// CatErr follows the 92–95 gap. Nothing above 99 is defined.
  /// </summary>
  [pbr::OriginalName("PowerEventCodeCatErr")] CatErr = 96,
  /// <summary>
  /// These three rail-failure variants (97–99) are separate from EcPowerRailFailure at 71. A
  /// numeric check for that family has to list 71 and 97–99, because the values are not contiguous.
  /// </summary>
  [pbr::OriginalName("PowerEventCodeEcPowerRailFailureNslps3")] EcPowerRailFailureNslps3 = 97,
  [pbr::OriginalName("PowerEventCodeEcPowerRailFailureNpltrst")] EcPowerRailFailureNpltrst = 98,
  [pbr::OriginalName("PowerEventCodeEcPowerRailFailureRunpwrok")] EcPowerRailFailureRunpwrok = 99,
}

/// <summary>
/// Apart from Reserved at 0, the members run without gaps from 4097 to 4149, one per number, with
/// none between 1 and 4096. A range test from StartingProcessor1 to BiosFlashUpdate inclusive
/// therefore covers exactly the listed non-zero members.
/// </summary>
public enum ProgressEventCode {
  [pbr::OriginalName("ProgressEventCodeReserved")] Reserved = 0,
  [pbr::OriginalName("ProgressEventCodeStartingProcessor1")] StartingProcessor1 = 4097,
  [pbr::OriginalName("ProgressEventCodeBad32Khz")] Bad32Khz = 4098,
  [pbr::OriginalName("ProgressEventCodeReleasingIreset")] ReleasingIreset = 4099,
  [pbr::OriginalName("ProgressEventCodeNoDimmDetected")] NoDimmDetected = 4100,
  [pbr::OriginalName("ProgressEventCodeStartingProcessor2")] StartingProcessor2 = 4101,
  [pbr::OriginalName("ProgressEventCodeStartingAtpost")] StartingAtpost = 4102,
  [pbr::OriginalName("ProgressEventCodeCmosTest")] CmosTest = 4103,
  [pbr::OriginalName("ProgressEventCodeTimerTest")] TimerTest = 4104,
  [pbr::OriginalName("ProgressEventCodeDmaTest")] DmaTest = 4105,
  [pbr::OriginalName("ProgressEventCodeRefreshTest")] RefreshTest = 4106,
  [pbr::OriginalName("ProgressEventCodeRamParityTest")] RamParityTest = 4107,
  [pbr::OriginalName("ProgressEventCodeKeyboardTest")] KeyboardTest = 4108,
  [pbr::OriginalName("ProgressEventCodeDmaPortsTest")] DmaPortsTest = 4109,
  [pbr::OriginalName("ProgressEventCodePicTect")] PicTect = 4110,
  [pbr::OriginalName("ProgressEventCodeIvect")] Ivect = 4111,
  [pbr::OriginalName("ProgressEventCodeSmiInitialization")] SmiInitialization = 4112,
  [pbr::OriginalName("ProgressEventCodeBoardId")] BoardId = 4113,
  [pbr::OriginalName("ProgressEventCodeDockStatus")] DockStatus = 4114,
  [pbr::OriginalName("ProgressEventCodeVideo")] Video = 4115,
  [pbr::OriginalName("ProgressEventCodeGeyserville")] Geyserville = 4116,
  [pbr::OriginalName("ProgressEventCodePoke")] Poke = 4117,
  [pbr::OriginalName("ProgressEventCodeGetLowVars")] GetLowVars = 4118,
  [pbr::OriginalName("ProgressEventCodePostSignOn")] PostSignOn = 4119,
  /// <summary>
  /// The schema spelling has a lowercase "i" after the prefix, while the C# name is capitalized.
  /// JSON reads and writes the lowercase form.
  /// </summary>
  [pbr::OriginalName("ProgressEventCodeinitializationRbu")] InitializationRbu = 4120,
  [pbr::OriginalName("ProgressEventCodeRbuFailed")] RbuFailed = 4121,
  [pbr::OriginalName("ProgressEventCodeTimerTickTest")] TimerTickTest = 4122,
  [pbr::OriginalName("ProgressEventCodeShutdownTest")] ShutdownTest = 4123,
  [pbr::OriginalName("ProgressEventCodeMemorySize")] MemorySize = 4124,
  [pbr::OriginalName("ProgressEventCodeTimer2Test")] Timer2Test = 4125,
  [pbr::OriginalName("ProgressEventCodeUsbInitialization")] UsbInitialization = 4126,
  [pbr::OriginalName("ProgressEventCodeMemoryTest")] MemoryTest = 4127,
  [pbr::OriginalName("ProgressEventCodeA20Setup")] A20Setup = 4128,
  [pbr::OriginalName("ProgressEventCodeRtcInitialization")] RtcInitialization = 4129,
  [pbr::OriginalName("ProgressEventCodeApciInitialization")] ApciInitialization = 4130,
  [pbr::OriginalName("ProgressEventCodeSuperIoInitialization")] SuperIoInitialization = 4131,
  [pbr::OriginalName("ProgressEventCodePnpInitialization")] PnpInitialization = 4132,
  [pbr::OriginalName("ProgressEventCodePcmciaInitialization")] PcmciaInitialization = 4133,
  [pbr::OriginalName("ProgressEventCodeModulesInitialization")] ModulesInitialization = 4134,
  [pbr::OriginalName("ProgressEventCodeDisketteInitialization")] DisketteInitialization = 4135,
  [pbr::OriginalName("ProgressEventCodePasswordSetup")] PasswordSetup = 4136,
  [pbr::OriginalName("ProgressEventCodeHdSetup")] HdSetup = 4137,
  [pbr::OriginalName("ProgressEventCodeHdDiagnostics")] HdDiagnostics = 4138,
  [pbr::OriginalName("ProgressEventCodePanelDiagnostics")] PanelDiagnostics = 4139,
  [pbr::OriginalName("ProgressEventCodeSmbios")] Smbios = 4140,
  [pbr::OriginalName("ProgressEventCodePnpOptionRoms")] PnpOptionRoms = 4141,
  [pbr::OriginalName("ProgressEventCodeEnablingNmi")] EnablingNmi = 4142,
  [pbr::OriginalName("ProgressEventCodeLowPost")] LowPost = 4143,
  [pbr::OriginalName("ProgressEventCodeBatteryTest")] BatteryTest = 4144,
  [pbr::OriginalName("ProgressEventCodeSmiUpdate")] SmiUpdate = 4145,
  [pbr::OriginalName("ProgressEventCodeUsbReset")] UsbReset = 4146,
  [pbr::OriginalName("ProgressEventCodeHardwareError")] HardwareError = 4147,
  [pbr::OriginalName("ProgressEventCodeDisablingUsb")] DisablingUsb = 4148,
  [pbr::OriginalName("ProgressEventCodeBiosFlashUpdate")] BiosFlashUpdate = 4149,
}

/// <summary>Smi trigger type</summary>
public enum SmiTrigger {
  /// <summary>
  /// Unknown is the default. The two named triggers are distinguished only by value 1 versus 2.
  /// </summary>
  [pbr::OriginalName("SmiTriggerUnknown")] Unknown = 0,
  [pbr::OriginalName("SmiTriggerWmi")] Wmi = 1,
  [pbr::OriginalName("SmiTriggerIoctl")] Ioctl = 2,
}

/// <summary>Power status</summary>
public enum PowerStatus {
  /// <summary>
  /// Because zero is UnknownPowerStatus, an unset field never reads as AdapterConnected or
  /// OnBattery.
  /// </summary>
  [pbr::OriginalName("UnknownPowerStatus")] UnknownPowerStatus = 0,
  [pbr::OriginalName("AdapterConnected")] AdapterConnected = 1,
  [pbr::OriginalName("OnBattery")] OnBattery = 2,
}

/// <summary>Item installed status</summary>
public enum ItemInstalledStatus {
  /// <summary>
  /// An unset field lands on Undefiend (0), not on StatusUnknown (3). That lets a reader separate
  /// "never filled in" from "reported as unknown", with Invalid (4) as a third reported state.
  /// </summary>
  [pbr::OriginalName("ItemInstalledStatusUndefiend")] Undefiend = 0,
  [pbr::OriginalName("ItemInstalledStatusInstalled")] Installed = 1,
  [pbr::OriginalName("ItemInstalledStatusNotInstalled")] NotInstalled = 2,
  [pbr::OriginalName("ItemInstalledStatusStatusUnknown")] StatusUnknown = 3,
  [pbr::OriginalName("ItemInstalledStatusInvalid")] Invalid = 4,
}

/// <summary>Signal type</summary>
public enum SignalType {
  [pbr::OriginalName("SignalTypeUnknown")] Unknown = 0,
  /// <summary>
  /// Analog and Digital use bare schema names with no SignalType prefix. Only the zero member is
  /// prefixed.
  /// </summary>
  [pbr::OriginalName("Analog")] Analog = 1,
  [pbr::OriginalName("Digital")] Digital = 2,
}

/// <summary>Item requirement</summary>
public enum ItemRequirement {
  [pbr::OriginalName("ItemRequirementUndefined")] Undefined = 0,
  [pbr::OriginalName("ItemRequirementOptional")] Optional = 1,
  [pbr::OriginalName("ItemRequirementRequired")] Required = 2,
  /// <summary>
  /// Intruder and RequiredUntilPulled sit between Required and Invalid. A numeric "at least
  /// Required" test would therefore also take in 3, 4 and 5, so comparisons should name the
  /// members.
  /// </summary>
  [pbr::OriginalName("ItemRequirementIntruder")] Intruder = 3,
  [pbr::OriginalName("ItemRequirementRequiredUntilPulled")] RequiredUntilPulled = 4,
  [pbr::OriginalName("ItemRequirementInvalid")] Invalid = 5,
}

/// <summary>Type of allowed 3rd party security products</summary>
public enum SecurityProductType {
  /// <summary>
  /// Zero is the unset default. Each named product kind has its own value from 1 to 3, so they are
  /// not combinable flags.
  /// </summary>
  [pbr::OriginalName("SecurityProductTypeUnknown")] Unknown = 0,
  [pbr::OriginalName("Firewall")] Firewall = 1,
  [pbr::OriginalName("AntiVirus")] AntiVirus = 2,
  [pbr::OriginalName("Spyware")] Spyware = 3,
}

/// <summary>
/// This enum has no unknown or none member. Zero is Activators, so an unset field cannot be told
/// apart from a real Activators value. Numbers 4 and 5 are not defined.
/// </summary>
public enum OffenderType {
  [pbr::OriginalName("Activators")] Activators = 0,
  [pbr::OriginalName("FxDevices")] FxDevices = 1,
  [pbr::OriginalName("PdcPhases")] PdcPhases = 2,
  [pbr::OriginalName("Processors")] Processors = 3,
  [pbr::OriginalName("PepPreVetoes")] PepPreVetoes = 6,
  [pbr::OriginalName("SocSubsystems")] SocSubsystems = 7,
}

/// <summary>Freefall sensor status</summary>
public enum FreefallSensorStatus {
  /// <summary>
  /// Zero is the invalid default. The remaining values rise in the order Started, Ongoing, Ended.
  /// </summary>
  [pbr::OriginalName("InvalidFreefallStatus")] InvalidFreefallStatus = 0,
  /// <summary>freefall initiated by shock</summary>
  [pbr::OriginalName("Started")] Started = 1,
  /// <summary>freefall is ongoing</summary>
  [pbr::OriginalName("Ongoing")] Ongoing = 2,
  /// <summary>freefall is ended</summary>
  [pbr::OriginalName("Ended")] Ended = 3,
}

/// <summary>Freefall sensor state</summary>
public enum FreefallSensorState {
  /// <summary>
  /// Zero stands for no state. A field that was never set reads as NoFreefallSensorState rather
  /// than Unavailable.
  /// </summary>
  [pbr::OriginalName("NoFreefallSensorState")] NoFreefallSensorState = 0,
  /// <summary>freefall sensor is unavailable</summary>
  [pbr::OriginalName("Unavailable")] Unavailable = 1,
  /// <summary>freefall sensor is available</summary>
  [pbr::OriginalName("Available")] Available = 2,
  /// <summary>freefall sensor is operational</summary>
  [pbr::OriginalName("Operational")] Operational = 3,
}

/// <summary>Restore Event Type</summary>
public enum RestoreEventType {
  /// <summary>
  /// After the zero default, the defined values start at 100. Nothing from 1 to 99 has a member.
  /// </summary>
  [pbr::OriginalName("RestoreEventTypeUnknown")] Unknown = 0,
  /// <summary>Event that represents system change will be applied. Will be followed by one of the below event types</summary>
  [pbr::OriginalName("BeginSystemChange")] BeginSystemChange = 100,
  /// <summary>Event, that represents end of system change.</summary>
  [pbr::OriginalName("EndSystemChange")] EndSystemChange = 101,
  /// <summary>Event, that represents begin of nested system change.</summary>
  [pbr::OriginalName("BeginNestedSystemChange")] BeginNestedSystemChange = 102,
  /// <summary>Event, that represents end of nested system change.</summary>
  [pbr::OriginalName("EndNestedSystemChange")] EndNestedSystemChange = 103,
}

/// <summary>Restore Point Type</summary>
public enum RestorePointType {
  /// <summary>
  /// Zero here is a real point type, so an unset field reads as ApplicationInstall. Numbers 2–5, 8,
  /// 9 and 11 are not defined.
  /// </summary>
  [pbr::OriginalName("ApplicationInstall")] ApplicationInstall = 0,
  [pbr::OriginalName("ApplicationUninstall")] ApplicationUninstall = 1,
  [pbr::OriginalName("Restore")] Restore = 6,
  [pbr::OriginalName("Checkpoint")] Checkpoint = 7,
  [pbr::OriginalName("DeviceDriverInstall")] DeviceDriverInstall = 10,
  [pbr::OriginalName("ModifySettings")] ModifySettings = 12,
  [pbr::OriginalName("CancelledOperation")] CancelledOperation = 13,
  [pbr::OriginalName("BackupRecovery")] BackupRecovery = 14,
}

/// <summary>Suspend/resume event type</summary>
public enum SuspendResumeEventType {
  /// <summary>Default value. Should never be here as valid value</summary>
  [pbr::OriginalName("None")] None = 0,
  /// <summary>Entered suspend mode via default method. Can transition to ModernStandby/Hibernate</summary>
  [pbr::OriginalName("Suspend")] Suspend = 1,
  /// <summary>System resumed from suspend mode via default method</summary>
  [pbr::OriginalName("Resume")] Resume = 2,
  /// <summary>Entered low power ModernStandby mode from default suspend mode. Can transition to Resume</summary>
  [pbr::OriginalName("ModernStandby")] ModernStandby = 3,
  /// <summary>Resumed from low power ModernStandby mode. This is appended to ModernStandby on resume, so ModernStandby and ResumeModernStandby will always come in pairs when EventType is Resume/ModernStandby</summary>
  [pbr::OriginalName("ResumeFromModernStandby")] ResumeFromModernStandby = 4,
  /// <summary>Entered Hibernate mode from default suspend mode. Can transition to Resume</summary>
  [pbr::OriginalName("Hibernate")] Hibernate = 5,
  /// <summary>Resumed from hibernate mode. Comes right after Hibernate on resume, so Hibernate and ResumeHibernate will always come in pairs when EventType is Resume/Hibernate</summary>
  [pbr::OriginalName("ResumeFromHibernate")] ResumeFromHibernate = 6,
}

/// <summary>OS Uptime Error Code</summary>
public enum OsUptimeErrorCode {
  /// <summary>
  /// Success is the zero default, so a result that was never set reads as Success. This value alone
  /// cannot tell a missing result from a successful one.
  /// </summary>
  [pbr::OriginalName("Success")] Success = 0,
  [pbr::OriginalName("InProgress")] InProgress = 1,
  [pbr::OriginalName("Failure")] Failure = 2,
  [pbr::OriginalName("Timeout")] Timeout = 3,
  /// <summary>New values, as the event log collector's uptime handler reports them (OperatingSystemUptimeInfo.proto).</summary>
  [pbr::OriginalName("UnknownError")] UnknownError = 4,
  /// <summary>
  /// This is the highest defined number. A reader that treats everything above Timeout as an error
  /// picks up both newer codes.
  /// </summary>
  [pbr::OriginalName("ErrorInPerformanceCounter")] ErrorInPerformanceCounter = 5,
}

/// <summary>Mbn ready state</summary>
public enum MbnReadyState {
  /// <summary>
  /// Off is the zero default, so an unset ready state reads as Off.
  /// </summary>
  [pbr::OriginalName("MbnReadyStateOff")] Off = 0,
  [pbr::OriginalName("MbnReadyStateInitialized")] Initialized = 1,
  [pbr::OriginalName("MbnReadyStateSimNotInserted")] SimNotInserted = 2,
  [pbr::OriginalName("MbnReadyStateBadSim")] BadSim = 3,
  [pbr::OriginalName("MbnReadyStateFailure")] Failure = 4,
  [pbr::OriginalName("MbnReadyStateNotActivated")] NotActivated = 5,
  [pbr::OriginalName("MbnReadyStateDeviceLocked")] DeviceLocked = 6,
  [pbr::OriginalName("MbnReadyStateDeviceBlocked")] DeviceBlocked = 7,
  [pbr::OriginalName("MbnReadyStateNoEsimProfile")] NoEsimProfile = 8,
}

/// <summary>Fingerprint Sensor Vendor Name</summary>
public enum FingerprintSensorVendorName {
  /// <summary>
  /// The schema name is snake_case, and C# sees the PascalCase form. JSON output uses
  /// "unknown_fingerprint_vendor".
  /// </summary>
  [pbr::OriginalName("unknown_fingerprint_vendor")] UnknownFingerprintVendor = 0,
  [pbr::OriginalName("Crossmatch")] Crossmatch = 1,
  [pbr::OriginalName("Synaptics")] Synaptics = 2,
  [pbr::OriginalName("Goodix")] Goodix = 3,
  /// <summary>
  /// The schema spelling "FPC" is what JSON uses. C# exposes it as Fpc.
  /// </summary>
  [pbr::OriginalName("FPC")] Fpc = 4,
  [pbr::OriginalName("Elan")] Elan = 5,
}

/// <summary>MBN data class</summary>
public enum MbnDataClass {
  [pbr::OriginalName("MbnDataClassNone")] None = 0,
  [pbr::OriginalName("MbnDataClassGprs")] Gprs = 1,
  [pbr::OriginalName("MbnDataClassEdge")] Edge = 2,
  [pbr::OriginalName("MbnDataClassUmts")] Umts = 3,
  [pbr::OriginalName("MbnDataClassHsdpa")] Hsdpa = 4,
  [pbr::OriginalName("MbnDataClassHsupa")] Hsupa = 5,
  [pbr::OriginalName("MbnDataClassLte")] Lte = 6,
  /// <summary>
  /// The underscore is needed because C# names cannot start with a digit. The schema spelling uses
  /// a lowercase "g" ("5gNonStandalone"), which JSON keeps.
  /// </summary>
  [pbr::OriginalName("MbnDataClass5gNonStandalone")] _5GNonStandalone = 7,
  [pbr::OriginalName("MbnDataClass5gStandalone")] _5GStandalone = 8,
  [pbr::OriginalName("MbnDataClass1xRtt")] _1XRtt = 9,
  [pbr::OriginalName("MbnDataClass1xEvDo")] _1XEvDo = 10,
  [pbr::OriginalName("MbnDataClass1xEvDoRevA")] _1XEvDoRevA = 11,
  [pbr::OriginalName("MbnDataClass1xXevDv")] _1XXevDv = 12,
  [pbr::OriginalName("MbnDataClass3xRtt")] _3XRtt = 13,
  [pbr::OriginalName("MbnDataClass1xEvDoRevB")] _1XEvDoRevB = 14,
  [pbr::OriginalName("MbnDataClassUmb")] Umb = 15,
  /// <summary>
  /// The values run 0 to 16 in sequence, not as bit flags. OR-ing members collides: Gprs | Edge is
  /// 1 | 2 = 3, which is Umts. A set of several data classes therefore cannot be held in one value
  /// of this type.
  /// </summary>
  [pbr::OriginalName("MbnDataClassCustom")] Custom = 16,
}

/// <summary>MBN cellular class</summary>
public enum MbnCellularClass {
  /// <summary>
  /// None is the zero default. Gsm and Cdma are the only named classes, so any other number parses
  /// without a name.
  /// </summary>
  [pbr::OriginalName("MbnCellularClassNone")] None = 0,
  [pbr::OriginalName("MbnCellularClassGsm")] Gsm = 1,
  [pbr::OriginalName("MbnCellularClassCdma")] Cdma = 2,
}

#endregion

}

#endregion
