namespace Torritix.UnifiedAgent.Common
{
    /// <summary>
    /// Whether the agent starts its plugins in the order of their [PluginRequires] or as it finds them.
    /// </summary>
    public enum UnifiedAgentPluginLoadBehavior
    {
        Ordered,
        AdhocLoadingIgnorePluginOrder,
    }
}
