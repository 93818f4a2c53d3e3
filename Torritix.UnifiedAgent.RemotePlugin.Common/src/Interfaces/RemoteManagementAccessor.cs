namespace Torritix.UnifiedAgent.RemotePlugin.Interfaces
{
    /// <summary>
    /// Base of a plugin that holds the plugin management of its agent's remote plugin manager.
    /// </summary>
    public abstract class RemoteManagementAccessor
    {
        public IPluginManagement PluginManagement { get; protected set; }
    }
}
