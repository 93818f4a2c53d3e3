namespace Torritix.Client.Framework.Common
{
    public class PluginsStoppedEventArgs : PluginStateChangedEventArgs
    {
        public PluginsStoppedEventArgs(IReadOnlyCollection<IFrameworkPlugin> changedPlugins) : base(changedPlugins)
        {
        }
    }
}
