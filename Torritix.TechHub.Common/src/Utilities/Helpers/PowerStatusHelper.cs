/*
 * Reads the Windows power status through a Kernel32 P/Invoke call and reduces it to a battery-time
 * figure or a three-way PowerStatus value. The public static PowerStatusHelper forwards both calls
 * to one shared IPowerStatusHelper instance. The implementation swallows every exception and falls
 * back to UnknownErrorOrACConnected or UnknownPowerStatus.
 */
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Common.Utilities.Helpers
{
    /// <summary>
    /// Not public, so code outside the assembly reaches it only through PowerStatusHelper.
    /// </summary>
    class PowerStatusHelperImplement : IPowerStatusHelper
    {
        public int GetBatteryLifeTimeInSecond()
        {
            try
            {
                PInvoke.Kernel32.SystemPowerStatus systemPowerStatus = new PInvoke.Kernel32.SystemPowerStatus();
                // A successful call returns BatteryLifeTime unchanged. A false result or any
                // exception falls through to -1.
                if (PInvoke.Kernel32.GetSystemPowerStatus(systemPowerStatus))
                {
                    return systemPowerStatus.BatteryLifeTime;
                }
            }
            catch (Exception)
            {
            }
            return PowerStatusHelper.UnknownErrorOrACConnected;
        }
        public PowerStatus GetCurrentPowerStatus()
        {
            try
            {
                PInvoke.Kernel32.SystemPowerStatus systemPowerStatus = new PInvoke.Kernel32.SystemPowerStatus();
                // A failed call and an Unknown line status are both reported as
                // PowerStatus.UnknownPowerStatus.
                if (PInvoke.Kernel32.GetSystemPowerStatus(systemPowerStatus) == false ||
                    systemPowerStatus.ACLineStatus == PInvoke.Kernel32.ACLineStatus.Unknown)
                {
                    return PowerStatus.UnknownPowerStatus;
                }
                // Online maps to AdapterConnected, and any other status that passed the check
                // above maps to OnBattery.
                return (systemPowerStatus.ACLineStatus == PInvoke.Kernel32.ACLineStatus.Online) ? PowerStatus.AdapterConnected : PowerStatus.OnBattery;
            }
            catch (Exception)
            {
            }
            return PowerStatus.UnknownPowerStatus;
        }
    }
    public class PowerStatusHelper
    {
        /// <summary>
        /// Returned by the battery-time call whenever no value could be read.
        /// </summary>
        public const int UnknownErrorOrACConnected = -1;
        /// <summary>
        /// Created once when the type initializes and shared by both static methods.
        /// </summary>
        private static IPowerStatusHelper _implement = new PowerStatusHelperImplement();
        public static int GetBatteryLifeTime() 
        {
            return _implement.GetBatteryLifeTimeInSecond();
        }
        public static PowerStatus GetCurrentPowerStatus()
        {
            return _implement.GetCurrentPowerStatus();
        }
    }
}
