using Torritix.Client.Framework.Common;

namespace NGA.TelemetryConsentPlugin
{
    /// <summary>
    /// The <see cref="IRegistryWatcher"/> over a <see cref="Torritix.Client.Framework.Common.RegistryWatcher"/> of a key.
    /// </summary>
    internal sealed class RegistryWatcherWrapper : IRegistryWatcher
    {
        public RegistryWatcherWrapper(string keyName)
        {
            RegistryWatcher = new RegistryWatcher(keyName);
        }

        public RegistryWatcher RegistryWatcher { get; }

        public event EventHandler Changed
        {
            add => RegistryWatcher.Changed += value;
            remove => RegistryWatcher.Changed -= value;
        }

        public void Start() => RegistryWatcher.Start();

        public void Dispose() => RegistryWatcher.Dispose();
    }
}
