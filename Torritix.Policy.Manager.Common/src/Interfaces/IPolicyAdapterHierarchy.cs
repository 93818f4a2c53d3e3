using System.Collections.Generic;

namespace Torritix.Policy.Manager.Interfaces
{
    /// <summary>
    /// Orders the policy adapters in place: a later adapter's values win over an earlier one's.
    /// </summary>
    public interface IPolicyAdapterHierarchy
    {
        void OrderAdapters(List<IPolicyAdapter> adapters);
    }
}
