using Torritix.Client.Framework.Common;

namespace Torritix.UnifiedAgent.RemotePlugin.Common.PluginRegistrations
{
    /// <summary>
    /// Reads the registrations from the product's registry key: RPM\{agent id} holds the agent's
    /// ExecutablePath, RPM\{agent id}\Plugins\{plugin id} the ExecutablePath of the assembly of each plugin.
    /// </summary>
    public class RPMRegistrations : IRPMRegistrations
    {
        private readonly IRegistryWrapper _registry;
        private readonly string _registryPath;
        private readonly ILog _log;

        public RPMRegistrations(IRegistryWrapper registry, string registryPath, ILog log)
        {
            _registry = registry;
            _registryPath = registryPath;
            _log = log;
        }

        public bool GetAgentExecutablePath(Guid agentId, out string executablePath) =>
            Read($@"{_registryPath}\RPM\{agentId:B}", out executablePath);

        public bool GetPluginExecutablePath(Guid agentId, Guid pluginId, out string executablePath) =>
            Read($@"{_registryPath}\RPM\{agentId:B}\Plugins\{pluginId:B}", out executablePath);

        private bool Read(string keyPath, out string executablePath)
        {
            executablePath = null;
            try
            {
                using var key = _registry.OpenSubKey(keyPath, false);
                executablePath = key?.GetValue("ExecutablePath") as string;
            }
            catch (Exception e)
            {
                _log?.Warning(e, $"Reading the registration {keyPath} failed");
            }

            return !string.IsNullOrEmpty(executablePath);
        }
    }
}
