/*
 * Groups one SoC's power, C-state and thermal readers.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface ISoc
    {
        ISocPower SocPower { get; }
        ISocStates SocStates { get; }
        ISocThermal SocThermal { get; }
    }
}
