/*
 * Declares a single Refresh method, which IIGpu and ISocStates inherit.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IRefreshable
    {
        void Refresh();
    }
}
