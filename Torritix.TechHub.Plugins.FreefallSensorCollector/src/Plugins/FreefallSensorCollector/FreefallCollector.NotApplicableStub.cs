using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins.FreefallSensorCollector
{
    /// <summary>
    /// Collector for freefall sensor readings. The datatype is not applicable on this platform.
    /// </summary>
    public class FreefallCollector : BaseCollectorPlugin
    {

        /// <summary>
        /// Constructor using IAgent default events registration
        /// </summary>
        /// <param name="agent"></param>
        public FreefallCollector(IAgent agent) : base("FreefallCollect")
        {
        }

        /// <summary>
        /// Performs the freefall sensor collection
        /// </summary>
        /// <returns>List of Collection datatypes</returns>
        private List<CollectionDatatypeItem<FreefallSensorReading>> Collect(ItemId _, CancellationToken __)
        {
            // No sensor is read here. The datatype is reported as not applicable on this platform,
            // so every collection request ends without readings.
            ThrowDatatypeNotApplicableOnThisPlatform(); 
            // Reached only if the call above returns. Callers then get null rather than an empty
            // list, so they must not assume a list comes back.
            return null;
        }
    }

}
