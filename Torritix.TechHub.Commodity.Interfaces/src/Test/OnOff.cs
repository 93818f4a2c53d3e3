/*
 * Test copy of OnOff with the same values as the Audio enum.
 */
namespace Torritix.TechHub.Commodity.Test
{
    public enum OnOff
    {
        Off = 1,
        On = 2,
    }
}
