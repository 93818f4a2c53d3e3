namespace Torritix.Client.Framework.Common
{
    public interface IPluginManagerExposer
    {
        IPluginManager PluginManager { get; }
    }
}
