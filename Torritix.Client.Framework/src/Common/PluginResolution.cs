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
        /// <summary>
        /// The enabled plugins of the type: every plugin that the agent created is enabled, so the same as Any.
        /// </summary>
        NotEnabledPluginsAreExcluded = Any,
        /// <summary>
        /// Every plugin of the type, whatever its state: the same as Any.
        /// </summary>
        AllowAll = Any,
        /// <summary>
        /// The plugins that the searching plugin requires: the agent creates them before it, so the same as Any.
        /// </summary>
        DependenciesOnly = Any,
        /// <summary>
        /// The plugins of the type that are running: the same as ActiveOnly.
        /// </summary>
        AllRunning = ActiveOnly,
        /// <summary>
        /// No restriction on the plugin's state: the same as Any.
        /// </summary>
        None = Any,
        /// <summary>
        /// The latest version of each plugin of the type: an agent holds one version of a plugin, so the same as Any.
        /// </summary>
        LatestVersionOnly = Any,
        /// <summary>
        /// The plugins that the agent itself created, as Any finds them; no dynamic resolver is asked
        /// for a plugin that another agent published.
        /// </summary>
        LocalOnly = 4,
        /// <summary>
        /// The plugin of the type that the agent created first: the same as Any, whose search takes the first.
        /// </summary>
        FirstRegistered = Any,
        /// <summary>
        /// The plugin of the type that the agent created last.
        /// </summary>
        LastRegistered = 3,
        /// <summary>
        /// The plugins that the agent loaded: the same as Any.
        /// </summary>
        Loaded = Any,
    }
}
