/*
 * Nests a byte-sized enum of sub-command codes in a static class; the codes skip 0x02.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public static class EcMmioBiosLogHelper
    {
        public enum SubCmd : byte
        {
            Power = 0x01,
            Thermal = 0x03,
            BiosLed = 0x04,
        }
    }
}
