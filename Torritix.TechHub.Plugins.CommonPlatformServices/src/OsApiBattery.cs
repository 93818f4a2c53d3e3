using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System.Collections;
using System.Globalization;
using System.Management;
using System.Runtime.Versioning;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

/// <summary>
/// Represent Battery interface using supplied <paramref name="osApiCaller"/> through OS API call.
/// </summary>
[SupportedOSPlatform("windows")]
public partial class OsApiBattery : IBattery
{
  /// <summary>
  /// The ROOT\WMI classes (BatteryStaticData, BatteryFullChargedCapacity, BatteryStatus,
  /// BatteryCycleCount) are matched to this battery by InstanceName. The ROOT\CIMV2 classes
  /// (Win32_Battery, Win32_PortableBattery) are matched by Name against the DeviceName read from
  /// BatteryStaticData.
  /// </summary>
  internal const string RootWmiNamespace = @"ROOT\WMI";
  internal const string RootCimv2Namespace = @"ROOT\CIMV2";
  internal const string Win32BatteryClass = "Win32_Battery";
  internal const string Win32PortableBatteryClass = "Win32_PortableBattery";
  internal const string BatteryStaticDataClass = "BatteryStaticData";
  internal const string BatteryFCCapacityClass = "BatteryFullChargedCapacity";
  internal const string BatteryStatusClass = "BatteryStatus";
  internal const string BatteryCycleCountClass = "BatteryCycleCount";

  private readonly IDtpLog? _log;
  /// <summary>
  /// Every query goes through ?., so a null caller behaves like an unreachable namespace. Most
  /// getters then throw DtpException. GetCycleCount returns 0, and GetDeviceName and
  /// GetManufacturerName return an empty string.
  /// </summary>
  private readonly IOsApiCaller? _osApiCaller;

  /// <summary>
  /// Initializes a new instance of the <see cref="OsApiBattery"/> class.
  /// </summary>
  /// <param name="instanceId">
  /// The <paramref name="instanceId"/> parameter can be null or an empty string.
  /// </param>
  /// <param name="osApiCaller">
  /// The value of <paramref name="osApiCaller"/> parameter cannot be <see langword="null"/>.
  /// </param>
  /// <param name="log">
  /// The value of <paramref name="log"/> parameter cannot be <see langword="null"/>.
  /// </param> 
  public OsApiBattery(string? instanceId, IOsApiCaller? osApiCaller, IDtpLog? log)
  {
    BatteryInstanceId = instanceId;
    _log = log;
    _osApiCaller = osApiCaller;
  }

  /// <summary>
  /// Gets the WMI instance name of the battery.
  /// </summary>
  public string? BatteryInstanceId { get; }

  /// <summary>
  /// Returns the full charge cycle count for the battery instance.
  /// </summary>
  /// <returns> 
  /// The number of full charge cycle that the battery instance has gone through.
  /// If the value cannot be retrieved then returns 0. 
  /// </returns>
  public int GetCycleCount()
  {
    // 0 is also the result when no instance matches or any step throws.
    int batteryCycleCount = 0;
    try
    {
      using var managementObjects = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryCycleCountClass);
      if (managementObjects != null)
      {
        // Only the first BatteryCycleCount instance whose InstanceName matches, ignoring case, is
        // used.
        foreach (var mgmtObj in managementObjects)
        {
          if ((mgmtObj["InstanceName"] as string) is string wmiInstanceName
            && string.Equals(BatteryInstanceId, wmiInstanceName, StringComparison.OrdinalIgnoreCase))
          {
            // WMI returns CycleCount boxed as uint, and unboxing must name the exact type, so it
            // is unboxed to uint and then converted. A direct (int) cast would throw
            // InvalidCastException. In the default unchecked context a count above int.MaxValue
            // would wrap to a negative number.
            batteryCycleCount = (int)(uint)mgmtObj["CycleCount"];
            _log?.Info($"OS API: {nameof(GetCycleCount)} : battery cycle count {batteryCycleCount}");
            break;
          }
        }
      }
      return batteryCycleCount;
    }
    catch (Exception ex)
    {
      _log?.Debug("Exception when handling OS battery cycle count " + ex.Message);
      return batteryCycleCount;
    }
  }

  /// <summary>
  /// Gets the battery instance designed capacity from ROOT\WMI\BatteryStaticData WMI class,
  /// in the <paramref name="units"/> capacity unit.
  /// </summary>
  /// <param name="units">
  /// The <see cref="CapacityUnits"/> value. Can be <see langword="null"/> and the default value will be mWh.
  /// </param>
  /// <returns>
  /// When <paramref name="units"/> is <see cref="CapacityUnits.mWh"/>, returns the 
  /// value of the DesignedCapacity property (reported in mWh).
  /// When <paramref name="units"/> is <see cref="CapacityUnits.mAh"/>, returns the 
  /// value of the DesignedCapacity property divided by the design voltage of the battery.
  /// </returns>
  /// <exception cref="DtpException">
  /// The <see cref="DtpException"/> exception is thrown when error occurs while reading
  /// battery design capacity.
  /// </exception>
  public int GetDesignCapacity(CapacityUnits? units = null)
  {
    // Returns null when no instance matches, and the caller turns that into a DtpException. An
    // instance whose property cannot be read is logged and skipped, so one bad row does not hide a
    // later match. Only an unreachable query throws from here.
    int? GetDesignCapacity()
    {
      using var managementObjects = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStaticDataClass);
      if (managementObjects == null)
      {
        throw new DtpException("Cannot reach the " + RootWmiNamespace + "\\" + BatteryStaticDataClass);
      }
      foreach (var mgmtObj in managementObjects)
      {
        try
        {
          if ((mgmtObj["InstanceName"] as string) is string wmiInstanceName
            && string.Equals(BatteryInstanceId, wmiInstanceName, StringComparison.OrdinalIgnoreCase))
          {
            return (int)(uint)mgmtObj["DesignedCapacity"];
          }
        }
        catch (Exception ex)
        {
          _log?.Info($"Cannot retrieve a property for battery {BatteryInstanceId} (WMI path is {mgmtObj.Path?.ToString() ?? "(unknown)"})")
                .Debug(ex);
          continue;
        }
      }
      return default;
    }

    // A null unit means mWh. A number cast to CapacityUnits that names no member is rejected
    // before any WMI query runs.
    if (units is null) units = CapacityUnits.mWh;
    else if (!Enum.IsDefined(units.Value)) throw new ArgumentOutOfRangeException(nameof(units));

    try
    {
      var designCapacity = GetDesignCapacity();
      if (designCapacity is null)
        throw new DtpException($"The {BatteryInstanceId} battery's design capacity could not be retrieved");
      _log?.Info($"OS API: {nameof(GetDesignCapacity)} : WMI battery design capacity {designCapacity}");
      switch (units.Value)
      {
        case CapacityUnits.mAh:
          // GetDesignVoltage reports millivolts, so multiplying by 0.001 gives volts and the
          // division below lands in mAh.
          double voltageInV = GetDesignVoltage() * 0.001;
          // Dividing by 0.0 gives infinity, and converting that to int yields no usable number, so
          // a zero voltage is rejected first.
          if (voltageInV == 0d && units.Value == CapacityUnits.mAh)
            throw new DtpException("OS API battery design capacity in mAh cannot be computed because its voltage is 0.");
          // mWh divided by volts gives mAh. For example, 50000 mWh at a design voltage of 11100 mV
          // is 50000 / 11.1 = 4504.5, truncated to 4504.
          return (int)((designCapacity ?? 0) / voltageInV);
        case CapacityUnits.mWh:
          return designCapacity.Value;
      }
      // Not possible, but compilers cannot know.
      throw new ArgumentException($"Unknown {units.Value} unit", nameof(units));
    }
    catch (Exception ex)
    {
      _log?.Info($"Exception when handling OS API battery design capacity {ex.Message}")
            .Debug(ex);
      // The exception is rethrown after logging, so callers still see the original exception and
      // stack.
      throw;
    }
  }

  /// <summary>
  /// Gets the battery design voltage in mV from BatteryStaticData 
  /// and Win32_Battery data.
  /// </summary>
  /// <exception cref="DtpException">
  /// The <see cref="DtpException"/> exception is thrown when error occurs while reading
  /// battery design voltage.
  /// </exception>   
  public int GetDesignVoltage()
  {
    int designVoltage = -1;
    try
    {
      string battName;
      // Query 1 - Get Battery Device Name from BatteryStaticDataClass WMI Class
      using var batStaticDatas = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStaticDataClass);

      if (batStaticDatas is null)
        throw new DtpException("No valid data returned by osApiCaller from BatteryStaticDataClass");

      // This step turns the instance name into the DeviceName that Win32_Battery is matched on.
      // Without a name the second query has nothing to join on, hence the throw.
      battName = batStaticDatas
        .Where(bat =>
          bat["InstanceName"] as string is string wmiInstanceName
        && string.Equals(BatteryInstanceId, wmiInstanceName, StringComparison.OrdinalIgnoreCase)
        ).Select(bat => bat["DeviceName"] as string).FirstOrDefault();
      if (string.IsNullOrEmpty(battName))
        throw new DtpException("Battery Name returned by osApiCaller from BatteryStaticDataClass is invalid");

      // Query 2 - Get the design voltage using Win32_Battery class. This works for both AD and ADD6 designs
      using var win32Bats = _osApiCaller?.MakeOsWmiQuery(RootCimv2Namespace, Win32BatteryClass);

      if (win32Bats is null)
        throw new DtpException("No valid data returned by osApiCaller from Win32BatteryClass");

      foreach (ManagementObject batterySDObj in batStaticDatas)
      {
        // Win32_Battery is linked to this battery only through DeviceName, compared
        // case-insensitively with its Name. DesignVoltage arrives boxed as ulong, so it is unboxed
        // to ulong before narrowing to int.
        designVoltage = win32Bats
              .Where(bat => bat["Name"] as string is string caption
                         && string.Equals(battName, caption, StringComparison.OrdinalIgnoreCase))
                         .Select(bat => (int)(ulong)bat["DesignVoltage"]).DefaultIfEmpty(-1).First();
        _log?.Info($"OS API: {nameof(GetDesignVoltage)} : battery design voltage {designVoltage}");
      }
      if (designVoltage == -1)
        throw new DtpException("Unable to read battery design voltage using osApiCaller");

      return designVoltage;
    }
    catch (Exception ex)
    {
      _log?.Debug("Exception when handling OS API battery design voltage " + ex.Message);
      throw;
    }
  }

  /// <summary>
  /// Returns the device name for the battery instance.
  /// </summary>
  /// <returns> 
  /// The battery instance's device name.
  /// If the value cannot be retrieved then an empty string will be returned. 
  /// </returns>
  public string GetDeviceName()
  {
    var batteryDeviceName = string.Empty;
    try
    {
      using var managementObjects = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStaticDataClass);
      if (managementObjects != null)
      {
        foreach (var mgmtObj in managementObjects)
        {
          if ((mgmtObj["InstanceName"] as string) is string wmiInstanceName
            && string.Equals(BatteryInstanceId, wmiInstanceName, StringComparison.OrdinalIgnoreCase))
          {
            batteryDeviceName = mgmtObj["DeviceName"] as string;
            _log?.Info("OS API: GetDeviceName : battery name " + batteryDeviceName);
            break;
          }
        }
      }
      return batteryDeviceName;
    }
    catch (Exception ex)
    {
      _log?.Debug("Exception when handling OS API battery device name " + ex.Message);
      return batteryDeviceName;
    }
  }

  /// <summary>
  /// Returns the full charge capacity for battery instance in requested units reading from
  /// ROOT\WMI\BatteryFullChargedCapacity.<br />
  /// The <paramref name="units"/> parameter can be set to <see cref="CapacityUnits.mWh"/> (default) or
  /// <see cref="CapacityUnits.mAh"/>.
  /// </summary>
  /// <param name="units">
  /// The <see cref="CapacityUnits"/> value. Can be <see langword="null"/> and the default value will be mWh.
  /// </param> 
  /// <returns>
  /// When <paramref name="units"/> is <see cref="CapacityUnits.mWh"/>, returns the 
  /// value of the FullChargedCapacity property (reported in mWh).
  /// When <paramref name="units"/> is <see cref="CapacityUnits.mAh"/>, returns the 
  /// value of the FullChargedCapacity property divided by the battery voltage.
  /// </returns>
  /// <exception cref="DtpException">
  /// The <see cref="DtpException"/> exception is thrown when error occurs while reading
  /// battery full charge capacity.
  /// </exception>
  public int GetFullChargeCapacity(CapacityUnits? units = null)
  {
    // Same lookup as the design capacity: null when nothing matches, and unreadable rows are
    // skipped.
    int? GetFullChargeCapacity()
    {
      using var managementObjects = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryFCCapacityClass);
      if (managementObjects == null)
      {
        throw new DtpException("Cannot reach the " + RootWmiNamespace + "\\" + BatteryFCCapacityClass);
      }
      foreach (var mgmtObj in managementObjects)
      {
        try
        {
          if ((mgmtObj["InstanceName"] as string) is string wmiInstanceName
            && string.Equals(BatteryInstanceId, wmiInstanceName, StringComparison.OrdinalIgnoreCase))
          {
            return (int)(uint)mgmtObj["FullChargedCapacity"];
          }
        }
        catch (Exception ex)
        {
          _log?.Info($"Cannot retrieve a property for battery {BatteryInstanceId} (WMI path is {mgmtObj.Path?.ToString() ?? "(unknown)"})")
                .Debug(ex);
          continue;
        }
      }
      return default;
    }

    if (units is null) units = CapacityUnits.mWh;
    else if (!Enum.IsDefined(units.Value)) throw new ArgumentOutOfRangeException(nameof(units));

    try
    {
      var capacity = GetFullChargeCapacity();
      if (capacity is null)
        throw new DtpException($"The {BatteryInstanceId} battery's full charge capacity could not be retrieved");
      _log?.Info($"OS API: {nameof(GetFullChargeCapacity)} : battery full charged capacity {capacity}");
      switch (units.Value)
      {
        case CapacityUnits.mAh:
          // Full charge capacity is converted with the present voltage from BatteryStatus, not the
          // design voltage, so the mAh figure moves with the voltage. For example, 45000 mWh is
          // 3750 mAh at 12000 mV and 4000 mAh at 11250 mV.
          double voltageInV = GetVoltage() * 0.001;
          if (voltageInV == 0d && units.Value == CapacityUnits.mAh)
            throw new DtpException("OS API battery full charge capacity in mAh cannot be computed because its voltage is 0.");
          return (int)((capacity ?? 0) / voltageInV);
        case CapacityUnits.mWh:
          return capacity.Value;
      }
      // Not possible, but compilers cannot know.
      throw new ArgumentException($"Unknown {units.Value} unit", nameof(units));
    }
    catch (Exception ex)
    {
      _log?.Info($"Exception when handling OS API battery full charge capacity {ex.Message}")
            .Debug(ex);
      throw;
    }
  }

  /// <summary>
  /// Returns the manufacturer name for the battery instance.
  /// </summary>
  /// <returns> 
  /// The battery instance's manufacturer name.
  /// If the value cannot be retrieved then an empty string will be returned. 
  /// </returns>
  public string GetManufacturerName()
  {
    var batteryManufacturerName = string.Empty;
    try
    {
      using var managementObjects = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStaticDataClass);
      if (managementObjects != null)
      {
        foreach (var mgmtObj in managementObjects)
        {
          if ((mgmtObj["InstanceName"] as string) is string wmiInstanceName
            && string.Equals(BatteryInstanceId, wmiInstanceName, StringComparison.OrdinalIgnoreCase))
          {
            batteryManufacturerName = mgmtObj["ManufactureName"] as string;
            _log?.Info("OS API: GetManufacturerName : battery manufacturer name " + batteryManufacturerName);
            break;
          }
        }
      }
      return batteryManufacturerName;
    }
    catch (Exception ex)
    {
      _log?.Debug("Exception when handling OS API battery manufacturer name " + ex.Message);
      return batteryManufacturerName;
    }
  }

  /// <summary>
  /// Gets the RelativeStateOfCharge on OS interface uing WIN32_Battery class.
  /// </summary>
  /// <returns>
  /// Returns int as the battery charge percentage remaining from the BatteryPropertyRelativeStateOfCharge property
  /// in WIN32_Battery class.
  /// </returns>
  public int GetRelativeStateOfCharge()
  {
    int chargePercentage = -1;
    try
    {
      string battName;
      // Query 1 - Get Battery Device Name from BatteryStaticDataClass WMI Class
      using var batStaticDatas = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStaticDataClass);

      if (batStaticDatas is null)
        throw new DtpException("No valid data returned by osApiCaller from BatteryStaticDataClass");

      // As in GetDesignVoltage, the DeviceName found here is the only link to the Win32_Battery
      // row.
      battName = batStaticDatas
        .Where(bat =>
          bat["InstanceName"] as string is string wmiInstanceName
        && string.Equals(BatteryInstanceId, wmiInstanceName, StringComparison.OrdinalIgnoreCase)
        ).Select(bat => bat["DeviceName"] as string).FirstOrDefault();
      if (string.IsNullOrEmpty(battName))
        throw new DtpException("Battery Name returned by osApiCaller from BatteryStaticDataClass is invalid");

      // Query 2 - Get the BatteryRemainPercentage using Win32_Battery class.
      using var win32Bats = _osApiCaller?.MakeOsWmiQuery(RootCimv2Namespace, Win32BatteryClass);

      if (win32Bats is null)
        throw new DtpException("No valid data returned by osApiCaller from Win32BatteryClass");

      // EstimatedChargeRemaining is boxed as ushort and must be unboxed as such before it widens
      // to int.
      chargePercentage = win32Bats
            .Where(bat => bat["Name"] as string is string caption
                       && string.Equals(battName, caption, StringComparison.OrdinalIgnoreCase))
                       .Select(bat => (int)(ushort)bat["EstimatedChargeRemaining"]).DefaultIfEmpty(-1).First();
      _log?.Info($"OS API: {nameof(GetRelativeStateOfCharge)} : battery estimated charge remaining {chargePercentage}");

      // Check value of Battery Charge Remain
      if (chargePercentage == -1)
        throw new DtpException("Unable to read Estimated Charge Remaining using osApiCaller");

      return chargePercentage;
    }
    catch (Exception ex)
    {
      _log?.Debug("Exception when handling OS API battery relative state of charge " + ex.Message);
      throw;
    }
  }

  /// <summary>
  /// Returns the remaining capacity for battery instance in requested units reading 
  /// from ROOT\WMI\BatteryStatus.<br />
  /// The <paramref name="units"/> parameter can be set to <see cref="CapacityUnits.mWh"/> (default) or
  /// <see cref="CapacityUnits.mAh"/>.
  /// </summary>
  /// <param name="units">
  /// The <see cref="CapacityUnits"/> value. Can be <see langword="null"/> and the default value will be mWh.
  /// </param> 
  /// <returns>
  /// When <paramref name="units"/> is <see cref="CapacityUnits.mWh"/>, returns the 
  /// value of the RemainingCapacity property (reported in mWh).
  /// When <paramref name="units"/> is <see cref="CapacityUnits.mAh"/>, returns the 
  /// value of the RemainingCapacity property divided by the battery voltage.
  /// </returns>
  /// <exception cref="DtpException">
  /// The <see cref="DtpException"/> exception is thrown when error occurs while reading
  /// battery remaining capacity.
  /// </exception>
  public int GetRemainingCapacity(CapacityUnits? units = null)
  {
    // Same lookup against BatteryStatus: null when nothing matches, and unreadable rows are
    // skipped.
    int? GetRemainingCapacity()
    {
      using var managementObjects = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStatusClass);
      if (managementObjects == null)
      {
        throw new DtpException("Cannot reach the " + RootWmiNamespace + "\\" + BatteryStatusClass);
      }
      foreach (var mgmtObj in managementObjects)
      {
        try
        {
          if ((mgmtObj["InstanceName"] as string) is string wmiInstanceName
            && string.Equals(BatteryInstanceId, wmiInstanceName, StringComparison.OrdinalIgnoreCase))
          {
            return (int)(uint)mgmtObj["RemainingCapacity"];
          }
        }
        catch (Exception ex)
        {
          _log?.Info($"Cannot retrieve a property for battery {BatteryInstanceId} (WMI path is {mgmtObj.Path?.ToString() ?? "(unknown)"})")
                .Debug(ex);
          continue;
        }
      }
      return default;
    }

    if (units is null) units = CapacityUnits.mWh;
    else if (!Enum.IsDefined(units.Value)) throw new ArgumentOutOfRangeException(nameof(units));

    try
    {
      var rc = GetRemainingCapacity();
      if (rc is null)
        throw new DtpException($"The {BatteryInstanceId} battery's remaining capacity could not be retrieved");
      _log?.Info($"OS API: {nameof(GetRemainingCapacity)} : WMI battery remaining capacity {rc}");
      switch (units.Value)
      {
        case CapacityUnits.mAh:
          // This uses the same conversion as the full charge capacity, with the present voltage.
          // For example, 20000 mWh at 10000 mV gives 2000 mAh.
          double voltageInV = GetVoltage() * 0.001;
          if (voltageInV == 0d && units.Value == CapacityUnits.mAh)
            throw new DtpException("OS API battery remaining capacity in mAh cannot be computed because its voltage is 0");
          return (int)((rc ?? 0) / voltageInV);
        case CapacityUnits.mWh:
          return rc.Value;
      }
      // Not possible, but compilers cannot know.
      throw new ArgumentException($"Unknown {units.Value} unit", nameof(units));
    }
    catch (Exception ex)
    {
      _log?.Info($"Exception when handling OS API battery remaining capacity {ex.Message}")
            .Debug(ex);
      throw;
    }
  }

  /// <summary>
  /// Gets the serial number of the battery instance from the corresponding
  /// BatteryStaticData WMI class.
  /// </summary>
  public int GetSerialNumber()
  {
    const string serialNumberCaption = "Battery Serial Number";
    using var managementObjects = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStaticDataClass)
                                  ?? throw new DtpException($"Cannot reach {RootWmiNamespace}\\{BatteryStaticDataClass}");
    foreach (var mgmtObj in managementObjects)
    {
      try
      {
        if (mgmtObj["InstanceName"] is string instanceName
          && string.Equals(instanceName, BatteryInstanceId, StringComparison.OrdinalIgnoreCase))
        {
          // Surrounding whitespace is trimmed so that padding in the WMI string does not cause a
          // FormatException.
          var serialNumberString = (mgmtObj["SerialNumber"] as string)?.Trim();
          try
          {
            // Decimal is tried first, so a serial made only of digits is always read as decimal:
            // "1234" gives 1234.
            return Convert.ToInt32(serialNumberString, CultureInfo.InvariantCulture);
          }
          catch (FormatException)
          {
            // Only a FormatException reaches this hexadecimal fallback: "1A2B" gives 0x1A2B =
            // 6699. Eight hex digits with the top bit set come back negative, so "FFFFFFFF" gives
            // -1. A decimal overflow, or a string that is not hex either, goes to the outer catch,
            // and the next instance is tried.
            return Convert.ToInt32(serialNumberString, 16);
          }
        }
      }
      catch (Exception ex)
      {
        _log?.Info($"Exception when handling OS API - {serialNumberCaption}. WMI path is {mgmtObj.Path?.ToString() ?? "(unknown)"}.")
          .Debug(ex);
        // Do not throw there; error is thrown after the loop if no serial number found.
        continue;
      }
    }
    // This is reached when no instance matches, or when every matching instance failed to parse.
    throw new DtpException($"Cannot get ({BatteryInstanceId})'s {serialNumberCaption}"
      + $" from {RootWmiNamespace}\\{BatteryStaticDataClass}");
  }

  /// <summary>
  /// Gets the voltage of the battery instance from ROOT\WMI\BatteryStatus WMI class.
  /// </summary>
  /// <returns>
  /// The value of the Voltage property (reported in mV).
  /// </returns>
  /// <exception cref="DtpException">
  /// The <see cref="DtpException"/> exception is thrown when error occurs while reading
  /// battery voltage.
  /// </exception>
  public int GetVoltage()
  {
    int voltage = -1;
    try
    {
      using var managementObjects = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStatusClass);
      if (managementObjects != null)
      {
        foreach (var mgmtObj in managementObjects)
        {
          if ((mgmtObj["InstanceName"] as string) is string wmiInstanceName
            && string.Equals(BatteryInstanceId, wmiInstanceName, StringComparison.OrdinalIgnoreCase))
          {
            // Voltage is unboxed as uint and is in millivolts; the capacity conversions multiply
            // it by 0.001.
            voltage = (int)(uint)mgmtObj["Voltage"];
            _log?.Info("OS API: " + nameof(GetVoltage) + " : battery voltage " + voltage);
            break;
          }
        }
      }

      // Check the value of voltage
      if (voltage == -1)
        throw new DtpException("Unable to read battery voltage using osApiCaller");

      return voltage;
    }
    catch (Exception ex)
    {
      _log?.Debug("Exception when handling OS API battery voltage " + ex.Message);
      throw;
    }
  }

  /// <summary>
  /// Gets the Status on OS interface uing BatteryStaticData class.
  /// </summary>
  /// <returns>
  /// Returns the Battery status from the internal property.
  /// </returns>
  public string GetStatus()
  {
    // Query 1 - Get Battery Device Name from BatteryStaticDataClass WMI Class
    string battName;
    // "Unknown" is kept only when reading Win32_Battery throws. Failures before that point throw
    // DtpException to the caller.
    string batteryStatus = "Unknown";
    using var batStaticDatas = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStaticDataClass);
    if (batStaticDatas is null)
      throw new DtpException("No valid data returned by osApiCaller from BatteryStaticDataClass");

    battName = (string)batStaticDatas.FirstOrDefault(
      bat => bat["InstanceName"] as string is { } wmiInstanceName
             && string.Equals(BatteryInstanceId, wmiInstanceName, StringComparison.OrdinalIgnoreCase))?["DeviceName"];
    if (string.IsNullOrEmpty(battName))
      throw new DtpException("Battery Name returned by osApiCaller from BatteryStaticDataClass is invalid");

    // Query 2 - Get the Battery Status using Win32_Battery class.
    using var win32Bats = _osApiCaller?.MakeOsWmiQuery(RootCimv2Namespace, Win32BatteryClass);
    if (win32Bats is null)
      throw new DtpException("No valid data returned by osApiCaller from Win32BatteryClass");
    try
    {
      // The first Win32_Battery whose Name equals the DeviceName, ignoring case, supplies the
      // Status string.
      batteryStatus = (string)win32Bats.FirstOrDefault(
        bat => bat["Name"] as string is { } caption
               && string.Equals(battName, caption, StringComparison.OrdinalIgnoreCase))?["Status"];
    }
    catch (Exception ex)
    {
      _log?.Info($"Exception when handling OS API battery status {ex}");
    }
    return batteryStatus;
  }

  /// <summary>
  /// Gets the maximum error percentage in battery data from the Win32_PortableBattery WMI class.
  /// </summary>
  public uint GetMaximumErrorPercentageInBatteryData()
  {
    using var batStaticDatas = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStaticDataClass);
    if (batStaticDatas is null)
      throw new DtpException($"Cannot reach {RootWmiNamespace}\\{BatteryStaticDataClass}");
    using var win32PortBats = _osApiCaller?.MakeOsWmiQuery(RootCimv2Namespace, Win32PortableBatteryClass);
    if (win32PortBats is null)
      throw new DtpException($"Cannot reach {RootCimv2Namespace}\\{Win32PortableBatteryClass}");

    string? batName = null; // To use it in Exception if reached.
    const string maxErrorCaption = "Maximum Error % in Battery Data";
    foreach (var batStaticData in batStaticDatas)
    {
      try
      {
        if (batStaticData["InstanceName"] is not string instanceName || !string.Equals(BatteryInstanceId, instanceName, StringComparison.OrdinalIgnoreCase))
          continue;
        // A DeviceName that is not a string throws InvalidCastException here. The outer catch logs
        // it and moves on to the next BatteryStaticData row.
        batName = (string)batStaticData["DeviceName"];
        foreach (var win32PortBat in win32PortBats)
        {
          try
          {
            // Convert.ToUInt32 accepts whatever integer type the boxed value has, unlike an
            // unboxing cast, and a null property converts to 0. The Name only needs to share a
            // prefix with DeviceName, so "PACK" matches "pack-02".
            if (win32PortBat["Name"] is string caption && IsSameStartingString(caption, batName))
              return Convert.ToUInt32(win32PortBat["MaxBatteryError"], CultureInfo.InvariantCulture);
          }
          catch (Exception ex)
          {
            _log?.Info($"Exception when handling OS API - {maxErrorCaption}. WMI path is {win32PortBat.Path?.ToString() ?? "(unknown)"}.")
                  .Debug(ex);
          }
        }
      }
      catch (Exception ex)
      {
        _log?.Info($"Exception when handling OS API - {maxErrorCaption}. WMI path is {batStaticData.Path?.ToString() ?? "(unknown)"}.")
              .Debug(ex);
      }
    }
    // batName is still null in this message when no BatteryStaticData instance matched at all.
    throw new DtpException($"Cannot get ({BatteryInstanceId})({batName})'s {maxErrorCaption} from {RootCimv2Namespace}\\{Win32PortableBatteryClass}");
  }

  /// <summary>
  /// Gets the battery design capacity multiplier from the Win32_PortableBattery WMI class.
  /// </summary>
  public uint GetDesignCapacityMultiplier()
  {
    using var batStaticDatas = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStaticDataClass);
    if (batStaticDatas is null)
      throw new DtpException($"Cannot reach {RootWmiNamespace}\\{BatteryStaticDataClass}");
    using var win32PortBats = _osApiCaller?.MakeOsWmiQuery(RootCimv2Namespace, Win32PortableBatteryClass);
    if (win32PortBats is null)
      throw new DtpException($"Cannot reach {RootCimv2Namespace}\\{Win32PortableBatteryClass}");

    string? batName = null; // To use it in Exception if reached.
    const string capMultiplierCaption = "Battery Design Capacity Multiplier";
    foreach (var batStaticData in batStaticDatas)
    {
      try
      {
        if (batStaticData["InstanceName"] is not string instanceName || !string.Equals(BatteryInstanceId, instanceName, StringComparison.OrdinalIgnoreCase))
          continue;
        // As in GetMaximumErrorPercentageInBatteryData, a non-string DeviceName is logged and the
        // next row is tried.
        batName = (string)batStaticData["DeviceName"];
        foreach (var win32PortBat in win32PortBats)
        {
          try
          {
            // CapacityMultiplier goes through Convert.ToUInt32 for the same reason as
            // MaxBatteryError: any boxed integer type is accepted, and null becomes 0.
            if (win32PortBat["Name"] is string caption && IsSameStartingString(caption, batName))
              return Convert.ToUInt32(win32PortBat["CapacityMultiplier"], CultureInfo.InvariantCulture);
          }
          catch (Exception ex)
          {
            _log?.Info($"Exception when handling OS API - {capMultiplierCaption}. WMI path is {win32PortBat.Path?.ToString() ?? "(unknown)"}.")
                  .Debug(ex);
          }
        }
      }
      catch (Exception ex)
      {
        _log?.Info($"Exception when handling OS API - {capMultiplierCaption}. WMI path is {batStaticData.Path?.ToString() ?? "(unknown)"}.")
              .Debug(ex);
      }
    }
    throw new DtpException($"Cannot get ({BatteryInstanceId})({batName})'s {capMultiplierCaption} from {RootCimv2Namespace}\\{Win32PortableBatteryClass}");
  }

  /// <summary>
  /// Returns <see langword="true"/> when the battery instance has a matching Win32_PortableBattery instance.
  /// </summary>
  public bool IsPortableBatteryActive()
  {
    using var batStaticDatas = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStaticDataClass);
    if (batStaticDatas is null)
      throw new DtpException($"Cannot reach {RootWmiNamespace}\\{BatteryStaticDataClass}");
    using var win32PortBats = _osApiCaller?.MakeOsWmiQuery(RootCimv2Namespace, Win32PortableBatteryClass);
    if (win32PortBats is null)
      throw new DtpException($"Cannot reach {RootCimv2Namespace}\\{Win32PortableBatteryClass}");

    string? batName = null; // To use it in Exception if reached.
    const string isActiveCaption = "Portable Battery Active";
    foreach (var batStaticData in batStaticDatas)
    {
      try
      {
        if (batStaticData["InstanceName"] is not string instanceName || !IsSameStartingString(BatteryInstanceId, instanceName))
          continue;
        batName = (string)batStaticData["DeviceName"];
        foreach (var win32PortBat in win32PortBats)
        {
          try
          {
            // Only a match returns. With no matching Win32_PortableBattery, the method ends in the
            // exception below.
            if (win32PortBat["Name"] is string caption && IsSameStartingString(caption, batName))
              return true;
          }
          catch (Exception ex)
          {
            _log?.Info($"Exception when handling OS API - {isActiveCaption}. WMI path is {win32PortBat.Path?.ToString() ?? "(unknown)"}.")
                  .Debug(ex);
          }
        }
      }
      catch (Exception ex)
      {
        _log?.Info($"Exception when handling OS API - {isActiveCaption}. WMI path is {batStaticData.Path?.ToString() ?? "(unknown)"}.")
              .Debug(ex);
      }
    }
    throw new DtpException($"Cannot get ({BatteryInstanceId})({batName})'s instance of {RootCimv2Namespace}\\{Win32PortableBatteryClass}. {isActiveCaption} is unknown.");
  }

  /// <summary>
  /// Gets the battery charge rate in mW from the BatteryStatus WMI class.
  /// </summary>
  public int GetChargeRateInmW()
  {
    // Get the ChargeRate using BatteryStatus class.
    using var managementObjects = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStatusClass)
      ?? throw new DtpException($"Cannot reach the {RootWmiNamespace}\\{BatteryStatusClass}");
    const string chargeRateCaption = "Battery Charge Rate in mW";
    foreach(var batStatusInstance in managementObjects)
    {
      try
      {
        if (batStatusInstance["InstanceName"] is not string instanceName || !string.Equals(BatteryInstanceId, instanceName, StringComparison.OrdinalIgnoreCase))
          continue;
        // The boxed ChargeRate must be exactly an Int32 for this unboxing. Any other type throws
        // InvalidCastException, which is logged below before the next instance is tried.
        return (int)batStatusInstance["ChargeRate"];
      }
      catch (Exception ex)
      {
        _log?.Info($"Exception when handling OS API - {chargeRateCaption}. WMI path is {batStatusInstance.Path?.ToString() ?? "(unknown)"}.")
              .Debug(ex);
      }
    }
    // This is thrown when no BatteryStatus instance matches, or when every matching instance
    // failed to unbox.
    throw new DtpException($"Cannot get ({BatteryInstanceId})'s {chargeRateCaption} from {RootWmiNamespace}\\{BatteryStatusClass}");
  }

  /// <summary>
  /// Gets the battery discharge rate in mW from the BatteryStatus WMI class.
  /// </summary>
  public int GetDischargeRateInmW()
  {
    // Get the DischargeRate using BatteryStatus class.
    using var managementObjects = _osApiCaller?.MakeOsWmiQuery(RootWmiNamespace, BatteryStatusClass)
      ?? throw new DtpException($"Cannot reach the {RootWmiNamespace}\\{BatteryStatusClass}");
    const string dischargeRateCaption = "Battery Discharge Rate in mW";
    foreach(var batStatusInstance in managementObjects)
    {
      try
      {
        if (batStatusInstance["InstanceName"] is not string instanceName || !string.Equals(BatteryInstanceId, instanceName, StringComparison.OrdinalIgnoreCase))
          continue;
        // DischargeRate has the same rule: it unboxes only from an Int32, and a failure moves on
        // to the next instance.
        return (int)(batStatusInstance["DischargeRate"]);
      }
      catch (Exception ex)
      {
        _log?.Info($"Exception when handling OS API - {dischargeRateCaption}. WMI path is {batStatusInstance.Path?.ToString() ?? "(unknown)"}.")
              .Debug(ex);
      }
    }
    throw new DtpException($"Cannot get ({BatteryInstanceId})'s {dischargeRateCaption} from {RootWmiNamespace}\\{BatteryStatusClass}");
  }

  /// <summary>
  /// Returns true when both strings are non-null and one equals the other or starts with it,
  /// ignoring case. An empty string is a prefix of every string, so it matches any non-null value.
  /// Null on either side never matches.
  /// </summary>
  private bool IsSameStartingString(string? string1, string? string2)
  {
    // The null check comes first because StartsWith below cannot take a null argument.
    if (string1 is null || string2 is null) return false;
    if (string.Equals(string1, string2, StringComparison.OrdinalIgnoreCase))
    {
      return true;
    }

    if (string1.StartsWith(string2, StringComparison.OrdinalIgnoreCase) ||
        string2.StartsWith(string1, StringComparison.OrdinalIgnoreCase))
    {
      _log?.Debug("Strings are sharing same starting string thus considering they are the same : " + string1 +
                  " " + string2);
      return true;
    }
    else
    {
      _log?.Info("Strings don't share the same start string: " + string1 + " " + string2);
      return false;
    }
  }

  public BatteryLocation BatteryLocation => throw new NotImplementedException();
  public uint GetManufacturerAccess() => throw new NotImplementedException();
  public int GetTemperature() => throw new NotImplementedException();
  public int GetCurrent() => throw new NotImplementedException();
  public BitArray GetBatteryStatus() => throw new NotImplementedException();
  public int GetBattman3Capability() => throw new NotImplementedException();
  public DateTime GetManufactureDate() => throw new NotImplementedException();
  public BitArray GetMode() => throw new NotImplementedException();
  public bool GetInternalChargeController() => throw new NotImplementedException();
  public bool GetPrimaryBatterySupport() => throw new NotImplementedException();
  public bool GetConditionFlag() => throw new NotImplementedException();
  public bool GetChargeControllerEnabled() => throw new NotImplementedException();
  public bool GetPrimaryBattery() => throw new NotImplementedException();
  public bool GetAlarmMode() => throw new NotImplementedException();
  public bool GetChargeMode() => throw new NotImplementedException();
  public bool GetCapacityMode() => throw new NotImplementedException();
  public uint GetSpecificationInfo() => throw new NotImplementedException();
  public int GetRevision() => throw new NotImplementedException();
  public int GetVersion() => throw new NotImplementedException();
  public int GetVScale() => throw new NotImplementedException();
  public int GetIPScale() => throw new NotImplementedException();
  public string GetDeviceChemistry() => throw new NotImplementedException();
  public byte[] GetManufacturerData() => throw new NotImplementedException();
  public void ControlBatteryAnalytics(AnalyticsCommand cmdCode) => throw new NotImplementedException();
  public byte[] GetBatteryRawAnalytics() => throw new NotImplementedException();
  public string GetEppid() => throw new NotImplementedException();
}
