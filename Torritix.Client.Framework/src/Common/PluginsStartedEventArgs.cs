namespace Torritix.Client.Framework.Common
{
    public class PluginsStartedEventArgs : PluginStateChangedEventArgs
    {
        public PluginsStartedEventArgs(IReadOnlyCollection<IFrameworkPlugin> changedPlugins) : base(changedPlugins)
        {
        }
    }
}
