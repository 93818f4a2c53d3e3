/*
 * Contract for collecting peripheral data as a list of PeripheralInfoEx records.
 */
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins
{
    public interface IPeripheralRetriever
    {
        List<PeripheralInfoEx> GetAllPeripheralData();
    }
}
