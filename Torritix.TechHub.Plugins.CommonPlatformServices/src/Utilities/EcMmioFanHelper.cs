namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public static class EcMmioFanHelper
    {
        public enum SubCmd : byte
        {
            InstallCheck = 0x00,
            Speed = 0x01
        }
        /// <summary>
        /// Gets number of total fans installed
        /// </summary>
        public static int GetNumberOfInstalledFan(byte[] data)
        {
            // Byte 0 is the count; the fan classes follow at bytes 1 to count, so n is zero-based.
            return data[0];
        }

        /// <summary>
        /// Gets n-th installed fan class
        /// </summary>
        public static byte GetNthInstalledFanClass(byte[] data, int n)
        {
            return data[n + 1];
        }

        /// <summary>
        /// Gets the current speed in RPM
        /// </summary>
        public static int GetCurrentSpeed(byte[] data)
        {
            // Speed is read as a signed 16-bit value, so values above 32767 come back negative.
            return (short)EcMmioCommon.GetUInt16FromOffset(data, 0);
        }
    }
}
