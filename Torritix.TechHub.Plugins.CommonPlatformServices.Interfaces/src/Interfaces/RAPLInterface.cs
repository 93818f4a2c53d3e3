/*
 * Selects the source that ISocPower's ByInterface getters read from.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public enum RAPLInterface : uint
    {
        Ipf = 0,
        CpuMmio = 1,
        Msr = 2
    }
}
