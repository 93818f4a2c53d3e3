using System;

namespace Torritix.TechHub.Plugins.SystemNotification
{
    internal class PowerSettingGuids
    {
        /// <summary>
        /// Indicates whether the lid of the battery laptop is open or closed. http://msdn.microsoft.com/en-us/library/windows/desktop/bb775784.aspx
        /// </summary>
        public static Guid LidStateChangedGuid = new("ba3e0f4d-b817-4094-a2d1-d56379e6a0f3");
        /// <summary>
        /// Whether the system is powered by AC/DC power. http://msdn.microsoft.com/en-us/library/windows/desktop/aa373245.aspx
        /// </summary>
        public static Guid AcdcPowerSourceGuid = new("5d3e9a59-e9d5-4b00-a6bd-ff34ff516548");
    }
}
