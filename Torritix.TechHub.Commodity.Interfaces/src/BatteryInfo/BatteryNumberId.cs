using System.ComponentModel;

namespace Torritix.TechHub.Commodity.BatteryInfo
{
    /// <summary>
    /// IDColumn-specified Id for batteries.
    /// IDColumn reserves up to 4 batteries having ids 1-4.  0 is reserved for future inclusion of all batteries.
    /// 
    /// NOTE: this enum inherits from int to enable a more universal api determining batteries should
    ///       the need to represent more than 4 batteries arise
    /// </summary>
    public enum BatteryNumberId
    {
        /// <summary>
        /// The primary battery - typically there is only one battery
        /// </summary>
        [Description("Torritix.BatteryInfo.1")]
        Primary = 1,

        ///<summary>
        /// The secondary battery
        /// </summary>
        [Description("Torritix.BatteryInfo.2")]
        Secondary,

        /// <summary>
        /// The tertiary battery
        /// </summary>
        [Description("Torritix.BatteryInfo.3")]
        Tertiary,

        /// <summary>
        /// The quaternary battery
        /// </summary>
        [Description("Torritix.BatteryInfo.4")]
        Quaternary
    }

}
