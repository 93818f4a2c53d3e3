using Torritix.Client.Framework.Common;

namespace Torritix.UnifiedAgent.Common
{
    /// <summary>
    /// The config of a unified agent, as its remote plugin manager reads it.
    /// </summary>
    public interface IUnifiedAgentConfig : IAgentConfig
    {
        /// <summary>
        /// How long a connection to a peer agent may take.
        /// </summary>
        TimeSpan ConnectionTimeout { get; }
    }
}
