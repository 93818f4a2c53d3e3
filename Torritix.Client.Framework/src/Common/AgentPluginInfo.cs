namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// What a plugin says of itself; the agent logs it and leaves a plugin idle, not started, when it
    /// says it is not enabled.
    /// </summary>
    public class AgentPluginInfo
    {
        public string PluginName { get; set; }

        public Guid PluginGuid { get; set; }

        public string PluginVersion { get; set; }

        public string PluginApiVersion { get; set; }

        public string PluginDescription { get; set; }

        public bool PluginEnabled { get; set; } = true;

        public bool PoliciesEnforced { get; set; }

        public string PluginState { get; set; }

        public object ExtendedInfo { get; set; }
    }
}
