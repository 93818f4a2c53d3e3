using System.Diagnostics.CodeAnalysis;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.BatteryInfoEx
{
    /// <summary>
    /// Charging mode.
    /// </summary>
    public enum ChargingMode : byte
    {
        /// <summary>
        /// Reserved
        /// </summary>
        Reserved = 0x0,

        /// <summary>
        /// Standard mode
        /// </summary>
        StandardCharge = 0x1,

        /// <summary>
        /// Express mode
        /// </summary>
        ExpressCharge = 0x2,

        /// <summary>
        /// Predominately AC use
        /// </summary>
        PredominatelyACUse = 0x3,

        /// <summary>
        /// Auto mode.
        /// </summary>
        AutoMode = 0x4,

        /// <summary>
        /// Custom mode
        /// </summary>
        CustomMode = 0x5,

        /// <summary>
        /// Permanent mode
        /// </summary>
        PermanentLongLifeMode = 0x6,

        /// <summary>
        /// Advanced charging mode.
        /// </summary>
        AdvancedChargingMode = 0x7,

        /// <summary>
        /// Unknown mode.
        /// </summary>
        UnknownMode = 0xFF,
    }
}
