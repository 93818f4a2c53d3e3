using System;
using Microsoft.Extensions.Configuration;

namespace Torritix.Policy.Manager.Interfaces
{
    /// <summary>
    /// A plugin that hands the policy manager one source of policy values as a configuration provider.
    /// </summary>
    public interface IPolicyAdapter
    {
        Guid AdapterId { get; }

        AdapterCategory Category { get; }

        /// <summary>
        /// The adapter's policy values, or null while the adapter can't give them.
        /// </summary>
        IConfigurationProvider ConfigurationProvider { get; }
    }
}
