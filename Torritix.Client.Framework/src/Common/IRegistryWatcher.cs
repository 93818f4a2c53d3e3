namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// Watches a registry key and its subkeys from Start to Stop (<see cref="RegistryWatcher"/>).
    /// </summary>
    public interface IRegistryWatcher : IDisposable
    {
        event EventHandler Changed;

        event ErrorEventHandler Error;

        RegChangeNotifyFilter Filter { get; set; }

        void Start();

        void Stop();
    }
}
