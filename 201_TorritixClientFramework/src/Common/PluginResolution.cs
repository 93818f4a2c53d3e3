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
    }
}
