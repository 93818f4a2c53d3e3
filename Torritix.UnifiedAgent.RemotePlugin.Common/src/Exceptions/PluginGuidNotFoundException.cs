namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// No published plugin has the id sought.
    /// </summary>
    public class PluginGuidNotFoundException : Exception
    {
        public PluginGuidNotFoundException(Guid pluginId)
            : this(pluginId, $"No plugin with id {pluginId} is published.")
        {
        }

        public PluginGuidNotFoundException(Guid pluginId, string message)
            : base(message)
        {
            PluginId = pluginId;
        }

        public Guid PluginId { get; }
    }
}
