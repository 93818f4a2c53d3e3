namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// A plugin could not be published.
    /// </summary>
    public class PluginRegistrationFailedException : Exception
    {
        public PluginRegistrationFailedException(Guid pluginId, string message)
            : base(message)
        {
            PluginId = pluginId;
        }

        public Guid PluginId { get; }
    }
}
