/*
 * Two-state audio switch; values start at 1, so default(OnOff), which is 0, matches neither.
 */
namespace Torritix.TechHub.Commodity.Audio
{
    public enum OnOff
    {
        Off = 1,
        On = 2,
    }
}
