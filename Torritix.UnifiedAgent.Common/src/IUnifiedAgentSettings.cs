using Torritix.Client.Framework.Interfaces;

namespace Torritix.UnifiedAgent.Common
{
    /// <summary>
    /// The plugin that gives a unified agent its pipe names, certificate store and product names.
    /// </summary>
    public interface IUnifiedAgentSettings : IAgentPlugin
    {
        Guid ElevatedPipeName { get; }

        Guid UnelevatedPipeName { get; }

        string CertificateStoreName { get; }

        string DTHRegistryPath { get; }

        string CompanyName { get; }

        string ProductName { get; }

        string ServiceName { get; }
    }
}
