using System;


namespace Torritix.TechHub.Commodity.BatteryInfo
{

    /// <summary>
    /// IDColumn 2024 Battery commodity interface
    /// 
    /// NOTE: Greenwich etc. have a Battery Firmware Version commodity not included in the 2024, but used as an in-market command. 
    /// </summary>
    [CommodityInterface("{CA59897B-3A13-4AAC-B4EA-0D95F3F5E42B}")]
    public interface IBatteryInfoCommodity : ICommodity
    {

        /// <summary>
        /// Current battery health information
        /// </summary>
        BatteryHealth HealthInfo { get; }


        /// <summary>
        /// Reports the remaining battery charge level.
        /// If cannot be reported, <see cref="BatteryChargeRemaining"/> is 0.
        /// </summary>
        short BatteryChargeRemaining { get; }

        /// <summary>
        /// Reports the remaining battery charge time.
        /// If cannot be reported, <see cref="BatteryChargeRemainingTime"/> is null.
        /// </summary>
        TimeSpan? BatteryChargeRemainingTime { get; }
    }
}
