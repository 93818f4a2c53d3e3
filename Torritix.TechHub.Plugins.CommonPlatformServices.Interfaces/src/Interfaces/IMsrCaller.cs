/*
 * Reads the MSR at an int register index and returns it as a long.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IMsrCaller
    {
        long ReadMsr(int reg);
    }
}
