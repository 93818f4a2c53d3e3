using Torritix.Client.Framework.Common;

namespace Torritix.Client.Framework.Interfaces
{
    /// <summary>
    /// A plugin that an agent creates with its <see cref="IAgent"/> and starts and stops.
    /// </summary>
    public interface IAgentPlugin : IFrameworkPlugin
    {
    }
}
