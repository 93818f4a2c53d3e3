/*
 * Serializable plugin condition that carries a message, with a fixed initializing text used when
 * none is given.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.PluginConditions;
using System;

namespace Torritix.Policy.Manager.Common
{
    [Serializable]
    public class PluginInitializingCondition : PluginCondition
    {
        public PluginInitializingCondition() : this("Plugin is initializing")
        { }

        public PluginInitializingCondition(string message) : base(message)
        { }
    }
}
