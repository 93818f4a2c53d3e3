namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public static class EcMmioThermalHelper
    {
        public enum SubCmd : byte
        {
            InstallCheck = 0x02,
            GetTemperature = 0x03
        }
        /// <summary>
        /// Gets number of total thermistors installed
        /// </summary>
        public static int GetNumbersOfInstalledThermistors(byte[] data)
        {
            return data[0];
        }

        /// <summary>
        /// Gets thermal temperature and the class
        /// </summary>
        public static (byte, byte) GetThermalTemperatureAndClass(byte[] data)
        {
            // Byte 0 is the temperature and byte 1 the class.
            return (data[0], data[1]);
        }
    }
}
