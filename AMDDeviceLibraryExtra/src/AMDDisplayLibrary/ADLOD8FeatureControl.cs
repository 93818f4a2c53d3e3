/*
 * Feature bits, one power of two each, combined with bitwise OR under Flags; e.g. PowerLimit |
 * FanCurve is 8 + 8192 = 8200.
 */
using System;

namespace AMDDisplayLibrary
{
    [Flags]
    public enum ADLOD8FeatureControl
    {
        GfxclkLimits = 1,
        GfxclkCurve = 2,
        UclkMax = 4,
        PowerLimit = 8,
        AcousticLimitSclk = 16,
        FanSpeedMin = 32,
        TemperatureFan = 64,
        TemperatureSystem = 128,
        MemoryTimingTune = 256,
        FanZeroRpmControl = 512,
        AutoUVEngine = 1024,
        AutoOCEngine = 2048,
        AutoOCMemory = 4096,
        FanCurve = 8192,
        /// <summary>
        /// Alias of FanSpeedMin, so both names are 32.
        /// </summary>
        ADL_OD8_FAN_SPEED_MIN_LIMIT_SUPPORTED = FanSpeedMin,
    }
}
