/*
 * Pairs two 16-bit brightness values, a current limit and an absolute limit, set together through
 * the constructor or singly through the properties.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public struct InverterALSLimit
    {
        public ushort CurrentLowHighBrightnessValue { get; set; }
        public ushort AbsoluteLowHighBrightnessValue { get; set; }

        public InverterALSLimit(ushort currentLowHighBrightnessValue, ushort absoluteLowHighBrightnessValue)
        {
            CurrentLowHighBrightnessValue = currentLowHighBrightnessValue;
            AbsoluteLowHighBrightnessValue = absoluteLowHighBrightnessValue;
        }
    }
}
