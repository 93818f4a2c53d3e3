namespace Torritix.UnifiedAgent.Common
{
    /// <summary>
    /// Whether the agent starts its plugins by their order groups or as it finds them; either way each after
    /// the plugins that its [PluginRequires] name.
    /// </summary>
    public enum UnifiedAgentPluginLoadBehavior
    {
        Ordered,
        AdhocLoadingIgnorePluginOrder,
    }
}
