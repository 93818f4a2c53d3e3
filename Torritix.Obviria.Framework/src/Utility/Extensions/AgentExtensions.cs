using System;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.Obviria.Utility.Extensions
{
    public static class AgentExtensions
    {
        /// <summary>
        /// The agent's log for a plugin, by the plugin's name.
        /// </summary>
        public static Torritix.Client.Framework.Common.ILog CreateLog(this IAgent agent, string name, Type type) => agent.CreateLogger(name, type);
    }
}
