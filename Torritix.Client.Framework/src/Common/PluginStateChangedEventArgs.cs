namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The plugins whose state changed: the ones that started, or the ones that stopped.
    /// </summary>
    public abstract class PluginStateChangedEventArgs : EventArgs
    {
        protected PluginStateChangedEventArgs(IReadOnlyCollection<IFrameworkPlugin> changedPlugins)
        {
            ChangedPlugins = changedPlugins;
        }

        public IReadOnlyCollection<IFrameworkPlugin> ChangedPlugins { get; }
    }
}
