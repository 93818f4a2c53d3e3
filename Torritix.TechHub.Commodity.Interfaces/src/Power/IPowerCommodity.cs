using System.Collections.Generic;

namespace Torritix.TechHub.Commodity.Power
{
    /// <summary> 
    /// IDColumn 2024 Power commodity interface
    /// </summary>
    [CommodityInterface("{C3E00E28-A426-4DA8-8A2B-697E4C1644D3}")]
    public interface IPowerCommodity : ICommodity
    {
        /// <summary>
        /// IS: Get or set the Thermal Mode 
        /// 
        /// ID2024: Supported by desktops
        /// </summary>
        ThermalMode ThermalMode { get; set; }

        /// <summary>
        /// NOT IN ID2024
        /// 
        /// Get an enumeration of the thermal modes supported by the system
        /// </summary>
        IEnumerable<ThermalMode> SupportedThermalModes { get; }

        /// <summary>
        /// ID2024: Fan Failure Mode
        /// </summary>
        FanFailureMode FanFailureMode { get; }
    }
}
