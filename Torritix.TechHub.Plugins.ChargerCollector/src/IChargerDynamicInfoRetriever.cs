/*
 * The contract the collector uses to get one dynamic charger snapshot.
 */
namespace Torritix.TechHub.Plugins
{
    public interface IChargerDynamicInfoRetriever
    {
        ChargerDynamicInfoEx GetChargerDynamicInfo();
    }
}
