using System;
using System.Linq;

namespace Torritix.Policy.Manager.Common
{
    public partial class PolicyManagement
    {
        /// <summary>
        /// True once initialized, for an adapter whose configuration provider was loaded.
        /// </summary>
        public bool CanControlConfiguration(Guid adapterId)
        {
            return IsInitialized && _AdapterDiscovery.GetAdapters()
                .Any(adapter => adapter.AdapterId == adapterId && _Providers.Contains(adapter.ConfigurationProvider));
        }
    }
}
