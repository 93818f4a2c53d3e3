#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using sys = global::System;

namespace Torritix.TechHub.Datatypes {

  /// <summary>
  /// ThermalEventCode is an extended enumeration for CIM_SensorAlarm/ThermalTable
  /// </summary>
  public enum ThermalEventCode {
    /// <summary>
    /// Every nonzero code is a distinct power of two, so several codes can share one integer
    /// without clashing. Zero sets no bit and is also what protobuf reads when the field is absent.
    /// A new code should take the next unused bit, 256.
    /// </summary>
    [pbr::OriginalName("ThermalEventCodeReserved")] Reserved = 0,
    [pbr::OriginalName("ThermalEventCodeFan1Stopped")] Fan1Stopped = 1,
    [pbr::OriginalName("ThermalEventCodeCriticalTemperatureShutdown")] CriticalTemperatureShutdown = 2,
    [pbr::OriginalName("ThermalEventCodeFan2Stopped")] Fan2Stopped = 4,
    [pbr::OriginalName("ThermalEventCodeSystemBoardThermalTrip")] SystemBoardThermalTrip = 8,
    [pbr::OriginalName("ThermalEventCodeOpenCircuitToRemoteDiode")] OpenCircuitToRemoteDiode = 16,
    [pbr::OriginalName("ThermalEventCodeThermalSensorStuck")] ThermalSensorStuck = 32,
    [pbr::OriginalName("ThermalEventCodeCannotAccessSensor")] CannotAccessSensor = 64,
    [pbr::OriginalName("ThermalEventCodeCpuThermalTrip")] CpuThermalTrip = 128,
  }

  /// <summary>
  /// ThermalLocation is an extended enumeration for CIM_SensorAlarm/ThermalTable.
  /// </summary>
  public enum ThermalLocation {
    /// <summary>
    /// Unknown thermal location.
    /// </summary>
    [pbr::OriginalName("ThermalLocationUnknown")] Unknown = 0,
    /// <summary>
    /// CPU external sensor
    /// </summary>
    [pbr::OriginalName("ThermalLocationCpuExternal")] CpuExternal = 1,
    /// <summary>
    /// The numbers here are the serialized values, so renumbering breaks stored and exchanged data.
    /// The memory slots are deliberately non-contiguous (3, 8 and 12), and the next free value is
    /// 15.
    /// </summary>
    [pbr::OriginalName("ThermalLocationVideo")] Video = 2,
    /// <summary>
    /// Memory located temperature
    /// </summary>
    [pbr::OriginalName("ThermalLocationMemory1")] Memory1 = 3,
    /// <summary>
    /// Platform located temperature
    /// </summary>
    [pbr::OriginalName("ThermalLocationPlatform")] Platform = 4,
    [pbr::OriginalName("ThermalLocationAmbient")] Ambient = 5,
    [pbr::OriginalName("ThermalLocationHarddrive")] Harddrive = 6,
    /// <summary>
    /// CPU internal sensor
    /// </summary>
    [pbr::OriginalName("ThermalLocationCpuInternal")] CpuInternal = 7,
    /// <summary>
    /// Allow other memory located temp to report
    /// </summary>
    [pbr::OriginalName("ThermalLocationMemory2")] Memory2 = 8,
    [pbr::OriginalName("ThermalLocationChipset")] Chipset = 9,
    [pbr::OriginalName("ThermalLocationCharger")] Charger = 10,
    [pbr::OriginalName("ThermalLocationBackPanel")] BackPanel = 11,
    /// <summary>
    /// Allow other memory located temp to report
    /// </summary>
    [pbr::OriginalName("ThermalLocationMemory3")] Memory3 = 12,
    [pbr::OriginalName("ThermalLocationLte")] Lte = 13,
    /// <summary>
    /// System on chip sensor; the file descriptor of this enum does not list it.
    /// </summary>
    [pbr::OriginalName("ThermalLocationSoc")] SOC = 14,
  }

  /// <summary>
  /// These values are ordinals, not version numbers. For example, Usb30 is 3 rather than 30, so
  /// compare against the members instead of parsing the number.
  /// </summary>
  public enum USBVersion {
    /// <summary>
    /// Zero is the protobuf default, so an unset field reads as unknown.
    /// </summary>
    [pbr::OriginalName("USB_Unknown")] UsbUnknown = 0,
    [pbr::OriginalName("USB_1_0")] Usb10 = 1,
    [pbr::OriginalName("USB_2_0")] Usb20 = 2,
    [pbr::OriginalName("USB_3_0")] Usb30 = 3,
  }

}

#endregion Designer generated code
