/*
 * Setting ids whose values come from declaration order, starting at 0.
 */
namespace AMDDisplayLibrary
{
    public enum ADLOD8SettingId
    {
        /// <summary>
        /// Implicit values follow position: GfxclkFmax is 0, FanMinSpeed 10 and FanCurveSpeed5 28,
        /// so inserting or reordering members shifts every later value.
        /// </summary>
        GfxclkFmax,
        GfxclkFmin,
        GfxclkFreq1,
        GfxclkVoltage1,
        GfxclkFreq2,
        GfxclkVoltage2,
        GfxclkFreq3,
        GfxclkVoltage3,
        UclkFmax,
        PowerPercentage,
        FanMinSpeed,
        FanAcousticLimit,
        FanTargetTemp,
        OperatingTempMax,
        AcTiming,
        FanZerorpmControl,
        AutoUVEngineControl,
        AutoOCEngineControl,
        AutoOCMemoryControl,
        FanCurveTemperature1,
        FanCurveSpeed1,
        FanCurveTemperature2,
        FanCurveSpeed2,
        FanCurveTemperature3,
        FanCurveSpeed3,
        FanCurveTemperature4,
        FanCurveSpeed4,
        FanCurveTemperature5,
        FanCurveSpeed5,
        /// <summary>
        /// These aliases reuse their targets' values, e.g. ADL_OD8_FAN_MIN_SPEED is 10, and do not
        /// continue the numbering.
        /// </summary>
        ADL_OD8_GFXCLK_FMAX = GfxclkFmax,
        ADL_OD8_GFXCLK_FMIN = GfxclkFmin,
        ADL_OD8_FAN_MIN_SPEED = FanMinSpeed,
    }
}
