namespace Torritix.Client.Framework.Common
{
    public class PluginsStartedEventArgs : EventArgs
    {
        public PluginsStartedEventArgs(IReadOnlyCollection<IFrameworkPlugin> changedPlugins)
        {
            ChangedPlugins = changedPlugins;
        }

        public IReadOnlyCollection<IFrameworkPlugin> ChangedPlugins { get; }
    }
}
