/*
 * Defines the contract for one battery: the bay it sits in, an instance id, and getters for its
 * gauge readings, design data, status and mode bits, identity strings and analytics. Every
 * capacity getter can take an optional unit, and analytics are switched through
 * ControlBatteryAnalytics.
 */
using System;
using System.Collections;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

public interface IBattery
{
    BatteryLocation BatteryLocation { get; }
    public string BatteryInstanceId { get; }

    #region Battery 1.0, 1.1 and ePPID Interface
    uint GetManufacturerAccess();
    int GetTemperature();
    int GetVoltage();
    int GetCurrent();
    int GetRelativeStateOfCharge();
    /// <summary>
    /// Passing null leaves the unit choice to the implementation; otherwise the value is asked for
    /// in mAh or mWh.
    /// </summary>
    int GetRemainingCapacity(CapacityUnits? units = null);
    int GetFullChargeCapacity(CapacityUnits? units = null);
    /// <summary>
    /// Status and mode come back as a BitArray, so callers test single bits rather than decode an
    /// integer.
    /// </summary>
    BitArray GetBatteryStatus();
    int GetCycleCount();
    int GetDesignCapacity(CapacityUnits? units = null);
    int GetDesignVoltage();
    int GetSerialNumber();
    int GetBattman3Capability();
    DateTime GetManufactureDate();
    BitArray GetMode();
    bool GetInternalChargeController();
    bool GetPrimaryBatterySupport();
    bool GetConditionFlag();
    bool GetChargeControllerEnabled();
    bool GetPrimaryBattery();
    bool GetAlarmMode();
    bool GetChargeMode();
    bool GetCapacityMode();
    uint GetSpecificationInfo();
    int GetRevision();
    int GetVersion();
    int GetVScale();
    int GetIPScale();
    string GetManufacturerName();
    string GetDeviceName();
    string GetDeviceChemistry();
    byte[] GetManufacturerData();
    /// <summary>
    /// cmdCode is one of Disable, Enable or Reset.
    /// </summary>
    void ControlBatteryAnalytics(AnalyticsCommand cmdCode);
    byte[] GetBatteryRawAnalytics();
    string GetEppid();
    string GetStatus();
    uint GetMaximumErrorPercentageInBatteryData();
    uint GetDesignCapacityMultiplier();
    bool IsPortableBatteryActive();
    int GetChargeRateInmW();
    int GetDischargeRateInmW();
    #endregion
}
