namespace Torritix.Client.Framework.Common
{
    public class PluginsStoppedEventArgs : EventArgs
    {
        public PluginsStoppedEventArgs(IReadOnlyCollection<IFrameworkPlugin> changedPlugins)
        {
            ChangedPlugins = changedPlugins;
        }

        public IReadOnlyCollection<IFrameworkPlugin> ChangedPlugins { get; }
    }
}
