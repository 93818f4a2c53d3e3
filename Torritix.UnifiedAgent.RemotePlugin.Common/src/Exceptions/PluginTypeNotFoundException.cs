namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// No published plugin exposes the interface sought.
    /// </summary>
    public class PluginTypeNotFoundException : Exception
    {
        public PluginTypeNotFoundException(string interfaceType)
            : this(interfaceType, $"No plugin exposing {interfaceType} is published.")
        {
        }

        public PluginTypeNotFoundException(string interfaceType, string message)
            : base(message)
        {
            InterfaceType = interfaceType;
        }

        public string InterfaceType { get; }
    }
}
