/*
 * Mutable holder for one display mode's BitsPerPel, resolution and frequency; all values are
 * unsigned, so none can be negative.
 */
namespace Torritix.TechHub.Plugins
{
    public class ScreenResolution
    {
        public uint BitsPerPel { get; set; }
        public uint HorizontalResolution { get; set; }
        public uint VerticalResolution { get; set; }
        public uint DisplayFrequency { get; set; }
    }
}
