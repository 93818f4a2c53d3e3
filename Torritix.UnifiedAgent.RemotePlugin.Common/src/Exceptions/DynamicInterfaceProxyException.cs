namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// An interface of a published plugin could not be handed out.
    /// </summary>
    public class DynamicInterfaceProxyException : Exception
    {
        public DynamicInterfaceProxyException(string interfaceName, Guid pluginId)
            : this(interfaceName, pluginId, $"Plugin {pluginId} does not expose {interfaceName}.")
        {
        }

        public DynamicInterfaceProxyException(string interfaceName, Guid pluginId, string message)
            : base(message)
        {
            InterfaceName = interfaceName;
            PluginId = pluginId;
        }

        public string InterfaceName { get; }

        public Guid PluginId { get; }
    }
}
