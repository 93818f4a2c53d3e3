/*
 * Exposes an underlying registry watcher, a Start call and a Changed event, and is disposable.
 */
using Torritix.Client.Framework.Common;

namespace NGA.TelemetryConsentPlugin
{
    internal interface IRegistryWatcher : IDisposable
    {
        RegistryWatcher RegistryWatcher { get; }
        public void Start();

        event EventHandler Changed;
    }
}
