using System;
using System.Collections;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

// Copied from BatteryCharger Plugin
public interface ICharger
{
    #region PSU Interface
    /// <summary>
    /// Tests the PSU status for AC Present Flag
    /// - Returns many flags on issues with PSU, including anything that would 
    ///    cause an OE to not play IF this flag is false
    /// - From documentation: 
    ///   Adapter Present 0x00000001
    ///   Adapter Battery Compatible 0x00000004 
    ///   Adapter BMC Compatible 0x00000008 
    ///   Adapter BMC Valid 0x00000010
    ///   Adapter ePPID BMC Valid 0x00000020
    ///   Adapter LVMODE Valid 0x00000040
    /// - Only care about PRESENT and COMPATIBLE and then the Torritix Rating
    /// </summary>
    BitArray GetStatus();
    /// <summary>
    /// GetStatus carries the presence and compatibility bits; these getters return the remaining
    /// adapter properties.
    /// </summary>
    int GetId();
    int GetDesignVoltage();
    int GetDesignCurrent();
    int GetDesignPowerDynamic();
    DateTime GetManufactureDate();
    int GetSerialNumber();
    int GetDesignPowerStatic();
    bool IsPsidValid();
    /// <summary>
    /// Presence of AC alone, without the compatibility bits from GetStatus.
    /// </summary>
    bool GetAcPresent();
    #endregion
}
