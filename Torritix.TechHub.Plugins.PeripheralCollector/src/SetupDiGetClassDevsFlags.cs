/*
 * Combinable bit flags where each nonzero member uses its own bit and Null means none.
 */
namespace Torritix.TechHub.Plugins
{
    [Flags]
    public enum SetupDiGetClassDevsFlags
    {
        Null = 0,
        Default = 1,
        Present = 2,
        AllClasses = 4,
        Profile = 8,
        DeviceInterface = 0x10
    }
}
