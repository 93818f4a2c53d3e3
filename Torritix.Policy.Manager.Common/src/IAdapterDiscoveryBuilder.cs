/*
 * Contract for creating IAdapterDiscovery instances.
 */
namespace Torritix.Policy.Manager.Common
{
    public interface IAdapterDiscoveryBuilder
    {
        IAdapterDiscovery Create();
    }
}
