/*
 * Reads an EC RAM value of a caller-chosen type TQuery, selected by method and index.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IEcRamAccess
    {
        TQuery GetValue<TQuery>(EcRamMethods method, uint index);
    }
}
