namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// Which plugins a search of the plugin manager takes: any that the agent created, or only those
    /// that are started.
    /// </summary>
    public enum PluginResolution
    {
        Any,
        ActiveLoadOnly,
        ActiveOnly,
        /// <summary>
        /// The plugins that the agent loaded from its plugin files: the same as Any.
        /// </summary>
        LoadFilteredPluginsOnly = Any,
        /// <summary>
        /// The one plugin of the type, as Any finds it.
        /// </summary>
        OneByType = Any,
        /// <summary>
        /// Every plugin of the type that the agent created: the same as Any.
        /// </summary>
        All = Any,
        /// <summary>
        /// The plugins that the agent created at its start: the same as Any.
        /// </summary>
        Static = Any,
    }
}
